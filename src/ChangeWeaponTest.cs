/*
 * Debug keys step the sibling PlayerWeapon's weapon index: E goes up and Q goes down, held within
 * 0..7 by the checks.
 */
using UnityEngine;

public class ChangeWeaponTest : MonoBehaviour
{
    /// <summary>
    /// Starts at 0 and is tracked here only, so it never reads back the value PlayerWeapon holds.
    /// </summary>
    int currentWeapon;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.E))
        {
            if(currentWeapon < 7)
            {
                currentWeapon += 1;
                GetComponent<PlayerWeapon>().currentWeapon = currentWeapon;
                GetComponent<PlayerWeapon>().StartGetWeapon(currentWeapon);
            }
        }

        if (Input.GetKeyDown(KeyCode.Q))
        {
            if (currentWeapon > 0)
            {
                currentWeapon -= 1;
                GetComponent<PlayerWeapon>().currentWeapon = currentWeapon;
                GetComponent<PlayerWeapon>().StartGetWeapon(currentWeapon);
            }
        }
    }
}
