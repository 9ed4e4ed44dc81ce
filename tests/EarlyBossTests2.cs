// Jobs 23 and 25, second part: the stage 1 street chase and the stage 3 robot and alien fight
// followed to their ends with the first stage's real players (movement, weapons, data, health, death).
using System;
using System.Collections.Generic;
using System.Reflection;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static SceneKit;
using Object = UnityEngine.Object;

public class EarlyBossTests2 : EngineTest
{
    // Adds a component as a scene file holds it: list fields start empty, not null.
    static T Comp<T>(GameObject go, bool enabled = true) where T : Component
    {
        T c = go.AddComponent<T>();
        foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            if (f.GetValue(c) == null && f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
            {
                f.SetValue(c, Activator.CreateInstance(f.FieldType));
            }
        }
        if (c is Behaviour b)
        {
            b.enabled = enabled;
        }
        return c;
    }

    static T Comp<T>(string name, Transform parent = null, bool active = true, bool enabled = true) where T : Component
    {
        return Comp<T>(Obj(name, parent, active), enabled);
    }

    // Each still-empty reference of these kinds gets its own object (game objects start inactive), sound or clip.
    static T Wire<T>(T c) where T : Component
    {
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            object old = f.GetValue(c);
            Type t = f.FieldType;
            if (old != null && !(old is List<AudioClip> clips && clips.Count == 0) && !(old is List<float> fl && fl.Count == 0))
            {
                continue;
            }
            object v = t == typeof(GameObject) ? Obj(f.Name, null, false)
                : t == typeof(Transform) ? Obj(f.Name).transform
                : t == typeof(AudioSource) ? Sound(f.Name, c.transform)
                : t == typeof(AudioClip) ? Clip(f.Name)
                : t == typeof(List<AudioClip>) ? Many(6, i => Clip(f.Name + i))
                : t == typeof(List<float>) ? new List<float> { 0.5f, 0.5f, 0.5f, 0.5f }
                : t == typeof(bool[]) ? new bool[2]
                : t == typeof(MeshRenderer) ? Rend(Color.white)
                : t == typeof(ParticleSystem) || t == typeof(Slider) || t == typeof(Image) || t == typeof(TMP_Text) || t == typeof(CanvasGroup)
                    || t == typeof(LaserScript) || t == typeof(Light) || t == typeof(BoxCollider) || t == typeof(PSMeshRendererUpdater)
                    ? Obj(f.Name).AddComponent(t == typeof(TMP_Text) ? typeof(TextMeshProUGUI) : t)
                : (object)null;
            if (v != null)
            {
                f.SetValue(c, v);
            }
        }
        return c;
    }

    // Links the scene's other scripts: each still-empty field of a given object's type gets it.
    static T Link<T>(T c, params object[] refs) where T : Component
    {
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            object r = f.GetValue(c) == null ? Array.Find(refs, o => o.GetType() == f.FieldType) : null;
            if (r != null)
            {
                f.SetValue(c, r);
            }
        }
        return c;
    }

    // A placed point (yaw ry, pitch rx).
    static Transform P(float x, float y, float z, float ry = 0, float rx = 0)
    {
        Transform t = Obj("Point").transform;
        t.position = new Vector3(x, y, z);
        t.rotation = Quaternion.Euler(rx, ry, 0);
        return t;
    }

    static List<T> Many<T>(int n, Func<int, T> make)
    {
        List<T> list = new List<T>();
        for (int i = 0; i < n; i++)
        {
            list.Add(make(i));
        }
        return list;
    }

    static AudioClip Clip(string name = "clip")
    {
        return AudioClip.Create(name, 44100, 1, 44100, false);
    }

    static MeshRenderer Rend(Color c, Transform parent = null)
    {
        MeshRenderer r = Comp<MeshRenderer>("Renderer", parent);
        r.sharedMaterial = new Material(Shader.Find("Standard"));
        r.sharedMaterial.color = c;
        return r;
    }

    static ParticleSystem Fx()
    {
        return Comp<ParticleSystem>("Fx");
    }

    static Health Hp(GameObject go, float hp, string body = "", string type = "", bool shield = false)
    {
        Health h = Comp<Health>(go);
        h.CurrentHp = hp;
        h.bodyType = body;
        h.typeOfCharacter = type;
        h.shieldOn = shield;
        return h;
    }

    static bool Until(Func<bool> condition, float seconds)
    {
        return EngineHost.RunUntil(condition, seconds);
    }

    static void Run(float seconds)
    {
        EngineHost.RunSeconds(seconds);
    }

    static void Send(Component target, string message, object arg = null)
    {
        target.gameObject.SendMessage(message, arg);
    }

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

    // Job 23: stage 1's street chase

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
        List<Health> fences = Many(3, i => Hp(Obj("Fence" + i), 5));
        st.fence1Hp = fences[0];
        st.fence2Hp = fences[1];
        st.fence3Hp = fences[2];
        st.fence1 = fences[0].gameObject;
        st.fence2 = fences[1].gameObject;
        st.fence3 = fences[2].gameObject;
        st.fencesBc = Many(3, i => Comp<BoxCollider>(fences[i].gameObject, false));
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
        Assert.Empty(EngineHost.Errors);
    }

    // Job 25: stage 3's robot and alien

    sealed class Lab
    {
        public BossFightManagger fight;
        public Robotst3 robot;
        public AlienSt3 alien;
        public AlienCallAssistance alienEvents;
        public Health robotHp, alienHp;
        public ElevatorManaggerStage3 elevator;
        public List<GameObject> players, poison;
        public CamPlataforma cam;
        public Stage3EndingCinema ending;
    }

    static GameObject Off(string name, Transform parent = null)
    {
        return Obj(name, parent, false);
    }

    static ElevatorManaggerStage3 Elevator(CamPlataforma cam, bool enabled)
    {
        ElevatorManaggerStage3 e = Wire(Comp<ElevatorManaggerStage3>(Obj("ElevatorManagger"), enabled));
        e.mainCamera = cam.gameObject;
        e.camScript = cam;
        e.torretAhp = Hp(Obj("TowerA"), 10);
        e.torretBhp = Hp(Obj("TowerB"), 10);
        e.musicSound.clip = AudioClip.Create("music", 44100 * 60, 1, 44100, false);
        return e;
    }

    static Lab BuildLab(Scenes.StageRig stage)
    {
        Lab l = new Lab();
        GameObject fpsShot = Off("FpsPlasma");
        fpsShot.tag = "PlasmaFps";
        RobotSt3FpsBullet shot = Comp<RobotSt3FpsBullet>(fpsShot);
        shot.bulletSpeed = 30;
        shot.impactTag = "PlasmaFps";
        Scenes.AddPool(stage, fpsShot, 2);
        l.players = Players();
        l.cam = stage.Cam;
        l.cam.StaticWave = true;
        l.cam.transform.position = new Vector3(171, 2.5f, -10);
        l.elevator = Elevator(l.cam, false);
        l.elevator.musicSound.Play();

        GameObject robotGo = Obj("RobotBoss");
        robotGo.transform.position = new Vector3(200, 0, 0);
        Robotst3 r = l.robot = Wire(Comp<Robotst3>(robotGo));
        r.robotHp = l.robotHp = Hp(robotGo, 500, "Metal", "Tank", true);
        RobotDeath rd = Comp<RobotDeath>(robotGo);
        rd.typeOfRobot = "Stage3Boss";
        r.anim = Comp<Animator>(robotGo);
        r.canonAnimL = Comp<Animator>("CanonL", robotGo.transform);
        r.canonAnimR = Comp<Animator>("CanonR", robotGo.transform);
        r.mainCamera = l.cam.gameObject;
        r.robotHead = Obj("RobotHead", robotGo.transform);
        r.soundScript = Wire(Comp<Robotst3Sound>(robotGo));
        r.walkSpeed = 6;
        r.walkTargetPos = P(190, 0, 0);
        r.headWakeUpSpeed = 2;
        r.headPosLow = P(200, 2, 0);
        r.headPosHigh = P(200, 4, 0);
        r.headPosHighB = P(200, 3.5f, 0);
        r.rotStart = r.headRecoveryRot = r.aimMidV3 = Quaternion.Euler(0, -90, 0);
        r.headrotCycle1 = Quaternion.Euler(0, -120, 0);
        r.backwalkPos = P(195, 0, 0);
        r.headrotCycle1Crash = Quaternion.Euler(30, -90, 0);
        r.headRecoverySpeed = 20;
        r.headAimRot = Quaternion.Euler(0, -60, 0);
        r.rotSpeedHead = 1;
        r.targetQuatLeft = Quaternion.Euler(0, -100, 0);
        r.targetQuatRight = Quaternion.Euler(0, -80, 0);
        r.bombs = Many(22, i => Off("Bomb" + i));
        r.laserDuration = 18;
        r.canonsRenderer = Many(4, i => Rend(new Color(0, 0.25f * i, 1), robotGo.transform));
        r.redCanonColor = Color.red;
        r.colorSpeed = 1;
        r.preLaserFxs = Many(2, i => Fx());
        r.smokeFx = Many(2, i => Fx());
        r.PunishBullets = Many(16, i =>
        {
            RobotSt3MisileFps m = Wire(Comp<RobotSt3MisileFps>(Off("Missile" + i, r.missilesMaster.transform), false));
            m.currentHp = 5;
            Comp<BoxCollider>(m.gameObject, false);
            return m.gameObject;
        });
        r.FinalBombs = Many(22, i => Off("FinalBomb" + i));
        r.finalHeadRot = Quaternion.Euler(0, -70, 0);
        r.aimDownV3 = Quaternion.Euler(20, -90, 0);
        r.aimUpV3 = Quaternion.Euler(-20, -90, 0);
        r.rotFps2 = Quaternion.Euler(0, -100, 0);

        GameObject alienGo = Off("AlienBoss");
        alienGo.tag = "Enemy";
        alienGo.transform.position = new Vector3(165, 0, 0);
        AlienSt3 a = l.alien = Wire(Comp<AlienSt3>(alienGo));
        a.hpScript = l.alienHp = Hp(alienGo, 400, "Flesh", "AlienBoss", true);
        AlienDeath ad = Comp<AlienDeath>(alienGo);
        ad.typeOfAlien = "AlienBoss";
        a.anim = Comp<Animator>(alienGo);
        a.soundScript = Wire(Comp<Alienst3Sound>(alienGo));
        a.robotBoss = robotGo;
        a.alienModel = Obj("AlienModel", alienGo.transform);
        a.robotHpScript = l.robotHp;
        a.legsOnTime = Many(5, i => 0.1f);
        a.legsOffTime = Many(5, i => 0.2f);
        a.legsPosition = Many(4, i => new Vector3(180 + i, 0, 0));
        a.bc = Comp<BoxCollider>(alienGo);
        a.walkSpeedValue = 10;
        a.introTargetPos = P(175, 0, 0);
        a.jumpTargetPos = P(192, 2, 0);
        a.jumpForceSpeed = a.jumpSpeed = a.roofRunSpeed = 20;
        a.grabRotation = Quaternion.Euler(0, 90, 0);
        a.grabRotSpeed = a.rotationSpeed = 3;
        a.endJumpTargetPos = P(178, 0, 0);
        a.techoPosLeftOnCam = a.lastPos = P(176, 8, 0);
        a.techoPosRightOnCam = P(186, 8, 0);
        a.roofRotation = Quaternion.Euler(0, 90, 180);
        a.roofModelPos = P(176, 9, 0);
        a.modelYspeed = 5;
        a.outScreenR = P(196, 8, 0);
        a.outScreenL = P(166, 8, 0);
        a.groundTarget = P(176, 0, 0);
        a.rotToGround = Quaternion.Euler(0, 90, 0);
        a.groundModelPos = P(176, 0.5f, 0);
        a.modelYSpeedGround = 10;
        a.midScreenUpPos = P(181, 8, 0);
        a.midScreenLowPos = P(181, 0, 0);
        l.alienEvents = Link(Wire(Comp<AlienCallAssistance>(alienGo)), a.soundScript, a, l.cam);
        r.alienObj = alienGo;
        r.alienHpScript = l.alienHp;
        l.poison = Many(2, i => Obj("PoisonShot" + i));
        l.poison.ForEach(p => p.tag = "PoisonBulletFps");

        foreach (RobotSt3Canon c in new[] { r.LcanonScript = Wire(Comp<RobotSt3Canon>(r.canonAnimL.gameObject)), r.RcanonScript = Wire(Comp<RobotSt3Canon>(r.canonAnimR.gameObject)) })
        {
            c.spawner = P(198, 4, 0);
            c.fpsTag = "PlasmaFps";
            c.plasmaBulletsCycle5 = Many(6, i => Off("Cycle5Plasma" + i));
            Link(c, r.soundScript, l.cam);
            RobotSt3RedBullet red = Link(Wire(Comp<RobotSt3RedBullet>(c.plasmaBigBullet)), l.cam, r.soundScript, a);
            red.go = red.useSoundAndFx = true;
            red.speed = 30;
            red.canvasAlert = r.canvasExplotionTarget;
            red.targetPoint = a.techoPosLeftOnCam;
        }

        BossFightManagger f = l.fight = Link(Wire(Comp<BossFightManagger>("BossFightManagger")), r, a, l.cam, l.elevator);
        Link(r, l.cam);
        Link(a, l.cam);
        a.fightManagger = r.fightManagger = rd.fightMscript = ad.fightMscript = l.alienEvents.managgerScript = f;
        f.AlienModel2d = alienGo;
        f.robotModel2d = robotGo;
        f.robotHp = l.robotHp;
        f.alienHp = l.alienHp;
        f.robotSliderObj.SetActive(true);
        f.mainCamera = l.cam.gameObject;
        f.fightMusic.clip = AudioClip.Create("fight", 44100 * 200, 1, 44100, false);
        f.limitsBoxesMap = Many(2, i => Off("Limit" + i));
        f.alienIntroPos = P(170, 2, -10);
        f.camSpeed = f.camSpeedFps1 = f.camFps2Speed = 20;
        f.refillAmmount = 400;
        f.camCicle1Pos = P(171, 2.5f, -10);
        f.fps1PositionCam = P(175, 1.5f, -3);
        f.prefps1Pos = P(175, 1.5f, -6, 90);
        f.continuep1Canvas = stage.Continue[0].gameObject;
        f.continuep2Canvas = stage.Continue[1].gameObject;
        f.RobotFpsPos = P(200, 0, 4);
        f.camFps2Rot = 2;
        f.camFps2PrePos = P(165, 2, -3, 90);
        f.camFps2Pos = P(166, 2, -3, 80);
        f.charactersOff = Many(2, i => Obj("Garbage" + i));
        f.camPos2dNew = P(181, 3, -12);
        f.camSpeedReturn = 10;
        f.camSpeedReturnRot = 2;
        f.descreaseCamFov = 10;
        f.increaseCamSpeed = 5;
        f.timerWallsOff = 1;
        f.yBuff = 0.5f;
        f.ZfpsModels = Many(4, i => Obj("ZFpsModel" + i));

        Stage3EndingCinema c3 = l.ending = Link(Wire(Comp<Stage3EndingCinema>(f.endingManagger)), a.soundScript, r.soundScript, f);
        c3.theCamera = l.cam.gameObject;
        c3.walls3d = f.walls3dRoom;
        c3.animAlien = Comp<Animator>(c3.theAlien);
        c3.animRobot = Comp<Animator>(c3.theRobot);
        c3.canonsRenderer = Many(4, i => Rend(Color.blue));
        c3.laserDuration = 8;
        c3.p1FpsController = f.p1FpsController;
        c3.p2FpsController = f.p2FpsController;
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
