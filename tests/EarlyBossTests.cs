// The bosses of stages 1 to 3, set up as their scenes hold them and driven by the frame loop.
using System;
using System.Collections.Generic;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static SceneKit;
using Object = UnityEngine.Object;

/// <summary>
/// Each test builds one boss scene inside EngineHost.Build, with the lambda storing the built parts
/// for the test body. It then drives frames with Run, Step and Until and sends animation events by
/// name with Send, since no clip fires them here. Every test ends by asserting that
/// EngineHost.Errors is empty.
/// </summary>
public class EarlyBossTests : SceneRig
{
    // The main camera with its follow script held still (the player tests cover it); shakes and
    // music calls still work.
    static CamPlataforma StageCamera(float x, float y, float z)
    {
        CamPlataforma c = Comp<CamPlataforma>(Camera(x, y, z), false);
        // The stage music sits on a child of the camera; the street intro later checks the
        // camera's fadeOutMusic flag.
        c.stageMusic = Sound("StageMusic", c.transform);
        return c;
    }

    // A player: tagged, with the scripts the bosses freeze and wake.
    static GameObject Player(int id, float x)
    {
        // Ids are 0-based and names 1-based: id 0 gives Player1. The same id goes to the Health
        // and the movement script.
        GameObject p = Obj("Player" + (id + 1));
        p.tag = "Player";
        p.transform.position = new Vector3(x, 0, 0);
        // Hp returns the Health, so its playerId is set in place. 100 is the starting health that
        // the acid test counts down to 90.
        Hp(p, 100).playerId = id;
        // This collider is what tests pass to OnTriggerEnter through GetComponent<Collider>() for
        // the end zone and the acid bubble.
        Comp<BoxCollider>(p);
        PlayerMovement m = Comp<PlayerMovement>(p, false);
        m.playerId = id;
        m.ControllerGrounded = true;
        m.anim = Comp<Animator>(p);
        Comp<PlayerWeapon>(p, false).moveScript = m;
        Wire(Comp<PlayerSounds>(p));
        return p;
    }

    // Stage 1

    sealed class Tower
    {
        public SubBossOneOne phases;
        public TorretaSubBoss boss;
        public Health jet, turretHp, hp, highHp;
        public List<GameObject> strikers;
        public List<CanonShootSubboss> lowCanons;
        public GameObject wreck;
    }

    static Tower BuildTower()
    {
        Tower t = new Tower();
        // Every builder in this file starts with the MasterAudio component and Settings() before
        // adding any boss script.
        Wire(Comp<MasterAudio>("MasterAudio"));
        Settings();
        // The single low-cannon bullet starts off and is tagged EnemyBullet to match bulletTagLow.
        // The pool holds one but may grow (shouldExpand), so the second cannon's shot still gets a
        // bullet while the first is out.
        GameObject low = Off("LowBullet");
        low.tag = "EnemyBullet";
        Comp<BaseMgBullet>(low).speed = 4;
        ObjectPooler pool = Comp<ObjectPooler>("ObjectPooler");
        pool.itemsToPool.Add(new ObjectPoolItem { objectToPool = low, amountToPool = 1, contenedor = pool.transform, shouldExpand = true });

        t.phases = Comp<SubBossOneOne>("SubBossOneOne");
        // With the jet fight on, the fight opens with the jet phase, which the test kills first.
        t.phases.bombJetFight = true;
        t.phases.bombjetHealth = t.jet = Hp(Obj("BombJet"), 20);
        // Both transitions last one second, which is why the test runs 1.1 s after the jet's death
        // and after the turret's death.
        t.phases.transitionTimeToTorret = t.phases.transitionTimeToWall = 1;
        // Two strikers, off and children of the phase manager, with 5 health each, so a single
        // 5-damage hit kills one.
        t.strikers = Many(2, i => Hp(Off("Striker" + i, t.phases.transform), 5).gameObject);
        t.phases.enemiesDropByOne = new List<GameObject>(t.strikers);
        t.phases.Torreta = Obj("Torreta");
        // The turret's aim script is added without being running; the test reads its towerOn flag
        // to see that the turret phase has started.
        Comp<TorretaAim>(t.phases.Torreta, false);
        t.phases.torretaHealth = t.turretHp = Hp(t.phases.Torreta, 10);

        GameObject tower = Obj("SubBossTower");
        tower.tag = "Tank";
        TorretaSubBoss b = t.boss = t.phases.subBoss = Wire(Comp<TorretaSubBoss>(tower, false));
        b.hpScript = t.hp = Hp(tower, 30, "Metal", "Tank", true);
        RobotDeath death = Wire(Comp<RobotDeath>(tower));
        death.typeOfRobot = "SubBossStageOneOne";
        death.specialObj.Add(t.wreck = Off("TowerWreck"));
        b.bc.enabled = false;
        b.lowCanonShootFxs = Many(2, i => Fx());
        // Two cannon animators on LowCanon children. Index i here is also the index of lowCanons,
        // because each cannon script is added to b.anim[i].gameObject.
        b.anim = Many(2, i => Comp<Animator>("LowCanon" + i, tower.transform));
        // Many(3, ...) gives spawners at (-2, 1, 0), (-1, 2, 0) and (0, 3, 0).
        b.spawners = Many(3, i => P(-2 + i, 1 + i, 0));
        b.bulletTagLow = "EnemyBullet";
        // Five shells, one per high-cannon drop; the test expects currentBullet to reach 5. Speeds
        // of 40 and a 0.1 s drop delay keep a volley short.
        b.highCanonBullets = Many(5, i =>
        {
            HighCanonBullet s = Wire(Comp<HighCanonBullet>(Off("Shell" + i)));
            s.xSpeed = s.ySpeed = 40;
            s.timeToDrop = 0.1f;
            return s.gameObject;
        });
        // Shell i has an upper target at (-4 - i, 6) and a ground target straight below it at (-4
        // - i, 0): shell 0 at x -4, shell 4 at x -8.
        b.highCanonBTargetPos = Many(5, i => P(-4 - i, 6, 0));
        b.highCanonBTargetPosY = Many(5, i => P(-4 - i, 0, 0));
        // Short gaps between shells and attacks, so that a whole high-cannon volley fits the 3 s
        // waits of the test.
        b.TimenextBullets = b.TimestartHighAttack = 0.5f;
        b.timenextHighAttack = 0.3f;
        b.timeNextWaveLoop = 1;
        t.lowCanons = Many(2, i =>
        {
            // Each cannon script shares the object of anim[i] and knows its index, so the
            // ShootBullet event sent to lowCanons[i] belongs to the cannon whose trigger i was
            // set.
            CanonShootSubboss c = Comp<CanonShootSubboss>(b.anim[i].gameObject);
            c.bossScript = b;
            c.numberCanon = i;
            return c;
        });
        b.highCanonHp = t.highHp = Hp(Obj("HighCanonHitbox"), 8, "Metal", "", true);
        HighCanonDeath hd = Wire(Comp<HighCanonDeath>(t.highHp.gameObject));
        hd.bossScript = b;
        hd.hpScript = t.highHp;
        return t;
    }

    [Fact]
    public void TowerSubBossGoesFromJetToTurretToTowerAndFallsToTheCinematic()
    {
        Tower t = null;
        EngineHost.Build(() => t = BuildTower());
        // This object is the source of every hit in the test.
        GameObject shot = Obj("PlayerBullet");

        // Strikers drop one at a time; the jet's death wakes the turret.
        Run(5.1f);
        Assert.True(t.strikers[0].activeSelf && !t.strikers[1].activeSelf);
        t.strikers[0].GetComponent<Health>().ReceiveDamage("Normal", 5, shot);
        // Two frames are enough for the dead striker to be followed by the second one.
        EngineHost.Step(2);
        Assert.True(t.strikers[1].activeSelf);
        t.jet.ReceiveDamage("Normal", 20, shot);
        Run(1.1f);
        Assert.True(t.phases.Torreta.GetComponent<TorretaAim>().towerOn);

        // No new striker in the turret phase; the turret's death enables the tower.
        t.strikers[1].GetComponent<Health>().ReceiveDamage("Normal", 5, shot);
        EngineHost.Step(2);
        // enemiesDropByOne began with two entries; one is left.
        Assert.Single(t.phases.enemiesDropByOne);
        t.turretHp.ReceiveDamage("Normal", 10, shot);
        Run(1.1f);
        Assert.True(t.boss.enabled);

        // Shielded and idle for three seconds: a hit changes nothing.
        t.hp.ReceiveDamage("Normal", 5, shot);
        Assert.Equal(30, t.hp.CurrentHp);
        Run(3.1f);
        Assert.True(t.boss.towerOn && t.boss.bc.enabled && !t.hp.shieldOn);

        // Each low cannon fires; its animation event sends a pooled bullet.
        Run(2);
        Assert.True(t.boss.anim[0].GetTriggerState("Shoot"));
        // The test sends the cannon's animation event itself, the way the clip's event would.
        Send(t.lowCanons[0], "ShootBullet");
        // The only active pooled object is the bullet just fired, and it must carry the tower as
        // its hitboxOwner.
        GameObject low = ObjectPooler.SharedInstance.pooledObjects.Find(o => o.activeSelf);
        Assert.Same(t.boss.gameObject, low.GetComponent<BaseMgBullet>().hitboxOwner);
        // 0.6 s later the first trigger is cleared and the second cannon's is set, so the cannons
        // take turns.
        Run(0.6f);
        Assert.True(!t.boss.anim[0].GetTriggerState("Shoot") && t.boss.anim[1].GetTriggerState("Shoot"));
        Send(t.lowCanons[1], "ShootBullet");

        // The high cannon drops five shells.
        Assert.True(Until(() => t.boss.onHighAttack, 3));
        Assert.True(Until(() => t.boss.highCanonBullets[0].GetComponent<HighCanonBullet>().explotionHitbox.activeSelf, 1.5f));
        Assert.True(Until(() => !t.boss.onHighAttack, 3));
        // 5 is one count per entry in highCanonBullets.
        Assert.Equal(5, t.boss.currentBullet);

        // The high cannon dies: an item drops, later waves skip it and run faster.
        t.highHp.ReceiveDamage("Normal", 8, shot);
        EngineHost.Step(2);
        Assert.True(t.highHp.GetComponent<HighCanonDeath>().itemDrop.activeSelf);
        Assert.Equal(1, t.boss.timeNextWaveLoop);

        // The tower dies: the wave stops, wreck and cinematic follow.
        t.hp.ReceiveDamage("Normal", 30, shot);
        // This is checked with no frame step after the hit, so the cinematic and the wreck turn on
        // inside ReceiveDamage itself.
        Assert.True(t.boss.cinematicObj.activeSelf && t.wreck.activeSelf);
        // The triggers are cleared by hand first, so a Shoot trigger seen four seconds later could
        // only come from a new shot; none does.
        t.boss.anim.ForEach(a => a.ResetTrigger("Shoot"));
        Run(4);
        Assert.False(t.boss.anim[0].GetTriggerState("Shoot") || t.boss.anim[1].GetTriggerState("Shoot"));
        Assert.Empty(EngineHost.Errors);
    }

    sealed class Arena
    {
        public Leviathan2dFight lev;
        public Health hp;
        public Stage1Boss boss;
        public PlayersOnZone zone;
        public EndStageManagger end;
        public List<GameObject> players;
        public CamPlataforma cam;
    }

    // The last fight: the Leviathan's 2D cycle, the end zone, the end manager, the mashing.
    static Arena BuildArena(params int[] ids)
    {
        Arena a = new Arena();
        Wire(Comp<MasterAudio>("MasterAudio"));
        Settings();
        a.players = new List<GameObject>();
        // Players stand at x = id × 1.5. Ids (0, 1) give players at 0 and 1.5; id (1) alone gives
        // player two by itself at 1.5.
        foreach (int id in ids)
        {
            a.players.Add(Player(id, id * 1.5f));
        }
        GameObject levGo = Obj("Leviathan");
        levGo.transform.position = new Vector3(10, 0, 0);
        a.cam = StageCamera(4, 2, -10);
        a.cam.transform.SetParent(levGo.transform, true);
        // 300 health. With two players the test reads 440 after a 10 hit, which is 300 × 1.5 = 450
        // less 10.
        a.hp = Hp(levGo, 300, "Flesh", "", true);
        Leviathan2dFight l = a.lev = Wire(Comp<Leviathan2dFight>(levGo, false));
        l.theCamera = a.cam.gameObject;
        l.animLeviathan = Comp<Animator>(levGo);
        // Three fire signs; the fire shot shows two of them, so one lane stays free.
        l.carteles = Many(3, i => Off("FireSign" + i));
        l.timeReset = 1;
        l.fireFxs = Many(2, i => Fx());
        l.leviathanHp = a.hp;
        // 150 is the half-health mark the tests cross: 440 - 40 - 260 = 140 with two players, and
        // 300 - 160 = 140 with one.
        l.midHp = 150;
        l.LevIdlePos = P(10, 0, 0);
        l.levLowAttackPos = P(6, 0, 0);
        l.levHighAttackPos = P(7, 2, 0);
        l.lowforwardSpeed = l.highForwardSpeed = 20;
        l.backSpeedLow = l.backSpeedHigh = 10;
        l.ammountValue = 600;

        // The last attack's animation events reach Stage1Boss.
        Stage1Boss b = a.boss = Link(Wire(Comp<Stage1Boss>(levGo)), a.cam);
        b.anim = l.animLeviathan;

        EndStageManagger e = a.end = Link(Wire(Comp<EndStageManagger>(Off("EndStageManagger"))), a.cam);
        b.endStageManaggerr = e;
        e.camLastPos = P(4, 3, -6);
        e.camLastPos2 = P(6, 2, -4, 30);
        e.camStageClear = P(0, 5, -12, 0, 10);
        e.mainCamera = a.cam.gameObject;
        e.timeShake = 0.5f;
        e.camSpeed = 40;
        e.camRotSpeed = 2;
        e.objToActivate.Add(Off("EndSet"));
        e.objtoOff.Add(Obj("StreetSet"));
        // Six end models per player; the test expects p1Models[0] and p2Models[2] to be on.
        e.p1Models = Many(6, i => Off("P1End" + i));
        e.p2Models = Many(6, i => Off("P2End" + i));
        e.animLeviathan = l.animLeviathan;
        e.lasers = Many(2, i => Comp<LaserScript>("EndLaser" + i));
        e.levHp = a.hp;
        e.SliderObj = l.sliderObj;
        // Three buttons with null sprites. Their names are the input names that InputDevice.Press
        // takes, so Mash presses whichever name the control shows.
        e.buttonImagPlay = new List<Sprite> { null, null, null };
        e.buttonNames = new List<string> { "Shoot", "Jump", "Bomb" };
        e.pointsToWin = 3;
        e.timeNewButton = 30;
        e.powerDecrease = 0.5f;
        e.p1control = Comp<PlayerChargeButtons>("ChargeP1");
        e.p2control = Comp<PlayerChargeButtons>("ChargeP2");
        // Player two's control gets id 1, the index that Mash(1, ...) presses with.
        e.p2control.playerId = 1;
        e.p1control.endStageScript = e.p2control.endStageScript = e;

        PlayersOnZone z = a.zone = Link(Wire(Comp<PlayersOnZone>("Zoner2")), l, a.hp, e);
        z.isEndStage = true;
        z.endManagger = e.gameObject;
        z.timeWait = 30;
        l.zoneScript = z;
        return a;
    }

    static void Mash(int player, EndStageManagger e)
    {
        // The button is pressed and held, not released. Callers release it with
        // InputDevice.ReleaseAll after their wait.
        InputDevice.Press(player, (player == 0 ? e.p1control : e.p2control).buttonPress);
    }

    [Fact]
    public void LeviathanFightCyclesChangesPhaseAndFallsToTwoPlayersOrPlayerTwoAloneMashing()
    {
        Arena a = null;
        EngineHost.Build(() => a = BuildArena(0, 1));
        GameObject shot = Obj("PlayerBullet");
        Animator anim = a.lev.animLeviathan;
        EngineHost.Step(2);
        Assert.Null(a.cam.transform.parent);

        // Two players: 1.5 times the health, no shield while the bar fills.
        a.hp.ReceiveDamage("Normal", 10, shot);
        // 300 × 1.5 = 450 for two players, less the 10 hit, gives 440.
        Assert.Equal(440, a.hp.CurrentHp);
        Run(1);
        a.hp.ReceiveDamage("Normal", 40, shot);
        EngineHost.Step(1);
        // One frame later the slider reads 440 - 40 = 400, so the 40 hit a second in also landed.
        Assert.Equal(400, a.lev.bossSlider.value);

        // The cycle: a low or high lunge, driven by the animation's events.
        Run(2.1f);
        // Either attack flag passes, since the cycle may choose the low or the high lunge.
        Assert.True(anim.GetBool("StartLoopFight") && (anim.GetBool("lowAttack") || anim.GetBool("HighAttack")));
        // The events are sent as the clip would send them. moveLow clears once the Leviathan
        // stands exactly at levLowAttackPos (6, 0, 0) with the lower hitbox on.
        Send(a.lev, "MovingLow");
        Send(a.lev, "HitboxDownStart");
        Assert.True(Until(() => !a.lev.moveLow, 1));
        Assert.True(a.lev.levLowAttackPos.position == a.lev.transform.position && a.lev.hitboxDown.activeSelf);
        Send(a.lev, "BackingLow");
        Assert.True(Until(() => !a.lev.backLow, 1));

        // The fire shot leaves one lane free: two signs show.
        Send(a.lev, "CrashGroundFight");
        Run(0.6f);
        Assert.Equal(2, a.lev.carteles.FindAll(c => c.activeSelf).Count);
        Run(1.5f);
        Assert.True(anim.GetBool("ShootFireEnd"));
        // After the reset event the loop flag must be set again within 3.1 s.
        Send(a.lev, "ResetCiclo2DFight");
        Run(3.1f);
        Assert.True(anim.GetBool("StartLoopFight"));

        // Half health: the cycle stops once, the end zone takes the players.
        a.players.ForEach(p => Send(a.zone, "OnTriggerEnter", p.GetComponent<Collider>()));
        // 400 - 260 = 140, under the midHp of 150.
        a.hp.ReceiveDamage("Normal", 260, shot);
        Run(1.2f);
        // IsInvoking is false when no Invoke of NewAttack is still pending, so the cycle will not
        // start again.
        Assert.False(a.lev.IsInvoking("NewAttack"));
        Assert.True(a.hp.shieldOn && !a.zone.gameObject.activeSelf && a.end.gameObject.activeSelf);

        // The camera moves twice, the end set shows, the players are hidden.
        Assert.True(Until(() => anim.GetBool("Attack"), 3));
        Assert.True(a.end.camLastPos2.position == a.cam.transform.position);
        Assert.True(a.end.p1Models[0].activeSelf && a.end.p2Models[2].activeSelf);

        // Both mash the shown button; a wrong button only drains.
        Send(a.boss, "RoarShootLastFightSound");
        Assert.True(a.end.fight && a.end.p1control.canPush && a.end.p2control.canPush);
        // The wrong button is whichever of Shoot and Jump the control is not showing.
        InputDevice.Press(0, a.end.p1control.buttonPress == "Shoot" ? "Jump" : "Shoot");
        Run(1);
        Assert.True(a.end.p1Power < 0.01f);
        InputDevice.ReleaseAll();
        Mash(0, a.end);
        Mash(1, a.end);
        // Both meters win the round: the Leviathan is stunned and its health is set to 35.
        Assert.True(Until(() => anim.GetBool("Stun"), 5));
        InputDevice.ReleaseAll();
        Assert.Equal(35, a.hp.CurrentHp);

        // It attacks again; the next win kills it and the stage clear view holds.
        Run(5.1f);
        Send(a.boss, "RoarShootLastFightSound");
        Mash(0, a.end);
        Mash(1, a.end);
        Assert.True(Until(() => anim.GetBool("Dead"), 5));
        InputDevice.ReleaseAll();
        Assert.True(a.end.lockContinues.activeSelf);
        Run(0.5f);
        Assert.True(a.end.camStageClear.position == a.cam.transform.position);
        Assert.Empty(EngineHost.Errors);

        // Player two alone (a fresh engine, as a test starts): the health stays as it is, and player two's
        // meter alone stuns the boss and sets its health.
        EngineHost.Reset();
        // Seeding UnityEngine.Random makes this run's random choices repeat from run to run.
        UnityEngine.Random.InitState(7);
        EngineHost.Build(() => a = BuildArena(1));
        shot = Obj("PlayerBullet");
        EngineHost.Step(2);
        a.hp.ReceiveDamage("Normal", 10, shot);
        // Still 300: no 1.5 scaling with one player, and this first hit leaves it as it was.
        Assert.Equal(300, a.hp.CurrentHp);
        Run(1);
        Send(a.zone, "OnTriggerEnter", a.players[0].GetComponent<Collider>());
        // 300 - 160 = 140, under the midHp of 150, so the end stage starts.
        a.hp.ReceiveDamage("Normal", 160, shot);
        Assert.True(Until(() => a.lev.animLeviathan.GetBool("Attack"), 4));
        Send(a.boss, "RoarShootLastFightSound");
        Mash(1, a.end);
        Assert.True(Until(() => a.lev.animLeviathan.GetBool("Stun"), 5));
        // The same 35 as in the two-player run.
        Assert.Equal(35, a.hp.CurrentHp);
        Assert.Empty(EngineHost.Errors);
    }

    sealed class Street
    {
        public IntroBossStageOne intro;
        public Stage1Boss boss;
        public LeviathanStreetAssistant street;
        public PlayersOnZone zone;
        public GameObject leviathan, player;
        public CamPlataforma cam;
        public PlayerPush push;
        public List<Health> fences;
    }

    // The three fences the Leviathan's street holds, each with its health and its (disabled) collider.
    internal static List<Health> Fences(LeviathanStreetAssistant st)
    {
        // Three fences with 5 health each; one 5-damage shot knocks one down.
        List<Health> fences = Many(3, i => Hp(Obj("Fence" + i), 5));
        st.fence1Hp = fences[0];
        st.fence2Hp = fences[1];
        st.fence3Hp = fences[2];
        st.fence1 = fences[0].gameObject;
        st.fence2 = fences[1].gameObject;
        st.fence3 = fences[2].gameObject;
        // fencesBc[i] lies on fence i. The test expects them on by the time fence 1 is shot, and
        // only fence 1's off afterwards.
        st.fencesBc = Many(3, i => Comp<BoxCollider>(fences[i].gameObject, false));
        return fences;
    }

    // The chase: the intro alarm, the Leviathan walking the street with its attacks, the zone that
    // gathers the players and the tug of war against its laser.
    static Street BuildStreet()
    {
        Street s = new Street();
        Wire(Comp<MasterAudio>("MasterAudio"));
        Settings().p2GameOver = true;
        // One player, id 0 at x 2; in the tug of war only its pusher, Pushp1, shows.
        s.player = Player(0, 2);
        s.cam = StageCamera(5, 2, -10);
        GameObject lev = s.leviathan = Off("Leviathan");
        // The Leviathan starts off at x -20, turned 90° about Y.
        lev.transform.position = new Vector3(-20, 0, 0);
        lev.transform.rotation = Quaternion.Euler(0, 90, 0);
        Animator anim = Comp<Animator>(lev);
        LaserStartIxlator laser = Comp<LaserStartIxlator>("LevLaser", lev.transform);
        laser.laserScripttt = Comp<LaserScript>(laser.gameObject);
        laser.laserDuration = 1;

        Stage1Boss b = s.boss = Link(Wire(Comp<Stage1Boss>(lev)), s.cam, anim, laser);
        b.walkSpeed = 2;
        b.walkTimeToAttack = 1;
        b.carteles = Many(3, i => Off("Sign" + i));
        // The signs start at (8, 10, 0), above their targets at x 8, 9 and 10 on the ground, and
        // fall at speed 30 each.
        b.carteles.ForEach(c => c.transform.position = new Vector3(8, 10, 0));
        b.cartelesTargetPos = Many(3, i => P(8 + i, 0, 0));
        // cartelesBc[i] sits on sign i; the test waits for the third sign's collider to go off.
        b.cartelesBc = Many(3, i => Comp<BoxCollider>(b.carteles[i]));
        b.cartelesSpeed = new List<float> { 30, 30, 30 };
        b.canvasCartelesTimer = 0.2f;
        b.canvasCartelOff = 0.1f;

        LeviathanStreetAssistant st = s.street = Wire(Comp<LeviathanStreetAssistant>(lev));
        st.mainCamera = s.cam.gameObject;
        st.fenceDropRot = Quaternion.Euler(90, 0, 0);
        st.fenceRotSpeed = 5;
        s.fences = Fences(st);
        st.ambulance = Obj("Ambulance");
        st.ambulance.transform.position = new Vector3(10, 0, 0);
        st.ambulanceTargetPos = P(11, 0, 0, 20);
        st.ambulanceSpeed = 20;
        st.ambulanceRotSpeed = 2;
        st.preLaserPos = P(8, 2, -6, 20);
        st.PreLaserPos2 = P(9, 3, -5, 30, 5);
        st.camSpeed = st.camSpeed2 = 40;
        st.camRotSpeed = st.camRotSpeed2 = 2;
        st.truck = Obj("Truck");
        st.truckPosOnFight = P(20, 0, 0);
        st.laserPosScript = laser.laserScripttt;
        st.lasergoexScript = laser;
        // pushForce starts at 1; the test expects it to grow while the player holds a button that
        // is not Shoot.
        st.LaserPushForce = 1.5f;
        st.pushForce = 1;
        st.AmmountIncreaseLaserForce = 0.05f;
        st.ambulanceMaxPosFight = P(40, 0, 0);
        st.fightSlider.maxValue = 1.5f;
        st.ObjectsOff.Add(Obj("FarStreet"));
        st.timeToFix = 30;
        for (int id = 0; id < 2; id++)
        {
            // Two pushers, PushP1 and PushP2, both off. The first is kept as s.push because only
            // player one exists, and Pushp2 must stay off.
            PlayerPush push = Wire(Comp<PlayerPush>(Off("PushP" + (id + 1))));
            push.playerId = id;
            push.pushControllerScript = st;
            push.useAudioSource = true;
            // Twenty voice clips for each pusher, which plays them through its own AudioSource.
            push.pushVoices = Many(20, i => Clip());
            if (id == 0)
            {
                st.Pushp1 = (s.push = push).gameObject;
            }
            else
            {
                st.Pushp2 = push.gameObject;
            }
        }

        // The zone starts off and is handed to the boss as zoner; its invisible wall starts
        // disabled, and it gets the ambulance's collider.
        PlayersOnZone z = s.zone = Link(Wire(Comp<PlayersOnZone>(Off("Zoner"))), b, st);
        b.zoner = z.gameObject;
        z.invisibleWall.enabled = false;
        z.ambulanciaCollider = Comp<BoxCollider>(st.ambulance);
        z.timeWait = 30;

        IntroBossStageOne intro = s.intro = Link(Wire(Comp<IntroBossStageOne>(Off("BossIntro"))), laser, s.cam, anim, b);
        intro.arrows = Obj("Arrows");
        intro.timerLong = 0.1f;
        intro.timerShort = 0.05f;
        intro.torretsubBoss = Obj("TowerWreckOnStreet");
        intro.speedTorret = 4;
        intro.timeMoveTorret = 0.5f;
        intro.torretaBcs = Many(2, i => Comp<BoxCollider>(intro.torretsubBoss));
        intro.Leviathan = lev;
        intro.leviathanTargetPos = P(-2, 0, 0);
        intro.leviathanSpeed = 20;
        intro.camMaster = Obj("CamMaster");
        intro.startWalkTime = 0.5f;
        // Each player's continue canvas is added off.
        intro.p1CanvasCOntinue = Comp<ContinueCanvas>("ContinueCanvas1", null, false);
        intro.p2CanvasCOntinue = Comp<ContinueCanvas>("ContinueCanvas2", null, false);
        return s;
    }

    [Fact]
    public void StreetChaseRunsTheLeviathanAttacksIntoATugOfWarThatOnePlayerWinsByMashing()
    {
        Street s = null;
        EngineHost.Build(() => s = BuildStreet());
        Animator anim = s.boss.anim;
        // The laser that the intro and attack 0 switch on, reached through the boss's
        // LaserStartIxlator.
        LaserScript laser = s.boss.laserScript.laserScripttt;

        // Intro: alarm, laser, the tower slides off, the Leviathan walks in.
        s.intro.gameObject.SetActive(true);
        Run(0.15f);
        Assert.True(s.intro.RedImg.activeSelf);
        Assert.True(Until(() => laser.IsLaserOn, 2));
        Run(0.4f);
        Assert.True(!s.intro.arrows.activeSelf && s.cam.fadeOutMusic);
        Assert.True(Until(() => anim.GetBool("RoarIntro"), 5));
        // During the intro, camMaster becomes the camera's parent.
        Assert.Same(s.intro.camMaster.transform, s.cam.transform.parent);
        Assert.True(Until(() => s.boss.walk, 1.5f));
        Assert.False(s.intro.torretsubBoss.activeSelf || s.intro.torretaBcs[0].enabled);

        // Attack 0, the roar laser; the end event walks on to the next.
        Assert.True(Until(() => anim.GetBool("Attack"), 1.5f));
        Send(s.boss, "RoarShootSound");
        Assert.True(laser.IsLaserOn);
        Send(s.boss, "RoadAttackEnd");

        // Attack 1: alert, falling signs, fences that can be shot down.
        Assert.True(Until(() => anim.GetInteger("NumAttack") == 1, 1.5f));
        Assert.Equal(8, s.cam.numOfRespawnCheck);
        Send(s.boss, "CartelesOn");
        Assert.True(Until(() => !s.boss.cartelesBc[2].enabled, 1));
        Assert.True(s.street.destroyedSound3.isPlaying);
        Send(s.boss, "ResetHitGroundAttack");
        // 5 damage equals fence 1's health, so this shot knocks it down.
        s.fences[1].ReceiveDamage("Normal", 5, s.player);
        Run(1);
        Assert.True(!s.street.fencesBc[1].enabled && s.street.fencesBc[0].enabled);
        Assert.True(s.fences[1].transform.rotation == s.street.fenceDropRot);

        // Attack 2: it waits while the zone gathers the players.
        Assert.True(Until(() => anim.GetBool("WaitForPos"), 16));
        Assert.True(Until(() => s.boss.startAttack3, 1));
        Assert.Equal(2, anim.GetInteger("NumAttack"));

        // The cars fly, the camera swings round, the pushers replace the players.
        Send(s.street, "MovingCars");
        EngineHost.Step(1);
        Assert.True(s.street.mirrorCity.activeSelf && GameObject.Find("FarStreet") == null);
        // The player is hidden and its pusher model takes its place.
        Assert.True(Until(() => !s.player.activeSelf, 2.5f));
        Assert.True(s.street.Pushp1.activeSelf && !s.street.Pushp2.activeSelf && s.push.characterModel.activeSelf);
        Assert.True(Until(() => anim.GetInteger("NumAttack") == 3, 8));

        // The fight: the laser pushes, Shoot pushes back; Jump is no push.
        Send(s.boss, "RoarShootFight");
        Assert.True(s.street.canvasFight.activeSelf && s.push.canPush);
        float force = s.street.pushForce;
        Hold(0, "Jump");
        Assert.True(s.street.pushForce > force);
        // Each pass holds Shoot for 0.05 s. There are at most 60 passes, 3 s in all, and the loop
        // stops as soon as wonFightPush is set.
        for (int i = 0; i < 60 && !s.street.wonFightPush; i++)
        {
            Hold(0, "Shoot", 0.05f);
        }
        Assert.True(s.street.wonFightPush && !s.street.killPlayers);
        // Once the push is won the ambulance stops: its x is the same half a second later.
        float ambulanceX = s.street.ambulance.transform.position.x;
        Run(0.5f);
        Assert.Equal(ambulanceX, s.street.ambulance.transform.position.x);

        // The laser ends: the ambulance blows apart, the Leviathan holds (then the camera
        // swings back and hands the players their controls).
        Send(s.boss, "LaserEnded");
        Assert.False(s.street.PushAmbulance || s.push.canPush || s.street.canvasFight.activeSelf);
        // currentAttack 9 with stay set: the Leviathan holds its place after the laser.
        Assert.True(s.boss.currentAttack == 9 && s.boss.stay && s.street.explotionAmbulancia.isPlaying);
        Assert.Empty(EngineHost.Errors);
    }

    // Stage 2

    sealed class SheBot
    {
        public Stage2BossSheBot one;
        public Stage2BossPartB two;
        public Health hp;
        public AttackFourProj shots;
        public stage2end end;
        public List<GameObject> riders;
    }

    // A rider: tagged, with the hitbox script the boss sends camera changes through.
    static GameObject Biker(int id)
    {
        GameObject p = Obj("Biker" + (id + 1));
        p.tag = "Player";
        Hp(p, 100).playerId = id;
        playerBikeHitbox hb = Comp<playerBikeHitbox>(p);
        hb.moveScript = Comp<PlayerMoveBike>(p, false);
        hb.master = Obj("BikeMaster", p.transform);
        return p;
    }

    static SheBot BuildSheBot(bool twoRiders)
    {
        SheBot b = new SheBot();
        Wire(Comp<MasterAudio>("MasterAudio"));
        // Player one's settings also get a DebugMode on a Debug object.
        Settings().myDebug = Comp<DebugMode>(Obj("Debug"), false);
        b.riders = Many(twoRiders ? 2 : 1, Biker);
        GameObject cam = Obj("Main Camera");
        // A tagged Main Camera with a Camera component, shared by both phases and the ending.
        cam.tag = "MainCamera";
        Comp<Camera>(cam);
        // One ScrollStage, shared by phase one and the ending.
        ScrollStage scroll = Comp<ScrollStage>(Obj("Scroll"), false);

        GameObject boss = Obj("SheBot");
        boss.transform.position = new Vector3(30, 3, 0);
        GameObject model = Obj("SheBotModel", boss.transform);
        Stage2BossSheBot one = b.one = Link(Wire(Comp<Stage2BossSheBot>(boss)), Comp<Animator>(model), Wire(Comp<Stage2BossSound>(boss)), scroll);
        one.MainCamera = cam;
        one.model3D = model;
        one.onIntro = true;
        one.limitWalls = Many(2, i => Obj("LimitWall" + i));
        one.upBackPos = P(20, 4, 0);
        // Four intro camera points at (i, 2, -10 + i) for i from 0 to 3.
        one.camIntroPosition = Many(4, i => P(i, 2, -10 + i, 180));
        one.cam2dPosition = P(0, 3, -14);
        one.camFrontPosition = P(0, 2, 8, 180);
        one.camMoveSpeeds = new List<float> { 40, 40 };
        one.camRotSpeed = new List<float> { 3, 3 };
        one.startRotationBLaser = Quaternion.identity;
        one.leftRotationBLaser = Quaternion.Euler(0, -30, 0);
        one.rightRotationBLaser = Quaternion.Euler(0, 30, 0);
        one.speedBLaser = 2;
        one.TimeAttackBLaser = 1;
        one.BLaserModel = Obj("BackLaser", model.transform);
        Comp<Animator>(one.BLaserModel);
        // Two back beams carrying Hovl_Laser, both off.
        one.LasersBLaser = Many(2, i => Comp<Hovl_Laser>(Off("BackBeam" + i)).gameObject);
        one.visor = Rend(Color.white).gameObject;
        Comp<Light>(one.BLlight);
        Comp<Light>(one.WallLlight);
        one.timeChangeColor = one.timeChangeColorWall = 5;
        one.blaserSlider.maxValue = 6;
        one.ammountBlLaser = 1;
        one.laserWallIntroCenterPos = P(0, 3, 5);
        // Wall spawners at x -3 and 3 (-3 + 6 × i).
        one.laserWallSpawners = Many(2, i => P(-3 + 6 * i, 3, 5));
        one.LaserWallSuperMass = Many(2, i => Off("WallMass" + i));
        one.laserWallCenterSpeed = one.laserWallMassSpeed = 20;
        one.timeAllReadyWallLaser = 0.5f;
        // Six walls and six speeds, index for index; the test waits for laserWalls[5], the last.
        one.laserWalls = Many(6, i => Comp<LaserWallAttack>(Off("LaserWall" + i)).gameObject);
        one.nextWallTime = 0.2f;
        one.laserWallSpeed = new List<float> { 5, 5, 5, 5, 5, 5 };

        // Part B goes on the same boss object, is not running at first, and shares phase one's
        // animator.
        Stage2BossPartB two = b.two = Link(Wire(Comp<Stage2BossPartB>(boss, false)), one.anim, Wire(Comp<Stage2BossSoundB>(boss)));
        two.model3D = model;
        two.MainCamera = cam;
        two.onIntro = true;
        two.speedX = 20;
        two.speedXvalueBack = 10;
        two.rotSpeed = 3;
        two.rightRot2D = Quaternion.Euler(0, -90, 0);
        two.rightScreenPos = P(10, 3, 0);
        two.distanceToRotate = 5;
        two.shootRot = Quaternion.Euler(0, -120, 0);
        two.energyBalls = Many(3, i => Off("EnergyBall" + i));
        two.energyBalls.ForEach(e => e.AddComponent<AudioSource>());
        two.energyBallsPS = Many(3, i => Fx());
        // Each ball's renderer is a cyan child of that ball; the second-loop test reads the alpha
        // of its sharedMaterial.
        two.energyBallsMR = Many(3, i => Rend(Color.cyan, two.energyBalls[i].transform));
        // Six points per ball in a zigzag: x alternates between 6 and 7 (4 and 5, 2 and 3 for the
        // others) while y falls from 5 in steps of 0.5, down to 2.5 at i = 5.
        two.energyBall1Positions = Many(6, i => P(6 + (i % 2), 5 - i * 0.5f, 0));
        two.energyBall2Positions = Many(6, i => P(4 + (i % 2), 5 - i * 0.5f, 0));
        two.energyBall3Positions = Many(6, i => P(2 + (i % 2), 5 - i * 0.5f, 0));
        two.eBallsSpeed = 3;
        two.decreaseAlpha = 0.5f;
        two.myBullets.Add(Off("SniperBullet"));
        two.spawnerBullets = P(10, 3, 0);
        two.moveSpeedPos = 4;
        // AttackFourProj sits on the model and takes the Shoot animation's events; Volley sends
        // them to it, and it reports to part B.
        b.shots = two.shotScript = Comp<AttackFourProj>(model);
        b.shots.bossScript = two;
        b.shots.shootEnergyBalls = true;
        two.attackRotSpeed = 2;
        two.maxHp = 1000;
        b.hp = two.myHpscript = Hp(boss, 1, "Metal", "SheBot");
        two.wallsWaves.Add(Comp<MyWallsReset>(Off("WallWave")).gameObject);
        two.strikerDroids = Many(2, i => Off("Droid" + i, boss.transform));
        Wire(Comp<ShebotSparksDamage>(boss)).soundScript = two.soundScript;

        SheBotDead dead = Comp<SheBotDead>(boss);
        dead.bossModelFight = model;
        dead.bossScript = two;
        // SheBotDead hands over to the Stage2End object, which starts off and carries stage2end.
        stage2end e = b.end = Wire(Comp<stage2end>(dead.endManagger = Off("Stage2End")));
        e.bossSheBot = boss;
        e.bossCanvas = two.canvasSheBotobj;
        e.LevelToLoad = "PreStage3";
        e.p1CanvasM = Comp<CanvasStoryModeManagger>("CanvasPlayer1", null, false);
        // Rank A on player one's canvas; the test expects 8 rank points after the boss dies.
        e.p1CanvasM.myRank = "A";
        e.p2CanvasM = Comp<CanvasStoryModeManagger>("CanvasPlayer2", null, false);
        e.mainCamera = cam;
        e.camLastPos = P(0, 4, -12, 0, 10);
        e.scrollScript = scroll;
        e.camScript = Comp<CameraBikeLevel>(cam);
        e.camScript.stageOst = Sound("StageOst", cam.transform);
        e.bossFakeAnim = Comp<Animator>(e.bossFakeModel);
        e.BossParts = Many(2, i => Obj("Wing" + i, e.bossFakeModel.transform));
        // x alternates between -10 and 10 while y rises from 5 to 8: (-10, 5), (10, 6), (-10, 7),
        // (10, 8).
        e.bosspartsFinalPos = Many(4, i => P(-10 + 20 * (i % 2), 5 + i, 0));
        e.bossPartsSpeeds = new List<float> { 4, 4, 1, 1, 90, 90, 90, 90 };
        e.playersFakeModel = Many(2, i => Off("FakeRider" + i));
        return b;
    }

    // The Shoot animation's three events release the three balls.
    static void Volley(SheBot b)
    {
        // Waits up to 6 s for the Shoot flag, sends one ball event per ball, then waits up to 5 s
        // for the next cycle.
        Assert.True(Until(() => b.two.anim.GetBool("Shoot"), 6));
        for (int i = 0; i < 3; i++)
        {
            Send(b.shots, "ShootEnegyBall");
        }
        Assert.True(Until(() => b.two.startCycle, 5));
    }

    [Fact]
    public void SheBotRunsBothPhasesDiesAndTheBikeStageEnds()
    {
        SheBot b = null;
        // A builder is registered under the name in LevelToLoad, so the end's scene load has a
        // scene to build and activate.
        EngineHost.RegisterScene("PreStage3", () => Obj("NextScene"));
        EngineHost.Build(() => b = BuildSheBot(false));
        GameObject shot = Obj("PlayerBullet");
        PlayerMoveBike rider = b.riders[0].GetComponent<playerBikeHitbox>().moveScript;
        DroidRobot droid = Wire(Fill(Comp<DroidRobot>(b.two.strikerDroids[0])));

        // Phase one: the intro camera run, then the back laser sweep.
        EngineHost.Step(2);
        // Two frames in, the settings show the bike camera behind, and the rider's 3D axis is
        // inverted.
        Assert.True(SettingsGamemanagger.Instance.isBikeBackCam && rider.invertedAxis3d);
        Assert.True(Until(() => b.one.attackBLaser, 5));
        Assert.Equal("X 0.235", b.one.XvalueBlLaser.text);

        // The laser walls gather, the camera flies to the front, six walls sweep past.
        Assert.True(Until(() => !b.one.attackBLaser, 1.5f));
        Assert.Equal("MULTIPLE", b.one.XvalueBlLaser.text);
        Assert.True(Until(() => b.one.setCameraOnFrontWall, 6));
        Assert.True(Until(() => b.one.laserWalls[5].activeSelf, 4));

        // Side view: part B takes over.
        Assert.True(Until(() => b.two.enabled, 6));
        Assert.True(b.one.limitWalls.TrueForAll(w => w.activeSelf) && rider.gameplay2D);
        EngineHost.Step(1);
        // 1000 is maxHp with one rider; fire damage is 400.
        Assert.True(b.hp.CurrentHp == 1000 && b.hp.fireDamage == 400);

        // Phase two: fly in, three orbiting balls, sniping from three lanes.
        Assert.True(Until(() => b.two.levitate, 5));
        Volley(b);
        Assert.Same(b.riders[0].transform, b.two.target);
        Assert.True(Until(() => b.two.model3D.transform.position.z == 3, 3));
        Assert.True(Until(() => b.two.anim.GetBool("SniperShot"), 4));
        Send(b.shots, "ShootSniper");
        // The sniper event sends the bullet and hides the pre-shot bullet.
        Assert.True(b.two.myBullets[0].activeSelf && !b.two.preShotBullet.activeSelf);

        // The second attack sends out the first droid.
        Assert.True(Until(() => b.two.strikerDroids.Count == 1, 60));
        Assert.True(droid.gameObject.activeSelf && droid.transform.parent == null);

        // Damage: two damage levels, then death hands over to the ending.
        b.hp.ReceiveDamage("Normal", 650, shot);
        b.hp.ReceiveDamage("Normal", 200, shot);
        Assert.True(b.two.GetComponent<ShebotSparksDamage>().sparks.activeSelf);
        EngineHost.Step(1);
        Assert.Equal(150, b.two.shebotSlider.value);
        b.hp.ReceiveDamage("Normal", 150, shot);
        Assert.True(b.two.dead && b.end.gameObject.activeSelf);
        EngineHost.Step(1);
        Assert.False(b.two.gameObject.activeSelf || b.riders[0].GetComponent<playerBikeHitbox>().master.activeSelf);
        Assert.Equal(8, SettingsGamemanagger.Instance.p1RankPoints);
        Assert.True(droid.deadFx.activeSelf && !droid.bc.enabled && droid.anim.GetBool("dead"));

        // Ending: the fake boss explodes, the stage clear shows, the next scene loads.
        Run(2.6f);
        Assert.True(b.end.bossExploded && b.end.firefxL.activeSelf);
        Run(12.2f);
        Assert.True(b.end.canvasStageClear.activeSelf && b.end.lockContinues.activeSelf);
        Assert.True(Until(() => SceneManager.GetActiveScene().name == "PreStage3", 9));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void SheBotSecondLoopFadesItsBallsAgainInsteadOfDroppingThemAtOnce()
    {
        SheBot b = null;
        EngineHost.Build(() => b = BuildSheBot(true));
        // Phase one is skipped by stopping it and starting part B directly.
        b.one.enabled = false;
        b.two.enabled = true;
        EngineHost.Step(1);
        // Two riders: 1500 health and 800 fire damage.
        Assert.True(b.hp.CurrentHp == 1500 && b.hp.fireDamage == 800);
        Volley(b);

        // The balls fade out, then walls and droids come.
        Assert.True(Until(() => b.two.fadeMaterials, 45));
        Run(0.5f);
        Assert.True(b.two.energyBalls[0].activeSelf);
        Assert.True(Until(() => !b.two.energyBalls[0].activeSelf, 3));
        Assert.True(Until(() => b.two.wallsWaves[0].activeSelf, 5));
        Assert.True(Until(() => b.two.strikerDroids.Count == 1, 10));

        // The loop starts over; the second fade starts from the reset alpha.
        Assert.True(Until(() => !b.two.fadeMaterials, 45));
        // eBallsSpeed is back to 3 and the shot count is 0: the loop has reset its state.
        Assert.True(b.two.eBallsSpeed == 3 && b.shots.currentShots == 0);
        Volley(b);
        Assert.True(Until(() => b.two.fadeMaterials, 45));
        Run(0.5f);
        Assert.True(b.two.energyBalls[0].activeSelf);
        // Alpha above 0.3 half a second into the second fade, so the fade began again from the
        // reset value.
        Assert.True(b.two.energyBallsMR[0].sharedMaterial.color.a > 0.3f);
        Assert.Empty(EngineHost.Errors);
    }

    // Stage 3

    internal sealed class Lab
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

    internal static ElevatorManaggerStage3 Elevator(CamPlataforma cam, bool enabled)
    {
        // The elevator's towers have 10 health each. Its music is a 60 s mono clip: 44100 × 60
        // samples at 44100 Hz.
        ElevatorManaggerStage3 e = Wire(Comp<ElevatorManaggerStage3>(Obj("ElevatorManagger"), enabled));
        e.mainCamera = cam.gameObject;
        e.camScript = cam;
        e.torretAhp = Hp(Obj("TowerA"), 10);
        e.torretBhp = Hp(Obj("TowerB"), 10);
        e.musicSound.clip = AudioClip.Create("music", 44100 * 60, 1, 44100, false);
        return e;
    }

    static Lab BuildLab(int players)
    {
        Wire(Comp<MasterAudio>("MasterAudio"));
        Settings();
        // Fills in the place step: the first-person shot is pooled (2, and it may grow), the
        // players stand at x 170 and 171, and the camera at (160, 2, -10). Each continue canvas is
        // added off.
        return BuildLab(fpsShot =>
        {
            ObjectPooler pool = Comp<ObjectPooler>("ObjectPooler");
            pool.itemsToPool.Add(new ObjectPoolItem { objectToPool = fpsShot, amountToPool = 2, contenedor = pool.transform, shouldExpand = true });
            return new Lab { players = Many(players, i => Player(i, 170 + i)), cam = StageCamera(160, 2, -10) };
        }, i => Comp<ContinueCanvas>("ContinueCanvas" + (i + 1), null, false).gameObject);
    }

    // The robot, the alien and their fight around the players and camera that place gives (it pools
    // the first-person shot it is handed), with the continue canvas of each player from continueCanvas.
    internal static Lab BuildLab(Func<GameObject, Lab> place, Func<int, GameObject> continueCanvas)
    {
        GameObject fpsShot = Off("FpsPlasma");
        // The shot's tag, its impactTag and both cannons' fpsTag are all PlasmaFps.
        fpsShot.tag = "PlasmaFps";
        RobotSt3FpsBullet shot = Comp<RobotSt3FpsBullet>(fpsShot);
        shot.bulletSpeed = 30;
        shot.impactTag = "PlasmaFps";
        // place runs once the shot exists, since it pools it.
        Lab l = place(fpsShot);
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
        // 22 bombs; the cycle-5 test expects all of them on.
        r.bombs = Many(22, i => Off("Bomb" + i));
        r.laserDuration = 18;
        // Four cannon tubes, blue with green 0, 0.25, 0.5 and 0.75 by index; the laser test checks
        // that each reddens from its own colour.
        r.canonsRenderer = Many(4, i => Rend(new Color(0, 0.25f * i, 1), robotGo.transform));
        r.redCanonColor = Color.red;
        r.colorSpeed = 1;
        r.preLaserFxs = Many(2, i => Fx());
        r.smokeFx = Many(2, i => Fx());
        // Sixteen missiles with 5 health each, children of missilesMaster, each with its own
        // collider.
        r.PunishBullets = Many(16, i =>
        {
            RobotSt3MisileFps m = Wire(Comp<RobotSt3MisileFps>(Off("Missile" + i, r.missilesMaster.transform), false));
            m.currentHp = 5;
            Comp<BoxCollider>(m.gameObject, false);
            return m.gameObject;
        });
        r.aimDownV3 = Quaternion.Euler(20, -90, 0);
        r.aimUpV3 = Quaternion.Euler(-20, -90, 0);
        r.rotFps2 = Quaternion.Euler(0, -100, 0);

        // The alien starts off; tests that skip the intro turn it on themselves.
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
        // The left roof point is also lastPos; the cycle-5 test expects the alien to end exactly
        // there.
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
        // Two poison shots tagged PoisonBulletFps; each first-person volley shot must pick one of
        // them as its target.
        l.poison = Many(2, i => Obj("PoisonShot" + i));
        l.poison.ForEach(p => p.tag = "PoisonBulletFps");

        // Both cannons get the same setup, each with its own big red plasma bullet aimed at the
        // left roof point.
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
        // One manager is shared by both bosses, both death scripts and the alien's event relay.
        a.fightManagger = r.fightManagger = rd.fightMscript = ad.fightMscript = l.alienEvents.managgerScript = f;
        f.AlienModel2d = alienGo;
        f.robotModel2d = robotGo;
        f.robotHp = l.robotHp;
        f.alienHp = l.alienHp;
        // The robot's bar is shown from the start.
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
        f.continuep1Canvas = continueCanvas(0);
        f.continuep2Canvas = continueCanvas(1);
        f.RobotFpsPos = P(200, 0, 4);
        f.camFps2Rot = 2;
        f.camFps2PrePos = P(165, 2, -3, 90);
        f.camFps2Pos = P(166, 2, -3, 80);
        f.charactersOff = Many(2, i => Obj("Garbage" + i));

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

    [Fact]
    public void RobotAndAlienFightFromTheIntroToTheFirstPersonVolley()
    {
        Lab l = null;
        EngineHost.Build(() => l = BuildLab(2));
        GameObject shot = Obj("PlayerBullet");

        // The robot wakes and walks in with the camera, firing.
        Run(4.1f);
        Assert.True(l.fight.BossesCanvas.activeSelf && l.robot.anim.GetBool("StandUp"));
        l.robotHp.ReceiveDamage("Normal", 20, shot);
        Assert.Equal(500, l.robotHp.CurrentHp);
        Run(1.1f);
        Assert.Same(l.robot.transform, l.cam.transform.parent);
        Assert.True(Until(() => l.robot.canonAnimL.GetBool("Shoot"), 2.5f));

        // The alien comes in, the bars fill, the music starts, health doubles for two.
        Assert.True(Until(() => l.alien.gameObject.activeSelf, 3));
        Assert.Null(l.cam.transform.parent);
        Assert.True(Until(() => l.alien.anim.GetBool("Roar"), 3));
        Assert.True(Until(() => l.fight.countBossesLife, 7));
        Assert.False(l.elevator.musicSound.isPlaying || l.elevator.enabled);
        // Doubled for two players: 500 × 2 = 1000 and 400 × 2 = 800, and the robot's slider max
        // follows.
        Assert.True(l.robotHp.CurrentHp == 1000 && l.alienHp.CurrentHp == 800 && l.fight.robotSlider.maxValue == 1000);
        l.alienHp.ReceiveDamage("Normal", 20, shot);
        EngineHost.Step(1);
        // 800 - 20 = 780 one frame after the hit.
        Assert.Equal(780, l.fight.alienSlider.value);

        // Cycle 1: the alien leaps on the robot, which crashes and throws it off.
        Assert.True(Until(() => l.alien.anim.GetBool("forcejeo"), 4));
        Assert.True(Until(() => l.alien.jumpBack, 3));
        // 1000 - 100: the crash costs the robot 100.
        Assert.Equal(900, l.robotHp.CurrentHp);
        Assert.True(Until(() => l.alien.goToRoof, 3));
        Assert.True(Until(() => !l.alien.goToRoof, 2));

        // Cycle 2: the roof run (animation events); the robot revives and aims.
        Send(l.alienEvents, "GoRoofRotate");
        Assert.True(Until(() => l.alien.anim.GetBool("RoarRoof"), 2));
        Send(l.alienEvents, "OnRoofRun");
        Assert.True(Until(() => l.alien.runOnScreenRight, 3));
        Send(l.alienEvents, "OnRoofReRun");
        Assert.True(Until(() => l.robot.canvasExplotionTarget.activeSelf, 8));
        Assert.True(Until(() => l.robot.canonAnimL.GetBool("SingleShoot"), 4));
        Send(l.robot.LcanonScript, "CanonShoot");

        // The plasma knocks the alien down; first person follows once the players stand still
        // and the music reaches its mark.
        float hp = l.alienHp.CurrentHp;
        Assert.True(Until(() => l.alien.knockDown, 2));
        // The plasma takes exactly 50 from the alien.
        Assert.Equal(hp - 50, l.alienHp.CurrentHp);
        Assert.True(Until(() => l.alien.anim.GetBool("StunPreFps"), 3));
        Send(l.alienEvents, "HittedRoofEnd");
        Run(4.1f);
        // 4.1 s after the stun ends, the fight is waiting on the song timer with both players set
        // aside.
        Assert.True(l.fight.checkSongTimer && l.fight.disablePlayers.Count == 2);
        Assert.True(Until(() => l.fight.p1FpsController.activeSelf, 40));
        Assert.True(SettingsGamemanagger.Instance.isFpsPlayMode && l.fight.p2FpsController.activeSelf);
        Assert.True(l.fight.walls3dRoom.activeSelf && l.fight.modelsfpsP2.activeSelf);

        // Each volley shot hunts a poison shot over six units away.
        Assert.True(Until(() => l.robot.canonAnimL.GetBool("SingleShoot"), 8.5f));
        Send(l.robot.LcanonScript, "CanonShoot");
        Assert.Contains(Object.FindObjectOfType<RobotSt3FpsBullet>().target.gameObject, l.poison);

        // The last shot keeps its target, the alien, though poison shots are about.
        Assert.True(Until(() => l.robot.LcanonScript.isLastBullet, 25));
        Assert.True(Until(() => l.robot.canonAnimL.GetBool("SingleShoot"), 1));
        Send(l.robot.LcanonScript, "CanonShoot");
        // Array.Find picks, among all shots in the scene, the one flagged as the last.
        RobotSt3FpsBullet last = Array.Find(Object.FindObjectsOfType<RobotSt3FpsBullet>(), b => b.lastBulletFps);
        Assert.Same(l.alien.transform, last.target);
        hp = l.alienHp.CurrentHp;
        Send(last, "OnTriggerEnter", l.alien.bc);
        Assert.True(l.alien.anim.GetBool("FpsStun") && l.alien.hitFpsFx.isPlaying);
        // The last shot takes at least 100.
        Assert.True(l.alienHp.CurrentHp <= hp - 100);

        // The alien roars twice and sends the fight back to 2D.
        Assert.True(Until(() => l.fight.return2dCam, 6));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void RobotBombsCycleFiveAndSecondLaserRedEachCannonFromItsOwnColour()
    {
        Lab l = null;
        EngineHost.Build(() => l = BuildLab(1));
        l.alien.gameObject.SetActive(true);
        // The alien is turned on by hand, so cycles can be started without the intro.
        Run(0.5f);

        // The robot's bombs; once all have gone off, cycle 5 begins.
        l.robot.StartCoroutine("DropBombs");
        Assert.True(Until(() => l.robot.bombs[16].activeSelf, 45));
        Assert.True(l.robot.bombs.TrueForAll(b => b.activeSelf) && l.robot.checkBomsOn);
        // All bombs are turned off by hand, as if they had gone off; checkBomsOn must clear within
        // half a second.
        l.robot.bombs.ForEach(b => b.SetActive(false));
        Assert.True(Until(() => !l.robot.checkBomsOn, 0.5f));
        Assert.True(Until(() => l.robot.canonAnimL.GetBool("SingleShoot"), 4));
        Send(l.robot.LcanonScript, "CanonShoot");
        Assert.True(l.robot.LcanonScript.plasmaBulletsCycle5[0].activeSelf);
        Assert.True(Until(() => l.alien.dropMidLow, 5));

        // Second first-person phase: missiles and the big laser.
        Assert.True(Until(() => l.robot.missilesMaster.activeSelf, 15));
        Assert.True(Until(() => l.robot.goColorRed, 7));
        float robotHp = l.robotHp.CurrentHp;
        float alienHp = l.alienHp.CurrentHp;
        Run(1);
        // With precision 1, Assert.Equal compares to one decimal: over one second of laser the
        // robot loses 1 and the alien 6.
        Assert.Equal(robotHp - 1, l.robotHp.CurrentHp, 1);
        Assert.Equal(alienHp - 6, l.alienHp.CurrentHp, 1);
        Color tube1 = l.robot.canonsMaterials[1].color;
        Color tube3 = l.robot.canonsMaterials[3].color;
        // Tubes 1 and 3 started with green 0.25 and 0.75. Both now have red above 0.5, but tube 3
        // keeps over 0.1 more green, so each moved from its own colour.
        Assert.True(tube1.r > 0.5f && tube3.r > 0.5f && tube3.g > tube1.g + 0.1f);

        // The cannons burn out; the camera heads back for the last 2D fight.
        Assert.True(Until(() => !l.robot.goColorRed, 18));
        Assert.True(l.robot.smokeFx[0].isPlaying);
        // The last of the 16 missiles is out.
        Assert.True(l.robot.PunishBullets[15].activeSelf);
        Assert.True(Until(() => l.fight.go2dLastPos, 4));
        Assert.False(l.fight.p1FpsController.activeSelf);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void BothBossesDeadHandTheLabToTheEndingCinema()
    {
        Lab l = null;
        EngineHost.Build(() => l = BuildLab(2));
        l.alien.gameObject.SetActive(true);
        GameObject shot = Obj("PlayerBullet");
        Run(0.5f);
        // With the shields off, 500 and 400 hits equal each boss's built health, so each kill
        // lands in one call.
        l.robotHp.shieldOn = l.alienHp.shieldOn = false;

        // One dead boss is not the end: its bar goes, the fight goes on.
        l.robotHp.ReceiveDamage("Normal", 500, shot);
        EngineHost.Step(1);
        // One boss dead: its bar goes, and the ending stays off.
        Assert.True(l.fight.robotIsDead && !l.fight.robotSliderObj.activeSelf);
        Assert.False(l.fight.endingManagger.activeSelf);
        l.alienHp.ReceiveDamage("Normal", 400, shot);
        EngineHost.Step(2);

        // Both dead: the fight stops, players and leftovers go, the ending plays out.
        Assert.True(l.fight.endingManagger.activeSelf && l.ending.lockContinues.activeSelf);
        Assert.False(l.robot.enabled || l.alien.enabled || l.fight.BossesCanvas.activeSelf);
        Assert.True(l.players.TrueForAll(p => !p.activeSelf) && l.fight.charactersOff.TrueForAll(c => !c.activeSelf));
        Assert.True(Until(() => l.ending.laserScripttt.IsLaserOn, 3));
        Assert.True(Until(() => l.ending.exploded, 7));
        Assert.True(Until(() => l.ending.animAlien.GetBool("dead"), 5));
        Assert.True(Until(() => l.ending.canvasStageClear.activeSelf, 8));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void AlienCycleFiveRoofFlagsEndOnArrivalAndAcidBubblesComeBackFresh()
    {
        Lab l = null;
        EngineHost.Build(() => l = BuildLab(1));
        l.alien.gameObject.SetActive(true);
        Run(3);

        // The cycle-5 roof jump and flip stop on arrival; one roof roar.
        l.alien.jumpCicle5 = l.alien.rotJumpCicle5 = true;
        Assert.True(Until(() => !l.alien.jumpCicle5 && !l.alien.rotJumpCicle5, 3));
        Assert.True(l.alien.techoPosLeftOnCam.position == l.alien.transform.position);
        Run(0.3f);
        Assert.True(l.alien.anim.GetBool("RoarRoof"));
        // Cleared by hand, the roar flag stays off: the roof roar comes only once.
        l.alien.anim.SetBool("RoarRoof", false);
        Run(0.5f);
        Assert.False(l.alien.anim.GetBool("RoarRoof"));

        // An acid bubble flies to its spawn point, drifts down, splashes; reused, it flies out again
        // before drifting, and poisons a player it touches once.
        AlienSt3Bullet2d acid = null;
        EngineHost.Build(() =>
        {
            acid = Wire(Comp<AlienSt3Bullet2d>(Off("AcidBubble")));
            acid.timeSwitchh = 0.3f;
            acid.spawnTarget = P(180, 8, 0);
            acid.spawnSpeed = 10;
            acid.floatingSpeed = 1;
            acid.fallSpeed = 4;
            acid.waterFallSpeed = 10;
            acid.bubbleObj.SetActive(true);
            Hp(acid.gameObject, 1, "Liquid", "PoisonBullet");
        });
        GameObject bubble = acid.gameObject;
        // The same bubble is launched twice from (180, 6, 0). At spawnSpeed 10, 0.1 s lifts it by
        // about 1 toward spawnTarget's y of 8, past 6.9, with x still 180. Only the first launch
        // is followed to the splash.
        for (int i = 0; i < 2; i++)
        {
            bubble.transform.position = new Vector3(180, 6, 0);
            bubble.SetActive(true);
                Run(0.1f);
            Assert.True(bubble.transform.position.y > 6.9f);
            Assert.Equal(180, bubble.transform.position.x);
            Assert.True(Until(() => acid.finalTargetGo, 1));
            if (i == 0)
            {
                Assert.True(Until(() => !bubble.activeSelf, 4));
                Assert.True(acid.GroundSplashObj.activeSelf);
            }
        }
        Health hp = l.players[0].GetComponent<Health>();
        Send(acid, "OnTriggerEnter", l.players[0].GetComponent<Collider>());
        Send(acid, "OnTriggerEnter", l.players[0].GetComponent<Collider>());
        // 100 - 10 = 90 after two touches: the bubble poisons only once.
        Assert.Equal(90, hp.CurrentHp);
        Assert.True(acid.LiquidObj.activeSelf);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void ElevatorGoesDownTwoFloorsWithItsWavesAndFallsOnceTheTowersAreDown()
    {
        CamPlataforma cam = null;
        ElevatorManaggerStage3 e = null;
        EngineHost.Build(() =>
        {
            Wire(Comp<MasterAudio>("MasterAudio"));
            Settings();
            // Camera at x 93.5; the two players stand at 90 and 91.
            cam = StageCamera(93.5f, 2, -10);
            cam.CurrentPlayers = Many(2, i => Player(i, 90 + i));
            e = Elevator(cam, true);
            e.stageModel = Obj("ElevatorStage");
            e.stageSpeed = 10;
            e.stagePos1 = P(0, -5, 0);
            e.stagePos2 = P(0, -10, 0);
            e.stagePos3 = P(0, -30, 0);
            e.startElevatorTime = 1;
            e.waveOne = Many(2, i => Off("WaveOne" + i));
            e.waveOneCoop = Many(1, i => Off("WaveOneCoop"));
            e.waveOneFirstFloor = Many(2, i => Off("FloorOne" + i));
            // Four objects, the first wave plus the first floor's wave; all must be off before the
            // second part.
            e.completeFirstPart = new List<GameObject>(e.waveOne);
            e.completeFirstPart.AddRange(e.waveOneFirstFloor);
            e.waveTwo = Many(2, i => Off("WaveTwo" + i));
            e.waveTwoCoop = Many(1, i => Off("WaveTwoCoop"));
            // The second floor's enemies are two towers whose TorretaAim starts off; they wake
            // once wave two is gone.
            e.waveTwoSecondFloor = Many(2, i => Wire(Comp<TorretaAim>(Obj("Tower" + i), false)).gameObject);
            e.CompleteSecondPart = new List<GameObject>(e.waveTwo);
            e.fovSpeed = e.fallSpeed = 20;
                    e.ObjectsOff = Many(2, i => Obj("ShaftPart" + i));
            e.timeSoundLoop = 0.2f;
            e.lowSpeed = 10;
        });

        // The camera stands at the shaft: a second later the first wave comes, with its co-op extra;
        // one killed at once stays dead.
        Run(1.05f);
        Assert.True(e.camOnpositionX && e.waveOne.TrueForAll(w => w.activeSelf) && e.waveOneCoop[0].activeSelf);
        // A first-wave enemy killed at once is not brought back when the first floor arrives.
        e.waveOne[0].SetActive(false);
        Assert.True(Until(() => e.waveOneFirstFloor.TrueForAll(w => w.activeSelf), 2));
        Assert.False(e.waveOne[0].activeSelf);
        Assert.True(e.stagePos1.position == e.stageModel.transform.position);
        Assert.Equal(e.elevatorClips[2], e.elevatorSound.clip);

        // First part cleared: down with the second wave; the towers wake once it is gone.
        e.waveOne[1].SetActive(false);
        e.waveOneFirstFloor.ForEach(w => w.SetActive(false));
        Assert.True(Until(() => e.waveTwo[0].activeSelf && e.waveTwoCoop[0].activeSelf, 2));
        Assert.True(Until(() => e.completedPos2, 2));
        e.waveTwo.ForEach(w => w.SetActive(false));
        Assert.True(Until(() => e.waveTwoSecondFloor[1].GetComponent<TorretaAim>().towerOn, 2));

        // Both towers down, and five seconds on the platform falls.
        GameObject shot = Obj("PlayerBullet");
        // One tower down is not enough: a second later there is still no move to floor 3.
        e.torretAhp.ReceiveDamage("Normal", 10, shot);
        Run(1);
        Assert.False(e.goFloor3);
        e.torretBhp.ReceiveDamage("Normal", 10, shot);
        Assert.True(Until(() => e.fall, 5.5f));
        Assert.True(e.sparksFx.activeSelf);
        Assert.True(Until(() => e.dustFx.activeSelf, 3));
        Assert.True(e.stagePos3.position == e.stageModel.transform.position);
        Assert.True(e.ObjectsOff.TrueForAll(o => !o.activeSelf) && e.linternLight.activeSelf);
        // The camera's minimum x stays pinned at its start, 93.5.
        Assert.Equal(93.5f, cam.minCamXposition);
        Assert.True(Until(() => !e.enabled, 4));
        // The field of view ends at 30.
        Assert.Equal(30, cam.GetComponent<Camera>().fieldOfView);
        Run(1);
        // A second after the manager disables itself, the elevator music is playing.
        Assert.True(e.musicSound.isPlaying);
        Assert.Empty(EngineHost.Errors);
    }
}
