/*
 * Pressing M deals 100 "Normal" damage to the linked Health, sourced from this object.
 */
using UnityEngine;

public class KillThePlayer : MonoBehaviour
{
    public Health hpScript;

    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.M))
        {
            hpScript.ReceiveDamage("Normal", 100, gameObject);
        }
    }
}
