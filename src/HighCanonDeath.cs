/*
 * Polls the cannon's Health and, the first time it is at or below zero, shows the item drop, tells
 * the turret boss, and disables this script 2 seconds later.
 */
using UnityEngine;

public class HighCanonDeath : MonoBehaviour {
    public TorretaSubBoss bossScript;
    public GameObject itemDrop;

    public Health hpScript;
    private bool isDead;

    void Update() {
        // The isDead flag makes the drop and the boss notification happen once, even though Update
        // keeps running until Offf.
        if(!isDead && hpScript.CurrentHp <= 0) {
            isDead = true;
            DropItem();
        }
    }

    void DropItem() {
        itemDrop.SetActive(true);
        bossScript.HighCanonIsDead();
        Invoke("Offf", 2f);
    }

    void Offf() {
        this.enabled = false;
    }
}
