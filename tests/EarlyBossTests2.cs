// The bosses, second part: the stage 1 street chase and the stage 3 robot and alien fight
// followed to their ends with the first stage's real players (movement, weapons, data, health, death).
using System;
using System.Collections.Generic;
using StandIn;
using UnityEngine;
using Xunit;
using static EarlyBossTests;
using static SceneKit;
using Object = UnityEngine.Object;

public class EarlyBossTests2 : SceneRig
{
    // The first stage as the program builds it, with one or two real players, its soldiers sent away,
    // the floor carried on to the boss area and the players placed at x (the boss area's own start).
    static Scenes.StageRig LoadStage(bool two, float x)
    {
        EngineHost.Build(() => Scenes.EnsureSettings());
        SettingsGamemanagger gm = SettingsGamemanagger.Instance;
        gm.p2GameOver = !two;
        gm.p2Character = "Z";
        gm.p2CharacterColor = "Zalt";
        EngineHost.LoadScene(Scenes.Stage1);
        Assert.True(Until(() => Scenes.ActivePlayer(two ? 1 : 0) != null && Scenes.Stage.Config.blackImg.alpha <= 0f, 3));
        Scenes.Stage.Soldiers.ForEach(s => s.gameObject.SetActive(false));
        GameObject floor = Obj("BossFloor");
        floor.tag = "Floor";
        floor.layer = Scenes.FloorLayer;
        floor.transform.position = new Vector3(240, -0.5f, 5);
        floor.AddComponent<BoxCollider>().size = new Vector3(200, 1, 20);
        for (int id = 0; id < (two ? 2 : 1); id++)
        {
            Scenes.ActivePlayer(id).transform.position = new Vector3(x + id, 0, 0);
        }
        Run(0.3f);
        return Scenes.Stage;
    }

    static List<GameObject> Players()
    {
        return new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));
    }

    // Stage 1's street chase

    sealed class Street
    {
        public Stage1Boss boss;
        public LeviathanStreetAssistant street;
        public PlayersOnZone zone;
        public CamPlataforma cam;
        public List<PlayerPush> push;
        public Scenes.StageRig stage;
    }

    // The Leviathan walking the street (its intro is done: the camera rides on it), the street it
    // wrecks, the zone that gathers the players and the tug of war against its laser.
    static Street BuildStreet(Scenes.StageRig stage)
    {
        Street s = new Street { stage = stage, cam = stage.Cam };
        s.cam.underControl = true;
        GameObject lev = Obj("Leviathan");
        lev.transform.position = new Vector3(150, 0, 0);
        lev.transform.rotation = Quaternion.Euler(0, 90, 0);
        GameObject camMaster = Obj("CamMaster");
        s.cam.transform.position = new Vector3(160, 3, -10);
        s.cam.transform.parent = camMaster.transform;
        camMaster.transform.parent = lev.transform;
        Animator anim = Comp<Animator>(lev);
        LaserStartIxlator laser = Comp<LaserStartIxlator>("LevLaser", lev.transform);
        laser.laserScripttt = Comp<LaserScript>(laser.gameObject);
        laser.laserDuration = 1;

        Stage1Boss b = s.boss = Link(Wire(Comp<Stage1Boss>(lev)), s.cam, anim, laser);
        b.walkSpeed = 2;
        b.walkTimeToAttack = 0.5f;
        b.currentAttack = 1;
        b.walk = true;
        b.carteles = Many(3, i => Obj("Sign" + i, null, false));
        b.cartelesTargetPos = Many(3, i => P(160 + i, 0, 0));
        b.cartelesBc = Many(3, i => Comp<BoxCollider>(b.carteles[i]));
        b.cartelesSpeed = new List<float> { 30, 30, 30 };
        b.canvasCartelesTimer = 0.2f;
        b.canvasCartelOff = 0.1f;

        LeviathanStreetAssistant st = s.street = Comp<LeviathanStreetAssistant>(lev);
        st.mainCamera = s.cam.gameObject;
        st.carsL = Many(5, i => Obj("CarL" + i));
        st.carsLTarget = Many(5, i => P(170 + 10 * i, 0, 6, 90));
        st.carsLBc = Many(5, i => Comp<BoxCollider>(st.carsL[i]));
        st.carsLImpact = new List<float> { 165, 172, 190, 200, 210 };
        st.carMoveSpeed = 20;
        st.carMoveRotSpeed = 5;
        st.FencesLeft = Many(3, i => Obj("FenceL" + i));
        st.FencesRight = Many(3, i => Obj("FenceR" + i));
        st.fenceLeftRot = Quaternion.Euler(0, -90, 0);
        st.fenceRightRot = Quaternion.Euler(0, 90, 0);
        st.fenceSideRotSpeed = 5;
        st.fenceSideImpact = new List<float> { 170, 175, 180 };
        st.bridgeObj = Obj("Bridge");
        st.bridgeTarget = P(205, -5, 0, 0, 30);
        st.bridgeImpact = 205;
        st.bridgeMoveSpeed = 10;
        st.bridgeRotSpeed = 2;
        st.fires1 = Many(1, i => Fx());
        st.fires2 = Many(1, i => Fx());
        st.fires3 = Many(1, i => Fx());
        st.firesStartPosX = new List<float> { 160, 185, 215 };
        st.sparksImpacts = Many(7, i => Fx());
        st.fenceDropRot = Quaternion.Euler(90, 0, 0);
        st.fenceRotSpeed = 5;
        Fences(st);
        st.car = Obj("Car");
        st.car.transform.position = new Vector3(222, 0, 2);
        st.carTargetPos = P(226, 0, 2);
        st.carSpeed = 20;
        st.ambulance = Obj("Ambulance");
        st.ambulance.transform.position = new Vector3(224, 0, 0);
        st.ambulanceTargetPos = P(225, 0, 0, 20);
        st.ambulanceSpeed = 20;
        st.ambulanceRotSpeed = 2;
        st.preLaserPos = P(222, 2, -6, 20);
        st.PreLaserPos2 = P(223, 3, -5, 30, 5);
        st.camSpeed = st.camSpeed2 = 40;
        st.camRotSpeed = st.camRotSpeed2 = 2;
        st.truckPosOnFight = P(232, 0, 0);
        st.laserPosScript = laser.laserScripttt;
        st.lasergoexScript = laser;
        st.LaserPushForce = 1.5f;
        st.pushForce = 1;
        st.AmmountIncreaseLaserForce = 0.05f;
        st.ambulanceMaxPosFight = P(260, 0, 0);
        st.timeToFix = 30;
        st.camRecovery2dPos = P(270, 3, -10);
        st.camRecoverySpeed = 60;
        st.camRotRecoverySpeed = 3;
        st.car9 = Obj("Car9");
        st.car7 = Obj("Car7");
        st.car7.transform.position = new Vector3(292, 0, 2);
        st.car10 = Obj("Car10");
        st.car9FinalPos = P(296, 0, 4, 45);
        st.car10FinalPos = P(300, 0, 4, 45);
        st.car7Bc = Comp<BoxCollider>(st.car7);
        st.car10bc = Comp<BoxCollider>(st.car10);
        st.FireLastCar = Many(2, i => Obj("LastCarFire" + i));
        st.moveSpeedPartes = 10;
        st.fenceAmbulancia = Obj("AmbulanceFence");
        st.p1canvasRank = stage.Hud[0].GetComponent<CanvasStoryModeManagger>();
        st.p2canvasRank = stage.Hud[1].GetComponent<CanvasStoryModeManagger>();
        st.deadPlayersClips = Many(3, i => Clip("DeadVoice" + i));
        Wire(st);
        st.fightSlider.maxValue = 1.5f;
        st.ObjectsOff.Add(Obj("FarStreet"));
        s.push = Many(2, id =>
        {
            PlayerPush push = Wire(Comp<PlayerPush>(Obj("PushP" + (id + 1), null, false)));
            push.playerId = id;
            push.pushControllerScript = st;
            push.useAudioSource = true;
            push.pushVoices = Many(20, i => Clip());
            push.pushVoicesZ = Many(20, i => Clip());
            return push;
        });
        st.Pushp1 = s.push[0].gameObject;
        st.Pushp2 = s.push[1].gameObject;

        PlayersOnZone z = s.zone = Link(Wire(Comp<PlayersOnZone>(Obj("Zoner", null, false))), b, st);
        b.zoner = z.gameObject;
        z.invisibleWall.enabled = false;
        z.ambulanciaCollider = Comp<BoxCollider>(st.ambulance);
        z.p1ContinueCanvas = stage.Continue[0].gameObject;
        z.p2ContinueCanvas = stage.Continue[1].gameObject;
        z.timeWait = 30;
        return s;
    }

    // From the sign attack to the zone: the walk wrecks the street past x 168, the players gather,
    // the cars fly and the pushers take the players' place, the laser fight begins.
    static void ToTheTugOfWar(Street s, int players)
    {
        Assert.True(Until(() => s.boss.anim.GetInteger("NumAttack") == 1, 1));
        Send(s.boss, "CartelesOn");
        Send(s.boss, "ResetHitGroundAttack");
        Assert.True(Until(() => s.boss.anim.GetBool("WaitForPos"), 16));
        Players().ForEach(p => Send(s.zone, "OnTriggerEnter", p.GetComponent<Collider>()));
        Assert.True(Until(() => s.boss.startAttack3, 2));
        Assert.True(Players().TrueForAll(p => !p.GetComponent<PlayerMovement>().enabled));
        Send(s.street, "MovingCars");
        Assert.True(Until(() => Players().Count == 0, 2.5f));
        Assert.Equal(players, s.push.FindAll(p => p.gameObject.activeSelf).Count);
        Assert.True(Until(() => s.boss.laserFight, 8));
        Send(s.boss, "RoarShootFight");
    }

    [Fact]
    public void StreetChaseWonHandsThePlayersBackAndTheLeviathanWalksOnToItsLastStand()
    {
        Street s = null;
        Scenes.StageRig stage = LoadStage(false, 218);
        EngineHost.Build(() => s = BuildStreet(stage));
        LeviathanStreetAssistant st = s.street;
        GameObject p1 = Scenes.ActivePlayer(0).gameObject;
        int lives = SettingsGamemanagger.Instance.player1Lives;

        // Under x 168 nothing is wrecked, though the first car's and fire's marks are passed.
        Run(0.2f);
        Assert.False(st.carsL0Destroyed || st.fire1On);
        ToTheTugOfWar(s, 1);

        // Past 168 each mark fires once, in order: cars, side fences (which drop the fences in
        // the road), the bridge (taking the third sign with it) and the fires, each set
        // putting out the one before.
        Assert.True(st.carsL0Destroyed && st.carsL4Destroyed && st.Fences2Destroyed && st.bridgeDestroyed);
        Assert.True(st.carsL[0].transform.position == st.carsLTarget[0].position && !st.carsLBc[4].enabled);
        Assert.True(st.fence3.transform.rotation == st.fenceDropRot && !st.checkFences && st.fence1Hp.CurrentHp == 0);
        Assert.Same(st.bridgeObj.transform, s.boss.carteles[2].transform.parent);
        Assert.False(s.boss.dropCarteles);
        Assert.True(!st.fires1[0].isPlaying && !st.fires2[0].isPlaying && st.fires3[0].isPlaying);
        Assert.True(st.sparksImpacts.FindAll(f => f.isPlaying).Count == 5 && !st.car9Destroyed);

        // One player mashes the laser back.
        for (int i = 0; i < 60 && !st.wonFightPush; i++)
        {
            Hold(0, "Shoot", 0.05f);
        }
        Assert.True(st.wonFightPush && !st.killPlayers);

        // The laser ends: the camera swings back and the player returns with his controls and his
        // lives; the camera reaches the 2D view and the last car's wreck goes.
        Send(s.boss, "LaserEnded");
        Assert.True(Until(() => p1.activeSelf, 3));
        Assert.True(p1.GetComponent<PlayerMovement>().enabled && p1.GetComponent<PlayerWeapon>().enabled);
        Assert.False(s.zone.check || s.zone.invisibleWall.enabled || s.zone.ambulanciaCollider.enabled || s.push[0].gameObject.activeSelf);
        Assert.Equal(lives, SettingsGamemanagger.Instance.player1Lives);
        Assert.True(Until(() => !st.car9.activeSelf, 3));
        Assert.True(st.camRecovery2dPos.position == s.cam.transform.position && !st.FireLastCar[1].activeSelf);

        // The ground hit opens the last wrecks; three seconds on the Leviathan walks again.
        Send(st, "HitGroundToEnd");
        Run(2.9f);
        Assert.False(s.boss.anim.GetBool("PreEnd"));
        Run(0.2f);
        Assert.True(s.boss.anim.GetBool("PreEnd") && !s.boss.stay);
        Send(s.boss, "RoadAttackEnd");
        Assert.True(Until(() => st.car10Destroyed, 8));
        Assert.True(st.car9Destroyed && !st.car7Bc.enabled && !st.car10bc.enabled && st.sparksImpacts[6].isPlaying);

        // Attack 10: it takes its last stand and opens the end zone.
        Assert.True(Until(() => s.boss.lastPos, 8));
        Assert.True(s.boss.anim.GetBool("LoopEnd") && s.boss.zoner2.activeSelf && !s.boss.walk);
        Assert.True(st.car9FinalPos.position == st.car7.transform.position);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void StreetChaseLostTakesALifeFromEachPlayerAndRespawnsThem()
    {
        Street s = null;
        Scenes.StageRig stage = LoadStage(true, 218);
        EngineHost.Build(() =>
        {
            s = BuildStreet(stage);
            s.street.ambulanceMaxPosFight.position = new Vector3(226, 0, 0);
        });
        LeviathanStreetAssistant st = s.street;
        SettingsGamemanagger gm = SettingsGamemanagger.Instance;
        int lives1 = gm.player1Lives, lives2 = gm.player2Lives;
        ToTheTugOfWar(s, 2);

        // Nobody pushes: the laser drives the ambulance to its mark, the players' death voices play once.
        Assert.True(s.push[0].canPush && s.push[1].canPush);
        Assert.True(Until(() => st.killPlayers, 3));
        Assert.True(st.deadPlayers.isPlaying && st.deadPlayers2.isPlaying);
        Assert.Same(st.deadPlayersClips[0], st.deadPlayers.clip);
        Assert.Same(st.deadPlayersClips[2], st.deadPlayers2.clip);
        Assert.False(st.wonFightPush);

        // The laser ends: both players come back a life down, shown on their HUDs, ranked down,
        // and respawn at the fixed point.
        Send(s.boss, "LaserEnded");
        Assert.True(Until(() => Players().Count == 2, 3));
        Assert.True(gm.player1Lives == lives1 - 1 && gm.player2Lives == lives2 - 1);
        foreach (GameObject p in Players())
        {
            int id = p.GetComponent<Health>().playerId;
            Assert.Equal(id == 0 ? lives1 - 1 : lives2 - 1, p.GetComponent<Health>().Lives);
            Assert.Equal("0" + ((id == 0 ? lives1 : lives2) - 2), stage.Hud[id].LifeText.text);
            Assert.Equal("A", stage.Hud[id].GetComponent<CanvasStoryModeManagger>().myRank);
            Assert.True(p.GetComponent<PlayerFadeRespawn>().enabled);
        }

        // Arcade, player 1 continues on his last life: his new avatar comes after player 2's in the
        // search, and the lost fight still gives each player his own count.
        Run(0.5f);
        gm.storyMode = false;
        gm.arcadeMode = true;
        gm.player1Lives = 1;
        stage = LoadStage(true, 218);
        Scenes.ActivePlayer(0).GetComponent<Health>().ReceiveDamage("Normal", 1f, stage.Soldiers[0].gameObject);
        Assert.True(Until(() => stage.Continue[0].gameObject.activeSelf, 6));
        Hold(0, "Start");
        Assert.True(Until(() => Scenes.ActivePlayer(0) != null && Scenes.ActivePlayer(0).ControllerGrounded, 4));
        EngineHost.Build(() => s = BuildStreet(stage));
        s.street.ambulanceMaxPosFight.position = new Vector3(226, 0, 0);
        ToTheTugOfWar(s, 2);
        Assert.True(Until(() => s.street.killPlayers, 3));
        Send(s.boss, "LaserEnded");
        Assert.True(Until(() => Players().Count == 2, 3) && Players()[0].GetComponent<Health>().playerId == 1);
        Players().ForEach(p => Assert.Equal(p.GetComponent<Health>().playerId == 0 ? gm.player1Lives : gm.player2Lives, p.GetComponent<Health>().Lives));
        Assert.Empty(EngineHost.Errors);
    }

    // Stage 3's robot and alien

    // The first stage's players and camera around the third stage's fight, as the first part builds it.
    static Lab BuildLab(Scenes.StageRig stage)
    {
        Lab l = EarlyBossTests.BuildLab(fpsShot =>
        {
            Scenes.AddPool(stage, fpsShot, 2);
            Lab placed = new Lab { players = Players(), cam = stage.Cam };
            placed.cam.StaticWave = true;
            placed.cam.transform.position = new Vector3(171, 2.5f, -10);
            return placed;
        }, i => stage.Continue[i].gameObject);
        Robotst3 r = l.robot;
        r.FinalBombs = Many(22, i => Off("FinalBomb" + i));
        r.finalHeadRot = Quaternion.Euler(0, -70, 0);
        BossFightManagger f = l.fight;
        f.camPos2dNew = P(181, 3, -12);
        f.camSpeedReturn = 10;
        f.camSpeedReturnRot = 2;
        f.descreaseCamFov = 10;
        f.increaseCamSpeed = 5;
        f.timerWallsOff = 1;
        f.yBuff = 0.5f;
        f.ZfpsModels = Many(4, i => Obj("ZFpsModel" + i));
        return l;
    }

    // The first stretch of the fight as the first part's test drives it, up to the first-person volley.
    static void ToFirstPerson(Lab l)
    {
        Assert.True(Until(() => l.fight.countBossesLife, 25));
        Assert.True(Until(() => l.alien.jumpBack, 10));
        Assert.True(Until(() => l.alien.goToRoof, 3));
        Assert.True(Until(() => !l.alien.goToRoof, 2));
        Send(l.alienEvents, "GoRoofRotate");
        Assert.True(Until(() => l.alien.anim.GetBool("RoarRoof"), 2));
        Send(l.alienEvents, "OnRoofRun");
        Assert.True(Until(() => l.alien.runOnScreenRight, 3));
        Send(l.alienEvents, "OnRoofReRun");
        Assert.True(Until(() => l.robot.canonAnimL.GetBool("SingleShoot"), 12));
        Send(l.robot.LcanonScript, "CanonShoot");
        Assert.True(Until(() => l.alien.anim.GetBool("StunPreFps"), 5));
        Send(l.alienEvents, "HittedRoofEnd");
        Assert.True(Until(() => l.fight.p1FpsController.activeSelf, 45));
    }

    [Fact]
    public void RobotAndAlienFightReturnsToTwoDimensionsAfterEachFirstPersonPhaseAndFightsToTheDeaths()
    {
        Lab l = null;
        Scenes.StageRig stage = LoadStage(true, 170);
        EngineHost.Build(() => l = BuildLab(stage));
        // A long fight: run it at 30 frames a second (restored at the end).
        EngineHost.FrameTime = 1f / 30f;
        try
        {
            Fight(l);
        }
        finally
        {
            EngineHost.FrameTime = 1f / 60f;
        }
    }

    [Fact]
    public void RobotAndAlienFreezeGoesOnWhenThePlayerOnTheContinueScreenTakesAGameOver()
    {
        // Arcade, player 2 on his last life dies before each freeze and, with player 1 already
        // frozen, chooses the game over: each freeze ends.
        EngineHost.Build(() => Scenes.EnsureSettings());
        SettingsGamemanagger gm = SettingsGamemanagger.Instance;
        gm.storyMode = false;
        gm.arcadeMode = true;
        for (int round = 0; round < 2; round++)
        {
            Lab l = null;
            gm.player2Lives = 1;
            Scenes.StageRig stage = LoadStage(true, 170);
            EngineHost.Build(() => l = BuildLab(stage));
            Scenes.ActivePlayer(1).GetComponent<Health>().ReceiveDamage("Normal", 1f, stage.Soldiers[0].gameObject);
            Assert.True(Until(() => stage.Continue[1].gameObject.activeSelf, 6));
            if (round == 0)
            {
                l.alien.gameObject.SetActive(true);
                Send(l.alienEvents, "HittedRoofEnd");
            }
            else
            {
                l.fight.StartFps2();
            }
            Assert.True(Until(() => l.fight.disablePlayers.Count == 1, 5));
            Push(1, "MoveVertical", -1f);
            Hold(1, "Start");
            Assert.True(gm.p2GameOver);
            Assert.True(Until(() => !l.fight.checkPlayersIdle && !l.fight.reCheckPlayersIdle, 1));
        }
        Assert.Empty(EngineHost.Errors);
    }

    static void Fight(Lab l)
    {
        ToFirstPerson(l);
        Assert.True(l.players.TrueForAll(p => !p.GetComponent<PlayerMovement>().enabled && !p.GetComponent<PlayerWeapon>().enabled));

        // The alien's roars end the first-person phase: the camera eases back to the 2D view and
        // the players get their controls back at x 177; the robot drops its bombs.
        Assert.True(Until(() => l.fight.return2dCam, 40));
        Assert.False(l.fight.p1FpsController.activeSelf || l.fight.p2FpsController.activeSelf);
        Assert.True(Until(() => !l.fight.return2dCam, 10));
        Assert.True(l.fight.camPos2dNew.position == l.cam.transform.position && l.cam.GetComponent<Camera>().fieldOfView == 30);
        Assert.True(l.players.TrueForAll(p => p.GetComponent<PlayerMovement>().enabled && p.GetComponent<PlayerWeapon>().enabled));
        Assert.True(l.players.TrueForAll(p => p.transform.position.x == 177) && !l.fight.walls3dRoom.activeSelf);
        Assert.False(SettingsGamemanagger.Instance.isFpsPlayMode);
        Assert.True(Until(() => l.robot.bombs[0].activeSelf, 3));

        // Cycle 5 and the second first-person phase, as the first part's test drives them.
        Assert.True(Until(() => l.robot.bombs[16].activeSelf, 45));
        l.robot.bombs.ForEach(b => b.SetActive(false));
        Assert.True(Until(() => l.robot.canonAnimL.GetBool("SingleShoot"), 4));
        Send(l.robot.LcanonScript, "CanonShoot");
        Assert.True(Until(() => l.robot.missilesMaster.activeSelf, 20));
        Assert.True(l.players.TrueForAll(p => !p.GetComponent<PlayerMovement>().enabled));
        Assert.True(Until(() => l.fight.p1FpsController.activeSelf, 10));
        Assert.True(Until(() => l.robot.goColorRed, 7));

        // The cannons burn out: the camera eases back to 2D, the players are set down at x 170 with
        // their controls, the robot turns its head and the last fight's loop begins.
        Assert.True(Until(() => l.fight.go2dLastPos, 25));
        Assert.False(l.fight.p1FpsController.activeSelf || l.fight.p2FpsController.activeSelf);
        Assert.True(Until(() => !l.fight.go2dLastPos, 10));
        Assert.True(l.fight.camPos2dNew.position == l.cam.transform.position && !l.fight.walls3dRoom.activeSelf);
        Assert.True(l.players.TrueForAll(p => p.GetComponent<PlayerMovement>().enabled && p.GetComponent<PlayerWeapon>().enabled));
        Assert.True(l.players.TrueForAll(p => p.transform.position.x == 170));
        Assert.True(l.fight.checklastFightBossesHp && !SettingsGamemanagger.Instance.isFpsPlayMode);

        // The loop: bombs, a roar, the next bombs.
        Assert.True(Until(() => l.robot.FinalBombs[0].activeSelf, 6));
        Assert.True(l.robot.robotHead.transform.rotation == l.robot.finalHeadRot);
        Assert.True(Until(() => l.alien.anim.GetBool("LoopRoar"), 4));
        Assert.True(Until(() => !l.alien.anim.GetBool("LoopRoar"), 1));
        Assert.True(Until(() => l.robot.FinalBombs[3].activeSelf, 7));

        // The robot dies first: it blows up once and drops no more bombs; the alien roars on.
        GameObject shot = Obj("PlayerBullet");
        l.robotHp.shieldOn = l.alienHp.shieldOn = false;
        l.robotHp.ReceiveDamage("Normal", 5000, shot);
        EngineHost.Step(2);
        Assert.True(l.robot.explotionFx.isPlaying && l.fight.robotIsDead && !l.fight.robotSliderObj.activeSelf);
        Assert.True(Until(() => l.alien.anim.GetBool("LoopRoar"), 11));
        Assert.False(l.robot.FinalBombs[6].activeSelf || l.fight.endingManagger.activeSelf);

        // The alien dies: both gone, the ending takes over and the players leave.
        l.alienHp.ReceiveDamage("Normal", 5000, shot);
        EngineHost.Step(2);
        Assert.True(l.fight.endingManagger.activeSelf && !l.alien.enabled && !l.fight.BossesCanvas.activeSelf);
        Assert.True(l.players.TrueForAll(p => !p.activeSelf));
        Assert.True(Until(() => l.ending.laserScripttt.IsLaserOn, 3));
        Assert.Empty(EngineHost.Errors);
    }
}
