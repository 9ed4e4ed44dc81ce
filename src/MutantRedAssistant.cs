/*
 * Forwards four wave-shooting calls to either a RedMutantAttacks or a BlueMutantAttacks, chosen by
 * isBlue; ShootAwave through ShootDwave map to ShootWave1 through ShootWave4 in order.
 */
using UnityEngine;

public class MutantRedAssistant : MonoBehaviour
{
    public RedMutantAttacks attackScript;
    public BlueMutantAttacks attackScriptB;
    /// <summary>
    /// Picks the target for every forward; the two checks are complementary, so exactly one script
    /// is called, and only that reference needs to be assigned.
    /// </summary>
    public bool isBlue;
    void ShootAwave()
    {
        if(isBlue == false)
        {
            attackScript.ShootWave1();
        }
        if(isBlue == true)
        {
            attackScriptB.ShootWave1();
        }
    }

    void ShootBwave()
    {
        if (isBlue == false)
        {
            attackScript.ShootWave2();
        }
        if (isBlue == true)
        {
            attackScriptB.ShootWave2();
        }
    }

    void ShootCwave()
    {
        if (isBlue == false)
        {
            attackScript.ShootWave3();
        }
        if (isBlue == true)
        {
            attackScriptB.ShootWave3();
        }
    }

    void ShootDwave()
    {
        if (isBlue == false)
        {
            attackScript.ShootWave4();
        }
        if (isBlue == true)
        {
            attackScriptB.ShootWave4();
        }
    }
}
