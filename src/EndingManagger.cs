/*
 * Runs the end-of-stage cutscene. Start hides objectsOff, halts both mutant bosses and begins a
 * fade to black. Each frame, Update freezes tagged players and resets the time scale. When the
 * screen is fully black, it records each player's equipped weapon index, hides the real players
 * and bosses, and starts StartMovie. StartMovie places the camera, shows the fakePlayers models
 * with those weapons, fades back in and times the boss and doctor animations. Update also carries
 * out the camera glide and turn that StartMovie flags. FakePlayersWeapons reads currentp1Wpn and
 * currentp2Wpn from here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class EndingManagger : MonoBehaviour
{
    [Header("Camera Settings -----------")]
    public GameObject mainCamera;
    /// <summary>
    /// cam1Pos is the cut the camera jumps to when the movie starts; cam2Pos is the target of both
    /// the glide and the turn.
    /// </summary>
    public Transform cam1Pos, cam2Pos;
    public float camSpeed, camRotSpeed;
    public bool goPos2, goRot2;
    public GameObject stageClearCanvas;
    public MutantsManagger mmanagger;
    public Light linterna;

    [Header("Canvas Settings -----------")]
    public CanvasGroup blackImg;
    public float speedFade, speedDissolve;
    public bool goBlack, dissolve;
    public float timeCinema;

    [Header("Players Settings -----------")]
    public bool checkPlayers;
    public Transform p1Pos, p2Pos;
    public List<GameObject> fakePlayers;
    public List<GameObject> p1wpns, p2wpns;
    /// <summary>
    /// Indices into p1wpns and p2wpns, and into each fake player's weapon list; a player slot that
    /// isn't found keeps its previous value.
    /// </summary>
    public int currentp1Wpn, currentp2Wpn;
    public List<GameObject> CurrentPlayers = new List<GameObject>();

    [Header("Bosses Settings -----------")]
    public Animator boss1Anim;
    public Animator boss2Anim;
    public List<GameObject> mutantBosses;

    [Header("Doctor Settings -----------")]
    public Animator doctorAnim;
    public GameObject canvasClock;
    public List<GameObject> objectsOff;
    public GameObject lockContinues;

    void Start()
    {
        foreach (GameObject obj in objectsOff)
        {
            obj.SetActive(false);
        }
        // mutantBosses must hold a BlueMutantAttacks at index 0 and a RedMutantAttacks at index 1;
        // the same calls run again once the screen is black.
        mutantBosses[0].GetComponent<BlueMutantAttacks>().StopAll();
        mutantBosses[1].GetComponent<RedMutantAttacks>().StopAll();
        goBlack = true;
        checkPlayers = true;
        if (SettingsGamemanagger.Instance.arcadeMode)
        {
            lockContinues.SetActive(true);
        }
    }

    void Update()
    {
        // Any slowed or paused time scale goes back to 1 every frame, since the fades use
        // deltaTime and the movie uses WaitForSeconds, which both follow timeScale.
        if (Time.timeScale < 1)
        {
            Time.timeScale = 1;
        }
        // checkPlayers is never cleared in this class, so players are re-scanned each frame; once
        // deactivated, FindGameObjectsWithTag stops returning them and the list empties.
        if (checkPlayers)
        {
            CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));
            foreach (GameObject obj in CurrentPlayers)
            {
                obj.GetComponent<Health>().shieldOn = true;
                obj.GetComponent<PlayerWeapon>().enabled = false;
                // Movement is only turned off once grounded, so a player in mid-air keeps falling
                // and is frozen on a later frame.
                if (obj.GetComponent<PlayerMovement>().ControllerGrounded)
                {
                    obj.GetComponent<PlayerMovement>().enabled = false;
                }
            }
        }

        if (goBlack)
        {
            // The fade rate is per second, so a speedFade of 0.5 reaches full black in 2 s.
            blackImg.alpha += speedFade * Time.deltaTime;
            if(blackImg.alpha >= 1)
            {                
                goBlack = false;                
                canvasClock.SetActive(false);
                mutantBosses[0].GetComponent<BlueMutantAttacks>().StopAll();
                mutantBosses[1].GetComponent<RedMutantAttacks>().StopAll();
                foreach (GameObject obj in mutantBosses)
                {
                    obj.SetActive(false);
                }
                // Weapons are read before the players are deactivated, while the list still holds
                // them; this block runs once because goBlack was cleared above.
                if (CurrentPlayers.Count > 0)
                {
                    GetWeaponsData();
                    foreach (GameObject p in CurrentPlayers)
                    {
                        p.SetActive(false);
                    }
                }
                StartCoroutine("StartMovie");                
            }
        }
        if (dissolve)
        {
            blackImg.alpha -= speedDissolve * Time.deltaTime;
            if (blackImg.alpha <= 0)
            {
                dissolve = false;
            }
        }

        if (goPos2)
        {
            mainCamera.transform.position = Vector3.MoveTowards(mainCamera.transform.position, cam2Pos.position, camSpeed * Time.deltaTime);
            if (mainCamera.transform.position == cam2Pos.position)
            {
                goPos2 = false;
            }
        }

        if (goRot2)
        {
            // The turn runs at camRotSpeed*50 degrees per second and stops when the rotation
            // matches cam2Pos exactly.
            float step = (camRotSpeed * 50) * Time.deltaTime;
            mainCamera.transform.rotation = Quaternion.RotateTowards(mainCamera.transform.rotation, cam2Pos.rotation, step);
            if (mainCamera.transform.rotation == cam2Pos.rotation)
            {
                goRot2 = false;
            }
        }
    }

    /// <summary>
    /// After timeCinema, it cuts the camera and shows the fake players; 1 s later it shows their
    /// weapons and starts the fade-in, glide and music-off. Then: boss2 death at +2 s, fall at
    /// +1.25 s, camera turn at +1 s, doctor looks around at +2 s, hands at +5 s, stage clear at +3
    /// s.
    /// </summary>
    IEnumerator StartMovie()
    {
        // A 0.01 near clip plane keeps geometry very close to the camera from being cut off.
        mainCamera.GetComponent<Camera>().nearClipPlane = 0.01f;
        linterna.intensity = 1.7f;
        yield return new WaitForSeconds(timeCinema);
        mainCamera.transform.position = cam1Pos.position;
        mainCamera.transform.rotation = cam1Pos.rotation;
        foreach (GameObject p in fakePlayers)
        {
            p.SetActive(true);
        }
        // Every weapon is hidden first, so only the recorded index is visible afterward.
        foreach (GameObject p in p1wpns)
        {
            p.SetActive(false);
        }
        foreach (GameObject p in p2wpns)
        {
            p.SetActive(false);
        }
        yield return new WaitForSeconds(1);
        p1wpns[currentp1Wpn].SetActive(true);
        p2wpns[currentp2Wpn].SetActive(true);        
        mmanagger.musicOff = true;
        dissolve = true;
        goPos2 = true;
        yield return new WaitForSeconds(2f);
        boss2Anim.SetBool("dead", true);
        yield return new WaitForSeconds(1.25f);
        boss2Anim.SetBool("fall", true);
        yield return new WaitForSeconds(1f);
        goRot2 = true;
        yield return new WaitForSeconds(2f);
        doctorAnim.SetBool("lookAround", true);
        yield return new WaitForSeconds(5f);
        doctorAnim.SetBool("hands", true);
        yield return new WaitForSeconds(3f);
        stageClearCanvas.SetActive(true);
    }

    /// <summary>
    /// Maps up to two players to slots by playerId (0 to p1, 1 to p2) whatever their list order,
    /// using slotAweaponNumber when SlotInUse is 0 and slotBweaponNumber otherwise; e.g. [id 1 on
    /// slot B=3, id 0 on slot A=2] gives currentp1Wpn=2 and currentp2Wpn=3.
    /// </summary>
    void GetWeaponsData()
    {
        if (CurrentPlayers.Count > 0)
        {
            if(CurrentPlayers[0].GetComponent<PlayerData>().playerId == 0)
            {
                if(CurrentPlayers[0].GetComponent<PlayerData>().SlotInUse == 0)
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
        // StartMovie later hides all weapons and re-enables these same indices.
        p1wpns[currentp1Wpn].SetActive(true);
        p2wpns[currentp2Wpn].SetActive(true);
    }
}
