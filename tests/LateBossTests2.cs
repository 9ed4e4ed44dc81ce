// Tests of the later bosses, second part: stage 4's mutant bosses, stage 5's hearts, turtle and big head, stage 7's train, stage 8's attack routine.
using System.Collections.Generic;
using System.Linq;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static SceneKit;

public class LateBossTests2 : EngineTest
{
    static SettingsGamemanagger Settings()
    {
        SettingsGamemanagger s = Add<SettingsGamemanagger>("SettingsGamemanagger");
        s.enabled = false;
        s.lenguage = "english";
        return s;
    }

    // A player as far as the bosses look at one: tag, collider, the components they switch; shielded so hits cost nothing.
    static GameObject PlayerRig(int id, Vector3 pos)
    {
        GameObject p = Obj("Player" + (id + 1));
        p.tag = "Player";
        p.transform.position = pos;
        p.AddComponent<BoxCollider>();
        p.AddComponent<PlayerMovement>().playerId = id;
        p.AddComponent<PlayerWeapon>();
        p.AddComponent<PlayerData>().playerId = id;
        p.AddComponent<Health>().shieldOn = true;
        p.AddComponent<PlayerFixedZ>();
        foreach (MonoBehaviour m in p.GetComponents<MonoBehaviour>())
        {
            m.enabled = false;
        }
        return p;
    }

    static Health Hp(GameObject g, string type, float hp, bool shield = false)
    {
        Health h = g.AddComponent<Health>();
        h.typeOfCharacter = type;
        h.CurrentHp = hp;
        h.shieldOn = shield;
        h.searchMaterialObjects = new List<MeshRenderer>();
        h.searchMaterialSkinnedObjects = new List<SkinnedMeshRenderer>();
        return h;
    }

    static Transform Point(Vector3 p, string name = "Point")
    {
        Transform t = Obj(name).transform;
        t.position = p;
        return t;
    }

    static List<Transform> Points(params Vector3[] ps)
    {
        return ps.Select(p => Point(p)).ToList();
    }

    static List<AudioClip> Clips(int n)
    {
        return Enumerable.Range(0, n).Select(i => AudioClip.Create("Clip" + i, 44100, 1, 44100, false)).ToList();
    }

    static List<GameObject> Objs(string name, int n, bool active = false)
    {
        return Enumerable.Range(0, n).Select(i => Obj(name + i, null, active)).ToList();
    }

    static ObjectPooler Pool(params GameObject[] prefabs)
    {
        ObjectPooler pool = Add<ObjectPooler>("Pool");
        pool.pooledObjects = new List<GameObject>();
        pool.itemsToPool = prefabs.Select(p => new ObjectPoolItem { objectToPool = p, amountToPool = 1, contenedor = pool.transform }).ToList();
        return pool;
    }

    // ---------------------------------------------------------------- stage 4

    // One of the two mutant bosses, with what its attack script, mover and health relay use.
    static GameObject Mutant(bool red, MutantBossesHpControl control, Camera cam, CrazyDoctorWatch doctor, SetGameTime time)
    {
        GameObject g = Obj(red ? "RedMutant" : "BlueMutant", null, false);
        g.transform.position = new Vector3(red ? -6 : 6, 0, 12);
        dynamic a = red ? g.AddComponent<RedMutantAttacks>() : (object)g.AddComponent<BlueMutantAttacks>();
        Health hp = Hp(g, "MutantBoss", 1, true);
        hp.isBossSt4 = true;
        hp.bossesMixHp = control;
        RedMutantMove move = g.AddComponent<RedMutantMove>();
        move.isRedBoss = red;
        move.hpScript = hp;
        move.anim = g.AddComponent<Animator>();
        move.model3d = Obj("Model", g.transform);
        move.childRotRight = Quaternion.Euler(0, 90, 0);
        move.childRotLeft = Quaternion.Euler(0, -90, 0);
        move.childRotCenter = Quaternion.Euler(0, 180, 0);
        move.rotchildSpeed = 5;
        move.OnIntro = true;
        move.introSpeed = 6;
        move.introPos = Point(new Vector3(red ? -4 : 4, 0, 4));
        move.distanceRotIntro = 2;
        MutantRedAssistant events = move.model3d.AddComponent<MutantRedAssistant>();
        events.isBlue = !red;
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
        s.specialClips = Clips(5);
        s.BombsClips = Clips(3);
        s.PathClips = Clips(2);
        s.BulletsClips = Clips(2);
        s.specialSound = Sound("Special", g.transform);
        s.specialSound2 = Sound("Special2", g.transform);
        s.bombsSound = Sound("Bombs", g.transform);
        s.bombsSound2 = Sound("Bombs2", g.transform);
        s.PathSound = Sound("Path", g.transform);
        s.PathSound2 = Sound("Path2", g.transform);
        s.bulletSound = Sound("Bullet", g.transform);
        s.bulletSound2 = Sound("Bullet2", g.transform);
        a.soundScript = s;
        a.mainCamera = cam;
        a.matConteiner = move.model3d.AddComponent<SkinnedMeshRenderer>();
        a.normalMaterial = new Material((Shader)null);
        a.BrightMaterial = new Material((Shader)null);
        a.timeStopSpecial = 10f;
        a.atomicFx = Add<ParticleSystem>("Atomic", g.transform);
        a.lightAtomic = Obj("LightAtomic", g.transform, false);
        a.sphereFire = Obj("SphereFire", g.transform, false);
        a.waypointsPos = Points(new Vector3(0, 0, 4), new Vector3(0, 3, 0), g.transform.position);
        a.speedWaypoint = 3f;
        a.fireStartFx = Add<ParticleSystem>("FireStart", g.transform);
        a.bombsStartPos = Point(new Vector3(0, 5, 4));
        a.AllBombs = new List<GameObject>();
        for (int i = 0; i < 4; i++)
        {
            GameObject b = Obj("Bomb" + i, null, false);
            b.AddComponent<MeshRenderer>();
            ParabolicMovement arc = b.AddComponent<ParabolicMovement>();
            arc.startPoint = a.bombsStartPos;
            arc.endPoint = Point(new Vector3(i * 2 - 3, 0, 3));
            arc.maxHeight = 2;
            arc.duration = 0.5f;
            BombBoom boom = b.AddComponent<BombBoom>();
            boom.fx = Add<ParticleSystem>("BoomFx", b.transform);
            boom.hitbox = Obj("Hitbox", b.transform, false);
            boom.startHitboxTime = 0.2f;
            boom.offTimeHitbox = 0.3f;
            a.AllBombs.Add(b);
        }
        a.thisAttackBombs = new List<GameObject>();
        a.handFx = Add<ParticleSystem>("HandFx", g.transform);
        a.timeNextBomb = 0.5f;
        a.clockText = Add<TextMeshProUGUI>("Clock", g.transform);
        a.waypointsBullets = Points(new Vector3(0, 0, 8), new Vector3(0, 2, 8), new Vector3(0, 4, 8), g.transform.position);
        a.speedWaypointBullets = 4f;
        a.moveScript = move;
        a.plattform = Obj("Platform", g.transform, false);
        foreach (string w in new[] { "wave1Bullets", "wave2Bullets", "wave3Bullets", "wave4Bullets" })
        {
            List<GameObject> bullets = new List<GameObject>();
            for (int i = 0; i < 2; i++)
            {
                MutantBossesProjectile p = Add<MutantBossesProjectile>(w + i, null, false);
                p.startPos = new Vector3(i, 6, 0);
                p.transform.position = p.startPos;
                p.moveDown = true;
                p.speedY = 2;
                p.impactTag = "BossImpact";
                p.Damage = 10;
                p.typeOfDamage = "Normal";
                p.isCrazyDoctorMutant = true;
                p.doctorScript = doctor;
                bullets.Add(p.gameObject);
            }
            ((object)a).GetType().GetField(w).SetValue((object)a, bullets);
        }
        a.clockImg = Group("ClockImg", 0f);
        a.highScript = g.AddComponent<HighlightPlus.HighlightEffect>();
        a.clockSpeed = 2f;
        CanvasExtension ext = Add<CanvasExtension>("ClockCanvas");
        ext.canvasToSize = Obj("ClockCanvasImg", ext.transform);
        ext.isBlue = !red;
        a.imgExtension = ext;
        return g;
    }

    [Fact]
    public void MutantBossesComeAfterTheFifthWaveRunTheirTimelineShareOneBarAndTheirDeathRollsTheEnding()
    {
        MutantsManagger m = null;
        MutantBossesCoreo coreo = null;
        MutantBossesHpControl control = null;
        EndingManagger end = null;
        CrazyDoctorWatch doctor = null;
        GameObject p1 = null, p2 = null, red = null, blue = null, cam = null;
        List<List<GameObject>> waves = new List<List<GameObject>>();
        EngineHost.Build(() =>
        {
            Settings();
            p1 = PlayerRig(0, new Vector3(-2, 0, 0));
            p2 = PlayerRig(1, new Vector3(2, 0, 0));
            p1.GetComponent<PlayerData>().slotAweaponNumber = 2;
            p2.GetComponent<PlayerData>().slotAweaponNumber = 1;
            cam = Obj("Main Camera");
            Camera camera = cam.AddComponent<Camera>();
            camera.fieldOfView = 25;
            GameObject impact = Obj("Impact", null, false);
            impact.tag = "BossImpact";
            Pool(impact);
            SetGameTime time = Add<SetGameTime>("GameTime");
            time.NormalModeSpeed = 1;
            time.turboModeSpeed = 1.2f;

            doctor = Add<CrazyDoctorWatch>("Doctor");
            doctor.anim = doctor.gameObject.AddComponent<Animator>();
            doctor.laughSound = Sound("Laugh");
            doctor.angrySound = Sound("Angry");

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
            m.LeftDoor.transform.position = m.doorLeftUpPos.position;
            m.rightDoor.transform.position = m.doorRightUpPos.position;
            m.doorClips = Clips(2);
            m.doorSound = Sound("Door");
            foreach (int n in new[] { 2, 2, 3, 2, 3 })
            {
                waves.Add(Objs("Mutant", n));
            }
            m.wave1 = waves[0];
            m.wave2 = waves[1];
            m.wave3 = waves[2];
            m.wave4 = waves[3];
            m.wave5 = waves[4];
            m.wave7 = new List<GameObject>();
            m.doctorText = Add<TextMeshProUGUI>("DoctorText");
            m.doctorTextObj = Obj("DoctorBubble", null, false);
            m.doctorLaughSound = Sound("DoctorLaugh");
            m.doctorAnim = doctor.anim;
            m.StageSong = Sound("StageSong");
            m.BossSong = Sound("BossSong");
            m.songFadeSpeed = 1;
            m.volDownSpeed = 1;
            m.mainCamera = camera;
            m.camFovSpeed = 20;
            Slider slider = Add<Slider>("BossBar", null, false);
            m.sliderObj = slider.gameObject;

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
            end.fakePlayers = Objs("FakePlayer", 2);
            end.p1wpns = Objs("P1Wpn", 3);
            end.p2wpns = Objs("P2Wpn", 3);
            end.doctorAnim = doctor.anim;
            end.canvasClock = Obj("CanvasClock");
            end.objectsOff = new List<GameObject> { Obj("Lift") };
            end.lockContinues = Obj("LockContinues", null, false);

            GameObject fight = Obj("BossFight", null, false);
            control = fight.AddComponent<MutantBossesHpControl>();
            coreo = fight.AddComponent<MutantBossesCoreo>();
            control.increaseHpSpeed = 600;
            control.currentHp = 200;
            control.bossSlider = slider;
            control.coreoScript = coreo;
            control.endManagger = ending;
            coreo.timeIntro = 4;
            coreo.damageTime = 6;
            coreo.control = control;
            red = Mutant(true, control, camera, doctor, time);
            blue = Mutant(false, control, camera, doctor, time);
            coreo.redScript = red.GetComponent<RedMutantAttacks>();
            coreo.blueScript = blue.GetComponent<BlueMutantAttacks>();
            end.boss1Anim = red.GetComponent<Animator>();
            end.boss2Anim = blue.GetComponent<Animator>();
            end.mutantBosses = new List<GameObject> { blue, red };
            m.wave6 = new List<GameObject> { red, blue, fight };
        });
        SettingsGamemanagger.Instance.arcadeMode = true;
        RedMutantAttacks ra = red.GetComponent<RedMutantAttacks>();
        BlueMutantAttacks ba = blue.GetComponent<BlueMutantAttacks>();

        // Five door waves; a wave with one mutant left standing holds the next one back.
        Assert.True(EngineHost.RunUntil(() => waves[0][0].activeSelf, 2f));
        waves[0][0].SetActive(false);
        EngineHost.RunSeconds(8f);
        Assert.False(waves[1][0].activeSelf);
        waves[0][1].SetActive(false);
        for (int w = 1; w < 5; w++)
        {
            Assert.True(EngineHost.RunUntil(() => waves[w][0].activeSelf, 8f));
            waves[w].ForEach(e => e.SetActive(false));
        }

        // Intro: the stage song fades, the doctor speaks and laughs, the doors bring both bosses and the bar.
        EngineHost.RunSeconds(11f);
        Assert.Equal("Enough! Now I will show you my best creations!", m.doctorText.text);
        Assert.True(m.doctorTextObj.activeSelf && doctor.anim.GetBool("laugh"));
        Assert.Equal(0f, m.StageSong.volume);
        Assert.True(EngineHost.RunUntil(() => red.activeSelf, 7f));
        Assert.True(blue.activeSelf && m.sliderObj.activeSelf);
        Assert.False(m.doctorTextObj.activeSelf);
        Assert.Equal(32f, cam.GetComponent<Camera>().fieldOfView);
        EngineHost.RunSeconds(2f);
        Assert.Equal(300f, control.bossSlider.maxValue);
        Assert.Equal(300f, control.bossSlider.value);
        Assert.True(red.GetComponent<RedMutantMove>().model3d.transform.rotation == Quaternion.Euler(0, -90, 0));
        Assert.True(blue.GetComponent<RedMutantMove>().model3d.transform.rotation == Quaternion.Euler(0, 90, 0));
        Assert.Equal(new Vector3(-4, 0, 4), red.transform.position);
        EngineHost.RunSeconds(1.5f);
        Assert.True(m.BossSong.isPlaying);

        // Shielded at first: the bar only fills. Attack 1: red's fire path, blue's bombs.
        Health redHp = red.GetComponent<Health>();
        redHp.ReceiveDamage("Normal", 50, p1);
        Assert.Equal(300f, control.currentHp);
        EngineHost.RunSeconds(1.5f);
        Assert.True(ra.anim.GetBool("bisonPos") && ba.anim.GetBool("shootBomb"));
        EngineHost.RunSeconds(2f);
        Assert.True(ra.sphereFire.activeSelf && ra.moveOnWaypoints);
        redHp.ReceiveDamage("Normal", 50, p1);
        blue.GetComponent<Health>().ReceiveDamage("Normal", 30, p2);
        EngineHost.Step();
        Assert.Equal(220f, control.bossSlider.value);

        // Two of the four bombs are left out; after the 3-2-1 clock only the dropped ones burst.
        Assert.True(EngineHost.RunUntil(() => ba.clockText.text == "3", 2f));
        List<GameObject> dropped = ba.thisAttackBombs.ToList();
        Assert.Equal(2, dropped.Count);
        Assert.Equal(dropped, ba.AllBombs.Where(b => b.activeSelf));
        EngineHost.RunSeconds(3.1f);
        Assert.Equal("", ba.clockText.text);
        Assert.All(dropped, b => Assert.False(b.GetComponent<MeshRenderer>().enabled));
        EngineHost.RunSeconds(0.3f);
        Assert.True(dropped[1].GetComponent<BombBoom>().hitbox.activeSelf);
        EngineHost.RunSeconds(3.5f);
        Assert.All(dropped, b => Assert.False(b.activeSelf));
        EngineHost.RunSeconds(1f);
        Assert.Equal(new Vector3(-6, 0, 12), red.transform.position);
        Assert.False(ra.sphereFire.activeSelf || ra.moveOnWaypoints);

        // Attack 2: red's bullet path (its animation fires the waves; a hit makes the doctor laugh), blue slows time.
        Assert.True(EngineHost.RunUntil(() => ra.anim.GetBool("introFireBalls"), 10f));
        red.GetComponent<RedMutantMove>().model3d.SendMessage("ShootAwave");
        blue.GetComponent<RedMutantMove>().model3d.SendMessage("ShootAwave");
        Assert.True(ra.wave1Bullets.All(b => b.activeSelf) && ba.wave2Bullets.All(b => b.activeSelf));
        ra.wave1Bullets[0].SendMessage("OnTriggerEnter", p1.GetComponent<Collider>());
        Assert.False(ra.wave1Bullets[0].activeSelf);
        Assert.Equal(new Vector3(0, 6, 0), ra.wave1Bullets[0].transform.position);
        Assert.True(doctor.isLaugh && ObjectPooler.SharedInstance.pooledObjects[0].activeSelf);
        Assert.True(EngineHost.RunUntil(() => Time.timeScale <= 0.5f, 8f));
        Assert.True(ba.lightAtomic.activeSelf && ba.highScript.highlighted);
        Assert.True(EngineHost.RunUntil(() => Time.timeScale >= 1f, 25f));
        EngineHost.RunSeconds(0.5f);
        Assert.False(ba.anim.GetBool("special") || ba.lightAtomic.activeSelf);

        // Attack 4: red's special turns the view upside down for 15 seconds, then back.
        Assert.True(EngineHost.RunUntil(() => cam.transform.rotation == Quaternion.Euler(2.13f, 0, 180), 50f));
        Assert.Equal(new Vector3(0, 0, 28), ra.respawnPositions.transform.localPosition);
        EngineHost.RunSeconds(14.5f);
        Assert.Equal(new Vector3(0, 0, 28), ra.respawnPositions.transform.localPosition);
        Assert.True(EngineHost.RunUntil(() => cam.transform.rotation == Quaternion.Euler(2.13f, 0, 0), 5f));
        Assert.Equal(Vector3.zero, ra.respawnPositions.transform.localPosition);
        Assert.Empty(EngineHost.Errors);

        // Death on the shared bar: the timeline stops, every bomb and bullet goes, the screen blacks out.
        ba.wave2Bullets[1].SetActive(true);
        redHp.ReceiveDamage("Normal", 230, p2);
        EngineHost.Step(2);
        Assert.True(control.dead);
        Assert.False(m.sliderObj.activeSelf || coreo.enabled);
        Assert.True(end.gameObject.activeSelf && end.lockContinues.activeSelf);
        Assert.False(ba.wave2Bullets[1].activeSelf || end.objectsOff[0].activeSelf);
        Assert.True(ra.isDead && ba.isDead);
        Assert.True(EngineHost.RunUntil(() => !red.activeSelf, 1f));
        Assert.False(blue.activeSelf || p1.activeSelf || p2.activeSelf || end.canvasClock.activeSelf);
        Assert.True(p1.GetComponent<Health>().shieldOn);

        // The scene: fake players with the weapons the players held, the blue boss falls, the doctor, then stage clear.
        EngineHost.RunSeconds(1.6f);
        Assert.True(end.fakePlayers.All(f => f.activeSelf));
        Assert.Equal(new[] { false, false, true }, end.p1wpns.Select(w => w.activeSelf));
        Assert.Equal(new[] { false, true, false }, end.p2wpns.Select(w => w.activeSelf));
        Assert.True(m.musicOff || m.BossSong.volume <= 0);
        EngineHost.RunSeconds(2.2f);
        Assert.True(end.boss2Anim.GetBool("dead"));
        Assert.False(end.stageClearCanvas.activeSelf);
        Assert.True(EngineHost.RunUntil(() => end.stageClearCanvas.activeSelf, 13f));
        Assert.True(doctor.anim.GetBool("hands"));
        Assert.Equal(end.cam2Pos.position, cam.transform.position);
        Assert.Equal(0f, end.blackImg.alpha);
        Assert.Empty(EngineHost.Errors);
    }
}
