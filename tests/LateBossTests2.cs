// Tests of the later bosses, second part: stage 4's mutant bosses, stage 5's hearts, turtle and big head, stage 7's train, stage 8's attack routine.
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static LateBossTests;
using static SceneKit;
using static StandIn.EngineHost;

public class LateBossTests2 : SceneRig
{
    /// <summary>
    /// Makes a bare named object and moves it to p. Waypoints, intro spots, spawners and bomb
    /// targets are all passed to the components as Transforms, so every fixed position in these
    /// rigs goes through this helper.
    /// </summary>
    static Transform Point(Vector3 p, string name = "Point")
    {
        Transform t = Obj(name).transform;
        t.position = p;
        return t;
    }

    /// <summary>
    /// Returns one Transform per vector, kept in argument order and all named "Point". Several
    /// paths below end on the boss's own start position, so the last point of such a list brings
    /// the walker back home.
    /// </summary>
    static List<Transform> Points(params Vector3[] ps)
    {
        // Select is lazy. ToList runs it right away, so the points exist before the list is handed
        // to a component, and each point is made exactly once.
        return ps.Select(p => Point(p)).ToList();
    }

    static List<AudioClip> Clips(int n)
    {
        // Each clip has 44100 samples, one channel and a 44100 Hz rate, which makes it one second
        // long. For n = 2 the names are Clip0 and Clip1.
        return Enumerable.Range(0, n).Select(i => AudioClip.Create("Clip" + i, 44100, 1, 44100, false)).ToList();
    }

    // One of the two mutant bosses, with what its attack script, mover and health relay use.
    static GameObject Mutant(bool red, MutantBossesHpControl control, Camera cam, CrazyDoctorWatch doctor, SetGameTime time)
    {
        // The boss is made inactive. The manager's sixth wave (red, blue and the fight object) is
        // what shows it, and the test waits for red.activeSelf to turn true. Red starts at x -6
        // and blue at x 6.
        GameObject g = Obj(red ? "RedMutant" : "BlueMutant", null, false);
        g.transform.position = new Vector3(red ? -6 : 6, 0, 12);
        // The two attack classes are assigned the same set of fields but are separate types here.
        // The cast to object lets the conditional compile. Each later assignment through the
        // dynamic value binds at run time to whichever component was added, so one block of setup
        // serves both bosses.
        dynamic a = red ? g.AddComponent<RedMutantAttacks>() : (object)g.AddComponent<BlueMutantAttacks>();
        // Damage to either boss shows up on the shared control's bar. In the test, 50 on red and
        // 30 on blue take that bar from 300 to 220. The single hit point here is therefore not the
        // fight's health, and the shield at first keeps the bar from moving at all.
        Health hp = Hp(g, 1, type: "MutantBoss", shield: true);
        hp.isBossSt4 = true;
        hp.bossesMixHp = control;
        // Both bosses use the same mover class. isRedBoss is the only flag set here that tells
        // them apart.
        RedMutantMove move = g.AddComponent<RedMutantMove>();
        move.isRedBoss = red;
        move.hpScript = hp;
        move.anim = g.AddComponent<Animator>();
        move.model3d = Obj("Model", g.transform);
        // After the intro the test expects red's model turned to -90 degrees (childRotLeft) and
        // blue's to 90 (childRotRight).
        move.childRotRight = Quaternion.Euler(0, 90, 0);
        move.childRotLeft = Quaternion.Euler(0, -90, 0);
        move.rotchildSpeed = 5;
        move.OnIntro = true;
        move.introSpeed = 6;
        // Red walks to (-4, 0, 4) and blue to (4, 0, 4). The test asserts red's exact arrival
        // position two seconds after it appears.
        move.introPos = Point(new Vector3(red ? -4 : 4, 0, 4));
        move.distanceRotIntro = 2;
        // The event receiver sits on the model object. Sending "ShootAwave" to model3d reaches it,
        // and isBlue decides which of its two attack-script fields it uses.
        MutantRedAssistant events = move.model3d.AddComponent<MutantRedAssistant>();
        events.isBlue = !red;
        // The two bosses differ only in these fields. Red gets an object the test watches move to
        // local z 28 during red's special. Blue gets the game-time script and slow and recover
        // speeds, which the test sees as Time.timeScale dropping to 0.5 or less and then returning
        // to 1.
        if (red)
        {
            events.attackScript = (RedMutantAttacks)a;
            a.respawnPositions = Obj("Respawns");
        }
        else
        {
            events.attackScriptB = (BlueMutantAttacks)a;
            a.timeScript = time;
            a.speedSlow = 1f;
            a.speedRecover = 1f;
        }
        a.anim = move.anim;
        BossMutantSound s = g.AddComponent<BossMutantSound>();
        Fill(s, true);
        a.soundScript = s;
        a.mainCamera = cam;
        a.matConteiner = move.model3d.AddComponent<SkinnedMeshRenderer>();
        a.normalMaterial = new Material((Shader)null);
        a.BrightMaterial = new Material((Shader)null);
        a.timeStopSpecial = 10f;
        a.atomicFx = Add<ParticleSystem>("Atomic", g.transform);
        a.lightAtomic = Obj("LightAtomic", g.transform, false);
        a.sphereFire = Obj("SphereFire", g.transform, false);
        // Three waypoints for the fire path. The last one is the boss's own start, and after
        // attack 1 the test finds red back at (-6, 0, 12).
        a.waypointsPos = Points(new Vector3(0, 0, 4), new Vector3(0, 3, 0), g.transform.position);
        a.speedWaypoint = 3f;
        a.fireStartFx = Add<ParticleSystem>("FireStart", g.transform);
        a.bombsStartPos = Point(new Vector3(0, 5, 4));
        a.AllBombs = new List<GameObject>();
        // Four bombs, all starting inactive. Each arcs from the shared bombsStartPos to its own
        // target. For i = 0 to 3 the target x is i*2-3, giving -3, -1, 1 and 3. The test expects
        // exactly two of them to drop in one attack.
        for (int i = 0; i < 4; i++)
        {
            GameObject b = Obj("Bomb" + i, null, false);
            b.AddComponent<MeshRenderer>();
            ParabolicMovement arc = b.AddComponent<ParabolicMovement>();
            arc.startPoint = a.bombsStartPos;
            arc.endPoint = Point(new Vector3(i * 2 - 3, 0, 3));
            arc.duration = 0.5f;
            BombBoom boom = b.AddComponent<BombBoom>();
            boom.fx = Add<ParticleSystem>("BoomFx", b.transform);
            boom.hitbox = Obj("Hitbox", b.transform, false);
            // With a start of 0.2 s, the test finds the burst hitbox on 0.3 s after the bombs stop
            // rendering.
            boom.startHitboxTime = 0.2f;
            boom.offTimeHitbox = 0.3f;
            a.AllBombs.Add(b);
        }
        // The bombs picked for the current attack are collected in this list. The test copies it
        // before reading, because the list changes later in the attack.
        a.thisAttackBombs = new List<GameObject>();
        a.handFx = Add<ParticleSystem>("HandFx", g.transform);
        a.timeNextBomb = 0.5f;
        a.clockText = Add<TextMeshProUGUI>("Clock", g.transform);
        // Four points for the bullet path, again ending at the boss's start.
        a.waypointsBullets = Points(new Vector3(0, 0, 8), new Vector3(0, 2, 8), new Vector3(0, 4, 8), g.transform.position);
        a.speedWaypointBullets = 4f;
        a.moveScript = move;
        a.plattform = Obj("Platform", g.transform, false);
        // The four wave lists are stored into the public fields named by these strings through
        // reflection, because the field is picked by a string at run time. Type.GetField returns
        // null for a name that does not exist, so a renamed field would make SetValue throw here.
        foreach (string w in new[] { "wave1Bullets", "wave2Bullets", "wave3Bullets", "wave4Bullets" })
        {
            List<GameObject> bullets = new List<GameObject>();
            // Two bullets per wave. Bullet i starts at (i, 6, 0). The test sees a bullet that hits
            // a player become inactive and sit at (0, 6, 0) again.
            for (int i = 0; i < 2; i++)
            {
                MutantBossesProjectile p = Add<MutantBossesProjectile>(w + i, null, false);
                p.startPos = new Vector3(i, 6, 0);
                p.moveDown = true;
                p.speedY = 2;
                // The impact tag matches the single pooled object the test registers as
                // "BossImpact". After a hit the test reads pooledObjects[0] as active and
                // doctor.isLaugh as true.
                p.impactTag = "BossImpact";
                p.typeOfDamage = "Normal";
                p.isCrazyDoctorMutant = true;
                p.doctorScript = doctor;
                bullets.Add(p.gameObject);
            }
            ((object)a).GetType().GetField(w).SetValue((object)a, bullets);
        }
        // The clock image group starts fully transparent.
        a.clockImg = Group("ClockImg", 0f);
        a.highScript = g.AddComponent<HighlightPlus.HighlightEffect>();
        a.clockSpeed = 2f;
        CanvasExtension ext = Add<CanvasExtension>("ClockCanvas");
        ext.canvasToSize = Obj("ClockCanvasImg", ext.transform);
        a.imgExtension = ext;
        return g;
    }

    /// <summary>
    /// Runs the whole stage-4 finale. Five door waves of mutants come in, where a wave with one
    /// mutant still standing holds back the next. Then the intro plays, followed by the bosses'
    /// timeline of attacks 1, 2, 4 and 5, a shared health bar, and a death that starts the ending
    /// scene and stage clear.
    /// </summary>
    [Fact]
    public void MutantBossesComeAfterTheFifthWaveRunTheirTimelineShareOneBarAndTheirDeathRollsTheEnding()
    {
        // These locals are assigned inside the Build lambda, so they start out null and are only
        // read after Build returns.
        MutantsManagger m = null;
        MutantBossesCoreo coreo = null;
        MutantBossesHpControl control = null;
        EndingManagger end = null;
        CrazyDoctorWatch doctor = null;
        GameObject p1 = null, p2 = null, red = null, blue = null, cam = null;
        List<List<GameObject>> waves = new List<List<GameObject>>();
        Build(() =>
        {
            Settings(run: false);
            p1 = PlayerRig(0, new Vector3(-2, 0, 0), true);
            p2 = PlayerRig(1, new Vector3(2, 0, 0), true);
            // Player 1 holds weapon slot 2 and player 2 holds slot 1. The ending shows the
            // fake-weapon lists with only index 2 on for p1 and only index 1 on for p2.
            p1.GetComponent<PlayerData>().slotAweaponNumber = 2;
            p2.GetComponent<PlayerData>().slotAweaponNumber = 1;
            cam = Obj("Main Camera");
            Camera camera = cam.AddComponent<Camera>();
            // The view starts at 25 degrees. The test expects exactly 32 once the bosses appear,
            // with camFovSpeed 20.
            camera.fieldOfView = 25;
            GameObject impact = Obj("Impact", null, false);
            impact.tag = "BossImpact";
            // This is the only pooled object, so pooledObjects[0] is the impact the test checks
            // after a bullet hits player 1.
            Pool(impact);
            // Blue's special is observed through Time.timeScale: it falls to 0.5 or less and later
            // climbs back to at least 1.
            SetGameTime time = Add<SetGameTime>("GameTime");
            time.NormalModeSpeed = 1;
            time.turboModeSpeed = 1.2f;

            doctor = Add<CrazyDoctorWatch>("Doctor");
            doctor.anim = doctor.gameObject.AddComponent<Animator>();
            Fill(doctor, true);

            m = Add<MutantsManagger>("MutantsManagger");
            m.timeStart = 0.1f;
            m.canSpawn = true;
            m.doorSpeed = 10;
            m.LeftDoor = Obj("LeftDoor");
            m.rightDoor = Obj("RightDoor");
            m.leftFx = Add<ParticleSystem>("LeftFx");
            m.rightFx = Add<ParticleSystem>("RightFx");
            m.doorLeftUpPos = Point(new Vector3(-8, 4, 6));
            m.doorLeftDwPos = Point(new Vector3(-8, 0, 6));
            m.doorRightUpPos = Point(new Vector3(8, 4, 6));
            m.doorRightDwPos = Point(new Vector3(8, 0, 6));
            // Wave sizes are 2, 2, 3, 2 and 3 mutants. wave6 is set at the end of Build to hold
            // the two bosses and the fight object.
            foreach (int n in new[] { 2, 2, 3, 2, 3 })
            {
                waves.Add(Objs("Mutant", n));
            }
            m.wave1 = waves[0];
            m.wave2 = waves[1];
            m.wave3 = waves[2];
            m.wave4 = waves[3];
            m.wave5 = waves[4];
            // wave7 is left empty.
            m.wave7 = new List<GameObject>();
            m.doctorText = Add<TextMeshProUGUI>("DoctorText");
            m.doctorTextObj = Obj("DoctorBubble", null, false);
            m.doctorAnim = doctor.anim;
            m.songFadeSpeed = 1;
            m.volDownSpeed = 1;
            m.mainCamera = camera;
            Fill(m, true);
            m.camFovSpeed = 20;
            // The bar starts inactive, and the test sees it turn on together with the bosses.
            Slider slider = Add<Slider>("BossBar", null, false);
            m.sliderObj = slider.gameObject;

            // The ending object starts inactive. It is handed to the hp control as endManagger,
            // and the test finds it active right after the shared bar empties.
            GameObject ending = Obj("Ending", null, false);
            end = ending.AddComponent<EndingManagger>();
            end.mainCamera = cam;
            end.cam1Pos = Point(new Vector3(0, 2, -6));
            end.cam2Pos = Point(new Vector3(0, 2, -3));
            end.camSpeed = 10;
            end.camRotSpeed = 10;
            end.stageClearCanvas = Obj("StageClear", null, false);
            end.mmanagger = m;
            end.linterna = Add<Light>("Torch");
            end.blackImg = Group("Black", 0f);
            end.speedFade = 2;
            end.speedDissolve = 2;
            end.timeCinema = 0.5f;
            // Two fake players with three weapon objects each. They stand in for the real players,
            // who are hidden during the ending scene.
            end.fakePlayers = Objs("FakePlayer", 2);
            end.p1wpns = Objs("P1Wpn", 3);
            end.p2wpns = Objs("P2Wpn", 3);
            end.doctorAnim = doctor.anim;
            end.canvasClock = Obj("CanvasClock");
            // The lift is in the ending's off list, and the test expects it inactive right after
            // the death.
            end.objectsOff = new List<GameObject> { Obj("Lift") };
            end.lockContinues = Obj("LockContinues", null, false);

            GameObject fight = Obj("BossFight", null, false);
            control = fight.AddComponent<MutantBossesHpControl>();
            coreo = fight.AddComponent<MutantBossesCoreo>();
            // Two seconds after the bosses appear, the test reads 300 for both the bar's maximum
            // and its value.
            control.increaseHpSpeed = 600;
            control.currentHp = 200;
            control.bossSlider = slider;
            control.coreoScript = coreo;
            control.endManagger = ending;
            // timeIntro and damageTime are values for the timeline, which the hp control disables
            // when the bosses die.
            coreo.timeIntro = 4;
            coreo.damageTime = 6;
            coreo.control = control;
            red = Mutant(true, control, camera, doctor, time);
            blue = Mutant(false, control, camera, doctor, time);
            coreo.redScript = red.GetComponent<RedMutantAttacks>();
            coreo.blueScript = blue.GetComponent<BlueMutantAttacks>();
            end.boss2Anim = blue.GetComponent<Animator>();
            // The blue boss comes first in this list, and boss2Anim is blue's Animator, on which
            // the test later reads the "dead" flag.
            end.mutantBosses = new List<GameObject> { blue, red };
            // The sixth wave brings both bosses and the fight object together, which is how the
            // shared bar and the timeline start.
            m.wave6 = new List<GameObject> { red, blue, fight };
        });
        // Arcade mode is switched on only after Build, on the settings singleton that Settings
        // created.
        SettingsGamemanagger.Instance.arcadeMode = true;
        RedMutantAttacks ra = red.GetComponent<RedMutantAttacks>();
        BlueMutantAttacks ba = blue.GetComponent<BlueMutantAttacks>();

        // Five door waves; a wave with one mutant left standing holds the next one back.
        Assert.True(RunUntil(() => waves[0][0].activeSelf, 2f));
        // Clearing one mutant of wave 1 and waiting 8 seconds shows that wave 2 is still held
        // back. Only after the second mutant goes does the loop below get wave 2.
        waves[0][0].SetActive(false);
        RunSeconds(8f);
        Assert.False(waves[1][0].activeSelf);
        waves[0][1].SetActive(false);
        for (int w = 1; w < 5; w++)
        {
            // The lambda captures the loop variable. RunUntil finishes before the loop moves on,
            // so w still names the current wave while it is evaluated.
            Assert.True(RunUntil(() => waves[w][0].activeSelf, 8f));
            waves[w].ForEach(e => e.SetActive(false));
        }

        // Intro: the stage song fades, the doctor speaks and laughs, the doors bring both bosses and the bar.
        RunSeconds(11f);
        Assert.Equal("Enough! Now I will show you my best creations!", m.doctorText.text);
        Assert.True(m.doctorTextObj.activeSelf && doctor.anim.GetBool("laugh"));
        // The stage song has faded all the way to 0 by the time the doctor speaks.
        Assert.Equal(0f, m.StageSong.volume);
        Assert.True(RunUntil(() => red.activeSelf, 7f));
        Assert.True(blue.activeSelf && m.sliderObj.activeSelf);
        Assert.False(m.doctorTextObj.activeSelf);
        Assert.Equal(32f, cam.GetComponent<Camera>().fieldOfView);
        RunSeconds(2f);
        // Two seconds after the bosses appear, the shared bar reads 300 for both its maximum and
        // its value.
        Assert.Equal(300f, control.bossSlider.maxValue);
        Assert.Equal(300f, control.bossSlider.value);
        Assert.True(red.GetComponent<RedMutantMove>().model3d.transform.rotation == Quaternion.Euler(0, -90, 0));
        Assert.True(blue.GetComponent<RedMutantMove>().model3d.transform.rotation == Quaternion.Euler(0, 90, 0));
        Assert.Equal(new Vector3(-4, 0, 4), red.transform.position);
        RunSeconds(1.5f);
        Assert.True(m.BossSong.isPlaying);

        // Shielded at first: the bar only fills. Attack 1: red's fire path, blue's bombs.
        Health redHp = red.GetComponent<Health>();
        // The shield is still on, so 50 damage leaves the shared health at 300.
        redHp.ReceiveDamage("Normal", 50, p1);
        Assert.Equal(300f, control.currentHp);
        RunSeconds(1.5f);
        Assert.True(ra.anim.GetBool("bisonPos") && ba.anim.GetBool("shootBomb"));
        RunSeconds(2f);
        Assert.True(ra.sphereFire.activeSelf && ra.moveOnWaypoints);
        // Once attack 1 is under way, 50 on red and 30 on blue come off the same pool: 300 - 80 =
        // 220 after one step.
        redHp.ReceiveDamage("Normal", 50, p1);
        blue.GetComponent<Health>().ReceiveDamage("Normal", 30, p2);
        Step();
        Assert.Equal(220f, control.bossSlider.value);

        // Two of the four bombs are left out; after the 3-2-1 clock only the dropped ones burst.
        Assert.True(RunUntil(() => ba.clockText.text == "3", 2f));
        // ToList copies the picked bombs so later changes to thisAttackBombs cannot change what
        // the test checks.
        List<GameObject> dropped = ba.thisAttackBombs.ToList();
        Assert.Equal(2, dropped.Count);
        // Assert.Equal compares the two sequences in order, so the picked bombs must be exactly
        // the active ones, in list order.
        Assert.Equal(dropped, ba.AllBombs.Where(b => b.activeSelf));
        // 3.1 s after the clock shows "3", it is blank and each dropped bomb's renderer is off.
        // Another 0.3 s later the burst hitbox is on.
        RunSeconds(3.1f);
        Assert.Equal("", ba.clockText.text);
        Assert.All(dropped, b => Assert.False(b.GetComponent<MeshRenderer>().enabled));
        RunSeconds(0.3f);
        Assert.True(dropped[1].GetComponent<BombBoom>().hitbox.activeSelf);
        RunSeconds(3.5f);
        Assert.All(dropped, b => Assert.False(b.activeSelf));
        RunSeconds(1f);
        // Red has walked its three-point fire path back to its start, and the sphere and the
        // walking flag are both off.
        Assert.Equal(new Vector3(-6, 0, 12), red.transform.position);
        Assert.False(ra.sphereFire.activeSelf || ra.moveOnWaypoints);

        // Attack 2: red's bullet path (its animation fires the waves; a hit makes the doctor laugh), blue slows time.
        Assert.True(RunUntil(() => ra.anim.GetBool("introFireBalls"), 10f));
        // Animation events are sent by hand here. The first call on each boss releases red's wave
        // 1 and blue's wave 2.
        red.GetComponent<RedMutantMove>().model3d.SendMessage("ShootAwave");
        blue.GetComponent<RedMutantMove>().model3d.SendMessage("ShootAwave");
        Assert.True(ra.wave1Bullets.All(b => b.activeSelf) && ba.wave2Bullets.All(b => b.activeSelf));
        // A bullet touching a player goes inactive and returns to its startPos of (0, 6, 0), takes
        // an impact from the pool and makes the doctor laugh.
        ra.wave1Bullets[0].SendMessage("OnTriggerEnter", p1.GetComponent<Collider>());
        Assert.False(ra.wave1Bullets[0].activeSelf);
        Assert.Equal(new Vector3(0, 6, 0), ra.wave1Bullets[0].transform.position);
        Assert.True(doctor.isLaugh && ObjectPooler.SharedInstance.pooledObjects[0].activeSelf);
        Assert.True(RunUntil(() => Time.timeScale <= 0.5f, 8f));
        Assert.True(ba.lightAtomic.activeSelf && ba.highScript.highlighted);
        Assert.True(RunUntil(() => Time.timeScale >= 1f, 25f));
        RunSeconds(0.5f);
        Assert.False(ba.anim.GetBool("special") || ba.lightAtomic.activeSelf);

        // Attack 4: red's special turns the view upside down for 15 seconds, then back.
        Assert.True(RunUntil(() => cam.transform.rotation == Quaternion.Euler(2.13f, 0, 180), 50f));
        Assert.Equal(new Vector3(0, 0, 28), ra.respawnPositions.transform.localPosition);
        RunSeconds(14.5f);
        Assert.Equal(new Vector3(0, 0, 28), ra.respawnPositions.transform.localPosition);
        Assert.True(RunUntil(() => cam.transform.rotation == Quaternion.Euler(2.13f, 0, 0), 5f));
        Assert.Equal(Vector3.zero, ra.respawnPositions.transform.localPosition);
        Assert.Empty(Errors);

        // Death on the shared bar, while both bosses walk their bullet paths (attack 5): the timeline stops,
        // every bomb and bullet goes, neither boss walks on, the screen blacks out.
        Assert.True(RunUntil(() => ra.moveOnWaypointsBullets && ba.moveOnWaypointsBullets, 10f));
        ba.wave2Bullets[1].SetActive(true);
        // 230 damage on the 220 left takes the shared bar to 0, and two steps later the control
        // reports dead.
        redHp.ReceiveDamage("Normal", 230, p2);
        Step(2);
        Assert.True(control.dead);
        Assert.False(m.sliderObj.activeSelf || coreo.enabled);
        Assert.True(end.gameObject.activeSelf && end.lockContinues.activeSelf);
        Assert.False(ba.wave2Bullets[1].activeSelf || end.objectsOff[0].activeSelf);
        Assert.True(ra.isDead && ba.isDead);
        // Positions saved at death must not change over the next five steps, which shows neither
        // boss keeps walking.
        Vector3 redAt = red.transform.position, blueAt = blue.transform.position;
        Step(5);
        Assert.Equal(redAt, red.transform.position);
        Assert.Equal(blueAt, blue.transform.position);
        Assert.True(RunUntil(() => !red.activeSelf, 1f));
        Assert.False(blue.activeSelf || p1.activeSelf || p2.activeSelf || end.canvasClock.activeSelf);
        // Player 1 is hidden and shielded for the ending scene.
        Assert.True(p1.GetComponent<Health>().shieldOn);

        // The scene: fake players with the weapons the players held, the blue boss falls, the doctor, then stage clear.
        RunSeconds(1.6f);
        Assert.True(end.fakePlayers.All(f => f.activeSelf));
        // Each sequence shows only the weapon matching the player's slot: slot 2 lights p1's index
        // 2 and slot 1 lights p2's index 1.
        Assert.Equal(new[] { false, false, true }, end.p1wpns.Select(w => w.activeSelf));
        Assert.Equal(new[] { false, true, false }, end.p2wpns.Select(w => w.activeSelf));
        // The boss song has either been switched off or faded to zero by this point.
        Assert.True(m.musicOff || m.BossSong.volume <= 0);
        RunSeconds(2.2f);
        Assert.True(end.boss2Anim.GetBool("dead"));
        Assert.False(end.stageClearCanvas.activeSelf);
        Assert.True(RunUntil(() => end.stageClearCanvas.activeSelf, 13f));
        Assert.True(doctor.anim.GetBool("hands"));
        // When stage clear shows, the camera sits at the second cinema point and the black overlay
        // is fully clear.
        Assert.Equal(end.cam2Pos.position, cam.transform.position);
        Assert.Equal(0f, end.blackImg.alpha);
        Assert.Empty(Errors);
    }

    // The first stage's rig (real players on a floor, camera, pools) with both players, its soldiers sent away.
    static Scenes.StageRig LoadStage()
    {
        // Builds the settings object first so the player 2 choices below have somewhere to go
        // before the scene loads.
        Build(() => Scenes.EnsureSettings());
        SettingsGamemanagger gm = SettingsGamemanagger.Instance;
        // Giving player 2 a character and clearing its game-over flag makes the stage bring in
        // both players.
        gm.p2Character = "Z";
        gm.p2CharacterColor = "Zalt";
        gm.p2GameOver = false;
        LoadScene(Scenes.Stage1);
        // Waits up to 3 seconds for player 2 to exist and for the stage's black overlay to fade
        // out.
        RunUntil(() => Scenes.ActivePlayer(1) != null && Scenes.Stage.Config.blackImg.alpha <= 0f, 3f);
        // The stage's own soldiers are switched off, so the only soldier clones in the boss tests
        // are the ones the bosses spawn.
        Scenes.Stage.Soldiers.ForEach(x => x.gameObject.SetActive(false));
        RunSeconds(0.3f);
        return Scenes.Stage;
    }

    static int Clones(string name)
    {
        // Unity names an Instantiate copy after its source with "(Clone)" appended, and
        // FindObjectsOfType skips inactive objects. The count is therefore the number of live
        // active copies, which rises as bosses spawn soldiers and stops rising once a boss dies.
        return Object.FindObjectsOfType<Transform>().Count(x => x.name == name + "(Clone)");
    }

    static List<float> Waits(float w)
    {
        // Six wait values, where the fifth is half as long. For w = 0.6 the list is 0.6, 0.6, 0.6,
        // 0.6, 0.3, 0.6.
        return new List<float> { w, w, w, w, w / 2, w };
    }

    /// <summary>
    /// Runs stage 5's chain on the first stage's rig. The heart fills its bar and spawns soldiers,
    /// and its death brings the turtle. The turtle's tiers, stun and ground hits play out, and its
    /// death starts the big head, whose fall, spit and death end the stage.
    /// </summary>
    [Fact]
    public void HeartBossFallsToTheTurtleWhoseDeathBringsTheBigHeadWhoseDeathEndsTheStage()
    {
        Scenes.StageRig s = LoadStage();
        GameObject p1 = Scenes.ActivePlayer(0).gameObject, p2 = Scenes.ActivePlayer(1).gameObject;
        HeartBossSt5 heart = null;
        TurtleSubBoss turtle = null;
        BigHeadStart bigStart = null;
        BigHeadMovement big = null;
        HeartMusic music = null;
        GameObject soldierL = null;
        Build(() =>
        {
            // The soldier templates sit under an inactive parent, so they never act in the scene
            // themselves and only their clones are counted.
            Transform prefabs = Obj("BossPrefabs", null, false).transform;
            soldierL = Obj("SoldierL", prefabs);
            GameObject soldierR = Obj("SoldierR", prefabs);
            music = Add<HeartMusic>("HeartMusic");
            // Two one-second clips, swapped every second by the heart's music script.
            music.musicClips = Clips(2);
            music.musicSound = Sound("TurtleMusic");
            music.timeChangeClip = 1;
            music.bigHeadMusic = Sound("BigHeadMusic");
            Slider bar = Add<Slider>("BossBar");
            CanvasGroup barGroup = Group("BossCanvas", 0f);
            // The bar is a child of the canvas group, so fading the group to 0 hides the bar too.
            bar.transform.SetParent(barGroup.transform, false);

            GameObject h = Obj("Heart");
            h.transform.position = new Vector3(4, 1, 5);
            // 100 health behind a shield. Damage is ignored until the shield drops, which the test
            // finds within half a second.
            Health hHp = Hp(h, 100, type: "Hearth", shield: true);
            hHp.isHeartBoss = true;
            RedMetalControl red = h.AddComponent<RedMetalControl>();
            red.typeOfRobot = "Hearth";
            red.myMaterials = new List<Material>();
            red.MaterialOwnerHearth = Obj("HeartMesh", h.transform);
            red.MaterialOwnerHearth.AddComponent<SkinnedMeshRenderer>();
            red.HearthRedMaterial = new Material((Shader)null);
            hHp.metaldamageScript = red;
            DissolveSphere dissolve = h.AddComponent<DissolveSphere>();
            dissolve.manualMaterial = true;
            dissolve.mat = new Material((Shader)null);
            heart = h.AddComponent<HeartBossSt5>();
            h.AddComponent<HeartBossDeath>().bossScript = heart;
            heart.camScript = s.Cam;
            heart.musicScript = music;
            heart.turtleSlider = bar;
            heart.turtleCanvasGroup = barGroup;
            // The test reads the heart's bar at 100 half a second after the fight starts. 40
            // damage then shows 60 a step later.
            heart.refillSpeed = 400;
            heart.fadeSpeed = 4;
            heart.hpScript = hHp;
            heart.goSlider = true;
            heart.deathFxs = new List<ParticleSystem> { Add<ParticleSystem>("HeartFire", h.transform) };
            heart.dissolveScripts = new List<DissolveSphere> { dissolve };
            heart.objectsOff = new List<GameObject> { Obj("Vines") };
            // Delay before the turtle shows once the heart's death sequence has run.
            heart.timeTurtleOn = 0.5f;
            heart.heartObj = h;
            heart.firedamageSound = Sound("HeartFire");
            heart.soldierPrefab = soldierL;
            heart.soldierPrefabR = soldierR;
            // Spawners sit at x -6 and x 10. With timeSoldiers 1.5, the test finds 2 left and 1
            // right clones after about 6.2 s, so they come in turn starting on the left.
            heart.leftSpawner = Point(new Vector3(-6, 0, 0));
            heart.rightSpawner = Point(new Vector3(10, 0, 0));
            heart.timeSoldiers = 1.5f;

            // The turtle starts inactive at y 10, above its fight position at y 1, and falls in
            // when the heart dies.
            GameObject t = Obj("Turtle", null, false);
            t.transform.position = new Vector3(4, 10, 5);
            turtle = t.AddComponent<TurtleSubBoss>();
            heart.turtleBoss = t;
            // 1000 health. Tiers are reached by crossing thresholds: the stun test uses 350 damage
            // to drop it to 650, under 700.
            Health tHp = Hp(t, 1000, type: "Turtle", shield: true);
            tHp.shieldfxObj = t;
            turtle.hpScript = tHp;
            turtle.anim = t.AddComponent<Animator>();
            // Three wait tiers of 0.6, 0.4 and 0.2 s. The fifth entry of each is halved.
            turtle.waitSpeeds = Waits(0.6f);
            turtle.waitSpeeds2 = Waits(0.4f);
            turtle.waitSpeeds3 = Waits(0.2f);
            turtle.fightPosition = Point(new Vector3(4, 1, 5));
            turtle.turtleSlider = bar;
            turtle.turtleCanvasGroup = barGroup;
            turtle.refillSpeed = 1000;
            turtle.fadeSpeed = 4;
            turtle.goSlider = true;
            turtle.falltime = 0.5f;
            turtle.introSpeedValue = 10;
            turtle.groundSplashFx = Add<ParticleSystem>("Splash", t.transform);
            turtle.soldierPrefab = soldierL;
            turtle.soldierPrefabR = soldierR;
            turtle.leftSpawner = heart.leftSpawner;
            turtle.rightSpawner = heart.rightSpawner;
            TurtleSubAssistant ta = t.AddComponent<TurtleSubAssistant>();
            turtle.assistantScript = ta;
            ta.bossScript = turtle;
            TurtleSound ts = t.AddComponent<TurtleSound>();
            Fill(ts, true);
            ta.soundScript = ts;
            // Three ground hitboxes start disabled. The HitGround2 event enables index 1, and
            // HitOff turns it off again.
            ta.groundHitboxes = Enumerable.Range(0, 3).Select(i => Obj("GroundHit" + i, t.transform).AddComponent<BoxCollider>()).ToList();
            ta.groundHitboxes.ForEach(b => b.enabled = false);
            ta.camScript = s.Cam;
            ta.cameraMain = s.Cam.gameObject;
            ta.camPosCenter = new Vector3(4, 4, -10);
            ta.speedCamera = 10;
            ta.acidFx = Add<ParticleSystem>("AcidFx", t.transform);
            ta.acidCollider = Obj("Acid").AddComponent<BoxCollider>();
            // The acid collider runs between x -6 and x 12, at speeds the test reads as 5 on
            // landing and 7.5 after the last hit.
            ta.startPos = Point(new Vector3(-6, 0, 0));
            ta.goalPos = Point(new Vector3(12, 0, 0));
            ta.LeftCanon = Obj("CanonL", t.transform);
            ta.centerCanon = Obj("CanonC", t.transform);
            ta.RightCanon = Obj("CanonR", t.transform);
            // Cannon x scale rests at 1 and swells toward 1.5. After the spit the test expects the
            // left cannon back at 1 or less.
            ta.expandSpeed = 4;
            ta.maxXsize = 1.5f;
            ta.normalXsize = 1;
            ta.spitSize = 1.3f;
            ta.Lbullets = Objs("AcidL", 2);
            ta.Cbullets = Objs("AcidC", 2);
            ta.Rbullets = Objs("AcidR", 2);
            // One spawner per cannon. The first left acid bullet appears exactly at Spawners[0].
            ta.Spawners = Points(new Vector3(2, 3, 5), new Vector3(4, 3, 5), new Vector3(6, 3, 5));
            ta.spawnFx = Enumerable.Range(0, 3).Select(i => Add<ParticleSystem>("SpitFx" + i, t.transform)).ToList();

            GameObject b = Obj("BigHead", null, false);
            b.transform.position = new Vector3(4, 8, 5);
            big = b.AddComponent<BigHeadMovement>();
            big.anim = b.AddComponent<Animator>();
            big.characterModel = Obj("Model", b.transform);
            big.mainCam = s.Cam.gameObject;
            big.camSpeed = 20;
            // The low cell spawner starts inactive. Its three x ranges are [-4,-2], [0,2] and
            // [4,6], with a fixed 0.5 s between spawns. The test reads its stopFight flag after
            // the big head dies.
            CellFleshMaster cells = Add<CellFleshMaster>("LowCells", null, false);
            cells.minX = new List<float> { -4, 0, 4 };
            cells.maxX = new List<float> { -2, 2, 6 };
            cells.cellTag = "NoCellsHere";
            cells.minTime = cells.maxTime = 0.5f;
            big.lowBulletsMaster = cells.gameObject;
            big.targetPos = Point(new Vector3(4, 2, 5));
            big.speedIntro = 10;
            big.turtleBoss = t;
            // Six arena platforms start active and are off once the big head crashes in.
            big.plataformas = Objs("Platform", 6, active: true);
            // Seven burst targets at x -6, -4, -2, 0, 2, 4 and 6, all at height 12.
            big.explotionTargets = Points(Enumerable.Range(0, 7).Select(i => new Vector3(i * 2 - 6, 12, 5)).ToArray());
            big.explotionSpeed = 20;
            big.multiploTurtle = 1;
            big.explotionSound = Sound("Boom", b.transform);
            big.timeStop = 0.5f;
            big.ScrollParts = new List<GameObject> { Obj("Columns"), Obj("Walls") };
            big.scrollSpeed = 10;
            big.maxYColumns = big.maxYWalls = 20;
            big.columnsStartPos = big.wallsStartPos = Point(new Vector3(0, -20, 8));
            big.musicScript = music;
            big.checkMusicFade = true;
            big.groundSplash = Add<ParticleSystem>("GroundSplash", b.transform);
            big.airFxParticles = Add<ParticleSystem>("Air", b.transform);
            // The stage's own floor collider is the old floor. The test finds it disabled so the
            // players fall to the new ground.
            big.oldFloorOff = new List<BoxCollider> { GameObject.Find("Floor").GetComponent<BoxCollider>() };
            big.canvasGroupBigHead = Group("BigHeadCanvas", 0f);
            big.canvasSlider = Add<Slider>("BigHeadBar", big.canvasGroupBigHead.transform);
            // 400 health behind a shield. 100 damage while shielded is ignored, and the bar still
            // reads 400.
            big.hpScript = Hp(b, 400, type: "BigHeadBoss", shield: true);
            big.refillSpeed = 800;
            // The head paces between x 0 and 8. While moving left it is at x 8 or more.
            big.minX = 0;
            big.maxX = 8;
            big.speed = 4;
            big.leftRot = Quaternion.Euler(0, -90, 0);
            big.rightRot = Quaternion.Euler(0, 90, 0);
            big.rotSpeed = 5;
            big.endStageObj = Obj("StageEnd", null, false);

            bigStart = Add<BigHeadStart>("BigHeadStart");
            // The start script stays disabled until the turtle's death hands over to it.
            bigStart.enabled = false;
            bigStart.bigHead = b;
            bigStart.musicScript = music;
            bigStart.timeCheck = 0.5f;
            bigStart.newGround = Obj("NewGround", null, false);
            bigStart.newGround.tag = "Floor";
            bigStart.newGround.layer = Scenes.FloorLayer;
            // The new ground's 1-unit-thick box is centred at y -10.5, so its top is at y -10. The
            // test expects both players below y -9 after the fall.
            bigStart.newGround.transform.position = new Vector3(4, -10.5f, 5);
            bigStart.newGround.AddComponent<BoxCollider>().size = new Vector3(40, 1, 20);
            BigHeadAssistant shooter = b.AddComponent<BigHeadAssistant>();
            // Ten spit bullets. The first wave uses three; at 250 health or less a wave uses five.
            // In the test, 400 - 160 = 240 switches to five, giving three on, two off, then five
            // on.
            shooter.Bullets = Objs("Poison", 10);
            shooter.Spawner = big.characterModel.transform;
            shooter.hpScript = big.hpScript;
            shooter.ZPos = 0;
            shooter.firstWave = true;
            shooter.attackSound = Sound("Spit", b.transform);
            turtle.bigheadStartScript = bigStart;
            big.startScript = bigStart;
        });
        Health heartHp = heart.hpScript;

        // The heart's bar fills behind its shield, then soldiers come from left and right in turn.
        heartHp.ReceiveDamage("Normal", 50, p1);
        Assert.Equal(100f, heartHp.CurrentHp);
        RunSeconds(0.5f);
        Assert.False(heartHp.shieldOn);
        Assert.Equal(100f, heart.turtleSlider.value);
        heartHp.ReceiveDamage("Normal", 40, p1);
        Step();
        Assert.Equal(60f, heart.turtleSlider.value);
        RunSeconds(5.7f);
        Assert.Equal(2, Clones("SoldierL"));
        Assert.Equal(1, Clones("SoldierR"));

        // Death: no more soldiers; fire, dissolve and music fade, then the turtle falls in and the heart goes.
        heartHp.ReceiveDamage("Normal", 60, p2);
        heartHp.ReceiveDamage("Normal", 10, p2);
        Assert.True(heart.deathFxs[0].isPlaying && heart.firedamageSound.isPlaying);
        RunSeconds(3.2f);
        Assert.Equal(0f, heart.turtleCanvasGroup.alpha);
        Assert.True(heart.dissolveScripts[0].Dissolving && s.Cam.fadeOutMusic);
        RunSeconds(4.6f);
        Assert.False(heart.objectsOff[0].activeSelf);
        Assert.True(turtle.gameObject.activeSelf);
        Assert.True(music.musicSound.isPlaying, "music");
        // Three clones, the same count as before the death, so no soldiers came while the heart
        // was dying.
        Assert.Equal(3, Clones("SoldierL") + Clones("SoldierR"));

        // The turtle falls in behind its shield while its bar refills; landing starts the acid attack.
        Health tHp = turtle.hpScript;
        TurtleSubAssistant ta = turtle.assistantScript;
        // Shielded while falling in, so the 100 does not count. The bar shows 1000 once it fights.
        tHp.ReceiveDamage("Normal", 100, p1);
        Assert.True(RunUntil(() => turtle.onFight, 2f));
        Assert.False(tHp.shieldOn);
        Assert.Equal(1000f, turtle.turtleSlider.maxValue);
        Assert.Equal(1000f, turtle.turtleSlider.value);
        Assert.Equal(1f, turtle.turtleCanvasGroup.alpha);
        RunSeconds(1.1f);
        // Two more soldiers in 1.1 s, five in total since the heart fight began.
        Assert.Equal(5, Clones("SoldierL") + Clones("SoldierR"));
        Assert.Equal(5f, ta.acidColliderSpeed);

        // Under 700 HP when the attack ends it is stunned and starts nothing until the stun animation ends.
        tHp.ReceiveDamage("Normal", 350, p1);
        Assert.True(RunUntil(() => turtle.anim.GetBool("stun"), 3f));
        Assert.Equal(9, Clones("SoldierL") + Clones("SoldierR"));
        RunSeconds(1.5f);
        Assert.False(turtle.anim.GetBool("shake"));
        // StunReset is the animation event ending the stun. Afterwards the idle speed reads 1.5
        // and the faster shaking starts.
        turtle.SendMessage("StunReset");
        Assert.Equal(1.5f, turtle.anim.GetFloat("IdleSpeed"));

        // Faster shaking: the three cannons swell in turn and spit acid from their spawners.
        Assert.True(RunUntil(() => ta.Lbullets[0].activeSelf, 2f));
        Assert.Equal(ta.Spawners[0].position, ta.Lbullets[0].transform.position);
        Assert.Equal(1.3f, turtle.anim.GetFloat("ShakeSpeed"));
        Assert.True(RunUntil(() => turtle.anim.GetBool("hitGround"), 5f));
        Assert.True(ta.Cbullets[1].activeSelf && ta.Rbullets[1].activeSelf);
        Assert.True(ta.LeftCanon.transform.localScale.x <= 1);

        // Ground hits (animation events) open the hitboxes; the last one brings the acid back at tier-1 speed.
        turtle.SendMessage("HitGround2");
        Assert.True(ta.groundHitboxes[1].enabled);
        turtle.SendMessage("HitOff");
        turtle.SendMessage("LastHit");
        Assert.False(ta.groundHitboxes[1].enabled);
        RunSeconds(0.5f);
        Assert.Equal(7.5f, ta.acidColliderSpeed);

        // Death: the attacks stop, the bar goes, the big head's start takes over.
        tHp.ReceiveDamage("Normal", 700, p2);
        Assert.True(turtle.isDead && turtle.anim.GetBool("dead"));
        Assert.False(turtle.turtleCanvasGroup.gameObject.activeSelf || ta.enabled || turtle.enabled);
        // Soldier count saved at the turtle's death, to show the big head's start spawns none.
        int soldiers = Clones("SoldierL") + Clones("SoldierR");

        // Once both players stand, they are frozen and shielded and the big head comes with the new ground.
        Assert.True(RunUntil(() => big.gameObject.activeSelf, 2f));
        Assert.Equal(soldiers, Clones("SoldierL") + Clones("SoldierR"));
        Assert.True(bigStart.newGround.activeSelf && music.fadeOutHeart);
        Assert.False(p1.GetComponent<PlayerMovement>().enabled || p2.GetComponent<PlayerWeapon>().enabled);
        Assert.True(p2.GetComponent<Health>().shieldOn);

        // When the music is gone it crashes in: the arena bursts, the floor falls away, players get control to fall.
        Assert.True(RunUntil(() => big.refill, 6f));
        Assert.True(music.bigHeadMusic.isPlaying);
        Assert.True(SettingsGamemanagger.Instance.isFallingStage);
        Assert.False(big.oldFloorOff[0].enabled || p1.GetComponent<Health>().shieldOn);
        Assert.True(p1.GetComponent<PlayerWeapon>().enabled && p2.GetComponent<PlayerMovement>().fallingStage);
        big.hpScript.ReceiveDamage("Normal", 100, p1);
        Assert.True(RunUntil(() => big.onFight, 2f));
        Assert.Equal(400f, big.canvasSlider.value);
        Assert.False(big.hpScript.shieldOn);
        // After the crash the turtle is removed and the platforms are gone.
        Assert.True(RunUntil(() => !turtle.gameObject.activeSelf, 2f));
        Assert.False(big.plataformas[0].activeSelf);
        Assert.True(RunUntil(() => big.moveLeft, 3f));
        Assert.True(big.transform.position.x >= 8);
        Assert.True(RunUntil(() => !big.moveLeft, 3f));
        Assert.True(p1.GetComponent<PlayerMovement>().enabled && p2.GetComponent<PlayerMovement>().enabled);
        Assert.True(p1.transform.position.y < -9 && p2.transform.position.y < -9);

        // Its spit (an animation event) alternates two sets of bullets, five instead of three at 250 HP or less.
        big.SendMessage("SpawnBullets");
        big.hpScript.ReceiveDamage("Normal", 160, p1);
        big.SendMessage("SpawnBullets");
        BigHeadAssistant shooter = big.GetComponent<BigHeadAssistant>();
        Assert.Equal(new[] { true, true, true, false, false, true, true, true, true, true }, shooter.Bullets.Select(x => x.activeSelf));

        // Death ends the stage: players shielded, the low cells stop, the stage's end starts.
        big.hpScript.ReceiveDamage("Normal", 240, p2);
        // 240 on the 240 left kills it. One step later the stage end is on and both players are
        // shielded.
        Step();
        Assert.True(big.endStageObj.activeSelf && big.lowBulletsMaster.GetComponent<CellFleshMaster>().stopFight);
        Assert.True(p1.GetComponent<Health>().shieldOn && p2.GetComponent<Health>().shieldOn);
        Assert.False(big.onFight);
        Assert.Empty(Errors);
    }

    /// <summary>
    /// Runs stage 7's train on the first stage's rig. The train drives from x -10 to x 30 with its
    /// mutant and zombies, fills and drains its bar, brakes, and hands over to the stage end with
    /// stage clear.
    /// </summary>
    [Fact]
    public void TrainBossDrivesInWithItsMutantFillsItsBarBrakesAtTheGoalAndHandsOverToTheStageEnd()
    {
        Scenes.StageRig s = LoadStage();
        GameObject p1 = Scenes.ActivePlayer(0).gameObject, p2 = Scenes.ActivePlayer(1).gameObject;
        TrainBoss train = null;
        Stage7EndManagger end = null;
        Build(() =>
        {
            // Puts the stage camera under the boss's control so the train can pan it.
            s.Cam.underControl = true;
            GameObject g = Obj("Train");
            g.transform.position = new Vector3(-10, 0, 3);
            train = g.AddComponent<TrainBoss>();
            train.onIntro = true;
            // The train covers 40 units from x -10 to the goal at x 30, and the test asserts it
            // stops exactly there.
            train.goal = new Vector3(30, 0, 3);
            train.speed = 10;
            train.camSpeed = 2;
            train.mainCamera = s.Cam.gameObject;
            train.camScript = s.Cam;
            train.timeShake = 0.5f;
            train.startMovingCameraX = 0;
            train.camGoal = new Vector3(20, 5, -12);
            train.camToGoalSpeed = 10;
            // After the goal the train keeps moving forward in z while its speed falls to zero or
            // below.
            train.breakAmmount = 10;
            train.fatMutant = Obj("FatMutant", g.transform, false);
            train.timeGordo = 0.5f;
            train.timeFlesh = 0.5f;
            train.canvasTrain = Group("TrainCanvas", 0f);
            train.canvasSlider = Add<Slider>("TrainBar", train.canvasTrain.transform);
            // Maximum 300 matches the 300 health. 120 damage shows as 180 one step later.
            train.canvasSlider.maxValue = 300;
            train.hpScript = Hp(g, 300, type: "TrainBoss", shield: true);
            train.fadeSpeed = 4;
            train.fillSpeed = 600;
            train.zombies = Objs("Zombie", 2);
            train.trainSound = Sound("Train", g.transform, 10);
            train.sparksFx = new List<ParticleSystem> { Add<ParticleSystem>("Sparks", g.transform) };
            // The sparks start playing so the test can see them stop once the train has braked.
            train.sparksFx[0].Play();
            train.hitboxFront = Obj("FrontHitbox", g.transform);
            // The stage's continue canvases. One step after Build they use a fixed spawn, number
            // 13 for player 1, and the camera uses a fixed respawn.
            train.p1cc = s.Continue[0];
            train.p2cc = s.Continue[1];
            // The stage end starts inactive and turns on once the camera has reached the boss.
            end = Add<Stage7EndManagger>("Stage7End", null, false);
            end.canvasStageClear = Obj("StageClear", null, false);
            end.stageMusic = s.Cam.stageMusic;
            end.fadeSpeed = 2;
            end.deactivateTime = 0.2f;
            end.deactivateMusicTime = 0.3f;
            end.lockContinues = Obj("LockContinues", null, false);
            train.endStage = end.gameObject;
        });
        Health hp = train.hpScript;
        SettingsGamemanagger.Instance.arcadeMode = true;
        Step();
        Assert.True(train.p2cc.useFixedSpawn && train.camScript.useFixedCamRespawn);
        Assert.Equal(13, train.p1cc.fixedSpawnNum);

        // Driving in: past x 0 the camera pans and the zombies come; the mutant shows, then the bar fills behind the shield.
        hp.ReceiveDamage("Normal", 50, p1);
        // Still shielded during the drive-in, so 50 damage leaves 300.
        Assert.Equal(300f, hp.CurrentHp);
        RunSeconds(0.7f);
        Assert.True(train.fatMutant.activeSelf && train.trainSound.isPlaying);
        Assert.False(train.zombies[0].activeSelf);
        float camX = s.Cam.transform.position.x;
        RunSeconds(0.9f);
        Assert.True(train.zombies.All(z => z.activeSelf));
        Assert.True(s.Cam.transform.position.x > camX);
        Assert.False(hp.shieldOn);
        Assert.Equal(1f, train.canvasTrain.alpha);
        hp.ReceiveDamage("Normal", 120, p2);
        Step();
        Assert.Equal(180f, train.canvasSlider.value);

        // At the goal: shielded, front hitbox off, the bar fades; the train brakes forward while the camera goes to the boss.
        Assert.True(RunUntil(() => !train.onIntro, 3f));
        Assert.True(hp.shieldOn);
        Assert.False(train.hitboxFront.activeSelf);
        Assert.Equal(30f, train.transform.position.x);
        RunSeconds(1.2f);
        Assert.Equal(0f, train.canvasTrain.alpha);
        // Braking moves the train past its start depth of z 3 and brings its speed to zero or
        // below.
        Assert.True(train.transform.position.z > 3 && train.speed <= 0);
        Assert.False(train.sparksFx[0].isPlaying);
        float z = train.transform.position.z;
        Assert.True(RunUntil(() => end.gameObject.activeSelf, 2f));
        Assert.Equal(train.camGoal, s.Cam.transform.position);

        // What follows: grounded players lose control, the music fades, then the stage-clear canvas.
        RunSeconds(0.5f);
        // The saved z is unchanged after the end starts, so the train has stopped for good.
        Assert.Equal(z, train.transform.position.z);
        Assert.False(p1.GetComponent<PlayerMovement>().enabled || p2.GetComponent<PlayerWeapon>().enabled);
        // Player 2 no longer holds a fixed z, while the continue lock is shown.
        Assert.False(p2.GetComponent<PlayerFixedZ>().holdZ);
        Assert.True(end.lockContinues.activeSelf);
        Assert.True(RunUntil(() => end.stageMusic.volume <= 0, 1f));
        Assert.False(end.canvasStageClear.activeSelf);
        Assert.True(RunUntil(() => end.canvasStageClear.activeSelf, 2.2f));
        Assert.Empty(Errors);
    }

    [Fact]
    public void FinalBossRunsItsCanonsMissilesFireAndSupersThenLoopsItsSecondRoutineUntilItDies()
    {
        BossSt8Move boss = null;
        GameObject p1 = null, floor = null;
        Build(() =>
        {
            Settings(run: false);
            p1 = Obj("Player1");
            p1.tag = "Player";
            p1.AddComponent<BoxCollider>();
            Health php = p1.AddComponent<Health>();
            // The player is only a collider for bombs to touch. Its health is shielded and
            // disabled.
            php.shieldOn = true;
            php.enabled = false;
            floor = Obj("Floor");
            floor.tag = "Floor";
            floor.AddComponent<BoxCollider>();
            MasterAudio audio = Add<MasterAudio>("MasterAudio");
            // The big explosion sound used by bombs that call a sound.
            audio.BigExplotion = Sound("BigBoom");
            GameObject impact = Obj("MissileBoom", null, false);
            impact.tag = "MissileBoom";
            // The only pooled object, so pooledObjects[0] is the burst a bomb leaves on the floor.
            Pool(impact);
            GameObject cam = Obj("Main Camera");
            cam.AddComponent<Camera>();
            CamPlataforma camScript = cam.AddComponent<CamPlataforma>();
            camScript.enabled = false;

            GameObject b = Obj("FinalBoss");
            boss = b.AddComponent<BossSt8Move>();
            BossSt8Routines r = b.AddComponent<BossSt8Routines>();
            boss.routineScript = r;
            r.moveScript = boss;
            r.timeStart = 0.5f;
            // Nine waits for the first routine. The b list and the second routine use six 0.5 s
            // waits each.
            r.routine1Times = new List<float> { 1.5f, 4.5f, 2.5f, 1.5f, 4.5f, 2.5f, 3f, 2f, 2.5f };
            r.routine1Timesb = Times(0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f);
            r.routine2Times = Times(0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f);
            boss.deadBossObj = Obj("DeadBoss", null, false);
            // One box collider per part returned by the helper. bossesBC[0] is disabled while the
            // bombs fall, which the test uses to tell that the body can't be hit.
            Health[] parts = BarAndParts(boss);
            boss.bossesBC = parts.Select(x => x.gameObject.AddComponent<BoxCollider>()).ToList();
            boss.animHead = b.AddComponent<Animator>();
            boss.spawnerFire = Obj("FireSpawner", b.transform).transform;
            boss.fireFx = Add<ParticleSystem>("FireFx", b.transform);
            // The fire hitbox starts inactive. Its x limits are -6, -4 and 4, and the test first
            // sees it at x -1.
            HitboxesFireSt8 fire = Add<HitboxesFireSt8>("FireHitbox", null, false);
            fire.Speed = 20;
            fire.speedRight = 10;
            fire.minX = -6;
            fire.reactivateX = -4;
            fire.maxX = 4;
            fire.lowHitbox = Obj("LowFire", fire.transform);
            fire.timeMove = 0.2f;
            boss.fireCollider = fire.gameObject;
            boss.normalRotation = Quaternion.identity;
            boss.maxLRotation = Quaternion.Euler(0, 0, -40);
            boss.maxRotation = Quaternion.Euler(0, 0, 40);
            boss.rotationFireSpeed = 1;
            // Five waits between fire steps.
            boss.timesWaitFire = new List<float> { 0.2f, 0.2f, 0.2f, 0.6f, 0.6f };
            boss.LeftCanon = Obj("LeftCanon", b.transform);
            boss.RightCanon = Obj("RightCanon", b.transform);
            boss.rotLeftCanonUp = Quaternion.Euler(0, 0, 60);
            boss.rotRightCanonUp = Quaternion.Euler(0, 0, -60);
            boss.rotLeft = Obj("LeftRest").transform;
            boss.rotRight = Obj("RightRest").transform;
            boss.rotSpeed = 3;
            // Eight fired missiles, spawned at x -4 to 3 at height 5. Missile i appears at spawner
            // i.
            boss.shootFakeMissiles = Objs("FakeMissile", 8);
            boss.fakeMissilesSpawners = Points(Enumerable.Range(0, 8).Select(i => new Vector3(i - 4, 5, 0)).ToArray());
            boss.waitTimeMissiles = 0.1f;
            // Four loaded missiles per canon, all visible. Firing missile 3 hides loaded missile 3
            // and leaves missile 4 unfired for now.
            boss.fakeMissilesOnCanon = Objs("OnCanonL", 4, active: true);
            boss.fakeMissilesOnCanonR = Objs("OnCanonR", 4, active: true);
            boss.shootMissileFx = Enumerable.Range(0, 8).Select(i => Add<ParticleSystem>("MissileFx" + i)).ToList();
            boss.theBombs = new List<GameObject>();
            // Fourteen bombs at x -7 to 6, height 10, z 0.35. Left-canon rounds drop them from
            // index 0 upward, and right-canon rounds drop them from index 13 downward.
            for (int i = 0; i < 14; i++)
            {
                RestartMissileSt8 m = Add<RestartMissileSt8>("Bomb" + i, null, false);
                m.transform.position = new Vector3(i - 7, 10, 0.35f);
                m.speed = 3;
                m.Damage = 10;
                m.typeOfDamage = "BigExplotion";
                m.impactTag = "MissileBoom";
                m.callSound = true;
                m.camScript = camScript;
                // Three health: one hit of 2 leaves 1, the next kills it. A dead or burst bomb is
                // inactive again at y 10 with health back to 3.
                m.hpScript = Hp(m.gameObject, 3, type: "Missile");
                m.startHp = 3;
                boss.theBombs.Add(m.gameObject);
            }
            // With 0.1 s between bombs, the test sees bombs 0 to 5 falling 0.55 s after the first,
            // and bomb 7 not yet.
            boss.timeNextBomb = 0.1f;
            boss.canonLeftFx = Obj("LeftFx", null, false);
            boss.LcanonBullets = Objs("Gold", 4);
            boss.timesSingleL = Times(0.2f, 0.2f, 0.2f, 0.2f, 0.2f);
            boss.bigBulletGoldSuper = Obj("GoldSuper", null, false);
            boss.whiteBulletsBig = Objs("WhiteBig", 3);
            boss.nextWhiteBullet = 0.3f;
            boss.canonRightFx = Obj("RightFx", null, false);
            boss.RcanonBullets = Objs("White", 4);
            boss.TimeSingleWhite = Times(0.2f, 0.2f, 0.2f, 0.2f, 0.2f);
            Fill(boss, true);
        });
        Step();
        Assert.False(boss.isDead);

        // Left canon: four gold shots in turn, then it turns up and fires its twelve missiles, hiding the loaded ones.
        Assert.True(RunUntil(() => boss.canonLeftFx.activeSelf, 1f));
        // The boss's total health reads 300, and 300 damage on hpScript3 kills it.
        Assert.Equal(300f, boss.bossHp);
        RunSeconds(0.45f);
        // After 0.45 s the first gold shot has already gone inactive, the second and third are
        // out, and the fourth is not yet.
        Assert.Equal(new[] { false, true, true, false }, boss.LcanonBullets.Select(x => x.activeSelf));
        Assert.True(RunUntil(() => boss.LeftCanon.transform.rotation == boss.rotLeftCanonUp, 2f));
        Assert.True(boss.LcanonBullets.All(x => x.activeSelf) && !boss.canonLeftFx.activeSelf);
        Assert.True(RunUntil(() => boss.shootFakeMissiles[3].activeSelf, 2f));
        Assert.Equal(boss.fakeMissilesSpawners[3].position, boss.shootFakeMissiles[3].transform.position);
        Assert.False(boss.fakeMissilesOnCanon[3].activeSelf || boss.shootFakeMissiles[4].activeSelf);

        // With the last missiles the body can't be hit and the bombs fall left to right; then the canon rests again.
        Assert.True(RunUntil(() => !boss.bossesBC[0].enabled, 2f));
        Assert.True(boss.theBombs[0].activeSelf);
        Assert.False(boss.theBombs[1].activeSelf);
        RunSeconds(0.55f);
        Assert.True(boss.theBombs.Take(6).All(x => x.activeSelf));
        Assert.False(boss.theBombs[7].activeSelf);
        Assert.True(boss.theBombs[0].transform.position.y < 10);

        // Falling bombs: one bursts on the floor, one on a player, one is shot down; each goes back to the top with full health.
        RestartMissileSt8 onFloor = boss.theBombs[0].GetComponent<RestartMissileSt8>();
        // A bomb touching the floor bursts: it goes inactive, returns to y 10 and takes the pooled
        // burst.
        onFloor.SendMessage("OnTriggerEnter", floor.GetComponent<Collider>());
        Assert.False(onFloor.gameObject.activeSelf);
        Assert.Equal(10f, onFloor.transform.position.y);
        Assert.True(ObjectPooler.SharedInstance.pooledObjects[0].activeSelf);
        boss.theBombs[1].SendMessage("OnTriggerEnter", p1.GetComponent<Collider>());
        Assert.False(boss.theBombs[1].activeSelf);
        RestartMissileSt8 shot = boss.theBombs[2].GetComponent<RestartMissileSt8>();
        // 2 damage leaves 1, so the bomb stays. Two more hits of 2 kill it, and it resets to 3.
        shot.hpScript.ReceiveDamage("Normal", 2, p1);
        Step();
        Assert.True(shot.gameObject.activeSelf);
        shot.hpScript.ReceiveDamage("Normal", 2, p1);
        shot.hpScript.ReceiveDamage("Normal", 2, p1);
        Step();
        Assert.False(shot.gameObject.activeSelf);
        Assert.Equal(3f, shot.hpScript.CurrentHp);
        Assert.True(RunUntil(() => boss.bossesBC[0].enabled, 3f));
        Assert.True(boss.fakeMissilesOnCanon.All(x => x.activeSelf));
        Assert.True(boss.LeftCanon.transform.rotation == boss.rotLeft.rotation);

        // Fire: roar, the flame sweeps left then right, and the fire hitbox goes left (low part off) and comes back.
        Assert.True(RunUntil(() => boss.animHead.GetBool("roar"), 2f));
        Assert.True(RunUntil(() => boss.fireCollider.activeSelf, 1f));
        Assert.True(boss.fireFx.isPlaying && boss.fireSound.isPlaying);
        // The fire hitbox starts at x -1, loses its low part while moving left, and has it back
        // when it turns around.
        Assert.Equal(-1f, boss.fireCollider.transform.position.x);
        HitboxesFireSt8 fire = boss.fireCollider.GetComponent<HitboxesFireSt8>();
        RunSeconds(0.5f);
        Assert.False(fire.lowHitbox.activeSelf || boss.rotateFireLeft);
        RunSeconds(0.8f);
        Assert.True(fire.lowHitbox.activeSelf && !fire.goLeft);
        Assert.True(boss.spawnerFire.rotation == boss.maxRotation);
        Assert.True(RunUntil(() => !boss.fireCollider.activeSelf, 1f));

        // Right canon: white shots, missiles, then the bombs fall right to left.
        Assert.True(RunUntil(() => boss.RcanonBullets[3].activeSelf, 3f));
        Assert.True(RunUntil(() => boss.shootFakeMissiles[7].activeSelf, 3f));
        // All bombs are cleared so the right-canon round can be seen starting from index 13 while
        // 12 is still off.
        boss.theBombs.ForEach(x => x.SetActive(false));
        Assert.True(RunUntil(() => boss.theBombs[13].activeSelf, 3f));
        Assert.False(boss.theBombs[12].activeSelf);

        // Supers: the big gold bullet, then three big white ones a beat apart.
        Assert.True(RunUntil(() => boss.bigBulletGoldSuper.activeSelf, 12f));
        Assert.True(RunUntil(() => boss.whiteBulletsBig[0].activeSelf, 5f));
        RunSeconds(0.35f);
        // 0.35 s after the first big white bullet, with 0.3 s between them, two of the three are
        // out.
        Assert.Equal(new[] { true, true, false }, boss.whiteBulletsBig.Select(x => x.activeSelf));

        // The second routine starts and repeats: the gold shots come again and again.
        boss.LcanonBullets.ForEach(x => x.SetActive(false));
        Assert.True(RunUntil(() => boss.LcanonBullets[1].activeSelf, 8f));
        boss.LcanonBullets.ForEach(x => x.SetActive(false));
        Assert.True(RunUntil(() => boss.LcanonBullets[1].activeSelf, 9f));
        Assert.Empty(Errors);

        // Death stops every attack: nothing fires any more.
        boss.hpScript3.ReceiveDamage("Normal", 300, p1);
        Step();
        Assert.True(boss.isDead && boss.deadBossObj.activeSelf);
        // After death every shot is cleared, and 8 s later none has come back.
        boss.LcanonBullets.ForEach(x => x.SetActive(false));
        boss.RcanonBullets.ForEach(x => x.SetActive(false));
        RunSeconds(8f);
        Assert.False(boss.LcanonBullets.Any(x => x.activeSelf) || boss.RcanonBullets.Any(x => x.activeSelf));
        Assert.Empty(Errors);
    }

    /// <summary>
    /// Tests the stage 8 bullet class alone. The gold super arcs to its spot and bursts into three
    /// waves of five gold shots that each arc, then fly to a target and reset. The white shot walks
    /// its target list or lands with a carried character.
    /// </summary>
    [Fact]
    public void GoldSuperBurstsInThreeWavesOfGoldShotsThatFlyToTheirTargetsAndAWhiteShotFollowsItsPath()
    {
        ParabolicBulletSt8 big = null, white = null;
        Build(() =>
        {
            big = Add<ParabolicBulletSt8>("GoldSuper", null, false);
            big.goldBigBullet = true;
            big.startPoint = new Vector3(-3, 4, 0);
            big.endPoint = new Vector3(0, 2, 0);
            // Arc from (-3, 4) to (0, 2) in 0.5 s, one unit high. The gold shots start where the
            // super stops.
            big.maxHeight = 1;
            big.duration = 0.5f;
            big.sphereChild = Obj("Sphere", big.transform);
            big.sizeUp = true;
            // The test reads maxSize as 0.55 after the first wave and 0.7 again once the super has
            // reset.
            big.maxSize = 0.7f;
            big.minSize = 0.5f;
            big.sizespeed = 1;
            big.nextShot = 0.3f;
            big.bigShootSound = Sound("BigShot");
            big.myBullets = new List<GameObject>();
            // Fifteen gold shots, five per wave. Shot i arcs to x = i%5-2 at y 3, then flies to
            // four times that x at y -2. For i = 7: 7%5 = 2, so the arc ends at x 0 and the final
            // target is (0, -2, 0).
            for (int i = 0; i < 15; i++)
            {
                ParabolicBulletSt8 g = Add<ParabolicBulletSt8>("Gold" + i, null, false);
                g.goldSingleBullet = true;
                g.startPoint = big.endPoint;
                g.endPoint = new Vector3(i % 5 - 2, 3, 0);
                g.maxHeight = 0.5f;
                g.duration = 0.2f;
                g.finalTarget = new Vector3((i % 5 - 2) * 4, -2, 0);
                g.speed = 20;
                big.myBullets.Add(g.gameObject);
            }
            white = Add<ParabolicBulletSt8>("WhiteSingle", null, false);
            white.singleWhite = true;
            white.startPoint = new Vector3(3, 4, 0);
            white.endPoint = new Vector3(3, 2, 0);
            white.duration = 0.2f;
            white.maxHeight = 0;
            white.speedSingleWhite = 10;
            white.targetList = new List<Vector3> { new Vector3(-3, 2, 0), new Vector3(-3, -1, 0) };
        });
        big.gameObject.SetActive(true);
        white.gameObject.SetActive(true);

        // The super arcs to its spot, then every 0.3 s a wave of five gold shots; after the third it hides and goes.
        RunSeconds(0.55f);
        // 0.55 s is past the 0.5 s arc, so the super sits exactly on its end point and has fired
        // nothing yet.
        Assert.True(big.endPoint == big.transform.position);
        Assert.DoesNotContain(big.myBullets, b => b.activeSelf);
        RunSeconds(0.3f);
        // One wave of five is out 0.3 s later, matching nextShot.
        Assert.Equal(5, big.myBullets.Count(b => b.activeSelf));
        Assert.Equal(0.55f, big.maxSize);
        ParabolicBulletSt8 first = big.myBullets[0].GetComponent<ParabolicBulletSt8>();
        // After its 0.2 s arc the first gold shot is flying to its final target. By 0.65 s in it
        // has gone inactive and is back at its start.
        RunSeconds(0.25f);
        Assert.True(first.moveGoldSingle);
        RunSeconds(0.4f);
        Assert.False(first.gameObject.activeSelf);
        Assert.Equal(first.startPoint, first.transform.position);
        // Indices 9 and 14 are the last shots of waves two and three.
        Assert.True(big.myBullets[14].activeSelf && big.myBullets[9].activeSelf);
        Assert.False(big.sphereChild.activeSelf);
        Assert.Equal(3, big.currentShot);
        // After the third wave the super hides its sphere. It then deactivates, and everything is
        // reset: start position, shot count 0 and size 0.7.
        Assert.True(RunUntil(() => !big.gameObject.activeSelf, 1.1f));
        Assert.True(big.sphereChild.activeSelf);
        Assert.Equal(big.startPoint, big.transform.position);
        Assert.Equal(0, big.currentShot);
        Assert.Equal(0.7f, big.maxSize);

        // The single white shot followed its path and went.
        Assert.False(white.gameObject.activeSelf);
        // The white shot ends on the last target of its list and resets its index to 0.
        Assert.True(new Vector3(-3, -1, 0) == white.transform.position);
        Assert.Equal(0, white.currentTargetList);

        // Sent out again carrying a third character, the shot lands when the character does.
        white.useThirdCharacter = true;
        white.thirdCharacter = Obj("Carried");
        white.gameObject.SetActive(true);
        // With a character to carry, the shot's end point follows the character. 0.25 s in, it is
        // moving on as a single white shot and its go flag is off.
        RunSeconds(0.25f);
        Assert.True(white.endPoint == white.thirdCharacter.transform.position);
        Assert.True(white.moveWhiteSingle && !white.go);
        Assert.Empty(Errors);
    }

    /// <summary>
    /// Runs stage 5's hearts room. Both hearts are shielded until the loop starts, the five canons
    /// fire by the timeline, the first heart is capped at 30, and both hearts must die before the
    /// wall burns, dissolves and the way on opens.
    /// </summary>
    [Fact]
    public void HeartsRoomDropsItsShieldsFiresItsCanonsCapsTheFirstHeartAndBreaksTheWallWhenBothHeartsDie()
    {
        HearthManagger room = null;
        DissolveManaggerWall wall = null;
        PlayerGoNextRoom next = null;
        GameObject p1 = null;
        Build(() =>
        {
            Settings(run: false);
            p1 = Obj("Player1");
            p1.tag = "Player";
            PlayerMovement pm = p1.AddComponent<PlayerMovement>();
            pm.anim = p1.AddComponent<Animator>();
            p1.AddComponent<PlayerWeapon>();
            p1.AddComponent<Health>();
            foreach (MonoBehaviour m in p1.GetComponents<MonoBehaviour>())
            {
                m.enabled = false;
            }
            GameObject burst = Obj("FleshBurst", null, false);
            burst.tag = "FleshBurst";
            // The only pooled object, so pooledObjects[0] is the burst left by a ball when the
            // hearts die.
            Pool(burst);
            room = Add<HearthManagger>("Hearts");
            room.heartsHealth = new List<Health>();
            for (int i = 0; i < 2; i++)
            {
                GameObject h = Obj("Heart" + i);
                // Two hearts with 100 health each, shielded. 30 damage before the shields drop
                // leaves 100.
                Health hp = Hp(h, 100, type: "Hearth", shield: true);
                RedMetalControl red = h.AddComponent<RedMetalControl>();
                red.typeOfRobot = "Hearth";
                red.myMaterials = new List<Material>();
                red.MaterialOwnerHearth = Obj("Mesh", h.transform);
                red.MaterialOwnerHearth.AddComponent<SkinnedMeshRenderer>();
                red.HearthRedMaterial = new Material((Shader)null);
                hp.metaldamageScript = red;
                h.AddComponent<DissolveSphere>().manualMaterial = true;
                room.heartsHealth.Add(hp);
            }
            room.SpidersFleshCanons = new List<FleshCanon>();
            // Five canons of eight balls each. Canon i aims its balls at x = i*2-4, giving -4, -2,
            // 0, 2 and 4, at z -8.
            for (int i = 0; i < 5; i++)
            {
                FleshCanon c = Add<FleshCanon>("Canon" + i);
                c.projectiles = new List<GameObject>();
                for (int k = 0; k < 8; k++)
                {
                    FleshBullet ball = Add<FleshBullet>("Ball", c.transform, false);
                    ball.model3d = Obj("Model", ball.transform);
                    ball.gameObject.AddComponent<BoxCollider>();
                    ball.bulletTag = "FleshBurst";
                    ball.goalPos = Point(new Vector3(i * 2 - 4, -1, -8));
                    ball.speed = 1;
                    c.projectiles.Add(ball.gameObject);
                }
                // A canon opens from scale 1 toward 1.5. The test sees canon 2 above 1 right after
                // its first shot.
                c.maxX = c.maxZ = 1.5f;
                c.normalX = c.normalZ = 1;
                c.openXSpeed = c.openZSpeed = 2;
                c.timeClose = 0.2f;
                c.shootFx = Add<ParticleSystem>("Fx", c.transform);
                room.SpidersFleshCanons.Add(c);
            }
            room.demonLord = new List<GameObject>();
            room.snipersEyes = new List<GameObject>();
            // Shields drop 0.5 s after the loop starts, and the test finds them off at 0.6 s.
            room.StartTimer = 0.5f;
            room.shootSound = Sound("Shoot");
            room.hSoundScript = Add<HeartSound>("HeartBeat");
            wall = Add<DissolveManaggerWall>("Wall");
            DissolveSphere d = Add<DissolveSphere>("WallMesh");
            d.manualMaterial = true;
            d.mat = new Material((Shader)null);
            wall.dissolveWallScripts = new List<DissolveSphere> { d };
            wall.hearth = Obj("HeartsSet");
            wall.backWall = Obj("BackWall");
            wall.bottomNests = new List<GameObject> { Obj("Nest") };
            wall.heartVines = new List<GameObject> { Obj("Vine") };
            wall.timerOff = 0.5f;
            wall.fireFx = new List<ParticleSystem> { Add<ParticleSystem>("WallFire") };
            wall.fireSound = Sound("WallFire");
            wall.frontWalls = new List<GameObject> { Obj("FrontWall") };
            room.wallManagger = wall;
            // The next-room script starts disabled. The wall turns it on at the end of its
            // sequence, more than 2.5 s after the dissolve begins.
            next = room.gameObject.AddComponent<PlayerGoNextRoom>();
            next.enabled = false;
            next.p1ContinueC = Add<ContinueCanvas>("Continue1", null, false);
            next.p2ContinueC = Add<ContinueCanvas>("Continue2", null, false);
            wall.nextRoomScript = next;
        });
        Health h0 = room.heartsHealth[0], h1 = room.heartsHealth[1];

        // Shielded until the loop starts; then the canons open and fire their balls by the timeline.
        room.StartEnemiesLoop();
        Assert.True(room.hSoundScript.ready);
        h0.ReceiveDamage("Normal", 30, p1);
        Assert.Equal(100f, h0.CurrentHp);
        RunSeconds(0.6f);
        Assert.False(h0.shieldOn || h1.shieldOn);
        // At 1.65 s canon 2 has fired once, and its first ball is active with no parent. A second
        // later canons 0 and 4 have fired but canon 1 has not.
        RunSeconds(1.05f);
        FleshCanon c2 = room.SpidersFleshCanons[2];
        Assert.True(c2.projectiles[0].activeSelf && c2.projectiles[0].transform.parent == null);
        Assert.Equal(1, c2.currentShoot);
        Assert.True(c2.transform.localScale.x > 1);
        RunSeconds(1f);
        Assert.True(room.SpidersFleshCanons[0].projectiles[0].activeSelf && room.SpidersFleshCanons[4].projectiles[0].activeSelf);
        Assert.False(room.SpidersFleshCanons[1].projectiles[0].activeSelf);

        // After the last volley the first heart is capped at 30; one heart down is not enough.
        h0.ReceiveDamage("Normal", 20, p1);
        Assert.True(RunUntil(() => h0.CurrentHp == 30, 20f));
        Assert.Equal(100f, h1.CurrentHp);
        // 30 more takes the first heart to 0, yet no wall fire starts, because one heart is not
        // enough.
        h0.ReceiveDamage("Normal", 30, p1);
        RunSeconds(1.1f);
        Assert.Equal(0, wall.fireFx.Count(f => f.isPlaying));

        // Both down: the wall burns and dissolves, live balls burst, then the way to the next room opens.
        List<GameObject> live = room.SpidersFleshCanons.SelectMany(c => c.projectiles).Where(b => b.activeSelf).ToList();
        Assert.NotEmpty(live);
        // 100 kills the second heart. destroyedHearts reaches 2, the wall fire plays, the live
        // balls burst and the pooled burst is active.
        h1.ReceiveDamage("Normal", 100, p1);
        RunSeconds(1.1f);
        Assert.Equal(2, room.destroyedHearts);
        Assert.True(wall.fireFx[0].isPlaying);
        Assert.All(live, b => Assert.False(b.GetComponent<FleshBullet>().model3d.activeSelf));
        Assert.True(ObjectPooler.SharedInstance.pooledObjects[0].activeSelf);
        RunSeconds(1.1f);
        // After another 1.1 s the wall dissolves and the hearts set, the back wall and the vines
        // are off. The front wall stays, and the way on is not open yet.
        Assert.True(wall.dissolveWallScripts[0].Dissolving);
        Assert.False(wall.hearth.activeSelf || wall.backWall.activeSelf || wall.heartVines[0].activeSelf);
        Assert.True(wall.frontWalls[0].activeSelf);
        Assert.False(next.enabled);
        RunSeconds(2.5f);
        Assert.True(next.enabled);
        Assert.False(wall.fireSound.isPlaying);
        Assert.Empty(Errors);
    }
}
