// Enemies beyond EnemyTests.cs: bazooka and grenade soldiers, spiders, roaches, wall mouths,
// cocoons, turrets, droids, sniper eyes and watchers.
using System.Collections.Generic;
using StandIn;
using UnityEngine;
using Xunit;
using static SceneRig;

/// <summary>
/// Runs a bazooka soldier, a static bazooka soldier and a grenadier against two players in one
/// test. The engine is stepped, and animation events are sent by hand, so each weapon can be
/// followed from aiming to damage.
/// </summary>
public class HeavySoldierTests : EnemyRig
{
    // A player the bazooka can aim at (it reads PlayerMovement's chest point).
    static Health Aimed(string name, float x, int id)
    {
        // PlayerMovement is disabled so its per-frame logic never moves this player. The component
        // is then only the holder of chestPos, which the bazooka copies into chestTarget when it
        // aims.
        Health h = Player(name, x, id);
        PlayerMovement pm = h.gameObject.AddComponent<PlayerMovement>();
        pm.enabled = false;
        pm.chestPos = At("Chest", x, 1.6f, h.transform);
        return h;
    }

    /// <summary>
    /// Builds a soldier with the bazooka launcher and both high and low grenade spawn points, so
    /// the bazooka, static and grenade soldiers below all come from one helper. The type string is
    /// passed through to SoldierBody unchanged.
    /// </summary>
    SoldierMovement Trooper(string name, string type, float x)
    {
        SoldierMovement m = SoldierBody(name, type, x);
        m.BulletSpawnerBazooka = At("Launcher", x, 1.5f, m.transform);
        m.grenadeSpawner = At("HighHand", x, 2, m.transform);
        m.grenadeSpawnerLow = At("LowHand", x, 1, m.transform);
        m.distanceAimRotate = 1;
        // The animation-event receivers go on characterModel, not on the soldier root. The test
        // later sends ShootToPlayerBazooka, StopAttack, GrenadeThrow and GrenadeEscape to
        // characterModel, and Unity's SendMessage only reaches components on the object it is
        // called on.
        m.characterModel.AddComponent<SoldierRifleShoot>().moveScript = m;
        SoldierCelebrationReset events = m.characterModel.AddComponent<SoldierCelebrationReset>();
        events.moveScript = m;
        events.soundScript = m.GetComponent<SoldierSounds>();
        return m;
    }

    [Fact]
    public void BazookaAndGrenadeSoldiersAimThrowEscapeAndDie()
    {
        // These locals are declared outside the Build lambda and assigned inside it, which
        // captures them, so the test body can use the built objects after Build returns.
        Health p1 = null, p2 = null;
        SoldierMovement bazooka = null, turret = null, grenadier = null;
        EngineHost.Build(() =>
        {
            GameObject rocket = JetShot("Rocket");
            // This 200 is what takes p1 to 4800 below. The grenade's 50 takes p2 to 4950, so both
            // players built by the same helper start at 5000.
            rocket.GetComponent<BulletJetMovement>().hitboxScript.Damage = 200;
            GameObject shell = Prefab("StaticRocket", trigger: true);
            shell.AddComponent<BaseMgBullet>().speed = 5;
            GameObject grenade = Prefab("Grenade", trigger: true);
            EnemyGrenadeTest g = grenade.AddComponent<EnemyGrenadeTest>();
            g.rb = grenade.AddComponent<Rigidbody>();
            g.bombModel = SceneKit.Obj("Bomb", grenade.transform);
            g.rotationSpeed = 5;
            g.explotionTag = "Blast";
            g.typeOfDamage = "SmallExplotion";
            g.damage = 50;
            // A 2 s fuse: the 2.1 s run later lets the second, unhit grenade go off on its own.
            g.timeToExplode = 2;
            // Each tuple pairs a prefab with a count. The grenade gets 1, and the test later
            // checks that the second throw still finds a single pooled grenade, the same object
            // reused.
            World((rocket, 1), (shell, 1), (grenade, 1), (Prefab("Blast", trigger: true), 2));
            // The difficulty is set before any soldier is built. The attack band asserted for the
            // bazooka (5 to 5.6 from its target) belongs to this setting.
            Settings.gameDifficulty = 1;
            p1 = Aimed("P1", 0, 0);
            p2 = Aimed("P2", 1, 1);
            bazooka = Trooper("Bazooka", "Bazooka", 12);
            bazooka.bazookaBulletTag = "Rocket";
            turret = Trooper("StaticBazooka", "BazookaStatic", 16);
            turret.bazookaBulletTag = "StaticRocket";
            // At x = 16 the turret is 16 from p1 and 15 from p2, both inside a range of 20, so it
            // can fire without moving. Its short 0.5 s aimTime is replaced by 4 after the first
            // shot.
            turret.maxRangeAttack = 20;
            turret.aimTime = 0.5f;
            // The grenadier starts at -12, left of both players, and escapeLeft sends it further
            // left. It is later asserted past x = -13 by the time it deactivates.
            grenadier = Trooper("Grenadier", "Grenade", -12);
            grenadier.grenadeBulletTag = "Grenade";
            grenadier.sorteoLowHigh = true;
            grenadier.escapeLeft = true;
        });

        // The static bazooka fires on its first aim, then every 4 s.
        EngineHost.Step();
        // The one-second limit covers the 0.5 s aimTime. Afterwards aimTime reads 4 and x is still
        // 16, showing the static soldier never walked.
        Assert.True(EngineHost.RunUntil(() => Pooled("StaticRocket")[0].activeSelf, 1f));
        Assert.Same(turret.gameObject, Pooled("StaticRocket")[0].GetComponent<BaseMgBullet>().hitboxOwner);
        Assert.True(turret.aimTime == 4 && turret.transform.position.x == 16);

        // The bazooka walks into its band (5-5.5 on hard), aims at a chest and fires a pooled rocket.
        Assert.True(EngineHost.RunUntil(() => bazooka.onAttack, 4f));
        // The bazooka starts at 12 and walks left. It must stop 5 to 5.6 units right of its
        // target's x before attacking.
        Assert.InRange(bazooka.transform.position.x - bazooka.target.position.x, 5f, 5.6f);
        Assert.Same(bazooka.target.GetComponent<PlayerMovement>().chestPos, bazooka.chestTarget);
        Assert.True(EngineHost.RunUntil(() => bazooka.anim.GetTriggerState("ShootBazooka"), 3f));
        // Once the ShootBazooka trigger is set, the test fires the animation event itself. This
        // activates the first pooled rocket, owned by the bazooka and flagged as a bazooka bullet.
        bazooka.characterModel.SendMessage("ShootToPlayerBazooka");
        GameObject r = Pooled("Rocket")[0];
        BulletJetMovement rocketMove = r.GetComponent<BulletJetMovement>();
        Assert.True(r.activeSelf && rocketMove.bazookaBullet && rocketMove.hitboxOwner == bazooka.gameObject);
        float rx = r.transform.position.x;
        EngineHost.Step(10);
        // After ten steps the rocket's x has dropped, so it travels left from the soldier toward
        // the players.
        Assert.True(r.transform.position.x < rx);
        // The hit goes through the rocket's childHitbox, not its root. The rocket then deactivates
        // and clears bazookaBullet.
        rocketMove.childHitbox.SendMessage("OnTriggerEnter", p1.GetComponent<Collider>());
        Assert.Equal(4800, p1.CurrentHp);
        Assert.False(r.activeSelf || rocketMove.bazookaBullet);
        // StopAttack ends the attack and sets the soldier walking again.
        bazooka.characterModel.SendMessage("StopAttack");
        Assert.True(!bazooka.onAttack && bazooka.walk);

        // The grenadier throws twice (one hit, one on its timer, same pooled grenade), then runs off.
        Assert.True(EngineHost.RunUntil(() => grenadier.onAttack, 4f));
        // The grenadier must be on screen with its attack bool set before the throw event is sent.
        Assert.True(grenadier.OnScreen && grenadier.anim.GetBool("attack"));
        grenadier.characterModel.SendMessage("GrenadeThrow");
        EnemyGrenadeTest nade = Pooled("Grenade")[0].GetComponent<EnemyGrenadeTest>();
        Assert.True(nade.gameObject.activeSelf && nade.damageOwner == grenadier.gameObject);
        // Positive x velocity is a throw to the right, from -12 toward the players. The vertical
        // speed equals the grenade's own Yvalue.
        Assert.True(nade.rb.velocity.x > 0 && nade.rb.velocity.y == nade.Yvalue);
        nade.SendMessage("OnTriggerEnter", p2.GetComponent<Collider>());
        // A direct hit deals the grenade's 50 damage (5000 to 4950), deactivates it and turns on
        // the pooled Blast object.
        Assert.True(p2.CurrentHp == 4950 && !nade.gameObject.activeSelf && Pooled("Blast")[0].activeSelf);
        grenadier.characterModel.SendMessage("GrenadeEscape");
        // After one throw GrenadeEscape leaves escape false. Only after the second throw does it
        // set escape and end the attack, so the soldier throws twice before fleeing.
        Assert.False(grenadier.escape);
        grenadier.characterModel.SendMessage("GrenadeThrow");
        Assert.True(Pooled("Grenade").Count == 1 && nade.gameObject.activeSelf);
        // 2.1 s passes the 2 s timeToExplode. The grenade goes out without touching p2, whose
        // health stays at 4950.
        EngineHost.RunSeconds(2.1f);
        Assert.True(!nade.gameObject.activeSelf && p2.CurrentHp == 4950);
        grenadier.characterModel.SendMessage("GrenadeEscape");
        Assert.True(grenadier.escape && !grenadier.onAttack);
        Assert.True(EngineHost.RunUntil(() => !grenadier.gameObject.activeSelf, 5f));
        Assert.True(grenadier.transform.position.x < -13);

        // Killed, it scores for its killer; a late animation event fires nothing.
        Hit(Shot(p1, "Fire", 5), bazooka);
        Assert.True(bazooka.isDead && Settings.player1Points == 100);
        // An animation event arriving after death must not launch anything: the pooled rocket
        // stays inactive.
        bazooka.characterModel.SendMessage("ShootToPlayerBazooka");
        Assert.False(r.activeSelf);
        Assert.Empty(EngineHost.Errors);
    }
}

/// <summary>
/// Covers spiders that walk on the floor or upside down on a ceiling, and a wave of spiders that
/// counts its kills. The wave ends by showing a counter and turning on a follow-up object.
/// </summary>
public class BugTests : EnemyRig
{
    /// <summary>
    /// onFloor decides whether the spider starts on the ground or on a ceiling. Both ray origins
    /// are the spider's own transform, and the ground mask holds only the Ground layer.
    /// </summary>
    AracnidMovement Spider(string name, float x, float y, bool onFloor, bool active = true)
    {
        AlienDeath d = Alien(name, "Aracnid", x, y, 10, active);
        AracnidMovement s = d.aracnidScript = d.gameObject.AddComponent<AracnidMovement>();
        s.anim = d.anim;
        s.model = SceneKit.Obj("Model", d.transform);
        s.bc = d.GetComponent<BoxCollider>();
        s.attackBc = SceneKit.Add<BoxCollider>("Bite", d.transform);
        s.runSpeed = 2;
        s.fallSpeed = 4;
        s.rotSpeed = 2;
        s.RaycastOriginHead = s.RaycastOrigLegs = d.transform;
        s.RayLength = 0.3f;
        s.roffLength = 0.6f;
        // Ground is a layer index, so shifting 1 by it gives a mask with that single layer's bit
        // set.
        s.GroundLayer = 1 << Ground;
        s.onFloor = onFloor;
        return s;
    }

    [Fact]
    public void SpidersWalkTheCeilingDropDieAsTheyFallAndAWaveCountsItsKills()
    {
        Health p1 = null, p2 = null;
        AracnidMovement ceiling = null, ground = null;
        AracnidWaves wave = null;
        EngineHost.Build(() =>
        {
            World();
            // A wide roof at y = 6, on the Ground layer and tagged Floor, gives the ceiling spider
            // (at y = 5, onFloor false) a surface to walk under.
            GameObject roof = SceneKit.Obj("Ceiling");
            roof.tag = "Floor";
            roof.layer = Ground;
            roof.AddComponent<BoxCollider>().size = new Vector3(400, 1, 40);
            roof.transform.position = new Vector3(0, 6, 0);
            p1 = Player("P1", 0, 0);
            p2 = Player("P2", 1, 1);
            ceiling = Spider("CeilingSpider", 10, 5, false);
            ceiling.chanceDropMargin = 0;
            ground = Spider("GroundSpider", -4, 0.1f, true);
            ground.runSpeed = 8;
            wave = SceneKit.Add<AracnidWaves>("Wave", null, false);
            wave.aracnid = new List<GameObject>();
            wave.aracnidTimes = new List<float>();
            // Eighteen inactive spiders are parented under the wave, each with a 0.05 s entry.
            // countingAracnids and waveScript route each one's death back to the wave's counter.
            for (int i = 0; i < 18; i++)
            {
                AracnidMovement s = Spider("Wave" + i, 20, 0.1f, true, false);
                s.runSpeed = 8;
                s.transform.SetParent(wave.transform, true);
                AlienDeath d = s.GetComponent<AlienDeath>();
                d.countingAracnids = true;
                d.waveScript = wave;
                wave.aracnid.Add(s.gameObject);
                wave.aracnidTimes.Add(0.05f);
            }
            // Three more times make 21 entries for 18 spiders. The waits asserted at the end
            // (0.25, 0.3, 0.25) each sit just past 0.2, 0.3 and 0.2.
            wave.aracnidTimes.AddRange(new[] { 0.2f, 0.3f, 0.2f });
            wave.counterText = SceneKit.Add<TMPro.TextMeshProUGUI>("Counter");
            wave.aracnidCounterObj = SceneKit.Obj("CounterPanel", null, false);
            wave.trainBoss = SceneKit.Obj("TrainBoss", null, false);
            wave.lifeItem = SceneKit.Obj("Life", null, false);
        });
        // A separate copy is kept, so the later checks cover all 18 spiders whatever the wave does
        // with its own list.
        List<GameObject> spawned = new List<GameObject>(wave.aracnid);

        // The ceiling spider walks upside down and drops after its time on camera.
        EngineHost.Step();
        // After one step the ceiling spider is flagged as on the roof and due to drop. Its
        // collider centre sits 0.75 below the body, and it moves left (negative speed) from x =
        // 10, while the ground spider at -4 moves right.
        Assert.True(ceiling.drop && ceiling.roof);
        Assert.Equal(new Vector3(0, -0.75f, 0), ceiling.bc.center);
        Assert.True(ceiling.moveSpeed < 0 && ground.moveSpeed > 0);
        Assert.True(EngineHost.RunUntil(() => ceiling.fall, 3f));
        // When it falls, the drop bool is set and the collider centre flips to 0.75 above,
        // matching a right-side-up body.
        Assert.True(ceiling.anim.GetBool("drop") && ceiling.bc.center == new Vector3(0, 0.75f, 0));
        Assert.True(EngineHost.RunUntil(() => ceiling.transform.position.y < 3, 1f));

        // Lasered mid-air it turns over as it falls, lands and fades 2 s later.
        Hit(Shot(p1, "SmallLaser", 20), ceiling);
        // A 20-damage SmallLaser kills the 10-hp spider while it falls. This sets deadRotate and
        // shows the laser death effect.
        Assert.True(ceiling.isDead && ceiling.deadRotate && ceiling.GetComponent<AlienDeath>().LaserFx.activeSelf);
        EngineHost.Step();
        Assert.False(ceiling.bc.enabled || ceiling.attackBc.enabled);
        Quaternion turned = ceiling.model.transform.rotation;
        Assert.True(EngineHost.RunUntil(() => ceiling.floor, 2f));
        // The model must have turned by more than a degree between death and landing, so the
        // rotation happens during the fall.
        Assert.True(Quaternion.Angle(turned, ceiling.model.transform.rotation) > 1);
        float y = ceiling.transform.position.y;
        EngineHost.RunSeconds(1.9f);
        // Once landed, the spider's height is unchanged 1.9 s later, and the fade component has
        // not yet been enabled.
        Assert.Equal(y, ceiling.transform.position.y);
        Assert.False(ceiling.GetComponent<EnemySoldierFadeOut>().enabled);
        EngineHost.RunSeconds(0.6f);
        // By 2.5 s after landing the spider is switched off.
        Assert.False(ceiling.gameObject.activeSelf);

        // The ground spider ran off the right edge and was switched off.
        Assert.True(!ground.gameObject.activeSelf && ground.transform.position.x > 23);

        // The wave lets out 18; two die to shots (counted once), the rest run off.
        wave.gameObject.SetActive(true);
        // Eighteen releases at 0.05 s each take 0.9 s, so 1.3 s is enough for all of them. Every
        // released spider is active and no longer parented to the wave.
        EngineHost.RunSeconds(1.3f);
        Assert.True(spawned.TrueForAll(o => o.activeSelf && o.transform.parent == null));
        Hit(Shot(p1, "Normal", 20), spawned[0].GetComponent<Health>());
        Hit(Shot(p2, "Fire", 20), spawned[1].GetComponent<Health>());
        // A second Fire hit lands on an already dead spider and must not be counted again, so
        // deadAracnids stays at 2.
        Hit(Shot(p2, "Fire", 20), spawned[1].GetComponent<Health>());
        Assert.Equal(2, wave.deadAracnids);
        Assert.True(EngineHost.RunUntil(() => wave.trainBoss.activeSelf, 6f));
        Assert.True(spawned.TrueForAll(o => !o.activeSelf));
        // The counter reads kills over total, zero-padded: 2 of 18 gives "02/18". With only 2 of
        // 18 killed, the life item stays off.
        Assert.True(wave.counterText.text == "02/18" && !wave.lifeItem.activeSelf);
        EngineHost.RunSeconds(0.25f);
        Assert.True(wave.aracnidCounterObj.activeSelf);
        EngineHost.RunSeconds(0.3f);
        Assert.False(wave.aracnidCounterObj.activeSelf);
        EngineHost.RunSeconds(0.25f);
        Assert.False(wave.gameObject.activeSelf);
        Assert.Empty(EngineHost.Errors);
    }
}

public class CrawlerTests : EnemyRig
{
    /// <summary>
    /// Builds a roach whose bite collider starts as a disabled trigger. The bite's RoachHitbox
    /// names the roach as owner, and the attack-animation receiver on the model points back to the
    /// movement script with a 0.5 s delay.
    /// </summary>
    RoachMovement Roach(string name, float x)
    {
        AlienDeath d = Alien(name, "Roach", x, 1, 10);
        RoachMovement r = d.roachScript = d.gameObject.AddComponent<RoachMovement>();
        r.controller = d.gameObject.AddComponent<CharacterController>();
        r.model = SceneKit.Obj("Model", d.transform);
        r.anim = d.anim;
        r.runSpeed = 5;
        r.gravity = 20;
        r.jumpSpeed = 6;
        r.RaycastOrigin = d.transform;
        r.RayLength = 1.2f;
        r.GroundLayer = 1 << Ground;
        r.attackDistance = 1.5f;
        r.bcAttack = SceneKit.Add<BoxCollider>("Jaws", d.transform);
        r.bcAttack.isTrigger = true;
        r.bcAttack.enabled = false;
        RoachHitbox hb = r.bcAttack.gameObject.AddComponent<RoachHitbox>();
        hb.impactTag = "Impact";
        hb.typeOfDamage = "Normal";
        hb.hitboxOwner = d.gameObject;
        RoachAttackAnim events = r.model.AddComponent<RoachAttackAnim>();
        events.moveScript = r;
        events.delay = 0.5f;
        return r;
    }

    /// <summary>
    /// Builds an inactive first-person spider that walks along z toward an end point at z = 0. Its
    /// front sensor reports touches to the movement script, and a Low_mesh child is checked after
    /// death.
    /// </summary>
    Aracnid3dMovement Spider3d(string name, float x, float z)
    {
        GameObject go = SceneKit.Obj(name, null, false);
        go.transform.position = new Vector3(x, 0, z);
        go.AddComponent<BoxCollider>().isTrigger = true;
        Aracnid3dMovement a = Fill(go.AddComponent<Aracnid3dMovement>());
        a.hpScript = EnemyHp(go, 10, "Flesh", "AracnidFps");
        a.speed = a.walkspeed = 3;
        a.endPos = At("End" + name, x, 0);
        a.bc = go.GetComponent<BoxCollider>();
        a.attackHitbox = SceneKit.Obj("Claw", go.transform, false);
        a.sensorFront = SceneKit.Obj("Sensor", go.transform);
        a.sensorFront.AddComponent<Aracnid3dSensor>().moveScript = a;
        a.fxObj = SceneKit.Obj("Fire", go.transform, false);
        a.fxLaser = SceneKit.Obj("Lightning", go.transform, false);
        a.deadSoundScript = Fill(go.AddComponent<Aracnid3dDeathSound>());
        a.infestorPrefab = "Infestor";
        a.explotionInfestor = "InfestorBlast";
        SceneKit.Obj("Low_mesh", go.transform);
        Fade(go, 0.2f);
        return a;
    }

    [Fact]
    public void RoachesRunInBiteAndDieWhileFirstPersonSpidersAdvanceStrikeAndBurst()
    {
        Health p1 = null, p2 = null;
        RoachMovement right = null, left = null;
        Aracnid3dMovement a = null, b = null;
        EngineHost.Build(() =>
        {
            World((Prefab("Impact", trigger: true), 1), (Prefab("Infestor", trigger: true), 1), (Prefab("InfestorBlast", trigger: true), 1));
            p1 = Player("P1", 0, 0);
            p2 = Player("P2", 1, 1);
            right = Roach("RoachRight", 22);
            left = Roach("RoachLeft", -12);
            left.automaticRun = true;
            // The left roach is pushed to z = 2 and set to run automatically, unlike the right
            // one.
            left.transform.position = new Vector3(-12, 1, 2);
            a = Spider3d("SpiderA", 0, 10);
            b = Spider3d("SpiderB", 3, 4);
        });

        // Roaches run in from past either camera edge and bite.
        EngineHost.Step();
        // The right roach at x = 22 moves left (negative speed), and the left one at -12 moves
        // right.
        Assert.True(right.moveSpeed < 0 && left.moveSpeed > 0);
        Assert.True(EngineHost.RunUntil(() => right.onAttack && left.onAttack, 5f));
        Assert.True(right.ControllerGrounded && right.anim.GetBool("Attack"));
        RoachAttackAnim bite = right.model.GetComponent<RoachAttackAnim>();
        // Sending OpenHitbox to the receiver opens the jaws before the test reports a player
        // entering them.
        bite.SendMessage("OpenHitbox");
        right.bcAttack.SendMessage("OnTriggerEnter", p1.GetComponent<Collider>());
        Assert.True(p1.CurrentHp == 4000 && Pooled("Impact")[0].activeSelf);
        bite.SendMessage("CloseHitbox");
        // CloseHitbox both disables the bite collider and ends the attack. 0.3 s later the roach
        // has still not started another one.
        Assert.False(right.bcAttack.enabled || right.onAttack);
        EngineHost.RunSeconds(0.3f);
        Assert.False(right.onAttack);

        Hit(Shot(p2, "Fire", 20), right);
        Hit(Shot(p1, "Normal", 20), left);
        Assert.True(right.isDead && left.isDead);
        // The death animation index follows the damage type: 2 after a Fire kill, 0 after a Normal
        // one.
        Assert.True(right.anim.GetInteger("NumDeath") == 2 && left.anim.GetInteger("NumDeath") == 0);
        Assert.True(left.GetComponent<AlienSounds>().deadSource.isPlaying);
        EngineHost.Step();
        Assert.False(right.GetComponent<BoxCollider>().enabled);
        EngineHost.RunSeconds(1.4f);
        // At 1.4 s the dead roach is still active. By 2.0 s both roaches are off.
        Assert.True(right.gameObject.activeSelf);
        EngineHost.RunSeconds(0.6f);
        Assert.False(right.gameObject.activeSelf || left.gameObject.activeSelf);

        // First-person spiders advance; only a player's touch sets off their one strike.
        a.gameObject.SetActive(true);
        b.gameObject.SetActive(true);
        EngineHost.RunSeconds(0.5f);
        // A touch from another spider is ignored, and the sensor stays active.
        a.sensorFront.SendMessage("OnTriggerEnter", b.GetComponent<Collider>());
        Assert.True(a.sensorFront.activeSelf);
        a.sensorFront.SendMessage("OnTriggerEnter", p2.GetComponent<Collider>());
        // A player's touch switches the sensor off, which allows only one strike. It also sets the
        // attack bool and stops the spider.
        Assert.True(!a.sensorFront.activeSelf && a.anim.GetBool("attack") && a.speed == 0);
        float z = a.transform.position.z;
        a.SendMessage("AttackHitboxOn");
        Assert.True(a.attackHitbox.activeSelf && a.attackSound.isPlaying);
        EngineHost.RunSeconds(0.3f);
        // The spider holds still during the strike: its z is unchanged after 0.3 s.
        Assert.Equal(z, a.transform.position.z);
        a.SendMessage("AttackHitboxOff");
        a.SendMessage("ResetAttack");
        Assert.False(a.attackHitbox.activeSelf || a.anim.GetBool("attack"));
        EngineHost.Step(2);
        // After ResetAttack, two steps are enough for it to move on toward lower z.
        Assert.True(a.transform.position.z < z);

        // Lasered, it bursts into the pooled infestor and fades away.
        Hit(Shot(p1, "BigLaser", 20), a.hpScript);
        Assert.True(a.dead && !a.bc.enabled && a.fxLaser.activeSelf && a.deadSoundScript.deadSound.isPlaying);
        GameObject infestor = Pooled("Infestor")[0];
        // The pooled Infestor object is handed to the fade component rather than being placed at
        // once.
        Assert.Same(infestor, a.GetComponent<EnemySoldierFadeOut>().infestorPrefab);
        EngineHost.Step();
        // On the next step the infestor is active at the spider's exact position.
        Assert.True(infestor.activeSelf && infestor.transform.position == a.transform.position);
        EngineHost.RunSeconds(0.5f);
        Assert.False(a.gameObject.activeSelf || infestor.activeSelf || a.transform.Find("Low_mesh").gameObject.activeSelf);
        // Spider b starts at z = 4 with speed 3, so it needs about 1.33 s to reach z = 0. It must
        // stop exactly on endPos and deactivate within 2 s.
        Assert.True(EngineHost.RunUntil(() => !b.gameObject.activeSelf && b.endPos.position == b.transform.position, 2f));
        Assert.Empty(EngineHost.Errors);
    }
}

public class WallTests : EnemyRig
{
    /// <summary>
    /// The spit point is one unit left of the mouth. The mouth's width grows from 1 toward 1.6 and
    /// spits at 1.3. It uses the main camera for its distance checks, and its spits come from the
    /// given list in turn.
    /// </summary>
    AlienMouth Mouth(string name, float x, List<GameObject> spits)
    {
        GameObject go = SceneKit.Obj(name);
        go.transform.position = new Vector3(x, 3, 0);
        AlienMouth m = Fill(go.AddComponent<AlienMouth>());
        m.spawner = At("Lips", x - 1, 3, go.transform);
        m.expandSpeed = 2;
        m.normalXsize = 1;
        m.spitSize = 1.3f;
        m.maxXsize = 1.6f;
        m.timeShoots = 1;
        m.soundDistance = 10;
        m.checkDistance = true;
        m.mainCamera = Cam.gameObject;
        m.Lbullets = spits;
        return m;
    }

    static AlienMouthProj Spit(string name, float x)
    {
        GameObject go = SceneKit.Obj(name, null, false);
        go.AddComponent<BoxCollider>().isTrigger = true;
        AlienMouthProj p = Fill(go.AddComponent<AlienMouthProj>());
        // Each spit follows two waypoints: 3 units left and down to y = 1, then 5 units left at y
        // = 0.
        p.targets = new List<Transform> { At(name + "Ground", x - 3, 1), At(name + "End", x - 5, 0) };
        p.speed = 6;
        p.splashTag = "Splash";
        return p;
    }

    CocoonSensor Cocoon(string name, float x)
    {
        CocoonSensor c = SceneKit.Add<CocoonSensor>(name);
        c.transform.position = new Vector3(x, 6, 0);
        c.mainCam = Cam.gameObject;
        c.distanceToAttack = 6;
        // Each cocoon holds two inactive flies and sits at y = 6 with an attack distance of 6 from
        // the camera.
        c.flyScripts = new List<FlyMovement> { SceneKit.Add<FlyMovement>(name + "Fly1", null, false), SceneKit.Add<FlyMovement>(name + "Fly2", null, false) };
        return c;
    }

    [Fact]
    public void WallMouthsSpitInTurnWhenTheCameraIsNearAndCocoonsReleaseTheirFlies()
    {
        Health p1 = null;
        AlienMouth near = null, far = null;
        AlienMouthProj s0 = null, s1 = null;
        CocoonSensor close = null, distant = null;
        EngineHost.Build(() =>
        {
            World((Prefab("Splash", trigger: true), 1));
            p1 = Player("P1", 0, 0);
            s0 = Spit("Spit0", 13);
            s1 = Spit("Spit1", 13);
            near = Mouth("NearMouth", 14, new List<GameObject> { s0.gameObject, s1.gameObject });
            // The far mouth at x = 40 gets one spit of its own and is expected never to use it.
            far = Mouth("FarMouth", 40, new List<GameObject> { Spit("Spit2", 39).gameObject });
            close = Cocoon("CloseCocoon", 9);
            distant = Cocoon("FarCocoon", 30);
        });
        // The near mouth swells, spits its effect and fires its first spit at full size.
        Assert.True(EngineHost.RunUntil(() => near.expand, 0.2f));
        Assert.True(EngineHost.RunUntil(() => near.spawnFx.isPlaying, 0.5f));
        // The spit effect and sound start while the mouth is still under 1.4 wide, before full
        // swell.
        Assert.True(near.soundScript.isPlaying && near.transform.localScale.x < 1.4f);
        Assert.True(EngineHost.RunUntil(() => s0.gameObject.activeSelf, 0.5f));
        // Firing the first spit moves the shot index from 0 to 1.
        Assert.Equal(1, near.currentLshoot);
        // The spit lands with a pooled splash and ends its path.
        Assert.True(EngineHost.RunUntil(() => near.transform.localScale.x <= 1.05f, 0.5f));
        Assert.True(EngineHost.RunUntil(() => Pooled("Splash")[0].activeSelf, 1f));
        Assert.True(s0.splashhhh.isPlaying);
        // At the end of its path the spit deactivates and resets currentTarget to 0, ready for its
        // next use.
        Assert.True(EngineHost.RunUntil(() => !s0.gameObject.activeSelf && s0.currentTarget == 0, 1f));
        // The second spit poisons a player; the third reuses the first.
        Assert.True(EngineHost.RunUntil(() => s1.gameObject.activeSelf, 1f));
        // With two spits the index wraps back to 0 after the second shot.
        Assert.Equal(0, near.currentLshoot);
        EngineHost.Step();
        s1.SendMessage("OnTriggerEnter", p1.GetComponent<Collider>());
        // The spit takes 10 from p1 and deactivates on contact.
        Assert.True(p1.CurrentHp == 4990 && !s1.gameObject.activeSelf);
        Assert.True(EngineHost.RunUntil(() => s0.gameObject.activeSelf, 1.2f));
        // The far mouth never started, and its only spit is still inactive.
        Assert.True(!far.startAttack && !far.Lbullets[0].activeSelf);

        // Only the cocoon near the camera lets its flies attack, once.
        Assert.True(close.flyScripts.TrueForAll(f => f.canAttack) && !close.enabled);
        Assert.True(distant.flyScripts.TrueForAll(f => !f.canAttack) && distant.enabled);
        Assert.Empty(EngineHost.Errors);
    }
}

public class TurretTests : EnemyRig
{
    /// <summary>
    /// Builds a 10-hp gunner bound to a front turret. Its four inactive effect objects each carry a
    /// PSMeshRendererUpdater; the Fire death later turns on index 1 but not 2.
    /// </summary>
    static SoldierTorreta Gunner(string name, float x, TorretaFront gun)
    {
        GameObject go = SceneKit.Obj(name);
        go.transform.position = new Vector3(x, 1, 0);
        go.AddComponent<BoxCollider>().isTrigger = true;
        EnemyHp(go, 10, "Flesh", "SoldierTorreta");
        SoldierTorreta s = Fill(go.AddComponent<SoldierTorreta>());
        s.attackScript = gun;
        s.bc = go.GetComponent<BoxCollider>();
        s.Fxs = new List<GameObject>();
        s.fxsScripts = new List<PSMeshRendererUpdater>();
        for (int i = 0; i < 4; i++)
        {
            s.Fxs.Add(SceneKit.Obj("Fx" + i, go.transform, false));
            s.fxsScripts.Add(s.Fxs[i].AddComponent<PSMeshRendererUpdater>());
        }
        Fade(go, 0.2f);
        return s;
    }

    [Fact]
    public void TurretsPowerUpAimFireBurstsSmokeAndBreakApartWithTheirGunners()
    {
        Health p1 = null, p2 = null, towerHp = null, frontHp = null;
        TorretaAim tower = null;
        TorretaFront front = null;
        TorretaDamage frontDamage = null;
        SoldierTorreta gunner = null, striker = null;
        // The materials are made outside Build so the checks can compare them by reference with
        // Assert.Same.
        Material on = new Material(Shader.Find("Standard")), off = new Material(Shader.Find("Standard"));
        EngineHost.Build(() =>
        {
            World((JetShot("TowerShot"), 6), (JetShot("FrontShot"), 2));
            p1 = Player("P1", 0, 0);
            p2 = Player("P2", -4, 1);
            GameObject tg = SceneKit.Obj("Tower");
            tg.transform.position = new Vector3(6, 4, 0);
            BoxCollider bc = tg.AddComponent<BoxCollider>();
            bc.isTrigger = true;
            // The tower's collider starts disabled and its health is shielded. Both flip once it
            // begins aiming.
            bc.enabled = false;
            towerHp = EnemyHp(tg, 100, "Metal", "Torreta");
            towerHp.shieldOn = true;
            tower = tg.AddComponent<TorretaAim>();
            tower.bc = bc;
            tower.soundScript = Fill(tg.AddComponent<TorretaSounds>());
            tower.Cilinder = SceneKit.Obj("Cylinder", tg.transform);
            tower.Ytower = SceneKit.Obj("YTower", tg.transform);
            tower.Xtower = SceneKit.Obj("XTower", tower.Ytower.transform);
            tower.StartRot = Quaternion.Euler(0, 20, 0);
            tower.partsLight = new List<MeshRenderer> { SceneKit.Add<MeshRenderer>("Light", tg.transform) };
            tower.materialOn = on;
            tower.materialOff = off;
            tower.spawners = new List<Transform>();
            tower.spanwersFx = new List<ParticleSystem>();
            for (int i = 0; i < 6; i++)
            {
                // Six barrels sit at height 3.5 under Xtower, so they follow its rotation, and
                // each has its own muzzle flash.
                tower.spawners.Add(At("Barrel" + i, 6, 3.5f, tower.Xtower.transform));
                tower.spanwersFx.Add(SceneKit.Add<ParticleSystem>("Flash" + i, tg.transform));
            }
            tower.bulletTag = "TowerShot";
            tower.yRotSpeed = tower.xRotSpeed = 5;
            tower.timeForStartAttack = 0.5f;
            tower.timeNextShoot = 0.1f;
            tower.reloadTime = 1;
            tower.rotateSpeed = 360;
            tower.increaseRotate = 360;
            tower.volIncrease = 1;
            tower.towerOn = true;
            TorretaDamage td = Fill(tg.AddComponent<TorretaDamage>());
            td.typeOfTorret = "SixBullets";
            td.soundScript = tower.soundScript;
            td.aimScript = tower;
            td.partsToMove = new List<GameObject> { tower.Xtower };
            td.moveSpeed = 2;
            td.rotateSpeed = 90;
            // timeDeactive 1 matches the 1.1 s wait after death, by which the detached barrel part
            // is off.
            td.timeDeactive = 1;

            GameObject fg = SceneKit.Obj("FrontTurret");
            fg.transform.position = new Vector3(14, 1, 0);
            fg.AddComponent<BoxCollider>().isTrigger = true;
            frontHp = EnemyHp(fg, 20, "Metal", "Torreta");
            front = Fill(fg.AddComponent<TorretaFront>());
            front.soundScript = Fill(fg.AddComponent<TorretaSounds>());
            front.bc = fg.GetComponent<BoxCollider>();
            front.spawner = At("Muzzle", 13, 1, fg.transform);
            front.spawner.rotation = Quaternion.Euler(0, 270, 0);
            front.bulletTag = "FrontShot";
            front.nextShotTime = 0.5f;
            gunner = Gunner("Gunner", 14.5f, front);
            // Both gunners are bound to the same front gun. Only the first is the turret's
            // soldierScript, and the second is listed in strikersHp.
            striker = Gunner("Striker", 15, front);
            frontDamage = Fill(fg.AddComponent<TorretaDamage>());
            frontDamage.typeOfTorret = "OneBullet";
            frontDamage.soundScript = front.soundScript;
            frontDamage.frontScript = front;
            frontDamage.soldierScript = gunner;
            gunner.damageScript = frontDamage;
            frontDamage.partsToMove = new List<GameObject>();
            for (int i = 0; i < 4; i++)
            {
                frontDamage.partsToMove.Add(At("Part" + i, 14, i, fg.transform).gameObject);
            }
            frontDamage.moveSpeed = 2;
            frontDamage.baseSpeed = 2;
            frontDamage.timeDeactive = 1;
            frontDamage.torretaDosSmokePos = At("SmokePos", 14, 3);
            frontDamage.useStrikers = true;
            // With useStrikers set, the turret's death is what kills the striker.
            frontDamage.strikersHp = new List<Health> { striker.GetComponent<Health>() };
        });
        // Shielded while powering up, then lit and aiming.
        EngineHost.Step();
        // One 30-damage Normal shot is reused for every hit on the tower.
        BaseMgBullet gun = Shot(p1, "Normal", 30);
        Hit(gun, towerHp);
        // While the tower powers up, the shield soaks the hit, so health stays at 100. Its
        // movement sound is already playing.
        Assert.True(towerHp.CurrentHp == 100 && tower.soundScript.movementSound.isPlaying);
        Assert.Same(on, tower.partsLight[0].sharedMaterial);
        Assert.True(EngineHost.RunUntil(() => tower.lookTarget, 1f));
        Assert.True(tower.bc.enabled && !towerHp.shieldOn && tower.target != null);

        // If its player drops out while it waits to attack, it takes the other one instead.
        Health dropped = tower.target.GetComponent<Health>(), other = dropped == p1 ? p2 : p1;
        dropped.gameObject.SetActive(false);
        EngineHost.Step();
        Assert.Same(other.transform, tower.target);

        // After 0.5 s and a 3 s spin-up the six barrels fire in turn.
        Assert.True(EngineHost.RunUntil(() => Pooled("TowerShot").TrueForAll(o => o.activeSelf), 4.5f));
        dropped.gameObject.SetActive(true);
        GameObject shot = Pooled("TowerShot")[0];
        Assert.Same(tower.gameObject, shot.GetComponent<BulletJetMovement>().hitboxOwner);
        // The sixth barrel's flash is playing, and the shot is already below barrel height: it is
        // aimed down at a player.
        Assert.True(tower.spanwersFx[5].isPlaying && shot.transform.position.y < 3.5f);
        Health aimed = tower.target.GetComponent<Health>();
        shot.GetComponent<BulletJetMovement>().childHitbox.SendMessage("OnTriggerEnter", aimed.GetComponent<Collider>());
        Assert.True(aimed.CurrentHp == 4975 && !shot.activeSelf);
        // The tower reloads within 1 s, so the same pooled shot is reused within 2.5 s.
        Assert.True(EngineHost.RunUntil(() => shot.activeSelf, 2.5f));

        // At half health it smokes; killed, its barrel flies off and it goes dark.
        Hit(gun, towerHp);
        Hit(gun, towerHp);
        Assert.True(tower.GetComponent<TorretaDamage>().smokeFx.isPlaying);
        Hit(gun, towerHp);
        Hit(gun, towerHp);
        Assert.True(tower.isDead && !tower.bc.enabled && tower.Xtower.transform.parent == null);
        Assert.Same(off, tower.partsLight[0].sharedMaterial);
        // Counting live shots at death shows that the dead tower fires no more.
        int live = Pooled("TowerShot").FindAll(o => o.activeSelf).Count;
        Vector3 part = tower.Xtower.transform.position;
        EngineHost.RunSeconds(0.5f);
        Assert.NotEqual(part, tower.Xtower.transform.position);
        Assert.Equal(live, Pooled("TowerShot").FindAll(o => o.activeSelf).Count);
        EngineHost.RunSeconds(0.6f);
        // After 1.1 s, past timeDeactive, the detached barrel part is off, the aim script is
        // disabled and the tag is cleared.
        Assert.True(!tower.Xtower.activeSelf && !tower.enabled && tower.tag == "Untagged");

        // The front turret fires every 0.5 s once a player is within 9.
        Assert.False(front.attack);
        // Moving p2 from -4 to 6 puts it 8 from the turret at 14, inside 9, while p1 at 0 is 14
        // away.
        p2.transform.position = new Vector3(6, 1, 0);
        Assert.True(EngineHost.RunUntil(() => Pooled("FrontShot")[0].activeSelf, 1.2f));
        Assert.Same(front.gameObject, Pooled("FrontShot")[0].GetComponent<BulletJetMovement>().hitboxOwner);
        Assert.True(EngineHost.RunUntil(() => Pooled("FrontShot")[1].activeSelf, 0.6f));

        // The gunner burns and the gun stops; the turret's death bursts the striker.
        Hit(Shot(p2, "Fire", 20), gunner.GetComponent<Health>());
        Assert.True(gunner.Fxs[1].activeSelf && !gunner.Fxs[2].activeSelf && front.isDead && !front.enabled);
        // A single 20-damage shot takes all 20 of the front turret's health.
        Hit(Shot(p2, "Normal", 20), frontHp);
        Assert.True(frontDamage.isDead && front.anim.GetBool("Dead"));
        // The gunner's death voice is index 1, after a Fire death. The striker, killed by the
        // turret's death, plays a back death with voice 0.
        Assert.Same(gunner.deadVoices[1], gunner.deadSound.clip);
        Assert.True(striker.anim.GetBool("BackDead"));
        Assert.Same(striker.deadVoices[0], striker.deadSound.clip);
        EngineHost.RunSeconds(1.1f);
        // By 1.1 s the first two moving parts are off. By 2.6 s both soldiers are gone.
        Assert.False(frontDamage.partsToMove[0].activeSelf || frontDamage.partsToMove[1].activeSelf);
        EngineHost.RunSeconds(1.5f);
        Assert.False(gunner.gameObject.activeSelf || striker.gameObject.activeSelf);
        Assert.Empty(EngineHost.Errors);
    }
}

public class RobotEyeTests : EnemyRig
{
    /// <summary>
    /// Builds a 30-hp droid that flies to a post at (8, 3) and shoots from two guns. A ram deals
    /// Damage 300 and names the droid as owner.
    /// </summary>
    DroidRobot Droid(string name, float x)
    {
        GameObject go = SceneKit.Obj(name);
        go.transform.position = new Vector3(x, 3, 5);
        go.AddComponent<BoxCollider>().isTrigger = true;
        EnemyHp(go, 30, "Metal", "Droid");
        DroidRobot d = Fill(go.AddComponent<DroidRobot>());
        d.attackPos = At(name + "Pos", 8, 3);
        d.speed = 10;
        d.distanceToLerp = 1;
        d.bc = go.GetComponent<BoxCollider>();
        d.bulletTag = "DroidShot";
        d.spawner1 = At("Gun1", x, 3, go.transform);
        d.spawner2 = At("Gun2", x, 3.2f, go.transform);
        d.attackRotSpeed = 5;
        d.startEscape = 9;
        d.onhitTimeReset = 0.5f;
        d.rocketXtarget = 100;
        d.Damage = 300;
        d.typeOfDamage = "Normal";
        d.hitboxOwner = go;
        return d;
    }

    [Fact]
    public void DroidsSniperEyesAndWatchersWakeAimShootTakeHitsAndDie()
    {
        Health p1 = null;
        DroidRobot droid = null, rammer = null;
        SniperEye eye = null;
        WatcherMovement watcher = null;
        EngineHost.Build(() =>
        {
            World((JetShot("DroidShot"), 2), (Prefab("Puddle", trigger: true), 1));
            p1 = Player("P1", 0, 0);
            droid = Droid("Droid", 20);
            rammer = Droid("Rammer", -20);
            GameObject eg = SceneKit.Obj("Eye");
            eg.transform.position = new Vector3(10, 3, 4);
            eg.AddComponent<BoxCollider>().isTrigger = true;
            // The eye is shielded until StartEnemy is called.
            EnemyHp(eg, 20, "Flesh", "SniperEye").shieldOn = true;
            eye = Fill(eg.AddComponent<SniperEye>());
            eye.speed = 90;
            eye.eyeModel = SceneKit.Add<SkinnedMeshRenderer>("EyeModel", eg.transform).gameObject;
            eye.blackMat = new Material(Shader.Find("Standard"));
            eye.spawner = At("Pupil", 10, 3, eg.transform);
            eye.guide3d = At("Guide", 0, 0);
            eye.Ydistance = 1;
            eye.timeShoot = 1;
            eye.timeFind = 0.5f;
            eye.trandrils = SceneKit.Obj("Tendrils", eg.transform);
            eye.myBullets = new List<GameObject>();
            for (int i = 0; i < 2; i++)
            {
                SniperEyeBullet b = SceneKit.Add<SniperEyeBullet>("EyeShot" + i, null, false);
                b.bc = b.gameObject.AddComponent<SphereCollider>();
                b.speed = b.moveSpeed = 10;
                b.typeOfDamage = "Normal";
                b.hitboxOwner = eg;
                eye.myBullets.Add(b.gameObject);
            }
            GameObject wg = SceneKit.Obj("Watcher");
            wg.transform.position = new Vector3(4, 0, 0);
            wg.AddComponent<BoxCollider>().isTrigger = true;
            watcher = Fill(wg.AddComponent<WatcherMovement>());
            watcher.hpScript = EnemyHp(wg, 20, "Flesh", "Watcher");
            watcher.hpScript.shieldOn = true;
            watcher.YlineUpPos = 3;
            watcher.limitX = 2;
            watcher.speed = 4;
            watcher.model3d = SceneKit.Obj("Model", wg.transform);
            watcher.upPos = At("Up", 4, 0.3f, wg.transform);
            watcher.dwPos = At("Down", 4, -0.3f, wg.transform);
            watcher.modelYSpeed = 1;
            // The watcher alternates its attacks by this order, and currentAttack is checked
            // against it later.
            watcher.attacksOrder = new List<string> { "Left", "Right" };
            WatcherAssistant wa = watcher.assistantScript = Fill(wg.AddComponent<WatcherAssistant>());
            wa.moveScript = watcher;
            wa.bc = wg.GetComponent<BoxCollider>();
            wa.spawner = At("Mouth", 4, 3, wg.transform);
            // The watcher's one spit starts inactive under the watcher and leaves a Puddle on
            // impact.
            WatcherProjectileDetection spit = SceneKit.Add<WatcherProjectileDetection>("Spit", wg.transform, false);
            spit.bulletTag = "Puddle";
            wa.myBullets = new List<GameObject> { spit.gameObject };
            Fade(wg, 0.2f);
        });
        // The droid flies to its post and fires two pooled bolts.
        Assert.True(EngineHost.RunUntil(() => droid.onPos, 3f));
        // The droid must stop exactly on its post, and its arrival sound plays.
        Assert.True(droid.transform.position == droid.attackPos.position && droid.onPosSound.isPlaying);
        Assert.True(EngineHost.RunUntil(() => droid.anim.GetBool("shoot"), 4f));
        droid.SendMessage("ShootBullet");
        // One ShootBullet event fires both guns, using the two pooled bolts.
        Assert.True(Pooled("DroidShot").TrueForAll(o => o.activeSelf));
        // A hit it survives stuns it; the killing hit drops it.
        BaseMgBullet gun = Shot(p1, "Normal", 20);
        // The first 20-damage hit leaves the 30-hp droid 10 and stuns it. The stun clears after
        // the 0.5 s onhitTimeReset, so it has cleared by 0.6 s.
        Hit(gun, droid);
        Assert.True(droid.onHit && !droid.anim.GetBool("shoot"));
        EngineHost.RunSeconds(0.6f);
        Assert.False(droid.onHit);
        // The second hit kills it.
        Hit(gun, droid);
        Assert.True(droid.anim.GetBool("dead") && droid.deadFx.activeSelf && !droid.bc.enabled);
        // A shoot event after death adds no third bolt.
        droid.SendMessage("ShootBullet");
        Assert.Equal(2, Pooled("DroidShot").FindAll(o => o.activeSelf).Count);
        // The other droid rams the player and is gone 2 s later.
        rammer.SendMessage("OnTriggerEnter", p1.GetComponent<Collider>());
        Assert.Equal(4700, p1.CurrentHp);
        EngineHost.RunSeconds(2.1f);
        Assert.False(rammer.gameObject.activeSelf);

        // Woken, the eye aims a bullet before its player, then fires the next.
        Hit(gun, eye.GetComponent<Health>());
        Assert.Equal(20, eye.GetComponent<Health>().CurrentHp);
        eye.StartEnemy();
        Assert.True(eye.canAttack && !eye.GetComponent<Health>().shieldOn);
        Assert.True(EngineHost.RunUntil(() => eye.myBullets[0].activeSelf, 1.2f));
        Assert.Equal(new Vector3(0, 2, 0), eye.myBullets[0].GetComponent<SniperEyeBullet>().targetPos);
        eye.myBullets[0].SendMessage("OnTriggerEnter", p1.GetComponent<Collider>());
        // The eye bullet takes p1 from 4700 to 3700.
        Assert.Equal(3700, p1.CurrentHp);
        EngineHost.RunSeconds(1.1f);
        // After 1.1 s the bullet is off with its collider enabled again for reuse.
        Assert.True(!eye.myBullets[0].activeSelf && eye.myBullets[0].GetComponent<SniperEyeBullet>().bc.enabled);
        Assert.True(EngineHost.RunUntil(() => eye.myBullets[1].activeSelf, 1.5f));
        // A 20-damage hit kills the 20-hp eye, hides its model and plays its death effect and
        // sound. The eye is gone 2.1 s later.
        Hit(gun, eye.GetComponent<Health>());
        Assert.True(!eye.eyeModel.activeSelf && eye.deadFx.isPlaying && eye.deadSound.isPlaying);
        EngineHost.RunSeconds(2.1f);
        Assert.False(eye.gameObject.activeSelf);

        // The watcher wakes, rises, sways, attacks on its order's side; its spit poisons.
        watcher.EnemyStart();
        Assert.False(watcher.hpScript.shieldOn);
        Assert.True(EngineHost.RunUntil(() => watcher.anim.GetBool("attack"), 4f));
        // Before attacking, the watcher rose to YlineUpPos 3 and came forward past z = 1, with
        // currentAttack at 1.
        Assert.True(watcher.transform.position.y > 2.99f && watcher.transform.position.z > 1 && watcher.currentAttack == 1);
        WatcherAssistant assist = watcher.assistantScript;
        assist.SendMessage("ShootAttack");
        GameObject spitGo = assist.myBullets[0];
        // ShootAttack releases the spit from the watcher's hierarchy.
        Assert.True(spitGo.activeSelf && spitGo.transform.parent == null);
        spitGo.SendMessage("OnTriggerEnter", p1.GetComponent<Collider>());
        // The spit takes 10 (3700 to 3690), deactivates and turns on the pooled Puddle.
        Assert.True(p1.CurrentHp == 3690 && !spitGo.activeSelf && Pooled("Puddle")[0].activeSelf);
        assist.SendMessage("ResetAttack");
        Hit(Shot(p1, "Fire", 30), watcher.hpScript);
        // A 30-damage Fire shot kills the 20-hp watcher. Its collider is disabled and the fire
        // effect and death sound play.
        Assert.True(watcher.isDead && assist.fireFx.isPlaying && assist.deadSound.isPlaying && !assist.bc.enabled);
        EngineHost.RunSeconds(1.5f);
        // Within 1.5 s the dead watcher sinks back to y = 0. After another second it is off.
        Assert.Equal(0, watcher.transform.position.y, 3);
        EngineHost.RunSeconds(1f);
        Assert.False(watcher.gameObject.activeSelf);
        Assert.Empty(EngineHost.Errors);
    }
}
