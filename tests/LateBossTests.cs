// Tests of the later bosses (stages 4, 5, 7 and 8), each set up as its scene would hold it and run by the frame loop.
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static SceneKit;

public class LateBossTests : SceneRig
{
    /// <summary>
    /// Returns n particle systems named Fx0, Fx1 and so on, created at the root.
    /// </summary>
    static List<ParticleSystem> Fxs(int n)
    {
        return Enumerable.Range(0, n).Select(i => Add<ParticleSystem>("Fx" + i)).ToList();
    }

    /// <summary>
    /// Builds an inactive sniper eye with shielded 20 health of type "SniperEye", a model,
    /// tendrils, a death effect and sounds. It gets two inactive speed-8 bullets with sphere
    /// colliders, listed in myBullets, plus speed 90, timeShoot 0.5 and timeFind 0.2.
    /// </summary>
    static GameObject Eye(string name)
    {
        GameObject g = Obj(name, null, false);
        SniperEye e = g.AddComponent<SniperEye>();
        Hp(g, 20, type: "SniperEye", shield: true);
        e.eyeModel = Obj("Model", g.transform);
        e.eyeModel.AddComponent<SkinnedMeshRenderer>();
        e.trandrils = Obj("Tendrils", g.transform);
        e.deadFx = Add<ParticleSystem>("DeadFx", g.transform);
        e.deadSound = Sound("Dead", g.transform);
        // The death-sound helper is created at the root, not under the eye.
        e.autodScript = Add<Aracnid3dDeathSound>("AutoDead");
        e.autodScript.deadSoundEye = Sound("EyeDead");
        e.attackSound = Sound("Attack", g.transform);
        e.spawner = Obj("Spawner", g.transform).transform;
        e.guide3d = Obj("Guide", g.transform).transform;
        e.speed = 90;
        e.timeShoot = 0.5f;
        e.timeFind = 0.2f;
        e.myBullets = new List<GameObject>();
        for (int i = 0; i < 2; i++)
        {
            SniperEyeBullet b = Add<SniperEyeBullet>("EyeBullet", null, false);
            b.bc = b.gameObject.AddComponent<SphereCollider>();
            b.speed = b.moveSpeed = 8;
            e.myBullets.Add(b.gameObject);
        }
        return g;
    }

    [Fact]
    public void BrainBossDropsEyesReachesItsSecondWaveDiesAndTurnsStageFiveBackToTheSideView()
    {
        BrainBoss boss = null;
        Stage5GoClassic stage = null;
        GameObject p1 = null, p2 = null;
        EngineHost.Build(() =>
        {
            Settings(run: false);
            p1 = PlayerRig(0, new Vector3(-2, 0, -3));
            p2 = PlayerRig(1, new Vector3(2, 0, -3));
            GameObject cam = Obj("Main Camera");
            cam.tag = "MainCamera";
            Camera camera = cam.AddComponent<Camera>();
            camera.fieldOfView = 30;
            // The platform camera script starts disabled, with fixed respawn and underControl both
            // on. The side-view switch is expected to clear both and set its minimum x to 35.
            CamPlataforma camScript = cam.AddComponent<CamPlataforma>();
            camScript.enabled = false;
            camScript.useFixedCamRespawn = true;
            camScript.underControl = true;

            // The stage transition gets a black CanvasGroup starting clear, fade speed 2, 0.5 s
            // held black, a side-view camera point at (40, 3, -12) with fov 25, and p1's landing
            // point at (38, 0, 0).
            stage = Add<Stage5GoClassic>("Stage5");
            stage.blackScreen = Group("Black", 0f);
            stage.fadeSpeed = 2;
            stage.timeBlack = 0.5f;
            stage.camScript = camScript;
            stage.mainCam = camera;
            stage.camClassicPos = Obj("CamClassic").transform;
            stage.camClassicPos.position = new Vector3(40, 3, -12);
            stage.classicFov = 25;
            stage.minCamX = 35;
            stage.p1Pos = Obj("P1Pos").transform;
            stage.p1Pos.position = new Vector3(38, 0, 0);
            // backCamObjects start active and classicObjects inactive; the transition is expected
            // to swap them.
            stage.backCamObjects = new List<GameObject> { Obj("BackCamSet") };
            stage.classicObjects = new List<GameObject> { Obj("ClassicSet", null, false) };
            stage.p1ContinueC = Comp<ContinueCanvas>("ContinueP1", null, false);
            stage.p2ContinueC = Comp<ContinueCanvas>("ContinueP2", null, false);
            // Only p1's continue canvas and respawn are set to the back-camera mode, and both are
            // expected cleared afterwards.
            stage.p1ContinueC.isCamBackLevel = true;
            Comp<PlayerFadeRespawn>(p1, false).useFixedRespawn = true;
            Comp<PlayerFadeRespawn>(p2, false);

            GameObject b = Obj("BrainBoss");
            // 100 health, shielded during the intro; with two players it is expected to rise to
            // 160.
            Health hp = Hp(b, 100, type: "EyesDropper", shield: true);
            boss = b.AddComponent<BrainBoss>();
            BrainBossEyesManagger eyes = b.AddComponent<BrainBossEyesManagger>();
            // The eyes manager stays off until the intro lowers the shield.
            eyes.enabled = false;
            boss.hpScript = hp;
            boss.eyesManagger = eyes;
            boss.anim = b.AddComponent<Animator>();
            boss.mainCam = camera;
            boss.stageScript = stage;
            boss.StartTime = 1;
            boss.timeOff = 0.5f;
            boss.timeOn = 0.5f;
            boss.bodyEyes = new List<GameObject> { Obj("BodyEyeL", b.transform), Obj("BodyEyeR", b.transform) };
            boss.EyeLeft = Eye("EyeLeft");
            boss.EyeRight = Eye("EyeRight");
            boss.EyeLeft2 = Eye("EyeLeft2");
            boss.EyeRight2 = Eye("EyeRight2");
            boss.eyeDropFxs = Fxs(2);
            boss.eyeDropSound = Sound("EyeDrop");
            boss.deadSound = Sound("BossDead");
            boss.bcs = new List<BoxCollider> { b.AddComponent<BoxCollider>() };
            boss.canvasBrainBoss = Obj("CanvasBrainBoss", null, false);
            boss.canvasSlider = Add<Slider>("Slider", boss.canvasBrainBoss.transform);
            boss.speedSliderIntro = 200;
            // The dissolve runs on a material built from a null shader, with manualMaterial set.
            DissolveSphere dissolve = Add<DissolveSphere>("Dissolve");
            dissolve.manualMaterial = true;
            dissolve.mat = new Material((Shader)null);
            boss.dissolveScript = dissolve;
        });
        // This is set after the build and before the first frame, so the boss starts in the
        // back-camera view.
        SettingsGamemanagger.Instance.isBackCamStage = true;
        Health bossHp = boss.hpScript;
        EngineHost.Step();
        // midHealth is read as 50 before BossStart raises the health.
        Assert.Equal(50f, boss.eyesManagger.midHealth);

        // Intro: with two players the health grows to 160 and the slider fills while the shield holds.
        boss.BossStart();
        EngineHost.RunSeconds(0.5f);
        Assert.Equal(160f, bossHp.CurrentHp);
        Assert.True(boss.canvasBrainBoss.activeSelf);
        Assert.True(boss.canvasSlider.value > 0 && bossHp.shieldOn);
        // 30 damage against the shield leaves 160.
        bossHp.ReceiveDamage("Normal", 30, p1);
        Assert.Equal(160f, bossHp.CurrentHp);

        // First wave: two eyes drop, get a target and shoot; the back pair stays up.
        EngineHost.RunSeconds(1.2f);
        Assert.False(bossHp.shieldOn);
        Assert.True(boss.eyesManagger.enabled);
        SniperEye left = boss.EyeLeft.GetComponent<SniperEye>();
        Assert.True(left.canAttack && boss.EyeRight.GetComponent<SniperEye>().canAttack);
        Assert.False(boss.EyeLeft2.activeSelf);
        // One second later the left eye has one of its two bullets out, and the body eyes are
        // hidden.
        EngineHost.RunSeconds(1f);
        Assert.Contains(left.myBullets, g => g.activeSelf);
        Assert.False(boss.bodyEyes[0].activeSelf);

        // Second wave once health falls under midHealth (half the one-player health): four eyes.
        bossHp.ReceiveDamage("Normal", 100, p1);
        EngineHost.RunSeconds(1.2f);
        Assert.False(boss.eyesManagger.fourEyesActivated);
        // 20 more leaves 40, which is under 50. The back eyes come between 0.5 and 1.2 s later,
        // unshielded and able to attack, and the bar reads 40.
        bossHp.ReceiveDamage("Normal", 20, p1);
        EngineHost.RunSeconds(0.5f);
        Assert.False(boss.EyeLeft2.activeSelf);
        EngineHost.RunSeconds(0.7f);
        Assert.True(boss.eyesManagger.fourEyesActivated);
        Assert.True(boss.EyeRight2.GetComponent<SniperEye>().canAttack);
        Assert.False(boss.EyeRight2.GetComponent<Health>().shieldOn);
        Assert.Equal(40f, boss.canvasSlider.value);
        EngineHost.RunSeconds(1.5f);
        // The body eyes come back 1.5 s after that.
        Assert.True(boss.bodyEyes[0].activeSelf);

        // Death: eyes die with it, the eyes manager stops, then dissolve and the stage transition.
        bossHp.ReceiveDamage("Normal", 40, p2);
        Assert.True(boss.isDead);
        Assert.False(boss.canvasBrainBoss.activeSelf);
        EngineHost.Step(2);
        Assert.False(boss.eyesManagger.enabled);
        // 2.2 s later the eyes, front and back, are off.
        EngineHost.RunSeconds(2.2f);
        Assert.False(boss.EyeLeft.activeSelf || boss.EyeRight2.activeSelf);
        // A hit on the dead boss must not log an error.
        bossHp.ReceiveDamage("Normal", 10, p2);
        EngineHost.RunSeconds(1f);
        // Dissolving within a second, the boss stays active for 3 s more and is then off. By then
        // the stage is in transition, p1 cannot move and p2 is shielded.
        Assert.True(boss.dissolveScript.Dissolving);
        Assert.True(boss.gameObject.activeSelf);
        EngineHost.RunSeconds(3f);
        Assert.False(boss.gameObject.activeSelf);
        Assert.True(stage.onTransition);
        Assert.False(p1.GetComponent<PlayerMovement>().enabled);
        Assert.True(p2.GetComponent<Health>().shieldOn);
        Assert.Empty(EngineHost.Errors);

        // Black screen: the side view is set up, then the screen clears and control comes back.
        Assert.True(EngineHost.RunUntil(() => stage.blackScreen.alpha >= 1, 1f));
        EngineHost.Step();
        Assert.False(SettingsGamemanagger.Instance.isBackCamStage);
        Assert.Equal(35f, stage.camScript.minCamXposition);
        Assert.False(stage.camScript.useFixedCamRespawn || stage.camScript.underControl);
        Assert.Equal(25f, stage.mainCam.fieldOfView);
        Assert.Equal(new Vector3(38, 0, 0), p1.transform.position);
        // p2 lands 0.6 to the right of p1Pos and holds its z.
        Assert.Equal(new Vector3(38.6f, 0, 0), p2.transform.position);
        Assert.True(p2.GetComponent<PlayerFixedZ>().holdZ);
        Assert.False(stage.p1ContinueC.isCamBackLevel || p1.GetComponent<PlayerFadeRespawn>().useFixedRespawn);
        Assert.False(stage.backCamObjects[0].activeSelf);
        Assert.True(stage.classicObjects[0].activeSelf);
        // The screen is still nearly black when the side view is in place.
        Assert.True(stage.blackScreen.alpha > 0.9f);
        Assert.Empty(EngineHost.Errors);
        // Within 2 s the transition ends: p1's weapon and p2's movement are back on, p1's shield
        // is down and the stage script is disabled.
        Assert.True(EngineHost.RunUntil(() => !stage.onTransition, 2f));
        Assert.True(p1.GetComponent<PlayerWeapon>().enabled && p2.GetComponent<PlayerMovement>().enabled);
        Assert.False(p1.GetComponent<Health>().shieldOn);
        Assert.False(stage.enabled);
    }

    [Fact]
    public void CyberMonsterWalksInAttacksTheNearestPlayerAndStopsItsWalkBackAtTheLimit()
    {
        CyberMonsterMove cyber = null;
        GameObject p1 = null, p2 = null;
        EngineHost.Build(() =>
        {
            // Player 1 stands at x = -5 and player 2 at 3, each with a box collider the sensor can
            // report.
            p1 = PlayerRig(0, new Vector3(-5, 0, 0));
            p2 = PlayerRig(1, new Vector3(3, 0, 0));
            p1.AddComponent<BoxCollider>();
            p2.AddComponent<BoxCollider>();
            GameObject g = Obj("CyberMonster");
            // The intro point is set equal to the spawn at 6.5.
            g.transform.position = new Vector3(6.5f, 0, 0);
            cyber = g.AddComponent<CyberMonsterMove>();
            cyber.hpScript = Hp(g, 200, type: "CyberMonster", shield: true);
            cyber.assistantScript = g.AddComponent<CyberMonsterAssistant>();
            cyber.assistantScript.playersOnSensor = new List<GameObject>();
            cyber.assistantScript.moveScript = cyber;
            cyber.anim = g.AddComponent<Animator>();
            cyber.model3d = Obj("Model", g.transform);
            cyber.childRotRight = Quaternion.Euler(0, 90, 0);
            cyber.childRotLeft = Quaternion.Euler(0, -90, 0);
            cyber.rotchildSpeed = 10;
            cyber.speed = 5;
            cyber.OnIntro = true;
            cyber.introPos = Obj("IntroPos").transform;
            cyber.introPos.position = g.transform.position;
            cyber.distanceRotIntro = 1;
            // The front sensor is a second box collider on the body itself.
            cyber.triggerSensorFront = g.AddComponent<BoxCollider>();
            cyber.swordAttackDistance = 5;
        });
        // After two frames, 200 health has become 300 for two players and the shield is already
        // down.
        EngineHost.Step(2);
        Assert.Equal(300f, cyber.hpScript.CurrentHp);
        Assert.False(cyber.hpScript.shieldOn);
        // Half a second later it has moved right past x = 7 and is not walking.
        EngineHost.RunSeconds(0.5f);
        Assert.True(cyber.transform.position.x > 7);
        Assert.False(cyber.anim.GetBool("walk"));

        // Both players are sensed (the second report of player 1 counts once); the nearer one gets the sword.
        cyber.assistantScript.SendMessage("OnTriggerStay", p1.GetComponent<Collider>());
        cyber.assistantScript.SendMessage("OnTriggerStay", p2.GetComponent<Collider>());
        cyber.assistantScript.SendMessage("OnTriggerStay", p1.GetComponent<Collider>());
        Assert.Equal(2, cyber.assistantScript.playersOnSensor.Count);
        // After 3.6 s it targets p2 at x = 3 rather than p1 at -5, with a sword swing rather than
        // a shot; swordAttackDistance is 5.
        EngineHost.RunSeconds(3.6f);
        Assert.Same(p2, cyber.target);
        Assert.True(cyber.anim.GetBool("attack"));
        Assert.False(cyber.anim.GetBool("shoot"));

        // It turns to the players (left) and walks back (rightwards) to the limit, where it stops.
        EngineHost.RunSeconds(2.8f);
        Assert.True(cyber.model3d.transform.rotation == cyber.childRotLeft);
        Assert.False(cyber.onfight);
        Assert.False(cyber.anim.GetBool("walkBack"));
        Assert.Empty(EngineHost.Errors);
    }

    // The final boss's health bar and its three parts' health, as its scenes hold them.
    internal static Health[] BarAndParts(BossSt8Move boss)
    {
        // The bar canvas starts transparent with a max of 100. The final boss test expects that
        // max to become 300 after the intro.
        boss.canvasBoss = Group("CanvasBoss", 0f);
        boss.sliderBoss = Add<Slider>("Bar", boss.canvasBoss.transform);
        boss.sliderBoss.maxValue = 100;
        boss.fadeSpeed = 4;
        boss.fillSpeed = 400;
        boss.introCanvas = true;
        Health[] parts = new Health[3];
        for (int i = 0; i < 3; i++)
        {
            // Each part gets 300 health flagged st8Boss and linked to the boss. The test expects
            // damage to any part to come off one shared total.
            parts[i] = Hp(Obj("Part" + i, boss.transform), 300, type: "BossSt8Part");
            parts[i].st8Boss = true;
            parts[i].bossSt8Move = boss;
        }
        boss.hpScript = parts[0];
        boss.hpScript2 = parts[1];
        boss.hpScript3 = parts[2];
        return parts;
    }

    [Fact]
    public void BigWhiteBulletFiresThreeWavesThenBurstsAndStartsAfreshFromThePool()
    {
        ParabolicBulletSt8 big = null;
        EngineHost.Build(() =>
        {
            // Inactive explosion template tagged BWBoom, the tag the centre bullet uses for its
            // bursts.
            GameObject boom = Obj("BWExplosion", null, false);
            boom.tag = "BWBoom";
            Pool(boom);
            GameObject g = Obj("BigWhite", null, false);
            big = g.AddComponent<ParabolicBulletSt8>();
            // Centre bullet: a flat 0.5 s flight from the origin to (2, 0, 0), a pulsing sphere
            // sized between 0.5 and 0.7, nextShotW of 0.3, and a rightward drift after 0.2 s.
            big.bigWhiteBulletCenter = true;
            big.startPoint = new Vector3(0, 0, 0);
            big.endPoint = new Vector3(2, 0, 0);
            big.maxHeight = 0;
            big.duration = 0.5f;
            big.sphereChildW = Obj("SphereW", g.transform);
            big.sizespeedW = 1;
            big.maxSizeW = 0.7f;
            big.minSizeW = 0.5f;
            big.nextShotW = 0.3f;
            big.timeToMoveBW = 0.2f;
            big.speedRBW = 1;
            big.moveRightBW = true;
            big.explotionTagBW = "BWBoom";
            // Two inactive orbiting bullets, each marked magneticBulletWhite.
            big.BwBullets = new List<GameObject>();
            for (int i = 0; i < 2; i++)
            {
                ParabolicBulletSt8 w = Add<ParabolicBulletSt8>("WhiteOrbit" + i, null, false);
                w.magneticBulletWhite = true;
                big.BwBullets.Add(w.gameObject);
            }
        });
        // Activating it starts the flight. At 0.55 s it sits on the end point with no wave fired
        // yet.
        big.gameObject.SetActive(true);
        EngineHost.RunSeconds(0.55f);
        Assert.Equal(new Vector3(2, 0, 0), big.transform.position);
        Assert.Equal(0, big.currentShotW);

        // Three waves, the pulse shrinking each time, and no more: the sphere hides and all burst a second later.
        EngineHost.RunSeconds(1.7f);
        Assert.Equal(3, big.currentShotW);
        Assert.Equal(0.25f, big.maxSizeW);
        Assert.False(big.sphereChildW.activeSelf);
        Assert.True(big.transform.position.x > 2);
        // 0.4 s later the bullet is off, three pooled explosions are active and its position is
        // back at zero.
        EngineHost.RunSeconds(0.4f);
        Assert.False(big.gameObject.activeSelf);
        Assert.Equal(3, ObjectPooler.SharedInstance.pooledObjects.Count(o => o.activeSelf));
        Assert.Equal(Vector3.zero, big.transform.position);

        // Taken again from the pool: no wave during the flight.
        big.gameObject.SetActive(true);
        EngineHost.RunSeconds(0.4f);
        Assert.Equal(0, big.currentShotW);
        Assert.True(big.sphereChildW.activeSelf);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void FleshCellsBurstFromThePoolAndOnlyAFireDeathShowsFire()
    {
        List<FleshHeadFIght> cells = new List<FleshHeadFIght>();
        GameObject wall = null;
        EngineHost.Build(() =>
        {
            // Burst template: three parts flying to three end points at speed 2, an explosion
            // effect, 0.5 s until it turns off, and one inactive fire and one inactive laser
            // effect with empty updater lists. Its tag matches each cell's bulletTag.
            GameObject burst = Obj("FleshBurst", null, false);
            burst.tag = "FleshBurst";
            FleshExplode fx = burst.AddComponent<FleshExplode>();
            fx.fleshParts = Enumerable.Range(0, 3).Select(i => Obj("Part" + i, burst.transform)).ToList();
            fx.fleshFinalPos = Enumerable.Range(0, 3).Select(i => Obj("End" + i, burst.transform).transform).ToList();
            fx.speed = 2;
            fx.explotionFx = Add<ParticleSystem>("Fx", burst.transform);
            fx.timeOff = 0.5f;
            fx.fxObj = new List<GameObject> { Obj("FireFx", burst.transform, false) };
            fx.fireFxScript = new List<PSMeshRendererUpdater>();
            fx.fxLaser = new List<GameObject> { Obj("LaserFx", burst.transform, false) };
            fx.laserFxScript = new List<PSMeshRendererUpdater>();
            Pool(burst);
            for (int i = 0; i < 2; i++)
            {
                // The cells sit at x = 0 and 2 with 5 health each and a roof height of 10.
                GameObject g = Obj("Cell" + i);
                g.transform.position = new Vector3(i * 2, 0, 0);
                FleshHeadFIght cell = g.AddComponent<FleshHeadFIght>();
                g.AddComponent<BoxCollider>();
                cell.model3d = Obj("Model", g.transform);
                cell.YroofPos = 10;
                cell.speed = 1;
                cell.bulletTag = "FleshBurst";
                cell.hutboxScript = g.AddComponent<FleshHeadHurtbox>();
                cell.hutboxScript.moveScript = cell;
                cell.hutboxScript.hpScript = Hp(g, 5, type: "CellFlesh");
                cells.Add(cell);
            }
            // An "Enemy"-tagged box serves both as the damage source and as the thing a cell
            // bursts against.
            wall = Obj("Enemy");
            wall.tag = "Enemy";
            wall.AddComponent<BoxCollider>();
        });
        EngineHost.Step();
        // Only one object is pooled, so index 0 is the burst each cell will use.
        FleshExplode pooled = ObjectPooler.SharedInstance.pooledObjects[0].GetComponent<FleshExplode>();

        // Burnt to death: the burst shows fire; the second hit does nothing more.
        cells[0].hutboxScript.hpScript.ReceiveDamage("Fire", 5, wall);
        cells[0].hutboxScript.hpScript.ReceiveDamage("Fire", 5, wall);
        Assert.True(pooled.gameObject.activeSelf && pooled.fxObj[0].activeSelf);
        Assert.False(cells[0].model3d.activeSelf);
        // Past a timeOff of 0.5 s, the burst and its fire are put away.
        EngineHost.RunSeconds(0.6f);
        Assert.False(pooled.gameObject.activeSelf || pooled.fxObj[0].activeSelf);

        // The other cell bursts against an enemy: the same pooled burst, with no fire left on it.
        cells[1].SendMessage("OnTriggerEnter", wall.GetComponent<Collider>());
        Assert.True(pooled.gameObject.activeSelf);
        Assert.False(pooled.fxObj[0].activeSelf || pooled.fxLaser[0].activeSelf);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void FinalBossBarFillsPartsShareItsHealthAndItsDeathSavesTheArcadeClearAndUnlocksAchievements()
    {
        BossSt8Move boss = null;
        DeadBossSt8 end = null;
        GameObject p1 = null, p2 = null, missile = null;
        EngineHost.Build(() =>
        {
            Settings(run: false);
            p1 = PlayerRig(0, Vector3.zero);
            p2 = PlayerRig(1, Vector3.right);
            GameObject cam = Obj("Main Camera");
            cam.AddComponent<Camera>();
            CamPlataforma camScript = cam.AddComponent<CamPlataforma>();
            camScript.enabled = false;

            // The ending object starts inactive, and the boss's death is expected to switch it on.
            GameObject dead = Obj("DeadBoss", null, false);
            end = dead.AddComponent<DeadBossSt8>();
            // The ending gets a black CanvasGroup starting clear at fade speed 4, a missile to be
            // put away, 0.5 s of animation time, four 0.2 s explosion waits and a camera move to
            // (0, 2, -5).
            end.blackScreen = Group("Black", 0f);
            end.fadeSpeed = 4;
            end.goBlack = true;
            missile = Obj("Missile");
            end.projectilesOff = new List<GameObject> { missile };
            end.timeAnim = 0.5f;
            end.brain = Add<Animator>("Brain");
            end.brain2 = Add<Animator>("Brain2");
            end.head = Add<Animator>("Head");
            end.explotions = Fxs(2);
            end.timeWaitExplotions = new List<float> { 0.2f, 0.2f, 0.2f, 0.2f };
            end.mainCamera = cam;
            end.camPos = Obj("CamEnd").transform;
            end.camPos.position = new Vector3(0, 2, -5);
            end.camSpeed = 20;
            end.camRotSpeed = 2;
            end.canvasWin = Obj("CanvasWin", null, false);
            end.fleshScripts = new List<FleshOpenClose>();
            end.explotion = Sound("Boom");
            end.explotion2 = Sound("Boom2");
            end.scream = Sound("Scream");
            end.camreposScript = cam.AddComponent<Stage8CamRepos>();
            end.lockContinues = Obj("LockContinues", null, false);

            GameObject b = Obj("FinalBoss");
            boss = b.AddComponent<BossSt8Move>();
            boss.routineScript = b.AddComponent<BossSt8Routines>();
            // The attack routines stay disabled, so only health and the bar are in play.
            boss.routineScript.enabled = false;
            boss.deadBossObj = dead;
            BarAndParts(boss);
        });
        // Set after the build: arcade and turbo on, p1 "Ray", p2 "Z", and p2 already game over.
        SettingsGamemanagger settings = SettingsGamemanagger.Instance;
        settings.arcadeMode = true;
        settings.turboMode = true;
        settings.p1Character = "Ray";
        settings.p2Character = "Z";
        settings.p2GameOver = true;
        // The Steam layer is started here and shut down in finally, whatever the asserts do.
        SteamManager.StandInStart();
        try
        {
            // Clearing these four first means the stored list checked later holds only what this
            // death unlocks.
            foreach (string a in new[] { "RayArcade", "ZArcade", "TurboModeComplete", "StoryComplete" })
            {
                Steamworks.SteamUserStats.ClearAchievement(a);
            }

            // Intro: the bar fades in and fills, then shows a third of the parts' health.
            EngineHost.RunSeconds(0.5f);
            Assert.False(boss.introCanvas);
            Assert.Equal(300f, boss.bossHp);
            Assert.Equal(150f, boss.halfHp);
            Assert.Equal(300f, boss.sliderBoss.maxValue);

            // Any part's hit comes off the shared health.
            boss.hpScript2.ReceiveDamage("Normal", 120, p1);
            boss.hpScript3.ReceiveDamage("Normal", 100, p2);
            EngineHost.Step();
            Assert.Equal(80f, boss.sliderBoss.value);
            Assert.False(boss.isDead);
            // 90 on the first part exceeds the 80 left, and the boss is dead within two frames.
            boss.hpScript.ReceiveDamage("Normal", 90, p1);
            EngineHost.Step(2);
            Assert.True(boss.isDead);

            // Death: arcade clear saved, continues locked, achievements of the surviving player and of turbo.
            Assert.True(end.gameObject.activeSelf);
            Assert.True(settings.arcadeModeCompleted);
            Assert.True(end.lockContinues.activeSelf);
            // Spaces are stripped so the match on the saved JSON does not depend on its
            // formatting.
            Assert.Contains("\"arcadeModeCompletedValue\":true", System.IO.File.ReadAllText(Application.persistentDataPath + "/playerInfo.dat").Replace(" ", ""));
            // With p2GameOver set the test expects no "ZArcade", and in arcade mode no
            // "StoryComplete".
            Assert.Equal(new[] { "RayArcade", "TurboModeComplete" }, Steamworks.SteamUserStats.StoredAchievements.OrderBy(a => a));
            // Once the boss is dead, p1's weapon is off and p2 is shielded.
            Assert.False(p1.GetComponent<PlayerWeapon>().enabled);
            Assert.True(p2.GetComponent<Health>().shieldOn);

            // Ending: the screen goes black, projectiles and players go, then the win canvas and the parts die.
            Assert.True(EngineHost.RunUntil(() => end.blackScreen.alpha >= 1, 1f));
            Assert.False(missile.activeSelf || p1.activeSelf || p2.activeSelf);
            // 0.6 s later, past timeAnim's 0.5, the win canvas is showing.
            EngineHost.RunSeconds(0.6f);
            Assert.True(end.canvasWin.activeSelf);
            // After another second the camera sits on camPos and the black screen has cleared back
            // to 0.
            EngineHost.RunSeconds(1f);
            Assert.True(end.brain2.GetBool("dead") && end.head.GetBool("dead"));
            Assert.Equal(end.camPos.position, end.mainCamera.transform.position);
            Assert.Equal(0f, end.blackScreen.alpha);
            Assert.Empty(EngineHost.Errors);
        }
        finally
        {
            // This runs even when an assert fails, so the Steam layer is not left started for the
            // next test.
            SteamManager.StandInShutdown();
        }
    }
}
