/*
 * Turns a player ship's health into visible damage and handles death and respawn. CheckShipStats
 * maps health 2, 1, and 0 or less to three stages; each stage hides real weapon parts, drops
 * detached fake copies that Update flies off, and hides those after a delay. Death also disables
 * the collider, adjusts the player's lives in the SettingsGamemanagger singleton by game mode, and
 * refreshes the HUD through PlayerShipData. After offDeadTime it either resets the ship at its
 * respawn point or shows the continue or game-over canvas and destroys the ship.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerShipDamage : MonoBehaviour
{
    public BoxCollider playerBc;
    public PlayerShipMovement moveScript;
    public List<GameObject> trueWpns;
    public List<GameObject> fakeWpns;
    public float speed;
    public float offTime;
    public float offDeadTime;
    public bool firstHit;
    public bool secondHit;
    public bool deadHit;
    public ShipHealth hpScript;
    public ParticleSystem explotionFx;
    public PlayerShipSound soundScript;
    public List<GameObject> objOff;
    public CamPlataforma camScript;
    public List<ParticleSystem> ligthsShips;
    public List<ParticleSystem> smallExplotions;

    [Header("Canvas Settings -----------")]
    public int currentLives;
    public int playerID;
    public GameObject dataCanvas;
    public GameObject ContinueCanvasObj;
    public GameObject gameOverCanvasObj;
    public CanvasGroup boostSliderAlpha;
    public PlayerShipData dataScript;
    public GameObject canvas2DObj;
    public GameObject canvas3DObj;
    /// <summary>
    /// The boost slider is picked by the inspector playerID, before DeathShip refreshes it from
    /// moveScript; an ID other than 0 or 1 leaves boostSliderAlpha as assigned, and the alpha line
    /// below needs it set.
    /// </summary>
    void Start()
    {
        camScript = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CamPlataforma>();


        if (playerID == 0)
        {
            boostSliderAlpha = GameObject.FindGameObjectWithTag("BoostCanvasSlider").GetComponent<CanvasGroup>();
        }
        if (playerID == 1)
        {
            boostSliderAlpha = GameObject.FindGameObjectWithTag("BoostCanvasSliderP2").GetComponent<CanvasGroup>();
        }

        boostSliderAlpha.alpha = 0.75f;

        dataScript.RefreshLifePoints();
        dataScript.RefreshLifes();
        dataScript.RefresBombs();

        // Only one of the two HUD canvases is turned on, chosen by whether this is the head boss
        // fight.
        if (SettingsGamemanagger.Instance.isHeadBossFight)
        {
            canvas3DObj.SetActive(true);
        }

        if (!SettingsGamemanagger.Instance.isHeadBossFight)
        {
            canvas2DObj.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (firstHit)
        {
            // Translate moves in each piece's own axes, in units per second; with speed 4 this
            // piece drifts 4 right and 2 down per second, and fakeWpns[3] moves the opposite way
            // on both axes.
            fakeWpns[2].transform.Translate(speed * Time.deltaTime, -speed / 2 * Time.deltaTime, 0);
            fakeWpns[3].transform.Translate(-speed * Time.deltaTime, speed / 2 * Time.deltaTime, 0);
        }

        if (secondHit)
        {
            fakeWpns[0].transform.Translate(speed * Time.deltaTime, speed / 2 * Time.deltaTime, 0);
            fakeWpns[1].transform.Translate(-speed * Time.deltaTime, speed / 2 * Time.deltaTime, 0);
        }

        if (deadHit)
        {
            // Death pieces fly at double speed, while fakeWpns[6] drifts slower: speed/3 left and
            // speed/2 up per second.
            fakeWpns[4].transform.Translate(speed * 2 * Time.deltaTime, speed * 2 * Time.deltaTime, 0);
            fakeWpns[5].transform.Translate(-speed * 2 * Time.deltaTime, speed * 2 * Time.deltaTime, 0);
            fakeWpns[6].transform.Translate(-speed / 3 * Time.deltaTime, speed / 2 * Time.deltaTime, 0);
        }
    }

    /// <summary>
    /// Called after health changes. Health 3 or more does nothing; a drop straight from 3 to 1
    /// still plays the first stage, because SecondHitToShip runs it when firstHit is unset.
    /// </summary>
    public void CheckShipStats()
    {
        if (hpScript.currentHealth == 2)
        {
            FirstHitToShip();
        }
        if (hpScript.currentHealth == 1)
        {
            SecondHitToShip();
        }
        if (hpScript.currentHealth <= 0)
        {
            DeathShip();
        }
    }

    public void FirstHitToShip()
    {
        firstHit = true;

        trueWpns[2].SetActive(false);
        trueWpns[3].SetActive(false);

        // Unparenting keeps the fake pieces in world space so they fall away instead of following
        // the ship; their positions are copied from the real parts before they appear.
        fakeWpns[2].transform.parent = null;
        fakeWpns[3].transform.parent = null;

        fakeWpns[2].transform.position = trueWpns[2].transform.position;
        fakeWpns[3].transform.position = trueWpns[3].transform.position;

        fakeWpns[2].SetActive(true);
        fakeWpns[3].SetActive(true);

        camScript.camMinnnnnShake();

        ligthsShips[0].Play();
        ligthsShips[1].Play();

        smallExplotions[0].Play();
        smallExplotions[1].Play();

        soundScript.PlaySmallCrash();

        // Offf only hides the pieces; they stay unparented and are not moved back.
        Invoke("Offf", offTime);
    }
    void Offf()
    {
        fakeWpns[2].SetActive(false);
        fakeWpns[3].SetActive(false);
    }

    public void SecondHitToShip()
    {
        if (!firstHit)
        {
            FirstHitToShip();
        }

        secondHit = true;

        trueWpns[0].SetActive(false);
        trueWpns[1].SetActive(false);

        fakeWpns[0].transform.parent = null;
        fakeWpns[1].transform.parent = null;

        fakeWpns[0].transform.position = trueWpns[0].transform.position;
        fakeWpns[1].transform.position = trueWpns[1].transform.position;

        fakeWpns[0].SetActive(true);
        fakeWpns[1].SetActive(true);

        camScript.camMinShake();

        ligthsShips[2].Play();
        ligthsShips[3].Play();
        ligthsShips[4].Play();
        ligthsShips[5].Play();

        smallExplotions[2].Play();
        smallExplotions[3].Play();

        soundScript.PlaySmallCrash();

        Invoke("OfffB", offTime);
    }
    void OfffB()
    {
        fakeWpns[0].SetActive(false);
        fakeWpns[1].SetActive(false);
    }

    void DeathShip()
    {
        // Earlier stages run here if they were skipped, so a one-shot kill still sheds every
        // piece.
        if (!firstHit)
        {
            FirstHitToShip();
        }

        if (!secondHit)
        {
            SecondHitToShip();
        }

        playerBc.enabled = false;
        explotionFx.Play();
        soundScript.PlayDead();
        deadHit = true;
        foreach(ParticleSystem particle in ligthsShips)
        {
            particle.Stop();
        }

        trueWpns[4].SetActive(false);
        trueWpns[5].SetActive(false);

        fakeWpns[4].transform.parent = null;
        fakeWpns[5].transform.parent = null;

        fakeWpns[4].transform.position = trueWpns[4].transform.position;
        fakeWpns[5].transform.position = trueWpns[5].transform.position;

        // fakeWpns[6] starts at the ship's own position rather than at a real part.
        fakeWpns[6].transform.position = transform.position;

        fakeWpns[4].SetActive(true);
        fakeWpns[5].SetActive(true);
        fakeWpns[6].SetActive(true);

        foreach (GameObject disableObj in objOff)
        {
            disableObj.SetActive(false);
        }

        camScript.camNormalShake();

        // playerID is refreshed from the movement script here; the lives and respawn branches use
        // this value.
        playerID = moveScript.playerId;

        // Story and arcade modes are separate checks; with both flags set, lives are first reset
        // to 3 and then lowered to 2.
        if (SettingsGamemanagger.Instance.storyMode)
        {
            dataScript.myDataHolder.gameObject.GetComponent<CanvasStoryModeManagger>().Newp1Death();
            if(playerID == 0)
            {
                SettingsGamemanagger.Instance.player1Lives = 3;
            }
            if (playerID == 1)
            {
                SettingsGamemanagger.Instance.player2Lives = 3;
            }
            
        }

        if (SettingsGamemanagger.Instance.arcadeMode)
        {
            if (playerID == 0)
            {
                SettingsGamemanagger.Instance.player1Lives --;
            }
            if (playerID == 1)
            {
                SettingsGamemanagger.Instance.player2Lives --;
            }
        }

        // With lives now below 1, RefreshLifes also hands this script its continue, game-over and
        // data canvases, which CheckPlayerStatus uses.
        dataScript.RefreshLifes();

        Invoke("OfffDeath", offDeadTime);
    }

    void OfffDeath()
    {
        fakeWpns[4].SetActive(false);
        fakeWpns[5].SetActive(false);
        fakeWpns[6].SetActive(false);

        // The ship is reset while still frozen: movement and shooting stay off, all real parts and
        // objOff entries return, health goes to 3, and the stage flags clear so the next hit
        // starts at stage one.
        transform.position = moveScript.playerRespawnPos;

        moveScript.canMove = false;
        moveScript.canShoot = false;

        foreach (GameObject trueObj in trueWpns)
        {
            trueObj.SetActive(true);
        }

        foreach (GameObject disableObj in objOff)
        {
            disableObj.SetActive(true);
        }

        hpScript.currentHealth = 3;

        firstHit = false;
        secondHit = false;
        deadHit = false;

        // Example in arcade mode: player 1 at 1 life dies, DeathShip lowers it to 0, and this call
        // takes the out-of-lives branch.
        CheckPlayerStatus();
    }

    void CheckPlayerStatus()
    {
        if(playerID == 0)
        {
            if (SettingsGamemanagger.Instance.player1Lives >= 1)
            {
                // With lives left, the ship goes back to the movement script as returning, with 3
                // bombs and a refreshed HUD.
                moveScript.isReturning = true;
                moveScript.currentBombs = 3;
                dataScript.RefresBombs();
                dataScript.RefreshLifePoints();
                dataScript.RefreshLifes();

                if (SettingsGamemanagger.Instance.isHeadBossFight)
                {
                    canvas3DObj.SetActive(true);
                }

                if (!SettingsGamemanagger.Instance.isHeadBossFight)
                {
                    canvas2DObj.SetActive(true);
                }
            }

            if (SettingsGamemanagger.Instance.player1Lives < 1)
            {
                // Out of lives: the boost slider is hidden and the continue canvas shows if
                // continues remain; otherwise the data canvas gives way to game over, the player
                // is flagged and the manager checks the whole game. The ship object is destroyed
                // in both cases.
                boostSliderAlpha.alpha = 0;
                if(SettingsGamemanagger.Instance.p1Continues > 0)
                {
                    ContinueCanvasObj.SetActive(true);
                }

                if(SettingsGamemanagger.Instance.p1Continues <= 0)
                {
                    dataCanvas.SetActive(false);
                    gameOverCanvasObj.SetActive(true);
                    SettingsGamemanagger.Instance.p1GameOver = true;
                    SettingsGamemanagger.Instance.CheckGameOver();

                }
                Destroy(gameObject);
            }
        }

        if(playerID == 1)
        {
            if (SettingsGamemanagger.Instance.player2Lives >= 1)
            {
                moveScript.isReturning = true;
                moveScript.currentBombs = 3;
                dataScript.RefresBombs();
                dataScript.RefreshLifePoints();
                dataScript.RefreshLifes();

                if (SettingsGamemanagger.Instance.isHeadBossFight)
                {
                    canvas3DObj.SetActive(true);
                }

                if (!SettingsGamemanagger.Instance.isHeadBossFight)
                {
                    canvas2DObj.SetActive(true);
                }
            }

            // Same rules as player 1, using player 2's lives, continues and game-over flag.
            if (SettingsGamemanagger.Instance.player2Lives < 1)
            {
                boostSliderAlpha.alpha = 0;
                if (SettingsGamemanagger.Instance.p2Continues > 0)
                {
                    ContinueCanvasObj.SetActive(true);
                }

                if (SettingsGamemanagger.Instance.p2Continues <= 0)
                {
                    dataCanvas.SetActive(false);
                    gameOverCanvasObj.SetActive(true);
                    SettingsGamemanagger.Instance.p2GameOver = true;
                    SettingsGamemanagger.Instance.CheckGameOver();

                }
                Destroy(gameObject);
            }
        }

    }
}
