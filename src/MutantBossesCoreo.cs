/*
 * Schedules a two-boss fight. After timeIntro seconds it runs a looping chain of timed attack
 * phases that start coroutines by name on the red and blue attack scripts. After damageTime
 * seconds it turns off the shield on the health control so damage is accepted. Each phase starts
 * the next one by name, so the chain keeps going until this component's coroutines are stopped,
 * which the health control does on death.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MutantBossesCoreo : MonoBehaviour {
    public float timeIntro;
    public float damageTime;
    public BlueMutantAttacks blueScript;
    public RedMutantAttacks redScript;
    public MutantBossesHpControl control;
    // Use this for initialization
    void Start ()
    {
        // The two timers run independently, so damage can open before or after the attacks begin.
        Invoke("StartCoreo", timeIntro);
        Invoke("OpenDamage", damageTime);
    }

    void StartCoreo()
    {
        StartCoroutine("Attack1");
    }

    void OpenDamage()
    {
        control.ShieldOff = true;
    }

    /// <summary>
    /// The waits in each phase set its length, for example 20 seconds here. Each string must match
    /// a coroutine method on the target script.
    /// </summary>
    IEnumerator Attack1()
    {
        redScript.StartCoroutine("GoForWaypoints");
        blueScript.StartCoroutine("DroppingBombs");
        yield return new WaitForSeconds(20);
        StartCoroutine("Attack2");
    }

    IEnumerator Attack2()
    {
        redScript.StartCoroutine("GoForBulletsPath");
        yield return new WaitForSeconds(1f);
        blueScript.StartCoroutine("SpecialMove");
        yield return new WaitForSeconds(20f);
        StartCoroutine("Attack3");
    }

    IEnumerator Attack3()
    {
        blueScript.StartCoroutine("GoForWaypoints");
        yield return new WaitForSeconds(1f);
        redScript.StartCoroutine("DroppingBombs");
        yield return new WaitForSeconds(20f);
        StartCoroutine("Attack4");
    }

    IEnumerator Attack4()
    {
        // Holds the red boss's flipped view longer in this phase. It is set back to 10 just before
        // Attack5 starts.
        redScript.timeStopSpecial = 15;
        redScript.StartCoroutine("SpecialMove");
        yield return new WaitForSeconds(1f);
        blueScript.StartCoroutine("DroppingBombs");
        yield return new WaitForSeconds(10f);
        blueScript.StartCoroutine("GoForWaypoints");
        yield return new WaitForSeconds(15f);
        redScript.timeStopSpecial = 10;
        StartCoroutine("Attack5");
    }

    IEnumerator Attack5()
    {
        yield return new WaitForSeconds(3f);
        blueScript.StartCoroutine("GoForBulletsPath");
        yield return new WaitForSeconds(1.5f);
        redScript.StartCoroutine("GoForBulletsPath");
        yield return new WaitForSeconds(20f);
        StartCoroutine("Attack6");
    }

    IEnumerator Attack6()
    {
        yield return new WaitForSeconds(3f);
        blueScript.StartCoroutine("SpecialMove");
        yield return new WaitForSeconds(4f);
        // Speeds up the red boss's waypoint run. Attack8 lowers it back to 3.
        redScript.speedWaypoint = 8;
        redScript.StartCoroutine("GoForWaypoints");
        yield return new WaitForSeconds(16f);

        StartCoroutine("Attack8");
    }

    IEnumerator Attack8()
    {
        yield return new WaitForSeconds(3f);
        blueScript.timeStopSpecial = 5f;
        redScript.StartCoroutine("SpecialMove");
        yield return new WaitForSeconds(1f);
        blueScript.StartCoroutine("GoForBulletsPath");
        redScript.speedWaypoint = 3;
        yield return new WaitForSeconds(23);
        // Returning to Attack1 makes the sequence loop.
        StartCoroutine("Attack1");
    }

    /// <summary>
    /// StopAllCoroutines stops only coroutines started on this component. Moves already started on
    /// the boss scripts keep running.
    /// </summary>
    public void StopAllAttacks()
    {
        StopAllCoroutines();
    }
}
