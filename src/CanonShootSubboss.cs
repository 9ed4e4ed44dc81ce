/*
 * Forwards a shot request to the turret boss, passing this cannon's index and stored depth.
 */
using UnityEngine;

public class CanonShootSubboss : MonoBehaviour {
    public TorretaSubBoss bossScript;
    public int numberCanon;
    public float myZPos;

    public void ShootBullet() {
        bossScript.SpawnBulletFromCanonLow(numberCanon, myZPos);
    }
}
