/*
 * Schedules the boss's attacks as timed calls into BossSt8Move: one opening sequence, then a
 * second sequence that repeats until stopped. Attack coroutines are started on moveScript, so they
 * run and stop with that component; only the scheduling loop lives here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossSt8Routines : MonoBehaviour
{
    public BossSt8Move moveScript;
    public float timeStart;

    public List<float> routine1Times;
    public List<float> routine1Timesb;
    public List<float> routine2Times;
    // Start is called before the first frame update
    void Start()
    {
        // Started by name, so routineScript.StopAllCoroutines in BossSt8Move ends the schedule on
        // death.
        StartCoroutine("FinalBossRoutine",moveScript);
    }

    /// <summary>
    /// Opening pass: waits timeStart, then runs nine attacks, each followed by the matching
    /// routine1Times wait (indices 0 to 8), then hands over to FinalBossRoutine2 once.
    /// </summary>
    IEnumerator FinalBossRoutine()
    {
        yield return new WaitForSeconds(timeStart);
        moveScript.StartCoroutine("LeftCanonLightSingle");
        yield return new WaitForSeconds(routine1Times[0]);
        moveScript.StartLeftCanonAttack();
        yield return new WaitForSeconds(routine1Times[1]);
        moveScript.StartCoroutine("FireRoutine");
        yield return new WaitForSeconds(routine1Times[2]);
        moveScript.StartCoroutine("RightCanonLightSingle");
        yield return new WaitForSeconds(routine1Times[3]);
        moveScript.StartRightCanonAttack();
        yield return new WaitForSeconds(routine1Times[4]);
        moveScript.StartCoroutine("FireRoutine");
        yield return new WaitForSeconds(routine1Times[5]);
        moveScript.StartCoroutine("StartGoldSuper");
        yield return new WaitForSeconds(routine1Times[6]);
        moveScript.StartCoroutine("StartWhiteSuper");
        yield return new WaitForSeconds(routine1Times[7]);
        moveScript.StartCoroutine("FireRoutine");
        yield return new WaitForSeconds(routine1Times[8]);
        StartCoroutine("FinalBossRoutine2");
    }

    /// <summary>
    /// Looping pass: each run waits timeStart and uses routine2Times 0 to 5 and routine1Timesb 0 to
    /// 5 in the interleaved order below.
    /// </summary>
    IEnumerator FinalBossRoutine2()
    {
        yield return new WaitForSeconds(timeStart);
        moveScript.StartCoroutine("LeftCanonLightSingle");
        yield return new WaitForSeconds(routine2Times[0]);
        moveScript.StartLeftCanonAttack();
        yield return new WaitForSeconds(routine1Timesb[0]);
        moveScript.StartCoroutine("RightCanonLightSingle");
        yield return new WaitForSeconds(routine2Times[1]);
        moveScript.StartRightCanonAttack();
        yield return new WaitForSeconds(routine1Timesb[1]);
        moveScript.StartCoroutine("FireRoutine");
        yield return new WaitForSeconds(routine1Timesb[2]);
        moveScript.StartCoroutine("StartGoldSuper");
        yield return new WaitForSeconds(routine2Times[2]);
        moveScript.StartLeftCanonAttack();
        yield return new WaitForSeconds(routine1Timesb[3]);
        moveScript.StartCoroutine("StartWhiteSuper");
        yield return new WaitForSeconds(routine2Times[3]);
        // These three right canon calls only re-arm rotRCanonUp; a volley starts whenever the
        // canon reaches its raised pose.
        moveScript.StartRightCanonAttack();
        yield return new WaitForSeconds(routine2Times[4]);
        moveScript.StartRightCanonAttack();
        yield return new WaitForSeconds(routine2Times[5]);
        moveScript.StartRightCanonAttack();
        yield return new WaitForSeconds(routine1Timesb[4]);
        moveScript.StartCoroutine("FireRoutine");
        yield return new WaitForSeconds(routine1Timesb[5]);
        // Restarting by name keeps the new run on this component, so the stop on death still
        // reaches it.
        StartCoroutine("FinalBossRoutine2");
    }
}
