/*
 * Runs a heart-defence encounter in two parts that share the heartsHealth list. StartEnemiesLoop
 * picks one of six sequences by numLoop. Each sequence waits StartTimer seconds and then does one
 * of three things: drops every heart's shield and fires scripted cannon volleys, wakes watchers or
 * sniper eyes, or starts the boss. Separately, Start begins a once-a-second check that counts
 * hearts at zero HP. When every heart is down, that check stops this component's coroutines,
 * breaks the wall and kills the listed cannons and active watchers and eyes. Coroutines and
 * invokes are named by strings, so renaming a method breaks them silently.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Expects its lists to be filled in the Inspector, and the sequences index them directly. ELoop0
/// and ELoop1 use cannons 0 to 4, so at least five are needed. ELoop3 reaches index 6, so it needs
/// seven. ELoop4 needs two watchers in demonLord.
/// </summary>
public class HearthManagger : MonoBehaviour
{
    /// <summary>
    /// When true, CheckHp returns at once on its first run and never schedules itself again, so
    /// hearts are never watched by this component.
    /// </summary>
    public bool specialHeath2d;
    /// <summary>
    /// The hearts guarding the encounter. All of them must reach zero HP to end it, and only
    /// element 0 has its HP capped at 30 by the sequences.
    /// </summary>
    public List<Health> heartsHealth;
    public DissolveManaggerWall wallManagger;
    /// <summary>
    /// Recomputed from zero on every CheckHp call, so it always reflects the current tally rather
    /// than a running total.
    /// </summary>
    public int destroyedHearts;
    public BrainBoss bossScript;
    [Header("Enemies Settings -----------")]
    public List<FleshCanon> SpidersFleshCanons;
    /// <summary>
    /// Only lists of one or two watchers are handled when the hearts die; other sizes are ignored
    /// there.
    /// </summary>
    public List<GameObject> demonLord;
    /// <summary>
    /// Like demonLord, CheckHp only handles one or two eyes.
    /// </summary>
    public List<GameObject> snipersEyes;
    [Header("Secuence Settings -----------")]
    public int numLoop;
    /// <summary>
    /// Seconds each sequence waits before doing anything, including lowering the heart shields.
    /// </summary>
    public float StartTimer;
    /// <summary>
    /// One shared source that is replayed once per volley, no matter how many cannons fire in that
    /// volley.
    /// </summary>
    public AudioSource shootSound;
    public HeartSound hSoundScript;

    /// <summary>
    /// Delays the first heart check by one second; after that CheckHp reschedules itself.
    /// </summary>
    void Start()
    {
        Invoke("CheckHp",1);
    }

    /// <summary>
    /// Polls heart HP once per second through Invoke rather than Update. It keeps rescheduling
    /// until all hearts are down. For example, with three hearts at 0, 12 and 0 HP it counts 2,
    /// which is below 3, so it checks again a second later.
    /// </summary>
    void CheckHp()
    {
        // Exits before the reschedule at the end, so setting this flag ends polling for good.
        if (specialHeath2d)
            return;

        destroyedHearts = 0;

        for (int i = 0; i < heartsHealth.Count; i++)
        {
            // A heart at exactly zero or below counts as destroyed, so overkill to negative HP
            // still counts.
            if (heartsHealth[i].CurrentHp <= 0)
            {
                destroyedHearts += 1;
            }
        }

        // An empty heartsHealth list gives 0 >= 0 and ends the encounter on the first check.
        if (destroyedHearts >= heartsHealth.Count)
        {
            // Halts whichever ELoop or StartBossFight coroutine is still running on this
            // component, so no later volley fires. Repeating invokes such as CheckHeartLife are
            // not coroutines and keep running.
            StopAllCoroutines();
            wallManagger.DestroyedWall();

            foreach (FleshCanon f in SpidersFleshCanons)
            {
                f.KillEnemies();
            }

            // A single watcher gets all three calls, including the sound, but only if it is still
            // active in the hierarchy.
            if (demonLord.Count == 1 && demonLord[0].activeInHierarchy)
            {
                demonLord[0].GetComponent<WatcherMovement>().DeathWatcher();
                demonLord[0].GetComponent<WatcherMovement>().KilledWatcherAutomatic();
                demonLord[0].GetComponent<WatcherMovement>().AutoKillOnlySound();
            }

            // With two watchers, each active one gets its death calls. The first plays the
            // auto-kill sound only when the second is inactive, so exactly one sound plays
            // whenever at least one is active.
            if (demonLord.Count == 2)
            {
                if (demonLord[0].activeInHierarchy)
                {
                    demonLord[0].GetComponent<WatcherMovement>().DeathWatcher();
                    demonLord[0].GetComponent<WatcherMovement>().KilledWatcherAutomatic();

                    // Skips the first watcher's sound when the second is active, because the
                    // second watcher's block below plays it.
                    if(!demonLord[1].activeInHierarchy)
                        demonLord[0].GetComponent<WatcherMovement>().AutoKillOnlySound();
                }

                if(demonLord[1].activeInHierarchy)
                {
                    demonLord[1].GetComponent<WatcherMovement>().DeathWatcher();
                    demonLord[1].GetComponent<WatcherMovement>().KilledWatcherAutomatic();
                    demonLord[1].GetComponent<WatcherMovement>().AutoKillOnlySound();
                }
            }

            // Mirrors the watcher handling: the flag is set before Death is called, so Death
            // already sees autoKill as true.
            if (snipersEyes.Count == 1 && snipersEyes[0].activeInHierarchy)
            {
                snipersEyes[0].GetComponent<SniperEye>().autoKill = true;
                snipersEyes[0].GetComponent<SniperEye>().Death("Fire");
                snipersEyes[0].GetComponent<SniperEye>().AutoKillOnlySound();
            }

            // Same pairing as the watchers: if both eyes are active, only the second plays the
            // auto-kill sound.
            if (snipersEyes.Count == 2)
            {
                if (snipersEyes[0].activeInHierarchy)
                {
                    snipersEyes[0].GetComponent<SniperEye>().autoKill = true;
                    snipersEyes[0].GetComponent<SniperEye>().Death("Fire");

                    if(!snipersEyes[1].activeInHierarchy)
                        snipersEyes[0].GetComponent<SniperEye>().AutoKillOnlySound();
                }

                if(snipersEyes[1].activeInHierarchy)
                {
                    snipersEyes[1].GetComponent<SniperEye>().autoKill = true;
                    snipersEyes[1].GetComponent<SniperEye>().Death("Fire");
                    snipersEyes[1].GetComponent<SniperEye>().AutoKillOnlySound();
                }
            }

        }

        // Only reschedules while at least one heart survives. Once the encounter ends, this method
        // is never called again by itself.
        if (destroyedHearts < heartsHealth.Count)
        {
            Invoke("CheckHp", 1);
        }

    }

    /// <summary>
    /// Entry point called from outside this file. It marks the heart sound script ready before any
    /// sequence starts, even when numLoop matches no sequence.
    /// </summary>
    public void StartEnemiesLoop()
    {
        hSoundScript.ready = true;

        // These are separate ifs on the same value, so exactly one coroutine starts for a value
        // from 0 to 5.
        if (numLoop == 0)
            StartCoroutine("ELoop0");
        if (numLoop == 1)
            StartCoroutine("ELoop1");
        if (numLoop == 2)
            StartCoroutine("ELoop2");
        //LOOP FINAL
        if (numLoop == 3)
            StartCoroutine("ELoop3");
        //LOOP FINAL
        if (numLoop == 4)
            StartCoroutine("ELoop4");
        //LOOP BOSS FINAL
        if (numLoop == 5)
            StartCoroutine("StartBossFight");
    }

    /// <summary>
    /// First cannon sequence using cannons 0 to 4 only. After StartTimer, the waits add up to 18.25
    /// seconds: 4 single seconds, two 2-second gaps, twelve 0.5-second gaps, one 1.5, one 1 and
    /// five 0.25, plus the final 1. After that the first heart's HP is capped.
    /// </summary>
    IEnumerator ELoop0()
    {
        yield return new WaitForSeconds(StartTimer);

        // Shields drop only after the StartTimer delay, so the hearts cannot be damaged during the
        // wait.
        foreach (Health h in heartsHealth)
        {
            h.shieldOn = false;
        }

        yield return new WaitForSeconds(1);
        shootSound.Play();
        // The coroutine is started on the cannon component by name, so the shot runs independently
        // of this sequence and the sequence moves on without waiting for it.
        SpidersFleshCanons[2].StartCoroutine("ShootToPlayer");

        yield return new WaitForSeconds(1);
        shootSound.Play();
        SpidersFleshCanons[0].StartCoroutine("ShootToPlayer");
        SpidersFleshCanons[4].StartCoroutine("ShootToPlayer");

        yield return new WaitForSeconds(1);
        shootSound.Play();
        SpidersFleshCanons[1].StartCoroutine("ShootToPlayer");
        SpidersFleshCanons[3].StartCoroutine("ShootToPlayer");
        
        yield return new WaitForSeconds(1);
        shootSound.Play();
        SpidersFleshCanons[2].StartCoroutine("ShootToPlayer");
        // The gaps here lengthen to two seconds before the pattern speeds up to half-second and
        // quarter-second gaps further down.
        yield return new WaitForSeconds(2);
        shootSound.Play();
        SpidersFleshCanons[2].StartCoroutine("ShootToPlayer");
        SpidersFleshCanons[1].StartCoroutine("ShootToPlayer");
        
        yield return new WaitForSeconds(2);
        shootSound.Play();
        SpidersFleshCanons[2].StartCoroutine("ShootToPlayer");
        SpidersFleshCanons[3].StartCoroutine("ShootToPlayer");
        
        yield return new WaitForSeconds(0.5f);
        shootSound.Play();
        SpidersFleshCanons[0].StartCoroutine("ShootToPlayer");
        SpidersFleshCanons[1].StartCoroutine("ShootToPlayer");
        
        yield return new WaitForSeconds(0.5f);
        shootSound.Play();
        SpidersFleshCanons[3].StartCoroutine("ShootToPlayer");
        SpidersFleshCanons[4].StartCoroutine("ShootToPlayer");
        
        yield return new WaitForSeconds(1.5f);
        shootSound.Play();
        SpidersFleshCanons[3].StartCoroutine("ShootToPlayer");

        yield return new WaitForSeconds(0.5f);
        shootSound.Play();
        SpidersFleshCanons[4].StartCoroutine("ShootToPlayer");

        yield return new WaitForSeconds(0.5f);
        shootSound.Play();
        SpidersFleshCanons[0].StartCoroutine("ShootToPlayer");

        yield return new WaitForSeconds(0.5f);
        shootSound.Play();
        SpidersFleshCanons[1].StartCoroutine("ShootToPlayer");

        yield return new WaitForSeconds(0.5f);
        shootSound.Play();
        SpidersFleshCanons[2].StartCoroutine("ShootToPlayer");

        yield return new WaitForSeconds(0.5f);
        shootSound.Play();
        SpidersFleshCanons[3].StartCoroutine("ShootToPlayer");

        yield return new WaitForSeconds(0.5f);
        shootSound.Play();
        SpidersFleshCanons[4].StartCoroutine("ShootToPlayer");

        yield return new WaitForSeconds(0.5f);
        shootSound.Play();
        SpidersFleshCanons[0].StartCoroutine("ShootToPlayer");

        yield return new WaitForSeconds(0.5f);
        shootSound.Play();
        SpidersFleshCanons[1].StartCoroutine("ShootToPlayer");

        yield return new WaitForSeconds(0.5f);
        shootSound.Play();
        SpidersFleshCanons[2].StartCoroutine("ShootToPlayer");

        // Final burst: pairs 4 and 0, then 1 and 3, alternate with cannon 2 every quarter second.
        yield return new WaitForSeconds(1);
        shootSound.Play();
        SpidersFleshCanons[4].StartCoroutine("ShootToPlayer");
        SpidersFleshCanons[0].StartCoroutine("ShootToPlayer");

        yield return new WaitForSeconds(0.25f);
        shootSound.Play();
        SpidersFleshCanons[1].StartCoroutine("ShootToPlayer");
        SpidersFleshCanons[3].StartCoroutine("ShootToPlayer");

        yield return new WaitForSeconds(0.25f);
        shootSound.Play();
        SpidersFleshCanons[2].StartCoroutine("ShootToPlayer");

        yield return new WaitForSeconds(0.25f);
        shootSound.Play();
        SpidersFleshCanons[4].StartCoroutine("ShootToPlayer");
        SpidersFleshCanons[0].StartCoroutine("ShootToPlayer");

        yield return new WaitForSeconds(0.25f);
        shootSound.Play();
        SpidersFleshCanons[1].StartCoroutine("ShootToPlayer");
        SpidersFleshCanons[3].StartCoroutine("ShootToPlayer");

        yield return new WaitForSeconds(0.25f);
        shootSound.Play();
        SpidersFleshCanons[2].StartCoroutine("ShootToPlayer");

        // This pause gives the last shots time to land before the HP cap below.
        yield return new WaitForSeconds(1);

        // Caps only the first heart: 45 HP becomes 30, while 20 HP is left at 20. The other hearts
        // are untouched.
        if (heartsHealth[0].CurrentHp > 30)
            heartsHealth[0].CurrentHp = 30;
    }

    /// <summary>
    /// Also wakes the sniper eyes, then alternates volleys from cannons 2, 0 and 4 with volleys
    /// from 1 and 3. The gaps are one second or half a second, adding up to 22 seconds after
    /// StartTimer before the same HP cap.
    /// </summary>
    IEnumerator ELoop1()
    {
        yield return new WaitForSeconds(StartTimer);

        foreach (Health h in heartsHealth)
        {
            h.shieldOn = false;
        }

        // Every listed eye is started, whatever the list size; only CheckHp limits itself to one
        // or two eyes.
        foreach (GameObject g in snipersEyes)
        {
            g.GetComponent<SniperEye>().StartEnemy();
        }

        yield return new WaitForSeconds(1);
        shootSound.Play();
        SpidersFleshCanons[2].StartCoroutine("ShootToPlayer");
        SpidersFleshCanons[0].StartCoroutine("ShootToPlayer");
        SpidersFleshCanons[4].StartCoroutine("ShootToPlayer");


        yield return new WaitForSeconds(1);
        shootSound.Play();
        SpidersFleshCanons[1].StartCoroutine("ShootToPlayer");
        SpidersFleshCanons[3].StartCoroutine("ShootToPlayer");


        yield return new WaitForSeconds(1);
        shootSound.Play();
        SpidersFleshCanons[2].StartCoroutine("ShootToPlayer");
        SpidersFleshCanons[0].StartCoroutine("ShootToPlayer");
        SpidersFleshCanons[4].StartCoroutine("ShootToPlayer");


        yield return new WaitForSeconds(1);
        shootSound.Play();
        SpidersFleshCanons[1].StartCoroutine("ShootToPlayer");
        SpidersFleshCanons[3].StartCoroutine("ShootToPlayer");


        yield return new WaitForSeconds(1);
        shootSound.Play();
        SpidersFleshCanons[2].StartCoroutine("ShootToPlayer");
        SpidersFleshCanons[0].StartCoroutine("ShootToPlayer");
        SpidersFleshCanons[4].StartCoroutine("ShootToPlayer");
        yield return new WaitForSeconds(1);
        shootSound.Play();
        SpidersFleshCanons[1].StartCoroutine("ShootToPlayer");
        SpidersFleshCanons[3].StartCoroutine("ShootToPlayer");

        yield return new WaitForSeconds(1);
        shootSound.Play();
        SpidersFleshCanons[2].StartCoroutine("ShootToPlayer");
        SpidersFleshCanons[0].StartCoroutine("ShootToPlayer");
        SpidersFleshCanons[4].StartCoroutine("ShootToPlayer");
        // From here some gaps shrink to half a second between the 2-0-4 and 1-3 volleys,
        // tightening the rhythm.
        yield return new WaitForSeconds(0.5f);
        shootSound.Play();
        SpidersFleshCanons[1].StartCoroutine("ShootToPlayer");
        SpidersFleshCanons[3].StartCoroutine("ShootToPlayer");

        yield return new WaitForSeconds(1);
        shootSound.Play();
        SpidersFleshCanons[2].StartCoroutine("ShootToPlayer");
        SpidersFleshCanons[0].StartCoroutine("ShootToPlayer");
        SpidersFleshCanons[4].StartCoroutine("ShootToPlayer");
        yield return new WaitForSeconds(0.5f);
        shootSound.Play();
        SpidersFleshCanons[1].StartCoroutine("ShootToPlayer");
        SpidersFleshCanons[3].StartCoroutine("ShootToPlayer");

        yield return new WaitForSeconds(1);
        shootSound.Play();
        SpidersFleshCanons[2].StartCoroutine("ShootToPlayer");
        SpidersFleshCanons[0].StartCoroutine("ShootToPlayer");
        SpidersFleshCanons[4].StartCoroutine("ShootToPlayer");
        yield return new WaitForSeconds(0.5f);
        shootSound.Play();
        SpidersFleshCanons[1].StartCoroutine("ShootToPlayer");
        SpidersFleshCanons[3].StartCoroutine("ShootToPlayer");

        yield return new WaitForSeconds(1);
        shootSound.Play();
        SpidersFleshCanons[2].StartCoroutine("ShootToPlayer");
        SpidersFleshCanons[0].StartCoroutine("ShootToPlayer");
        SpidersFleshCanons[4].StartCoroutine("ShootToPlayer");
        yield return new WaitForSeconds(1);
        shootSound.Play();
        SpidersFleshCanons[1].StartCoroutine("ShootToPlayer");
        SpidersFleshCanons[3].StartCoroutine("ShootToPlayer");

        yield return new WaitForSeconds(1);
        shootSound.Play();
        SpidersFleshCanons[2].StartCoroutine("ShootToPlayer");
        SpidersFleshCanons[0].StartCoroutine("ShootToPlayer");
        SpidersFleshCanons[4].StartCoroutine("ShootToPlayer");
        yield return new WaitForSeconds(1);
        shootSound.Play();
        SpidersFleshCanons[1].StartCoroutine("ShootToPlayer");
        SpidersFleshCanons[3].StartCoroutine("ShootToPlayer");

        yield return new WaitForSeconds(1);
        shootSound.Play();
        SpidersFleshCanons[2].StartCoroutine("ShootToPlayer");
        SpidersFleshCanons[0].StartCoroutine("ShootToPlayer");
        SpidersFleshCanons[4].StartCoroutine("ShootToPlayer");
        yield return new WaitForSeconds(1);
        shootSound.Play();
        SpidersFleshCanons[1].StartCoroutine("ShootToPlayer");
        SpidersFleshCanons[3].StartCoroutine("ShootToPlayer");
        yield return new WaitForSeconds(1);
        shootSound.Play();
        SpidersFleshCanons[2].StartCoroutine("ShootToPlayer");
        SpidersFleshCanons[0].StartCoroutine("ShootToPlayer");
        SpidersFleshCanons[4].StartCoroutine("ShootToPlayer");

        yield return new WaitForSeconds(0.5f);
        shootSound.Play();
        SpidersFleshCanons[1].StartCoroutine("ShootToPlayer");
        SpidersFleshCanons[3].StartCoroutine("ShootToPlayer");
        yield return new WaitForSeconds(1);
        shootSound.Play();
        SpidersFleshCanons[2].StartCoroutine("ShootToPlayer");
        SpidersFleshCanons[0].StartCoroutine("ShootToPlayer");
        SpidersFleshCanons[4].StartCoroutine("ShootToPlayer");
        yield return new WaitForSeconds(0.5f);
        shootSound.Play();
        SpidersFleshCanons[1].StartCoroutine("ShootToPlayer");
        SpidersFleshCanons[3].StartCoroutine("ShootToPlayer");
        yield return new WaitForSeconds(1);
        shootSound.Play();
        SpidersFleshCanons[2].StartCoroutine("ShootToPlayer");
        SpidersFleshCanons[0].StartCoroutine("ShootToPlayer");
        SpidersFleshCanons[4].StartCoroutine("ShootToPlayer");
        yield return new WaitForSeconds(0.5f);
        shootSound.Play();
        SpidersFleshCanons[1].StartCoroutine("ShootToPlayer");
        SpidersFleshCanons[3].StartCoroutine("ShootToPlayer");
        yield return new WaitForSeconds(1);

        // Same cap as ELoop0, applied only after the whole volley schedule has finished.
        if (heartsHealth[0].CurrentHp > 30)
            heartsHealth[0].CurrentHp = 30;

    }

    /// <summary>
    /// No cannon volleys here: it starts every watcher and then polls CheckHeartLife every second,
    /// beginning immediately. That poll caps the first heart once the first watcher is dead.
    /// </summary>
    IEnumerator ELoop2()
    {
        yield return new WaitForSeconds(StartTimer);

        foreach (Health h in heartsHealth)
        {
            h.shieldOn = false;
        }

        foreach (GameObject g in demonLord)
        {
            g.GetComponent<WatcherMovement>().EnemyStart();
        }

        // Starts the poll with no delay and a one-second period. It keeps running until
        // CheckHeartLife cancels it, even after this coroutine has returned.
        InvokeRepeating("CheckHeartLife",0,1);

    }

    /// <summary>
    /// Same sniper start as ELoop1, but the volleys also use cannons 5 and 6, so SpidersFleshCanons
    /// must hold at least seven entries. The numbered comments mark groups in the pattern; each
    /// group opens after a one-second pause.
    /// </summary>
    IEnumerator ELoop3()
    {
        yield return new WaitForSeconds(StartTimer);

        foreach (Health h in heartsHealth)
        {
            h.shieldOn = false;
        }

        foreach (GameObject g in snipersEyes)
        {
            g.GetComponent<SniperEye>().StartEnemy();
        }

        //3
        yield return new WaitForSeconds(1);
        shootSound.Play();
        // This volley and several later ones index 5 and 6, which ELoop0 and ELoop1 never touch.
        SpidersFleshCanons[2].StartCoroutine("ShootToPlayer");
        SpidersFleshCanons[5].StartCoroutine("ShootToPlayer");
        SpidersFleshCanons[6].StartCoroutine("ShootToPlayer");


        yield return new WaitForSeconds(0.5f);
        shootSound.Play();
        SpidersFleshCanons[0].StartCoroutine("ShootToPlayer");
        SpidersFleshCanons[6].StartCoroutine("ShootToPlayer");


        yield return new WaitForSeconds(0.5f);
        shootSound.Play();
        SpidersFleshCanons[4].StartCoroutine("ShootToPlayer");
        SpidersFleshCanons[5].StartCoroutine("ShootToPlayer");


        // Three single shots a quarter second apart: cannons 2, then 1, then 3.
        yield return new WaitForSeconds(0.25f);
        shootSound.Play();
        SpidersFleshCanons[2].StartCoroutine("ShootToPlayer");
        yield return new WaitForSeconds(0.25f);
        shootSound.Play();
        SpidersFleshCanons[1].StartCoroutine("ShootToPlayer");
        yield return new WaitForSeconds(0.25f);
        shootSound.Play();
        SpidersFleshCanons[3].StartCoroutine("ShootToPlayer");

        //4
        yield return new WaitForSeconds(1);
        shootSound.Play();
        SpidersFleshCanons[0].StartCoroutine("ShootToPlayer");
        SpidersFleshCanons[2].StartCoroutine("ShootToPlayer");
        yield return new WaitForSeconds(0.25f);
        shootSound.Play();
        SpidersFleshCanons[5].StartCoroutine("ShootToPlayer");

        yield return new WaitForSeconds(0.25f);
        shootSound.Play();
        SpidersFleshCanons[6].StartCoroutine("ShootToPlayer");

        yield return new WaitForSeconds(0.25f);
        shootSound.Play();
        SpidersFleshCanons[1].StartCoroutine("ShootToPlayer");


        //5
        yield return new WaitForSeconds(1);
        shootSound.Play();
        SpidersFleshCanons[0].StartCoroutine("ShootToPlayer");
        yield return new WaitForSeconds(1);
        shootSound.Play();
        SpidersFleshCanons[3].StartCoroutine("ShootToPlayer");
        yield return new WaitForSeconds(1);
        shootSound.Play();
        SpidersFleshCanons[0].StartCoroutine("ShootToPlayer");
        yield return new WaitForSeconds(0.25f);
        shootSound.Play();
        SpidersFleshCanons[2].StartCoroutine("ShootToPlayer");

        yield return new WaitForSeconds(0.25f);
        shootSound.Play();
        SpidersFleshCanons[3].StartCoroutine("ShootToPlayer");

        yield return new WaitForSeconds(0.5f);
        shootSound.Play();
        SpidersFleshCanons[4].StartCoroutine("ShootToPlayer");

        yield return new WaitForSeconds(0.25f);
        shootSound.Play();
        SpidersFleshCanons[1].StartCoroutine("ShootToPlayer");

        yield return new WaitForSeconds(1);
        shootSound.Play();
        SpidersFleshCanons[0].StartCoroutine("ShootToPlayer");

        yield return new WaitForSeconds(0.25f);
        shootSound.Play();
        SpidersFleshCanons[2].StartCoroutine("ShootToPlayer");

        yield return new WaitForSeconds(0.25f);
        shootSound.Play();
        SpidersFleshCanons[5].StartCoroutine("ShootToPlayer");

        yield return new WaitForSeconds(0.5f);
        shootSound.Play();
        SpidersFleshCanons[6].StartCoroutine("ShootToPlayer");
        yield return new WaitForSeconds(0.25f);
        shootSound.Play();
        SpidersFleshCanons[3].StartCoroutine("ShootToPlayer");

        //6
        yield return new WaitForSeconds(1);
        shootSound.Play();
        SpidersFleshCanons[2].StartCoroutine("ShootToPlayer");

        yield return new WaitForSeconds(0.25f);
        shootSound.Play();
        SpidersFleshCanons[0].StartCoroutine("ShootToPlayer");

        yield return new WaitForSeconds(0.25f);
        shootSound.Play();
        SpidersFleshCanons[3].StartCoroutine("ShootToPlayer");

        yield return new WaitForSeconds(0.5f);
        shootSound.Play();
        SpidersFleshCanons[1].StartCoroutine("ShootToPlayer");

        yield return new WaitForSeconds(0.25f);
        shootSound.Play();
        SpidersFleshCanons[4].StartCoroutine("ShootToPlayer");

        // 7
        yield return new WaitForSeconds(1);
        shootSound.Play();
        SpidersFleshCanons[0].StartCoroutine("ShootToPlayer");
        SpidersFleshCanons[5].StartCoroutine("ShootToPlayer");
        
        yield return new WaitForSeconds(0.25f);
        shootSound.Play();
        SpidersFleshCanons[2].StartCoroutine("ShootToPlayer");
        
        yield return new WaitForSeconds(0.25f);
        shootSound.Play();
        SpidersFleshCanons[1].StartCoroutine("ShootToPlayer");

        //8
        yield return new WaitForSeconds(1);
        shootSound.Play();
        SpidersFleshCanons[6].StartCoroutine("ShootToPlayer");
        SpidersFleshCanons[4].StartCoroutine("ShootToPlayer");

        //9
        yield return new WaitForSeconds(1);
        shootSound.Play();
        SpidersFleshCanons[2].StartCoroutine("ShootToPlayer");
        SpidersFleshCanons[1].StartCoroutine("ShootToPlayer");
        SpidersFleshCanons[3].StartCoroutine("ShootToPlayer");

        //10
        yield return new WaitForSeconds(1);
        shootSound.Play();
        SpidersFleshCanons[5].StartCoroutine("ShootToPlayer");
        
        yield return new WaitForSeconds(0.25f);
        shootSound.Play();
        SpidersFleshCanons[3].StartCoroutine("ShootToPlayer");
        
        yield return new WaitForSeconds(0.5f);
        shootSound.Play();
        SpidersFleshCanons[2].StartCoroutine("ShootToPlayer");
        SpidersFleshCanons[6].StartCoroutine("ShootToPlayer");
        
        yield return new WaitForSeconds(0.25f);
        shootSound.Play();
        SpidersFleshCanons[1].StartCoroutine("ShootToPlayer");

        //11
        yield return new WaitForSeconds(1);
        shootSound.Play();
        SpidersFleshCanons[3].StartCoroutine("ShootToPlayer");

        yield return new WaitForSeconds(0.25f);
        shootSound.Play();
        SpidersFleshCanons[2].StartCoroutine("ShootToPlayer");

        yield return new WaitForSeconds(1);
        shootSound.Play();
        SpidersFleshCanons[0].StartCoroutine("ShootToPlayer");

        yield return new WaitForSeconds(1);
        shootSound.Play();
        SpidersFleshCanons[4].StartCoroutine("ShootToPlayer");

        //12
        yield return new WaitForSeconds(1);
        shootSound.Play();
        SpidersFleshCanons[5].StartCoroutine("ShootToPlayer");

        yield return new WaitForSeconds(0.5f);
        shootSound.Play();
        SpidersFleshCanons[1].StartCoroutine("ShootToPlayer");
        SpidersFleshCanons[3].StartCoroutine("ShootToPlayer");

        yield return new WaitForSeconds(1);
        shootSound.Play();
        SpidersFleshCanons[2].StartCoroutine("ShootToPlayer");

        yield return new WaitForSeconds(0.25f);
        shootSound.Play();
        SpidersFleshCanons[0].StartCoroutine("ShootToPlayer");

        yield return new WaitForSeconds(0.25f);
        shootSound.Play();
        SpidersFleshCanons[6].StartCoroutine("ShootToPlayer");

        yield return new WaitForSeconds(0.5f);
        shootSound.Play();
        SpidersFleshCanons[2].StartCoroutine("ShootToPlayer");

        yield return new WaitForSeconds(0.25f);
        shootSound.Play();
        SpidersFleshCanons[3].StartCoroutine("ShootToPlayer");

        //13
        yield return new WaitForSeconds(1);
        shootSound.Play();
        SpidersFleshCanons[4].StartCoroutine("ShootToPlayer");
        SpidersFleshCanons[6].StartCoroutine("ShootToPlayer");
        
        yield return new WaitForSeconds(0.25f);
        shootSound.Play();
        SpidersFleshCanons[0].StartCoroutine("ShootToPlayer");
        SpidersFleshCanons[5].StartCoroutine("ShootToPlayer");
        
        yield return new WaitForSeconds(0.25f);
        shootSound.Play();
        SpidersFleshCanons[4].StartCoroutine("ShootToPlayer");
        
        yield return new WaitForSeconds(0.5f);
        shootSound.Play();
        SpidersFleshCanons[3].StartCoroutine("ShootToPlayer");
        
        yield return new WaitForSeconds(0.25f);
        shootSound.Play();
        SpidersFleshCanons[1].StartCoroutine("ShootToPlayer");

        // Closing pause and cap, matching the other cannon sequences.
        yield return new WaitForSeconds(1);

        if (heartsHealth[0].CurrentHp > 30)
            heartsHealth[0].CurrentHp = 30;
    }

    /// <summary>
    /// Two-watcher version of ELoop2. It uses CheckHeartLife2, which reads demonLord[1], so the
    /// list needs at least two watchers.
    /// </summary>
    IEnumerator ELoop4()
    {
        yield return new WaitForSeconds(StartTimer);

        foreach (Health h in heartsHealth)
        {
            h.shieldOn = false;
        }

        foreach (GameObject g in demonLord)
        {
            g.GetComponent<WatcherMovement>().EnemyStart();
        }

        // Runs every second from now until both watchers are dead while the first heart is above
        // 30.
        InvokeRepeating("CheckHeartLife2", 0, 1);
    }

    /// <summary>
    /// Cancels itself only when both conditions hold at once. If the watcher dies while the heart
    /// is already at 30 or below, it keeps polling every second, and it caps the heart later if the
    /// HP rises above 30.
    /// </summary>
    void CheckHeartLife()
    {
        // Reads only the first watcher, even if demonLord holds more.
        if(demonLord[0].GetComponent<WatcherMovement>().isDead && heartsHealth[0].CurrentHp > 30)
        {
            heartsHealth[0].CurrentHp = 30;
            CancelInvoke("CheckHeartLife");
        }
    }

    /// <summary>
    /// Needs both watchers dead before capping. With one dead and the heart at 50 HP, nothing
    /// changes until the second dies, at which point 50 becomes 30.
    /// </summary>
    void CheckHeartLife2()
    {
        if (demonLord[0].GetComponent<WatcherMovement>().isDead 
            && demonLord[1].GetComponent<WatcherMovement>().isDead 
            && heartsHealth[0].CurrentHp > 30)
        {
            heartsHealth[0].CurrentHp = 30;
            CancelInvoke("CheckHeartLife2");
        }
    }

    /// <summary>
    /// Waits StartTimer like the other sequences but does not touch the shields. If every heart
    /// dies during the wait, StopAllCoroutines in CheckHp stops it before BossStart runs.
    /// </summary>
    IEnumerator StartBossFight()
    {
        yield return new WaitForSeconds(StartTimer);
        print("BOSS START");
        bossScript.BossStart();
    }
}
