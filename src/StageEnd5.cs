using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StageEnd5 : MonoBehaviour
{
    public BigHeadFakeAssistant fakeScript;
    public CanvasGroup blackCanvas;
    public float fadeSpeed;
    public bool goBlack;

    public List<GameObject> CurrentPlayers;
    public GameObject brainBosss;
    public bool secondPhase;

    public List<GameObject> CurrentProjectilesLow, CurrentProjectilesBrain;
    public bool goBackScreen;

    public GameObject brainBossFake,player1Fake,player2Fake;

    public GameObject camMain;
    public Transform camPos1, camPos2,brainbossFakeTargetPos;
    public bool camSpeed1, camSpeed2;
    public float camSpeedA, camSpeedB,brainSpeedA,brainSpeedB,brainSpeedC;

    public float timeWait;
    public Animator brainAnim;

    public float rotSpeed;
    public bool camSpeed3;
    public HeartMusic musicScript;
    public GameObject finalCanvas;

    [Header("Players Settings -----------")]
    public bool checkPlayers;
    public Transform p1Pos, p2Pos;
    public List<GameObject> fakePlayers;
    public List<GameObject> p1wpns,p2wpns;
    public int currentp1Wpn, currentp2Wpn;

    public GameObject bossCanvas;
    public GameObject lockContinues;
    void Start()
    {
        CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));

        foreach (GameObject player in CurrentPlayers)
        {
            player.GetComponent<Health>().shieldOn = true;
        }

        SettingsGamemanagger.Instance.isFallingStage = false;
        bossCanvas.SetActive(false);
        Time.timeScale = 1;
        if (SettingsGamemanagger.Instance.arcadeMode==true)
        {
            lockContinues.SetActive(true);
        }
    }

    void Update()
    {
        if (goBlack)
        {
            // For example, fadeSpeed 0.5 reaches full black in two seconds.
            blackCanvas.alpha += fadeSpeed * Time.deltaTime;
            if (blackCanvas.alpha >= 1)
            {
                goBlack = false;
                secondPhase = true;
                Invoke("Back", 2);
            }
        }

        //SECOND PHASE
        if (secondPhase)
        {
            // Re-queried every frame while secondPhase is set, and weapons are read before players
            // are deactivated. FindGameObjectsWithTag returns only active objects, so after the
            // first frame the lists come back empty and GetWeaponsData keeps the values already
            // stored.
            CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));
            CurrentProjectilesLow = new List<GameObject>(GameObject.FindGameObjectsWithTag("CellFleshTwoD"));


            GetWeaponsData();
            foreach (GameObject player in CurrentPlayers)
            {
                player.SetActive(false);
            }
            foreach (GameObject g in CurrentProjectilesLow)
            {
                g.SetActive(false);
            }
            brainBosss.SetActive(false);
        }

        if (goBackScreen)
        {
            blackCanvas.alpha -= fadeSpeed * Time.deltaTime;
            if (blackCanvas.alpha <= 0)
            {
                goBackScreen = false;
            }
        }
        if (camSpeed1)
        {
            // camSpeed1 and camSpeed2 share the same targets and differ only in speed. Cinematic
            // switches from the first to the second after timeWait seconds.
            brainBossFake.transform.position = Vector3.MoveTowards(brainBossFake.transform.position, brainbossFakeTargetPos.position, brainSpeedA * Time.deltaTime);

            camMain.transform.position = Vector3.MoveTowards(camMain.transform.position, camPos2.position, camSpeedA * Time.deltaTime);
            float step = rotSpeed * 100 * Time.deltaTime;
            camMain.transform.rotation = Quaternion.RotateTowards(camMain.transform.rotation, camPos2.rotation, step);
        }
        if (camSpeed2)
        {
            brainBossFake.transform.position = Vector3.MoveTowards(brainBossFake.transform.position, brainbossFakeTargetPos.position, brainSpeedB * Time.deltaTime);

            camMain.transform.position = Vector3.MoveTowards(camMain.transform.position, camPos2.position, camSpeedB * Time.deltaTime);
            float step = rotSpeed * 100 * Time.deltaTime;
            camMain.transform.rotation = Quaternion.RotateTowards(camMain.transform.rotation, camPos2.rotation, step);
            // Needs both position and rotation to have arrived. Clearing camSpeed2 makes this run
            // once.
            if (camMain.transform.position==camPos2.position && camMain.transform.rotation == camPos2.rotation)
            {
                camSpeed3 = true;
                camSpeed2 = false;
                musicScript.fadeOutBigHead = true;
                fakeScript.WooshPlay();
                Invoke("BigShake", 3);
            }
        }
        // The fake brain keeps moving at the third speed until FinishStage disables the component.
        if (camSpeed3)
        {
            brainBossFake.transform.position = Vector3.MoveTowards(brainBossFake.transform.position, brainbossFakeTargetPos.position, brainSpeedC * Time.deltaTime);

        }
    }
    /// <summary>
    /// Runs two seconds after full black. Clearing secondPhase ends the per-frame hiding loop.
    /// </summary>
    void Back()
    {
        camMain.transform.position = camPos1.position;
        camMain.transform.rotation = camPos1.rotation;
        brainBossFake.SetActive(true);
        player1Fake.SetActive(true);
        player2Fake.SetActive(true);
        secondPhase = false;

        StartCoroutine("Cinematic");
        
    }
    IEnumerator Cinematic()
    {
        goBackScreen = true;
        brainAnim.SetBool("dead", true);
        camSpeed1 = true;
        yield return new WaitForSeconds(timeWait);
        camSpeed1 = false;
        camSpeed2 = true;

    }
    /// <summary>
    /// Runs three seconds after the camera arrives, then schedules FinishStage three seconds later.
    /// </summary>
    void BigShake()
    {
        

        camMain.GetComponent<CamPlataforma>().camNormalShake();
        fakeScript.HitGroundPlay();
        Invoke("FinishStage", 3);
    }
    void FinishStage()
    {
        finalCanvas.SetActive(true);
        this.enabled = false;
    }
    /// <summary>
    /// Assigns each found player to currentp1Wpn or currentp2Wpn by PlayerData.playerId, not by
    /// list order. It takes slot A's weapon number when SlotInUse is 0 and slot B's otherwise. For
    /// example, a list holding only player id 1 with SlotInUse 1 sets currentp2Wpn from
    /// slotBweaponNumber and leaves currentp1Wpn unchanged.
    /// </summary>
    void GetWeaponsData()
    {
        if (CurrentPlayers.Count > 0)
        {
            if (CurrentPlayers[0].GetComponent<PlayerData>().playerId == 0)
            {
                if (CurrentPlayers[0].GetComponent<PlayerData>().SlotInUse == 0)
                {
                    currentp1Wpn = CurrentPlayers[0].GetComponent<PlayerData>().slotAweaponNumber;
                }
                else
                {
                    currentp1Wpn = CurrentPlayers[0].GetComponent<PlayerData>().slotBweaponNumber;
                }
            }

            if (CurrentPlayers[0].GetComponent<PlayerData>().playerId == 1)
            {
                if (CurrentPlayers[0].GetComponent<PlayerData>().SlotInUse == 0)
                {
                    currentp2Wpn = CurrentPlayers[0].GetComponent<PlayerData>().slotAweaponNumber;
                }
                else
                {
                    currentp2Wpn = CurrentPlayers[0].GetComponent<PlayerData>().slotBweaponNumber;
                }
            }
        }
        if (CurrentPlayers.Count > 1)
        {
            if (CurrentPlayers[1].GetComponent<PlayerData>().playerId == 0)
            {
                if (CurrentPlayers[1].GetComponent<PlayerData>().SlotInUse == 0)
                {
                    currentp1Wpn = CurrentPlayers[1].GetComponent<PlayerData>().slotAweaponNumber;
                }
                else
                {
                    currentp1Wpn = CurrentPlayers[1].GetComponent<PlayerData>().slotBweaponNumber;
                }
            }

            if (CurrentPlayers[1].GetComponent<PlayerData>().playerId == 1)
            {
                if (CurrentPlayers[1].GetComponent<PlayerData>().SlotInUse == 0)
                {
                    currentp2Wpn = CurrentPlayers[1].GetComponent<PlayerData>().slotAweaponNumber;
                }
                else
                {
                    currentp2Wpn = CurrentPlayers[1].GetComponent<PlayerData>().slotBweaponNumber;
                }
            }
        }
    }
}
