/*
 * Tracks hit points for players and many enemy kinds, with the typeOfCharacter and bodyType
 * strings choosing which branches run. For players, Start reads lives from the
 * SettingsGamemanagger singleton. For listed kinds it gathers materials for the metal-damage
 * effect, and it derives HP thresholds from the starting CurrentHp. ReceiveDamage plays impact
 * sounds through MasterAudio.AudioResources and updates per-kind counters, then returns early
 * while a shield is up. Otherwise it subtracts HP and fires threshold effects; at zero or below it
 * adjusts lives or score and calls FindDeathScript, which hands the death to that kind's own
 * component. The shield coroutines toggle shieldOn and clear dead when they finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Health : MonoBehaviour
{
    [Header("General Settings -----------")]
    public bool isPlayer;
    public int playerId;
    /// <summary>
    /// Rewired input player looked up by playerId in Start; only assigned when isPlayer is set.
    /// </summary>
    Rewired.Player player;
    /// <summary>
    /// Mirror of this player's lives count held in SettingsGamemanagger; refreshed from it in Start
    /// and after a lethal hit in arcade mode or on a bike.
    /// </summary>
    public int Lives;
    /// <summary>
    /// Starting HP as configured; Start may scale it by 1.6 with several players or force it to 2
    /// for a Mine, and the thresholds derived in Start are fractions of it.
    /// </summary>
    public float CurrentHp;
    public string bodyType;
    public string typeOfCharacter;
    /// <summary>
    /// True only while shieldOnControl runs; shieldOnControlItem reads it to decide whether to take
    /// over an active respawn shield.
    /// </summary>
    public bool shieldCoroutineRunnig;
    public List<GameObject> CurrentPlayers = new List<GameObject>();
    public bool useHpFor2Players;

	public CanvasStoryModeManagger myCanvasDeathsManagger;
	/// <summary>
	/// When set, the paths that end a shield skip shieldFxScript.ResetMeshGoe; it is read for
	/// nothing else here.
	/// </summary>
	public bool isZ;



	[Header("Player Settings -----------")]
	public PlayerData dataScript;
    public PlayerMovement moveScript;
    /// <summary>
    /// While true, ReceiveDamage still plays sounds and updates counters but returns before
    /// touching HP, unless holeDamage is set.
    /// </summary>
    public bool shieldOn;
    public GameObject shieldfxObj;
	public PSMeshRendererUpdater shieldFxScript;
    public float shieldDuration;


	[Header("Death Settings -----------")]
	public bool holeDamage;
    /// <summary>
    /// Set after a lethal hit; guards lives, score and metal-damage effects against repeat kills,
    /// and the shield coroutines clear it when they finish.
    /// </summary>
    public bool dead;
    public float pointsForPlayer;


	[Header("Tank Settings -----------")]
	public List<MeshRenderer> searchMaterialObjects;
    public List<SkinnedMeshRenderer> searchMaterialSkinnedObjects;
    public RedMetalControl metaldamageScript;
    public bool teamLeader;
    /// <summary>
    /// Needs at least four entries when terminator is set, because Start writes indices 0 to 3.
    /// </summary>
    public List<float> terminatorCheckpoints;
    /// <summary>
    /// Index of the next checkpoint to trigger; it advances by at most one per hit.
    /// </summary>
    public int currentCheckpoint;
    public bool terminator;

	[Header("Zombie Settings -----------")]
	public bool headOff;
    public float dropArmHp;
    /// <summary>
    /// Compared against neckY to decide whether a zombie hit counts as a head shot; this class
    /// reads it but never sets it.
    /// </summary>
    public float DamageY;
    /// <summary>
    /// The head drops once CurrentHeadShots is strictly greater than this, so a value of 3 takes
    /// four head-height Normal hits.
    /// </summary>
    public int headBulletsNeeded;
    public float neckY;
    public float CurrentHeadShots;

    bool armOff;
    /// <summary>
    /// For a Zombie, counts Fire hits taken without a shield (four trigger HalfBurned); for a
    /// SheBot it is read as an HP threshold instead.
    /// </summary>
    public float fireDamage;
    /// <summary>
    /// For a Zombie, counts BigLaser hits taken without a shield (four trigger HalfLight); for a
    /// SheBot it is read as an HP threshold instead.
    /// </summary>
    public float laserDamage;
    /// <summary>
    /// One-shot latch so the burn effect fires once; SheBot reuses it for its second damage level.
    /// </summary>
    bool burning;

    bool lightning;

	[Header("Torret Settings -----------")]
    public float halfHp;
    bool smokeOn;

	[Header("Drop Settings -----------")]
	public DropItem dropScript;


	[Header("St4 boss mutants Settings -----------")]
	public bool isBossSt4;
    public MutantBossesHpControl bossesMixHp;
    public bool  isHeartBoss;

	//st8 boss
	[Header("St8 boss Settings -----------")]
	public bool st8Boss;
    public BossSt8Move bossSt8Move;

	// Use this for initialization
	void Start()
    {
        // Players take their id from the movement script, except bikes, which keep the serialized
        // playerId.
        if(isPlayer)
        {
            if(typeOfCharacter != "BikePlayer")
            {
                playerId = moveScript.playerId;
            }

            player = Rewired.ReInput.players.GetPlayer(playerId);


            if(playerId == 0)
            {
                Lives = SettingsGamemanagger.Instance.player1Lives;


				// A pending continue grants the respawn shield once; clearing the flag stops the
				// next spawn from getting it too.
				if (SettingsGamemanagger.Instance.p1useContinue)
				{
					StartCoroutine("shieldOnControl");
					SettingsGamemanagger.Instance.p1useContinue = false;
				}

				// GameObject.Find needs an object named CanvasPlayer1 in the scene; its manager
				// receives story-mode death notices.
				myCanvasDeathsManagger = GameObject.Find("CanvasPlayer1").GetComponent<CanvasStoryModeManagger> ();
            }

            if (playerId == 1)
            {
                Lives = SettingsGamemanagger.Instance.player2Lives;


				
				if (SettingsGamemanagger.Instance.p2useContinue)
				{
					StartCoroutine("shieldOnControl");
					SettingsGamemanagger.Instance.p2useContinue = false;
				}

				myCanvasDeathsManagger = GameObject.Find("CanvasPlayer2").GetComponent<CanvasStoryModeManagger> ();

			}

		

			dataScript.UpdateLives(Lives);
        }

        // Copies each listed renderer's material into metaldamageScript.myMaterials;
        // Renderer.material returns an instance owned by that renderer, so changes made through
        // these entries affect only this object.
        if(typeOfCharacter == "Tank" || typeOfCharacter == "Hearth" || typeOfCharacter == "Watcher" || typeOfCharacter == "SniperEye"
            || typeOfCharacter == "EyesDropper" || typeOfCharacter == "Turtle" || typeOfCharacter == "BigHeadBoss")
        {

            if (searchMaterialObjects.Count > 0)
            {
                foreach (MeshRenderer x in searchMaterialObjects)
                {
                    Material newMat = x.GetComponent<MeshRenderer>().material;
                    metaldamageScript.myMaterials.Add(newMat);
                }
            }

            if (searchMaterialSkinnedObjects.Count > 0)
            {
                foreach (SkinnedMeshRenderer y in searchMaterialSkinnedObjects)
                {
                    Material newMat = y.GetComponent<SkinnedMeshRenderer>().material;
                    metaldamageScript.myMaterials.Add(newMat);
                }
            }
        }


        // Checkpoints sit at 80, 60, 40 and 20 percent of starting HP: 500 HP gives 400, 300, 200
        // and 100. These and dropArmHp are taken before the two-player scaling below, so they stay
        // fractions of the unscaled value.
        if (terminator)
        {
            terminatorCheckpoints[0] = (CurrentHp * 0.8f);
            terminatorCheckpoints[1] = (CurrentHp * 0.6f);
            terminatorCheckpoints[2] = (CurrentHp * 0.4f);
            terminatorCheckpoints[3] = (CurrentHp * 0.2f);
        }


        if(typeOfCharacter == "Zombie")
        {
            dropArmHp = (CurrentHp * 0.5f);
        }

        // With more than one object tagged Player present at Start, HP grows by 60 percent: 100
        // becomes 160, halfHp then becomes 80, while a zombie's dropArmHp stays 50.
        if (useHpFor2Players)
        {
            CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));

            if (CurrentPlayers.Count > 1)
            {
                CurrentHp = (CurrentHp * 1.6f);

            }

        }

        halfHp = CurrentHp / 2;



        // A Mine is set to exactly 2 HP whenever several players are present, whatever its
        // configured value.
        if (typeOfCharacter == "Mine")
        {
            CurrentPlayers = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));

            if (CurrentPlayers.Count > 1)
            {
                CurrentHp = 2f;
            }
        }


        if (typeOfCharacter == "EyesDropper")
        {
            GetComponent<BrainBossEyesManagger>().midHealth = halfHp;
        }

    }



    /// <summary>
    /// typeDamage is matched against fixed strings. damageOwner must be non-null when this hit
    /// kills a Player, HumanEnemy or Tank, because its components are read there. The phases run in
    /// order: forwarding to bosses, per-body sounds and counters, the shield check, HP subtraction
    /// with threshold effects, then death.
    /// </summary>
    public void ReceiveDamage(string typeDamage, float damagePoints, GameObject damageOwner)
    {

        // St4 and St8 bosses forward raw damage to their controllers before the shield check, so
        // it reaches them even when shieldOn blocks the local HP change.
        if (isBossSt4)
        {
            bossesMixHp.ReceiveDamage(damagePoints);
        }

        if (st8Boss == true)
        {
            bossSt8Move.ReceiveDamage(damagePoints);
        }


        // A liquid PoisonBullet reacts to any hit type through its own GetDamage.
        if (bodyType == "Liquid" && typeOfCharacter == "PoisonBullet")
        {
            GetComponent<AlienSt3Bullet2d>().GetDamage();
        }


        if (bodyType == "Flesh")
        {
            if(typeDamage == "Normal")
            {
                MasterAudio.AudioResources.PlayNormalFleshImpact();

                if (typeOfCharacter == "Zombie")
                {
                    // Normal, SmallExplotion and SmallLaser hits count only above neckY; plasma
                    // explosions add 2 at any height, and big explosions set the count straight to
                    // 5.
                    if((DamageY > neckY))
                    {
                        CurrentHeadShots = CurrentHeadShots + 1;

                        // Example: with headBulletsNeeded 3 the head drops on the fourth Normal
                        // head shot (4 > 3), or on the second SmallExplotion one; headOff keeps
                        // DropHead to a single call.
                        if(CurrentHeadShots > headBulletsNeeded && !headOff)
                        {
                            GetComponent<ZombieDamageSystem>().DropHead();
                            headOff = true;
                        }
                    }
                }

            }

            if (typeDamage == "SmallExplotion")
            {
                MasterAudio.AudioResources.PlaySmallExplotionImpact();

                if (typeOfCharacter == "Zombie")
                {
                    if ((DamageY > neckY))
                    {
                        CurrentHeadShots = CurrentHeadShots + 2;

                        if (CurrentHeadShots > headBulletsNeeded && !headOff)
                        {
                            GetComponent<ZombieDamageSystem>().DropHead();
                            headOff = true;
                        }
                    }
                }
            }

            if (typeDamage == "BigExplotion")
            {
                MasterAudio.AudioResources.PlayBigExplotionImpact();

                if (typeOfCharacter == "Zombie")
                {
                    // Setting the count to 5 drops the head at once when headBulletsNeeded is 4 or
                    // less; with a higher value these hits leave the head on.
                    CurrentHeadShots = 5;

                    if (CurrentHeadShots > headBulletsNeeded && !headOff)
                    {
                        GetComponent<ZombieDamageSystem>().DropHead();
                        headOff = true;
                    }
                }
            }

            if (typeDamage == "PlasmaExplotion")
            {
                MasterAudio.AudioResources.PlayPlasmaExplotionImpact();

                if (typeOfCharacter == "Zombie")
                {
                    CurrentHeadShots = CurrentHeadShots + 2;
                    if (CurrentHeadShots > headBulletsNeeded && !headOff)
                    {
                        GetComponent<ZombieDamageSystem>().DropHead();
                        headOff = true;
                    }
                }
            }

            if (typeDamage == "PlasmaExplotionBig")
            {
                MasterAudio.AudioResources.PlayPlasmaExplotionBigImpact();
                MasterAudio.AudioResources.PlayBigExplotionImpact();


                if (typeOfCharacter == "Zombie")
                {
                    CurrentHeadShots = 5;

                    if (CurrentHeadShots > headBulletsNeeded && !headOff)
                    {
                        GetComponent<ZombieDamageSystem>().DropHead();
                        headOff = true;
                    }
                }
            }
            if (typeDamage == "SmallLaser")
            {
                MasterAudio.AudioResources.PlaySmallLaserImpact();

                if (typeOfCharacter == "Zombie")
                {
                    if ((DamageY > neckY))
                    {
                        CurrentHeadShots = CurrentHeadShots + 2;
                        if (CurrentHeadShots > headBulletsNeeded && !headOff)
                        {
                            GetComponent<ZombieDamageSystem>().DropHead();
                            headOff = true;
                        }
                    }
                }
            }

            // BigLaser and Fire make no sound and add nothing to the zombie counters while the
            // shield is up.
            if (typeDamage == "BigLaser" && !shieldOn)
            {
                MasterAudio.AudioResources.PlayBigLaserImpact();

                if (typeOfCharacter == "Zombie")
                {
                    laserDamage = laserDamage + 1;
                }
            }

            if (typeDamage == "Fire" && !shieldOn)
            {
                MasterAudio.AudioResources.PlayFireDamage();

                if (typeOfCharacter == "Zombie")
                {
                    fireDamage = fireDamage + 1;
                }
            }

            // A Hole hit ends a Player's shield at once, then becomes Normal damage with
            // holeDamage set, so the shield check lets it through. The type is rewritten after the
            // sound branches, so it plays no impact sound, but the arm check and the death handler
            // see Normal.
            if (typeDamage == "Hole")
            {
                if(typeOfCharacter == "Player")
                {
                    StopCoroutine("shieldOnControl");

                    if (!isZ)
                    {
                        shieldFxScript.ResetMeshGoe();
                    }

					shieldfxObj.SetActive(false);
                    shieldOn = false;
                }

                typeDamage = "Normal";
                holeDamage = true;


            }

            if (typeDamage == "Poison")
            {
                MasterAudio.AudioResources.PlayNormalFleshImpact();
            }

            // Heart, eye and boss kinds feed the hit to the metal-damage effect while alive; these
            // calls sit inside the Flesh branch, so they run only when bodyType is Flesh.
            if(typeOfCharacter == "Hearth")
            {
			
					if (metaldamageScript != null && dead == false)
					{
						metaldamageScript.ReceiveHit();
					}
            }

            if (typeOfCharacter == "Watcher" || typeOfCharacter == "SniperEye" || typeOfCharacter == "EyesDropper" || typeOfCharacter == "BigHeadBoss")
            {
                if (metaldamageScript != null && dead == false)
                {
                    metaldamageScript.ReceiveHit();
                }
            }

            if (typeOfCharacter == "Turtle")
            {
                if (metaldamageScript != null && dead == false)
                {
                    // The Turtle receives HP from before this hit, since the subtraction happens
                    // further down.
                    metaldamageScript.ReceiveHitTurtleBoss(CurrentHp);
                }
            }

        }

        if(bodyType == "Metal")
        {

            // HP already below -9 is raised to -9 before this hit is applied.
            if(CurrentHp < -9)
            {
                CurrentHp = -9;
            }

            // Every metal hit feeds the damage effect while alive, whatever its type.
            if (metaldamageScript != null && dead == false)
            {
                metaldamageScript.ReceiveHit();
            }

           if(typeDamage == "Normal")
            {
                MasterAudio.AudioResources.PlayNormalMetalImpact();
            }

            if (typeDamage == "SmallExplotion")
            {
                MasterAudio.AudioResources.PlaySmallExplotionImpact();
                MasterAudio.AudioResources.PlayNormalMetalImpact();
            }

            if (typeDamage == "BigExplotion")
            {
                MasterAudio.AudioResources.PlayBigExplotionImpact();
                MasterAudio.AudioResources.PlayNormalMetalImpact();
            }

            if (typeDamage == "PlasmaExplotion")
            {
                MasterAudio.AudioResources.PlayPlasmaExplotionImpact();
                MasterAudio.AudioResources.PlayNormalMetalImpact();
            }

            if (typeDamage == "PlasmaExplotionBig")
            {
                MasterAudio.AudioResources.PlayPlasmaExplotionBigImpact();
                MasterAudio.AudioResources.PlayNormalMetalImpact();
            }
            if (typeDamage == "SmallLaser")
            {
                MasterAudio.AudioResources.PlaySmallLaserImpact();
            }
            if (typeDamage == "BigLaser" && shieldOn == false)
            {
                MasterAudio.AudioResources.PlayBigLaserImpact();
            }

            if (typeDamage == "Fire" && shieldOn == false)
            {
                MasterAudio.AudioResources.PlayFireDamage();
            }

            if (typeDamage == "Hole")
            {
                if (typeOfCharacter == "Player")
                {
                    StopCoroutine("shieldOnControl");

					if (!isZ)
					{
						shieldFxScript.ResetMeshGoe();
					}



					shieldfxObj.SetActive(false);
                    shieldOn = false;
                }

                typeDamage = "Normal";
                holeDamage = true;
            }

            if (typeDamage == "Poison")
            {
                MasterAudio.AudioResources.PlayNormalFleshImpact();
            }
        }

        // A shield blocks every hit except hole damage; the sounds and counters above have already
        // run by this point.
        if (shieldOn == true && holeDamage == false)
        {
            return;
        }
        else
        {

            if (typeOfCharacter == "Zombie")
            {

                // Zombies take six times the damage from big and plasma explosions: 10 points
                // becomes 60.
                if (typeDamage == "BigExplotion" || typeDamage == "PlasmaExplotionBig" || typeDamage == "PlasmaExplotion")
                {
                    damagePoints = (damagePoints * 6);
                }

            }

            CurrentHp = CurrentHp - damagePoints;

            if (typeOfCharacter == "Zombie")
            {
                // The arm drops once, at or below dropArmHp, and only for these hit types; a Hole
                // hit qualifies because it is now Normal.
                if(CurrentHp <= dropArmHp && !armOff)
                {
                    if (typeDamage == "Normal" || typeDamage == "SmallLaser" || typeDamage == "BigExplotion" || typeDamage == "PlasmaExplotionBig")
                    {
                        GetComponent<ZombieDamageSystem>().DropArm();
                        armOff = true;
                    }
                }

                // Four unshielded Fire hits trigger HalfBurned once; four unshielded BigLaser hits
                // trigger HalfLight once.
                if(fireDamage >= 4)
                {
                    if(burning == false)
                    {
                        GetComponent<ZombieDamageSystem>().HalfBurned();
                        burning = true;
                    }
                  
                }

                if(laserDamage >= 4)
                {
                    if(lightning == false)
                    {
                        GetComponent<ZombieDamageSystem>().HalfLight();
                        lightning = true;
                    }
                }
            }

            // Only one checkpoint advances per hit, even if the hit crosses several.
            if (terminator && currentCheckpoint < terminatorCheckpoints.Count && (CurrentHp <= terminatorCheckpoints[currentCheckpoint]))
            {
                GetComponent<BodyPartsDestruction>().PartOff();

                // Example: with checkpoints 400, 300, 200 and 100, a hit taking HP from 450 to 250
                // fires index 0 only, and the next hit fires index 1 because 250 is at or below
                // 300.
                currentCheckpoint = currentCheckpoint + 1;

            }

            // The turret starts smoking once, the first time HP is at or below halfHp.
            if(typeOfCharacter == "Torreta")
            {
                if(CurrentHp <= halfHp && smokeOn == false)
                {
                    GetComponent<TorretaDamage>().SmokeOn();
                    smokeOn = true;
                }
            }


            // A Droid still alive after the hit plays its hit reaction unless onHit is already
            // true.
            if (CurrentHp > 0 && typeOfCharacter == "Droid")
            {
                if (GetComponent<DroidRobot>().onHit == false)
                {
                    GetComponent<DroidRobot>().DroidOnHit();
                }
            }

            // SheBot uses fireDamage and laserDamage as HP thresholds and lightning and burning as
            // latches, so DamageLevel1 fires once below fireDamage and DamageLevel2 once below
            // laserDamage.
            if (typeOfCharacter == "SheBot")
            {
                
                if(lightning == false)
                {
                    if(CurrentHp < fireDamage)
                    {
                        lightning = true;
                        GetComponent<ShebotSparksDamage>().DamageLevel1();
                    }
                }

                if(CurrentHp < laserDamage)
                {
                    if (burning == false)
                    {
                        burning = true;
                        GetComponent<ShebotSparksDamage>().DamageLevel2();
                    }

                }


            }


            // On a lethal hit, kind-specific bookkeeping runs first, then FindDeathScript, and
            // only then is dead set. The first lethal hit sees dead false in every guard below,
            // while later hits on the same object skip the lives and score changes.
            if (CurrentHp <= 0)
            {

                if (dropScript != null)
                {
                    dropScript.DroppingItem();
                }

                if (typeOfCharacter == "Player")
                {

					if (dead == false)
					{
						if (playerId == 0)
						{
						

								// In arcade mode a Player death takes one life from the singleton
								// count and mirrors it into Lives; in story mode the canvas
								// manager is notified instead.
								if (SettingsGamemanagger.Instance.arcadeMode)
								{
									SettingsGamemanagger.Instance.player1Lives = SettingsGamemanagger.Instance.player1Lives - 1;
									Lives = SettingsGamemanagger.Instance.player1Lives;
									print(Lives);
								}
					

							if (SettingsGamemanagger.Instance.storyMode)
							{
								myCanvasDeathsManagger.Newp1Death ();
								print ("LLAME AL NEW P1 DEATH");

							}
						}

						if (playerId == 1)
						{
					

								if (SettingsGamemanagger.Instance.arcadeMode)
								{
									SettingsGamemanagger.Instance.player2Lives = SettingsGamemanagger.Instance.player2Lives - 1;
									Lives = SettingsGamemanagger.Instance.player2Lives;
								}
					

							if (SettingsGamemanagger.Instance.storyMode)
							{
								myCanvasDeathsManagger.Newp1Death ();
								
							}
						}

						if (dataScript != null)
						{
							dataScript.UpdateLives(Lives);
						}
					}

					// The killer's KilledPlayer component, if it has one, celebrates; this sits
					// outside the dead guard, so it runs on every lethal hit.
					KilledPlayer killscript = damageOwner.GetComponent<KilledPlayer>();

                    if(killscript != null)
                    {
                        killscript.SoldierCelebrate();
                    }

                }

                if(typeOfCharacter == "BikePlayer")
                {

					if (dead == false)
					{

						// Bike deaths take a life in any game mode.
						if (playerId == 0)
						{
							SettingsGamemanagger.Instance.player1Lives = SettingsGamemanagger.Instance.player1Lives - 1;
							Lives = SettingsGamemanagger.Instance.player1Lives;

						}

						if (playerId == 1)
						{
							SettingsGamemanagger.Instance.player2Lives = SettingsGamemanagger.Instance.player2Lives - 1;
							Lives = SettingsGamemanagger.Instance.player2Lives;
						}

						if (dataScript != null)
						{
							dataScript.UpdateLives(Lives);
						}
					}
                }

                if (typeOfCharacter == "HumanEnemy")
                {
                    if (dead == false)
                    {
                        KilledEnemy killscript = damageOwner.GetComponent<KilledEnemy>();
                        if (killscript != null)
                        {
                            killscript.PointsForPlayer(pointsForPlayer);
                        }
                    }
                }

                if (typeOfCharacter == "Tank")
                {

                    if (dead == false)
                    {
                        KilledEnemy killscript = damageOwner.GetComponent<KilledEnemy>();
                        if (killscript != null)
                        {
                            killscript.PointsForPlayer(pointsForPlayer);
                        }
                    }

                    // A team-leader tank passes its death to its ShootJetPathFollow with a fixed
                    // 10000 damage, keeping the hit type and owner of the original hit.
                    if (teamLeader == true)
                    {
                        ShootJetPathFollow jetController = GetComponent<ShootJetPathFollow>();

                        if(jetController != null)
                        {

                            jetController.ReceiveData(typeDamage, 10000, damageOwner);
                        }
                    }
                }



                FindDeathScript(typeDamage, dead);
                dead = true;



            }




        }

    }

    /// <summary>
    /// Dispatches the death to the component matching typeOfCharacter, passing the hit type where
    /// that component takes one. Each branch expects its component on this object; the Turtle's is
    /// on shieldfxObj instead. Player and HumanEnemy handlers receive the dead field, which is
    /// still false on the first lethal hit.
    /// </summary>
    void FindDeathScript(string typeOfDeath, bool isdead)
    {

        if (typeOfCharacter == "Player")
        {

		

			PlayerDeath changeScipt = GetComponent<PlayerDeath>();
			// Player death also passes the grounded state read from PlayerMovement.
			bool isgrounded = GetComponent<PlayerMovement>().ControllerGrounded;


			changeScipt.PlayerIsDeath(typeOfDeath, isgrounded, dead);

				// Clearing holeDamage lets the shield block damage again after a respawn.
				holeDamage = false;
			

        }

        if(typeOfCharacter == "HumanEnemy")
        {
            GetComponent<EnemyHumanoidDeath>().EnemyDead(typeOfDeath, dead);

            // Soldier and melee movement are both optional; whichever is present is flagged dead.
            SoldierMovement armyScript = GetComponent<SoldierMovement>();

            if(armyScript != null)
            {
                armyScript.isDead = true;
            }

            MeleeSoldierMovement meleeScript = GetComponent<MeleeSoldierMovement>();
            if(meleeScript != null)
            {
                meleeScript.isDead = true;
            }
        }

        if(typeOfCharacter == "Tank")
        {
            GetComponent<RobotDeath>().Death();
        }

        if(typeOfCharacter == "Zombie")
        {
            GetComponent<ZombieDamageSystem>().ZombieDeath(typeOfDeath);
        }

        if(typeOfCharacter == "Alien")
        {
            GetComponent<AlienDeath>().AlienDead(typeOfDeath);
        }
        
        if(typeOfCharacter == "Torreta")
        {
            GetComponent<TorretaDamage>().TorretaDead(typeOfDeath);

        }
        

        if(typeOfCharacter == "SoldierTorreta")
        {
            GetComponent<SoldierTorreta>().Death(typeOfDeath);
        }

        if(typeOfCharacter == "BikePlayer")
        {
            GetComponent<playerBikeHitbox>().DeathInfo(typeOfDeath);
        }


        if(typeOfCharacter == "Mine")
        {
            GetComponent<MineExplosive>().DeadBomb();
        }


        if(typeOfCharacter == "Droid")
        {
            GetComponent<DroidRobot>().DroidDead();
        }

        if(typeOfCharacter == "SheBot")
        {
            GetComponent<SheBotDead>().BossDead();
        }

        if (typeOfCharacter == "AlienBoss")
        {
            GetComponent<AlienDeath>().AlienDead(typeOfDeath);
        }


        if(typeOfCharacter == "Mutant")
        {
            GetComponent<MutantDeath>().DeadMutant(typeOfDeath);
        }

        // A dying heart marks the metal effect as dead and swaps both the dissolve material and
        // the owner renderer's material to HearthRedMaterial; only a heart boss runs the extra
        // death execution.
        if(typeOfCharacter == "Hearth")
        {
            metaldamageScript.heartDead = true;
            GetComponent<DissolveSphere>().mat = metaldamageScript.HearthRedMaterial;
            metaldamageScript.MaterialOwnerHearth.GetComponent<SkinnedMeshRenderer>().material = metaldamageScript.HearthRedMaterial;

            if(isHeartBoss)
            {
                GetComponent<HeartBossDeath>().HeartDeadExecution();
            }
        }

        if(typeOfCharacter == "AracnidFps")
        {
            GetComponent<Aracnid3dMovement>().Death(typeOfDeath);
        }


        if(typeOfCharacter == "Watcher")
        {
            GetComponent<WatcherAssistant>().DeathWatch(typeOfDeath);
        }


        if(typeOfCharacter == "SniperEye")
        {
            GetComponent<SniperEye>().Death(typeOfDeath);
        }

        if(typeOfCharacter == "EyesDropper")
        {
            GetComponent<BrainBoss>().BrainDeath(typeOfDeath);
        }

        if(typeOfCharacter == "Turtle")
        {
            shieldfxObj.GetComponent<TurtleSubBoss>().TurTleDeath(typeOfDeath);
        }


        if(typeOfCharacter == "CellFlesh")
        {
            GetComponent<FleshHeadHurtbox>().CellDeath(typeOfDeath);
        }
    }


    /// <summary>
    /// Respawn shield: shows the effect and blocks damage for 3.5 seconds, then hides it and clears
    /// dead so the revived player can be killed again. It is started by name, which lets
    /// StopCoroutine with the same name cut it short on a Hole hit or an item pickup.
    /// </summary>
    public IEnumerator shieldOnControl()
    {

        shieldDuration = 3.5f;
        shieldCoroutineRunnig = true;
        shieldfxObj.SetActive(true);

		shieldFxScript.UpdateMeshEffect();

		shieldOn = true;


        yield return new WaitForSeconds(shieldDuration);
		if (!isZ)
		{
			shieldFxScript.ResetMeshGoe();
		}


		shieldfxObj.SetActive(false);
        shieldOn = false;
        dead = false;
        shieldCoroutineRunnig = false;

    }

    /// <summary>
    /// Item shield lasting 7.5 seconds. When the respawn shield is running, it is stopped and its
    /// still-visible effect is kept, so protection runs 7.5 seconds from pickup; otherwise the
    /// effect is switched on here. Both paths end by hiding the effect and clearing shieldOn and
    /// dead.
    /// </summary>
    public IEnumerator shieldOnControlItem()
    {

        if (shieldCoroutineRunnig)
        {
            StopCoroutine("shieldOnControl");
            shieldDuration = 7.5f;

            yield return new WaitForSeconds(shieldDuration);
		
			if (!isZ)
			{
				shieldFxScript.ResetMeshGoe();
			}


			shieldfxObj.SetActive(false);
            shieldOn = false;
            dead = false;
            shieldCoroutineRunnig = false;
        }
        else
        {
            shieldDuration = 7.5f;
            shieldfxObj.SetActive(true);

			shieldFxScript.UpdateMeshEffect();

			shieldOn = true;

            yield return new WaitForSeconds(shieldDuration);

            if (!isZ)
            {
                shieldFxScript.ResetMeshGoe();
            }

            shieldfxObj.SetActive(false);
            shieldOn = false;
            dead = false;
        }

    }




}
