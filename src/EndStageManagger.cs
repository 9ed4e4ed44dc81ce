/*
 * Runs the stage's closing boss sequence: a scripted camera move, then rounds of a button-prompt
 * power duel against the boss's lasers, then a fixed stage-clear camera shot. The goToPos1 flag
 * hands off to goToPos2, which turns on the player models through ObjectsOnOff and sets the boss
 * Attack animation. ShootTheLasers opens a round: it fires the lasers, shows the push prompts,
 * starts the NewButton cycle and schedules LevReset as a 10-second timeout. During a round, Update
 * drains each living player's power and compares it with pointsToWin. The first win stuns the boss
 * and sets lastHit one second later, so the next win plays the Dead animation and sets
 * bossDefeated, which pins the camera every frame after that.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class EndStageManagger : MonoBehaviour {

    public Transform camLastPos;
    public Transform camLastPos2;
    public Transform camStageClear;
    public GameObject mainCamera;
    public CamPlataforma camScript;
    /// <summary>
    /// Guards the repeating ShakeTheCamera invoke so that it is started only once, however many
    /// rounds ShootTheLasers opens.
    /// </summary>
    bool callOnce;
	public float timeShake;
    public float camSpeed;
    public float camRotSpeed;

    /// <summary>
    /// Camera stages run in order: goToPos1 is cleared and goToPos2 is set only when the camera
    /// exactly reaches camLastPos.
    /// </summary>
    public bool goToPos1;
    public bool goToPos2;
    public List<GameObject> objToActivate;
    public List<GameObject> objtoOff;

    public List<GameObject> p1Models;
    public List<GameObject> p2Models;

    /// <summary>
    /// Holds the objects tagged Player at the moment ObjectsOnOff runs; those objects are
    /// deactivated right after they are collected.
    /// </summary>
    public List<GameObject> CurrentPlayers = new List<GameObject>();

    [Header("Leviathan Settings -----------")]

    public Animator animLeviathan;
    public List<LaserScript>lasers;
    public Stage1Boss bossScript;
    bool checkReset;
    float elapsedReset;
    public float CheckResetAfterTime;

    public Health levHp;
    public GameObject SliderObj;

    [Header("Push Buttons Settings -----------")]

    public GameObject CanvasPlayersPushButtonsp1;
    public GameObject CanvasPlayersPushButtonsp2;
    public int buttonNumber;
    /// <summary>
    /// Previous prompt index, used by NewButton to avoid showing the same button twice in a row; it
    /// starts at 0.
    /// </summary>
    int LastNumber;
    public string typeOfControls;
    public Image p1CanvasButton;
    public Image p2CanvasButton;
    public List<Sprite> buttonImagPlay;
    public List<Sprite> buttonImgXbox;
    public List<string> buttonNames;

    /// <summary>
    /// Per-player duel power, drained here at powerDecrease per second and clamped at 0; it is
    /// public, so it is raised from outside this class.
    /// </summary>
    public float p1Power;
    public float p2Power;

    bool p1Alive;
    bool p2Alive;
    public bool fight;
    /// <summary>
    /// Threshold each living player must reach; with both players alive, both must reach it in the
    /// same frame.
    /// </summary>
    public float pointsToWin;

    public PlayerChargeButtons p1control;
    public PlayerChargeButtons p2control;
    public float timeNewButton;

    public Slider p1Slider;
    public Slider p2Slider;
    public float powerDecrease;

    public Color redColor;
    public Color yellowColor;
    public Color greenColor;

    public Image fillp1;
    public Image fillp2;

    /// <summary>
    /// False for the first successful duel (stun) and true for the second (kill); LastDamage sets
    /// it one second after a win.
    /// </summary>
    public bool lastHit;
    public ParticleSystem explotionHitBoss;
    public AudioSource explotionSound;
    /// <summary>
    /// Once set, Update forces the stage-clear camera pose on every frame.
    /// </summary>
    bool bossDefeated;

    public GameObject luzverde;

    public AudioSource screamBossSoundAdd;
    public AudioSource lasersFightSound;

    public TMP_Text textp1Hold;
    public TMP_Text textp2Hold;

    public GameObject lockContinues;

    /// <summary>
    /// Picks the prompt sprite set and the prompt label language, and applies the turbo speed for
    /// the fight; Update restores timeScale 1 after the boss is defeated.
    /// </summary>
    void Start()
    {
        luzverde.SetActive(false);

        typeOfControls = SettingsGamemanagger.Instance.typeOfControlImages;

        if(SettingsGamemanagger.Instance.lenguage == "english") {
            textp1Hold.text = "Hold";
            textp2Hold.text = "Hold";
        }

        if(SettingsGamemanagger.Instance.lenguage == "spanish") {
            textp1Hold.text = "mantener";
            textp2Hold.text = "mantener";
        }

        // Turbo mode runs the whole scene at 1.2 times normal speed; otherwise the time scale is
        // reset to 1.
        if(SettingsGamemanagger.Instance.turboMode == false) {
            Time.timeScale = 1f;
        }

        if(SettingsGamemanagger.Instance.turboMode == true) {
            Time.timeScale = 1.2f;
				}
    }

    void Update()
    {
        // The stage-clear state overrides any camera motion from the checks below, because it sets
        // the pose each frame and stops the shake.
        if(bossDefeated) {
						CancelInvoke("ShakeTheCamera");
						mainCamera.transform.position = camStageClear.position;
            mainCamera.transform.rotation = camStageClear.rotation;
            if(SettingsGamemanagger.Instance.turboMode == true) {
                Time.timeScale = 1f;
		}
				}

        // MoveTowards and RotateTowards return the exact target once it is within one step, so the
        // equality check below is eventually met.
        if (goToPos1)
        {
            mainCamera.transform.position = Vector3.MoveTowards(mainCamera.transform.position, camLastPos.position, camSpeed * Time.deltaTime);

            // The rotation rate is camRotSpeed times 100 degrees per second; for example,
            // camRotSpeed 0.9 gives 90 degrees per second.
            float step = camRotSpeed *100* Time.deltaTime;
            mainCamera.transform.rotation = Quaternion.RotateTowards(mainCamera.transform.rotation, camLastPos.rotation, step);

            // Both position and rotation must match before the sequence moves on, so the faster of
            // the two waits for the slower.
            if(mainCamera.transform.position == camLastPos.position && mainCamera.transform.rotation == camLastPos.rotation) {
                goToPos1 = false;
                goToPos2 = true;
                Invoke("CallObjectsOff", 0);
            }
        }

        if (goToPos2)
        {
            mainCamera.transform.position = Vector3.MoveTowards(mainCamera.transform.position, camLastPos2.position, camSpeed * Time.deltaTime);

            float step = camRotSpeed *100* Time.deltaTime;
            mainCamera.transform.rotation = Quaternion.RotateTowards(mainCamera.transform.rotation, camLastPos2.rotation, step);

            if(mainCamera.transform.position == camLastPos2.position && mainCamera.transform.rotation == camLastPos2.rotation) {
                goToPos2 = false;
                animLeviathan.SetBool("Attack", true);
            }

        }

        // Only living players are processed; a dead player's slider and power stay as they were.
        if(fight) {
            if(p1Alive) {
                // The slider shows the power from before this frame's decrease.
                p1Slider.value = p1Power;
                p1Power = p1Power - powerDecrease * Time.deltaTime;

                // Colour bands: below 2 is red, from 2 up to but not including 4 is yellow, and
                // above 4 is green; at exactly 4 no band matches and the previous colour stays.
                if(p1Power < 2) {
                    fillp1.color = redColor;
                }

                if(p1Power >= 2 && p1Power < 4) {
                    fillp1.color = yellowColor;
                }

                if(p1Power > 4) {
                    fillp1.color = greenColor;
                }

                // The clamp runs after the colour checks, so a negative value in one frame shows
                // red and then becomes 0.
                if(p1Power < 0) {
                    p1Power = 0;
                }
            }

            if(p2Alive) {
                p2Slider.value = p2Power;
                p2Power = p2Power - powerDecrease * Time.deltaTime;

                if(p2Power < 2) {
                    fillp2.color = redColor;
                }

                if(p2Power >= 2 && p2Power < 4) {
                    fillp2.color = yellowColor;
                }

                if(p2Power > 4) {
                    fillp2.color = greenColor;
                }

                if(p2Power < 0) {
                    p2Power = 0;
                }
            }


            // The three alive combinations are mutually exclusive, so at most one win branch runs
            // per frame.
            if(p1Alive && !p2Alive) {
                if(p1Power >= pointsToWin) {
                    // A first win ends the round early: the pending 10-second LevReset timeout is
                    // cancelled and LevReset runs now, which zeroes power, hides the prompts and
                    // schedules ResetFight after 5 seconds.
                    if(!lastHit) {
                        animLeviathan.SetBool("Stun", true);
                        // Without this cancel, the timeout set in ShootTheLasers would call
                        // LevReset a second time and schedule an extra ResetFight.
                        CancelInvoke("LevReset");
                        LevReset();
                        Invoke("LastDamage", 1f);
                        fight = false;
                        foreach(LaserScript script in lasers) {
                            script.DisableLaserCaller(0.5f);

                        }
                        explotionHitBoss.Play();
                        explotionSound.Play();
                        // Sets the boss health to a fixed value after the stun hit.
                        levHp.CurrentHp = 35f;
                    }

                    // This branch runs only when a later round is won after LastDamage has fired,
                    // which is at least one second after the stun.
                    if(lastHit) {
                        SliderObj.SetActive(false);
                        animLeviathan.SetBool("Dead", true);
                        CancelInvoke("LevReset");
                        LevReset();
                        Invoke("LastDamage", 1f);
                        fight = false;
                        foreach(LaserScript script in lasers) {
                            script.DisableLaserCaller(0.5f);

                        }
                        explotionHitBoss.Play();
                        explotionSound.Play();
												// The camera jumps straight to the stage-clear pose
												// instead of moving there, and bossDefeated keeps it
												// there.
												mainCamera.transform.position = camStageClear.position;
                        mainCamera.transform.rotation = camStageClear.rotation;
                        bossDefeated = true;

                        if(SettingsGamemanagger.Instance.arcadeMode == true) {
                            lockContinues.SetActive(true);
												}
					}
				}
			}

            // Mirrors the player 1 branch for player 2 playing alone.
            if(!p1Alive && p2Alive)
            {
                if(p2Power >= pointsToWin) {
                    if(!lastHit) {
                        animLeviathan.SetBool("Stun", true);
                        CancelInvoke("LevReset");
                        LevReset();
                        Invoke("LastDamage", 1f);
                         fight = false;
                        foreach(LaserScript script in lasers) {
                            script.DisableLaserCaller(0.5f);

                        }
                        explotionHitBoss.Play();
                        explotionSound.Play();
                        levHp.CurrentHp = 35f;
                    }

                    if(lastHit) {
                        SliderObj.SetActive(false);
                        animLeviathan.SetBool("Dead", true);
                        CancelInvoke("LevReset");
                        LevReset();
                        Invoke("LastDamage", 1f);
                        fight = false;
                        foreach(LaserScript script in lasers) {
                            script.DisableLaserCaller(0.5f);

                        }
                        explotionHitBoss.Play();
                        explotionSound.Play();
												mainCamera.transform.position = camStageClear.position;
                        mainCamera.transform.rotation = camStageClear.rotation;
                        bossDefeated = true;

                        if(SettingsGamemanagger.Instance.arcadeMode == true) {
                            lockContinues.SetActive(true);
												}
					}
                    print("HE GANAO p2");
				}
			}

            // In co-op the boss is beaten only when both powers are at or above pointsToWin in the
            // same frame, while each keeps draining on its own.
            if(p1Alive && p2Alive)
            {
                // Both players' powers are zeroed together by LevReset, so a win here counts for
                // both.
                if(p1Power >= pointsToWin && p2Power >= pointsToWin) {
                    if(!lastHit) {
                        animLeviathan.SetBool("Stun", true);
                        CancelInvoke("LevReset");
                        LevReset();
                        Invoke("LastDamage", 1f);
                        fight = false;
                        foreach(LaserScript script in lasers) {
                            script.DisableLaserCaller(0.5f);

                        }
                        explotionHitBoss.Play();
                        explotionSound.Play();
                        levHp.CurrentHp = 35f;
                    }

                    if(lastHit) {
                        SliderObj.SetActive(false);
                        animLeviathan.SetBool("Dead", true);
                        CancelInvoke("LevReset");
                        LevReset();
                        Invoke("LastDamage", 1f);
                        fight = false;
                        foreach(LaserScript script in lasers) {
                            script.DisableLaserCaller(0.5f);

                        }
                        explotionHitBoss.Play();
                        explotionSound.Play();
												mainCamera.transform.position = camStageClear.position;
                        mainCamera.transform.rotation = camStageClear.rotation;
                        bossDefeated = true;

                        if(SettingsGamemanagger.Instance.arcadeMode == true) {
                            lockContinues.SetActive(true);
												}
											}
				}
			}
		}
    }

		void CallObjectsOff()
		{
			ObjectsOnOff();

		}

		/// <summary>
		/// Restarts the attack animation and clears the stun; LevReset schedules this call 5
		/// seconds after each round ends.
		/// </summary>
		public void ResetFight()
		{
			animLeviathan.SetBool("Attack", true);
            animLeviathan.SetBool("Stun", false);
		}

		/// <summary>
		/// Arms the kill: the next win branch that runs takes the lastHit path.
		/// </summary>
		void LastDamage()
		{
			lastHit = true;
		}

		/// <summary>
		/// Enables one model per player, selected by character and colour names: index 0 or 1 for
		/// Ray, 2 or 3 for Asuna, and 4 or 5 for Z. If a name matches nothing, no model is turned
		/// on.
		/// </summary>
		public void ObjectsOnOff()
		{
            if(SettingsGamemanagger.Instance.p1Character == "Ray") {
                if(SettingsGamemanagger.Instance.p1CharacterColor == "RayGreen") {
                    p1Models[0].SetActive(true);
                }
                if(SettingsGamemanagger.Instance.p1CharacterColor == "RayRed") {
                    p1Models[1].SetActive(true);
                }
            }

            if(SettingsGamemanagger.Instance.p1Character == "Asuna") {
                if(SettingsGamemanagger.Instance.p1CharacterColor == "AsunaRed") {
                    p1Models[2].SetActive(true);
                }
                if(SettingsGamemanagger.Instance.p1CharacterColor == "AsunaBlue") {
                    p1Models[3].SetActive(true);
                }
            }

            if(SettingsGamemanagger.Instance.p1Character == "Z") {
                if(SettingsGamemanagger.Instance.p1CharacterColor == "Zorig") {
                    p1Models[4].SetActive(true);
                }
                if(SettingsGamemanagger.Instance.p1CharacterColor == "Zalt") {
                    p1Models[5].SetActive(true);
                }
            }
            



            if(SettingsGamemanagger.Instance.p2Character == "Ray") {
                if(SettingsGamemanagger.Instance.p2CharacterColor == "RayGreen") {
                    p2Models[0].SetActive(true);
                }
                if(SettingsGamemanagger.Instance.p2CharacterColor == "RayRed") {
                    p2Models[1].SetActive(true);
                }
            }

            if(SettingsGamemanagger.Instance.p2Character == "Asuna") {
                if(SettingsGamemanagger.Instance.p2CharacterColor == "AsunaRed") {
                    p2Models[2].SetActive(true);
                }
                if(SettingsGamemanagger.Instance.p2CharacterColor == "AsunaBlue") {
                    p2Models[3].SetActive(true);
                }
            }

            if(SettingsGamemanagger.Instance.p2Character == "Z") {
                if(SettingsGamemanagger.Instance.p2CharacterColor == "Zorig") {
                    p2Models[4].SetActive(true);
                }
                if(SettingsGamemanagger.Instance.p2CharacterColor == "Zalt") {
                    p2Models[5].SetActive(true);
                }
            }
            







            // Scene objects are swapped before the players are collected, so the player search
            // runs after the new objects are active.
            foreach (GameObject obj in objToActivate)
			{
				 obj.SetActive(true);
			}
			 foreach (GameObject obj in objtoOff)
			{
				 obj.SetActive(false);
			}

			// FindGameObjectsWithTag returns only active objects, so the alive flags reflect which
			// players were active at this moment; a player id of 0 sets p1Alive and 1 sets
			// p2Alive.
			CurrentPlayers = new List<GameObject>( GameObject.FindGameObjectsWithTag("Player") );

			for(int i = 0; i < CurrentPlayers.Count; i++)
			{
				int id = CurrentPlayers[i].GetComponent<Health>().playerId;
				if(id == 0) 
				{
					p1Alive = true;
				}

				if(id == 1) 
				{
					p2Alive = true;
				}
			}

			// The live player objects are hidden for the duel, and the enabled models above stand
			// in for them.
			foreach (GameObject obj in CurrentPlayers)
			{
				 obj.SetActive(false);
			}


			
		}

		/// <summary>
		/// Starts one duel round; the prompts and input are enabled only for players counted as
		/// alive in ObjectsOnOff.
		/// </summary>
		public void ShootTheLasers()
		{
			foreach (LaserScript script in lasers)
			{
				script.ShootLaser(10f);

			}
			if(p1Alive)
			{
				CanvasPlayersPushButtonsp1.SetActive(true);
				 p1control.canPush = true;
			}

			if(p2Alive)
			{
				CanvasPlayersPushButtonsp2.SetActive(true);
				 p2control.canPush = true;
			}
			checkReset = true;
			// This 10-second timeout ends the round if no one wins first; the win branches in
			// Update cancel it.
			Invoke("LevReset", 10f);
			fight = true;
			// The shake repeats for the rest of the scene, but ShakeTheCamera only shakes while
			// fight is true.
			if(!callOnce)
			{
			callOnce = true;
			InvokeRepeating("ShakeTheCamera", 0, timeShake);

			}

			lasersFightSound.Play();
			NewButton();
			// The scream plays 4 seconds into the round whether or not the round is still running.
			Invoke("ScreamAngry", 4f);

		}

		void ScreamAngry()
		{
			screamBossSoundAdd.Play();
		}

		/// <summary>
		/// Called by InvokeRepeating every timeShake seconds; the fight check makes the shake stop
		/// between rounds.
		/// </summary>
		void ShakeTheCamera()
		{
			if(fight)
			{
			camScript.camMinShake();
			}
		}

		/// <summary>
		/// Ends a round, by timeout or by a win: it clears Attack, blocks input, hides the prompts,
		/// zeroes both powers and schedules ResetFight after 5 seconds.
		/// </summary>
		void LevReset()
		{
			lasersFightSound.Stop();
			animLeviathan.SetBool("Attack", false);
			p1control.canPush = false;
			p2control.canPush = false;
			CanvasPlayersPushButtonsp1.SetActive(false);
			CanvasPlayersPushButtonsp2.SetActive(false);
			// ResetFight sets Attack again, which restarts the boss cycle for another round.
			Invoke("ResetFight", 5f);
			p1Power = 0;
			p2Power = 0;
			fight = false;

		}

		/// <summary>
		/// Shows a new random prompt every timeNewButton seconds while fight is true; once fight is
		/// false, the next scheduled call does nothing and the cycle stops.
		/// </summary>
		void NewButton()
		{
			if(fight)
			{
				 // Random.Range with int arguments excludes the maximum, so the index is 0, 1 or
				 // 2; it selects the sprite and the button name from matching lists.
				 buttonNumber = Random.Range(0,3);
				// Only a new index schedules the next prompt; a repeated index goes to the
				// recursive reroll below, so there is one pending NewButton at a time.
				if(buttonNumber != LastNumber)
				 {
					 if(typeOfControls == "ps4")
					 {
							 if(p1Alive)
							 {
								 p1CanvasButton.sprite = buttonImagPlay[buttonNumber];
								p1CanvasButton.transform.localScale = new Vector3( 0.75f, 0.75f, 0.75f);
								 p1control.buttonPress = buttonNames[buttonNumber];
							 }

							if(p2Alive)
							 {
								  p2CanvasButton.sprite = buttonImagPlay[buttonNumber];
									p2CanvasButton.transform.localScale = new Vector3( 0.75f, 0.75f, 0.75f);
									 p2control.buttonPress = buttonNames[buttonNumber];
							 }
					 }
					 
					 if(typeOfControls == "xbox")
					 {
							 if(p1Alive)
							 {
								 p1CanvasButton.sprite = buttonImgXbox[buttonNumber];
								p1CanvasButton.transform.localScale = new Vector3( 0.75f, 0.75f, 0.75f);
								 p1control.buttonPress = buttonNames[buttonNumber];
							 }

							if(p2Alive)
							 {
								  p2CanvasButton.sprite = buttonImgXbox[buttonNumber];
									p2CanvasButton.transform.localScale = new Vector3( 0.75f, 0.75f, 0.75f);
									 p2control.buttonPress = buttonNames[buttonNumber];
							 }
					 }
					Invoke("NewButton", timeNewButton);
				 }
				// Rerolls until the index differs from the last one; since LastNumber starts at 0,
				// the first prompt of the scene is index 1 or 2.
				if(buttonNumber == LastNumber) {
					NewButton();
				}
				LastNumber = buttonNumber;
			}
		}

}
