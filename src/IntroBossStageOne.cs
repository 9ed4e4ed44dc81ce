/*
 * Scripts the stage-one boss intro. A coroutine flashes red and green alarm images, plays three
 * boss voice clips, fires the intro laser, then sets off explosions, pushes the turret away and
 * fades the music. Next it shows the Leviathan and restarts the music. Update moves the turret and
 * the Leviathan while their flags are set. When the Leviathan arrives, the camera is parented to
 * it, it roars, and walking starts after startWalkTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class IntroBossStageOne : MonoBehaviour {
    public GameObject theCanvas;

    public GameObject RedImg;
    public GameObject arrows;
    public GameObject GreenImg;

    public AudioSource alarmSound;

    public float timerLong;
    public float timerShort;

    public LaserStartIxlator laserScript;

    public List<ParticleSystem> explotionFxs;

    public List<AudioClip> bossVoices;
    public AudioSource bossSound;
    public AudioSource explotionSound;

    public GameObject torretsubBoss;
    public float speedTorret;
    bool moveTorret;
    public float timeMoveTorret;
    float elapsedMoveTorret;

    public CamPlataforma camScript;

    public GameObject Leviathan;
    public Transform leviathanTargetPos;
    public float leviathanSpeed;
    public bool MoveLeviathan;

    public Animator anim;

    public GameObject camMaster;

    public Stage1Boss bossScript;

    public List<BoxCollider>torretaBcs;
    public float startWalkTime;

    public GameObject canvasRun;
    public float timeCanvasRun;

    public GameObject textDown;

    public ContinueCanvas p1CanvasCOntinue;
    public ContinueCanvas p2CanvasCOntinue;

    void OnEnable()
    {
        StartCoroutine("AlertBossAttack");

        // Makes both players' continue screens use one fixed spawn setting while this intro is
        // active.
        p1CanvasCOntinue.useFixedSpawn = true;
        p2CanvasCOntinue.useFixedSpawn = true;

        p1CanvasCOntinue.fixedSpawnNum = 13;
        p2CanvasCOntinue.fixedSpawnNum = 13;
    }

    void Update()
    {
        if(moveTorret)
        {
           // Translate uses local space by default, so the turret moves along its own X axis at
           // speedTorret per second for timeMoveTorret seconds.
           torretsubBoss.transform.Translate(speedTorret*Time.deltaTime, 0,0);
           elapsedMoveTorret += Time.deltaTime;
           if(elapsedMoveTorret >= timeMoveTorret)
           {
               // The turret colliders are disabled only when the move ends.
               foreach(BoxCollider bc in torretaBcs)
               {
                   bc.enabled = false;
               }
               moveTorret = false;
           }
        }

        if(MoveLeviathan)
        {
            Leviathan.transform.position = Vector3.MoveTowards(Leviathan.transform.position, leviathanTargetPos.position, leviathanSpeed * Time.deltaTime);

            if(Leviathan.transform.position == leviathanTargetPos.position)
            {
                MoveLeviathan = false;
                // The camera goes under camMaster and camMaster goes under the Leviathan, so the
                // camera follows the boss from then on.
                camScript.gameObject.transform.parent = camMaster.transform;
                camMaster.transform.parent = Leviathan.transform;
                anim.SetBool("RoarIntro", true);
                Invoke("ResetLevAnim", 0.5f);

            }
        }
    }



    /// <summary>
    /// The laser fires after 8 long waits and 5 short waits in total; for example, timerLong 0.5
    /// and timerShort 0.25 put it at 4 + 1.25 = 5.25 seconds. The bossVoices list needs at least
    /// three clips.
    /// </summary>
    IEnumerator AlertBossAttack()
    {
        yield return new WaitForSeconds(timerLong);
        RedImg.SetActive(true);
        alarmSound.Play();
        yield return new WaitForSeconds(timerLong);
        RedImg.SetActive(false);
        yield return new WaitForSeconds(timerLong);
        RedImg.SetActive(true);
        alarmSound.Play();
        bossSound.clip = bossVoices[0];
        bossSound.Play();
        yield return new WaitForSeconds(timerLong);
        RedImg.SetActive(false);
        yield return new WaitForSeconds(timerLong);
        RedImg.SetActive(true);
        alarmSound.Play();
        yield return new WaitForSeconds(timerLong);
        RedImg.SetActive(false);
        yield return new WaitForSeconds(timerLong);
        GreenImg.SetActive(true);
        textDown.SetActive(true);
        alarmSound.Play();
        yield return new WaitForSeconds(timerShort);
        GreenImg.SetActive(false);
        yield return new WaitForSeconds(timerShort);
        GreenImg.SetActive(true);
        textDown.SetActive(true);
        alarmSound.Play();
        bossSound.clip = bossVoices[1];
        bossSound.Play();
        yield return new WaitForSeconds(timerShort);
        GreenImg.SetActive(false);
        yield return new WaitForSeconds(timerShort);
        GreenImg.SetActive(true);
        textDown.SetActive(true);
        alarmSound.Play();
        yield return new WaitForSeconds(timerShort);
        yield return new WaitForSeconds(timerLong);
        laserScript.ShootLaserrr();
        bossSound.clip = bossVoices[2];
        bossSound.Play();
        yield return new WaitForSeconds(timerLong*2);
        RedImg.SetActive(false);
        arrows.SetActive(false);
        GreenImg.SetActive(false);
        textDown.SetActive(false);
        yield return new WaitForSeconds(timerLong);

        foreach(ParticleSystem explo in explotionFxs)
        {
            explo.Play();
        }
        explotionSound.Play();

        // Update starts moving the turret from the next frame.
        moveTorret = true;
        camScript.fadeOutMusic = true;

        yield return new WaitForSeconds(2);

        // The Leviathan is enabled 2 seconds after the explosions and then moved by Update until
        // it exactly reaches leviathanTargetPos.
        Leviathan.SetActive(true);
        MoveLeviathan = true;
        yield return new WaitForSeconds(5);
        camScript.ReStartMusic();

				canvasRun.SetActive(true);




    }

    /// <summary>
    /// Runs 0.5 seconds after the roar starts: it hides the turret, clears the roar flag and
    /// schedules walking after startWalkTime.
    /// </summary>
    void ResetLevAnim() {
        torretsubBoss.SetActive(false);
        anim.SetBool("RoarIntro", false);
        Invoke("StartWalk", startWalkTime);
    }

    void StartWalk() {
        bossScript.walk=true;
    }
}
