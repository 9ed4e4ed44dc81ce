// Enemies (soldiers, mutants and zombies, aliens and bugs, robots and turrets, aircraft) on minimal stage rigs.
using System.Collections.Generic;
using StandIn;
using UnityEngine;
using Xunit;
using static SceneRig;

public abstract class EnemyRig : EngineTest
{
    /// <summary>
    /// Layer index shared by the floor and by every enemy's ground ray; shifted into a mask, 1
    /// &lt;&lt; 8 gives 256, the value the GroundLayer fields below receive.
    /// </summary>
    protected const int Ground = 8;
    /// <summary>
    /// World assigns these three, so a test reads them only after Build has run World: Settings for
    /// the per-player kill points, Pool for the copies Pooled searches, Cam for waves that need a
    /// camera.
    /// </summary>
    protected SettingsGamemanagger Settings;
    protected ObjectPooler Pool;
    protected CamPlataforma Cam;

    // What a stage holds for its enemies: floor, settings, impact sounds, the pool and a still camera with its limits.
    protected void World(params (GameObject prefab, int amount)[] pooled)
    {
        SceneRig.Floor(Ground);
        Settings = SceneKit.Add<SettingsGamemanagger>("Settings");
        // A disabled component gets no Update calls from Unity, but its fields such as
        // player1Points still take the points the kill assertions read.
        Settings.enabled = false;
        Fill(SceneKit.Add<MasterAudio>("Audio"));
        Pool = SceneKit.Add<ObjectPooler>("Pool");
        // Both lists start empty; itemsToPool gets one entry per (prefab, amount) pair, so World()
        // with no pairs gives the pool nothing to copy.
        Pool.pooledObjects = new List<GameObject>();
        Pool.itemsToPool = new List<ObjectPoolItem>();
        foreach ((GameObject prefab, int amount) p in pooled)
        {
            Pool.itemsToPool.Add(new ObjectPoolItem { objectToPool = p.prefab, amountToPool = p.amount });
        }
        GameObject cam = SceneKit.Obj("Camera");
        cam.tag = "MainCamera";
        // The camera sits at height 2; the aircraft test's cruise band of 3.8 to 4.5 is this 2
        // plus 1.8 to 2.5.
        cam.transform.position = new Vector3(5, 2, -10);
        Cam = cam.AddComponent<CamPlataforma>();
        Cam.enabled = false;
        // Ground limits at x -8 and 18 (height 1) and air limits at the same x but height 7; the
        // jets' sweep with no players left runs between the air pair.
        Cam.leftPos = At("LeftPos", -8, 1);
        Cam.rightPos = At("RightPos", 18, 1);
        Cam.airLimitLeft = At("AirLeft", -8, 7);
        Cam.airRightLimit = At("AirRight", 18, 7);
    }

    /// <summary>
    /// Parents first, then sets the world position, so (x, y, 0) holds wherever the parent sits; z
    /// is always 0, keeping every actor on one plane.
    /// </summary>
    protected static Transform At(string name, float x, float y, Transform parent = null)
    {
        Transform t = SceneKit.Obj(name, parent).transform;
        t.position = new Vector3(x, y, 0);
        return t;
    }

    // A player as the enemies see it: tagged, a trigger hitbox, health and the kill counter.
    protected static Health Player(string name, float x, int id, float hp = 5000)
    {
        // The default 5000 is the base of every damage assertion: a 40-damage enemy bullet leaves
        // 5000 - 40 = 4960.
        GameObject go = SceneKit.Obj(name);
        go.tag = "Player";
        go.transform.position = new Vector3(x, 1, 0);
        // This trigger box is the collider the tests pass by hand into OnTriggerEnter and
        // OnTriggerStay messages.
        go.AddComponent<BoxCollider>().isTrigger = true;
        Health h = go.AddComponent<Health>();
        h.bodyType = "Flesh";
        h.typeOfCharacter = "Player";
        h.CurrentHp = hp;
        // Id 0 credits Settings.player1Points and id 1 player2Points, as the soldier and tank kill
        // assertions show.
        go.AddComponent<KilledEnemy>().playerID = id;
        return h;
    }

    // An enemy's health: tagged for the players' bullets, worth 100 points to its killer.
    protected static Health EnemyHp(GameObject go, float hp, string body, string type, string tag = "Enemy")
    {
        // Zombies and the tank pass their own tag here in place of "Enemy".
        go.tag = tag;
        Health h = Hp(go, hp, body, type);
        // A kill adds these 100 points to the shooter's counter once; a later shot at the corpse
        // adds nothing.
        h.pointsForPlayer = 100;
        return h;
    }

    // A player's pooled-style bullet fired at a target: positioned, enabled, then its trigger.
    protected static BaseMgBullet Shot(Health owner, string type, float damage)
    {
        // Built inactive; Hit places it before activating, so the bullet is never live at the
        // origin.
        GameObject go = SceneKit.Obj("PlayerBullet", null, false);
        go.tag = "PlayerBullet";
        go.AddComponent<BoxCollider>().isTrigger = true;
        BaseMgBullet b = go.AddComponent<BaseMgBullet>();
        b.typeOfDamage = type;
        b.Damage = damage;
        // The owner is the player object carrying KilledEnemy, which is how a kill is credited to
        // player 1 or 2.
        b.hitboxOwner = owner.gameObject;
        return b;
    }

    protected static void Hit(BaseMgBullet b, Component target, float dy = 0f)
    {
        // Position first: the height offset dy is already in place when the trigger handler runs.
        // A zombie stands at y 0 with neckY 1.5, so dy 1 lands below the neck and dy 2 above it.
        b.transform.position = target.transform.position + new Vector3(0, dy, 0);
        // Re-activating on every call lets one Shot be fired again and again after a hit has
        // switched it off, as the zombie and tank loops do.
        b.gameObject.SetActive(true);
        // SendMessage calls the handler at once with the target's collider, so no physics step or
        // overlap is needed.
        b.SendMessage("OnTriggerEnter", target.GetComponent<Collider>());
    }

    protected static GameObject JetShot(string tag)
    {
        // A jet bullet is a mover with a child trigger hitbox; the hitbox carries the 25 damage
        // and points back to its root through Master. The aircraft test expects 5000 - 25 = 4975.
        GameObject bullet = Prefab(tag, trigger: true);
        BulletJetMovement bm = bullet.AddComponent<BulletJetMovement>();
        bm.speed = 8;
        bm.childHitbox = SceneKit.Obj("Hitbox", bullet.transform);
        bm.childHitbox.AddComponent<BoxCollider>().isTrigger = true;
        bm.hitboxScript = bm.childHitbox.AddComponent<BulletJetHitbox>();
        bm.hitboxScript.Master = bullet;
        bm.hitboxScript.Damage = 25;
        bm.hitboxScript.typeOfDamage = "Normal";
        return bullet;
    }

    protected static EnemySoldierFadeOut Fade(GameObject go, float seconds)
    {
        // Built disabled, with inactive infestor and explosion children; explode and off share one
        // delay: 0.2 s for aliens and mutants, 0.5 s for soldiers.
        EnemySoldierFadeOut fade = go.AddComponent<EnemySoldierFadeOut>();
        fade.enabled = false;
        fade.SkinnedObjects = new List<GameObject>();
        fade.infestorPrefab = SceneKit.Obj("Infestor", go.transform, false);
        fade.explotionInfestor = SceneKit.Obj("Explotion", go.transform, false);
        fade.timeExplode = seconds;
        fade.timeOff = seconds;
        return fade;
    }

    protected static AlienDeath Alien(string name, string type, float x, float y, float hp, bool active = true)
    {
        // The active flag lets a caller build the alien inactive; the other builders here take the
        // default.
        GameObject go = SceneKit.Obj(name, null, active);
        go.transform.position = new Vector3(x, y, 0);
        go.AddComponent<BoxCollider>().isTrigger = true;
        EnemyHp(go, hp, "Flesh", "Alien");
        // Fill runs before typeOfAlien and soundScript are set, so those two values hold whatever
        // Fill left.
        AlienDeath d = Fill(go.AddComponent<AlienDeath>());
        d.typeOfAlien = type;
        d.soundScript = Fill(go.AddComponent<AlienSounds>());
        Fade(go, 0.2f);
        return d;
    }

    // A soldier as both soldier scenes hold it: hitbox, health, sounds, death, fade-out and its movement on the floor.
    protected static SoldierMovement SoldierBody(string name, string type, float x, Transform parent = null, bool active = true)
    {
        GameObject go = SceneKit.Obj(name, parent, active);
        go.transform.position = new Vector3(x, 1, 0);
        // A CharacterController plus a separate trigger box: the movement uses the controller,
        // while bullets and myHitbox use the box.
        go.AddComponent<CharacterController>();
        go.AddComponent<BoxCollider>().isTrigger = true;
        // Only 3 hp, so any 5-damage Shot kills a soldier with one hit.
        EnemyHp(go, 3, "Flesh", "HumanEnemy");
        SoldierSounds sounds = Fill(go.AddComponent<SoldierSounds>());
        sounds.TypeOfEnemy = "Soldier";
        EnemyHumanoidDeath death = go.AddComponent<EnemyHumanoidDeath>();
        death.TypeOfEnemy = "Soldier";
        death.soundScript = sounds;
        death.FireFx = new List<GameObject>();
        death.fireFxScript = new List<PSMeshRendererUpdater>();
        Fade(go, 0.5f);
        SoldierMovement m = Fill(go.AddComponent<SoldierMovement>());
        // Copied after Fill has run on the movement, so death and movement refer to whatever
        // Animator m.anim holds at this point.
        death.anim = m.anim;
        m.typeOfMovement = type;
        m.characterModel = SceneKit.Obj("Model", go.transform);
        m.runSpeed = 3;
        m.gravity = 20;
        m.rotSpeed = 5;
        m.RaycastOrigin = go.transform;
        m.RayLength = 1.2f;
        m.GroundLayer = 1 << Ground;
        // The same trigger box the players' bullets hit.
        m.myHitbox = go.GetComponent<BoxCollider>();
        return m;
    }

    protected List<GameObject> Pooled(string tag)
    {
        // Filters on every call and returns a new list, so counts reflect the pool as it is now,
        // growth included.
        return Pool.pooledObjects.FindAll(o => o.tag == tag);
    }
}

public class SoldierTests : EnemyRig
{
    /// <summary>
    /// Adds shooting settings and the intro on top of SoldierBody. Only the exact string "Melee"
    /// builds the melee kit; "Rifle", "RifleStatic" and any other type get the rifle's shot
    /// receiver. Both receivers sit on characterModel, because the tests send animation-event
    /// messages there.
    /// </summary>
    SoldierMovement Soldier(string name, string type, float x, Transform parent, bool active = true)
    {
        SoldierMovement m = SoldierBody(name, type, x, parent, active);
        GameObject go = m.gameObject;
        m.RaycastFrontOrigin = go.transform;
        m.RayFrontLength = 1;
        m.canAttack = true;
        // One second between shots and between attacks; the soldier test waits three seconds for
        // the second shot and two for the melee to run again.
        m.timeNextShot = 1;
        m.timeForNextAttack = 1;
        m.bulletSpawner = go.transform;
        m.bulletTag = "EnemyBullet";
        SoldierIntro intro = go.AddComponent<SoldierIntro>();
        intro.moveScript = m;
        intro.anim = m.anim;
        if (type == "Melee")
        {
            m.onlyGroundAttack = true;
            // The melee soldier attacks only on the ground, and only within 0.5 to 1.5 units of
            // its target.
            m.minRangeAttackGround = 0.5f;
            m.maxRangeAttackGround = 1.5f;
            // The attack hitbox starts inactive under the model; hitBoxOn and hitBoxOff messages
            // switch it.
            m.AttackHitbox = SceneKit.Obj("Hitbox", m.characterModel.transform, false);
            m.AttackHitbox.AddComponent<BoxCollider>().isTrigger = true;
            ZombieAttackInfo info = m.AttackHitbox.AddComponent<ZombieAttackInfo>();
            info.typeOfDamage = "Normal";
            info.hitboxOwner = go;
            MeleeSoldierAttack events = m.characterModel.AddComponent<MeleeSoldierAttack>();
            events.moveScript = m;
            events.theHitbox = m.AttackHitbox;
        }
        else
        {
            m.characterModel.AddComponent<SoldierRifleShoot>().moveScript = m;
        }
        return m;
    }

    [Fact]
    public void SoldierWaveWalksShootsAndStabsPlayersAndDiesForKillPoints()
    {
        Health p1 = null, p2 = null;
        SoldierMovement rifle = null, melee = null;
        ActivateSoldiers wave = null;
        GameObject sensor = null;
        EngineHost.Build(() =>
        {
            // Enemy bullet prefab with 40 damage; World pools one copy, so every rifle shot must
            // reuse it.
            GameObject bullet = Prefab("EnemyBullet", trigger: true);
            BaseMgBullet bm = bullet.AddComponent<BaseMgBullet>();
            bm.speed = 6;
            bm.Damage = 40;
            bm.typeOfDamage = "Normal";
            World((bullet, 1));
            p1 = Player("P1", 0, 0);
            // P2 stands 0.5 from P1, so the melee soldier arriving from the left reaches both.
            p2 = Player("P2", 0.5f, 1);
            wave = SceneKit.Add<ActivateSoldiers>("Wave");
            wave.cameraScript = Cam;
            // Both soldiers start inactive under the wave: the rifle right of the players at 10,
            // the melee left at -4.
            rifle = Soldier("Rifle", "Rifle", 10, wave.transform, false);
            melee = Soldier("Melee", "Melee", -4, wave.transform, false);
            wave.enemies = new List<GameObject> { rifle.gameObject, melee.gameObject };
            sensor = SceneKit.Obj("SensorCam");
            sensor.tag = "SensorCam";
            sensor.AddComponent<BoxCollider>().isTrigger = true;
        });
        // The sensor's harmless mistake: a collider that is not the camera sensor releases nothing.
        wave.SendMessage("OnTriggerEnter", p1.GetComponent<Collider>());
        Assert.False(rifle.gameObject.activeSelf);
        wave.SendMessage("OnTriggerEnter", sensor.GetComponent<Collider>());
        Assert.True(rifle.gameObject.activeSelf && melee.gameObject.activeSelf);
        Assert.False(wave.gameObject.activeSelf);
        // The released soldiers are unparented, so deactivating the wave leaves them active in the
        // hierarchy.
        Assert.Null(rifle.transform.parent);

        // Rifle: walks left into its band, stops and aims; the animation event fires the pooled bullet.
        Assert.True(EngineHost.RunUntil(() => rifle.anim.GetBool("attack"), 4f));
        // The rifle ends within its maximum range plus 0.2 of tolerance, after coming left from
        // 10.
        Assert.True(rifle.transform.position.x < 10 && rifle.xDistanceToTarget < rifle.maxRangeAttack + 0.2f);
        Assert.True(rifle.ControllerGrounded);
        Assert.True(rifle.lookLeft);
        rifle.characterModel.SendMessage("ShootToPlayer");
        // With one pooled copy the fired bullet must be index 0.
        GameObject b = Pooled("EnemyBullet")[0];
        Assert.True(b.activeSelf);
        Assert.Same(rifle.gameObject, b.GetComponent<BaseMgBullet>().hitboxOwner);
        Health shotAt = rifle.target.GetComponent<Health>();
        b.SendMessage("OnTriggerEnter", shotAt.GetComponent<Collider>());
        // 5000 - 40 = 4960; whichever player the rifle targeted takes the hit.
        Assert.Equal(4960, shotAt.CurrentHp);
        Assert.False(b.activeSelf);
        rifle.characterModel.SendMessage("StopAttack");
        Assert.True(EngineHost.RunUntil(() => rifle.anim.GetBool("attack"), 3f));
        rifle.characterModel.SendMessage("ShootToPlayer");
        // The second shot reuses the one copy: the list stays at one and that bullet is active
        // again.
        Assert.Single(Pooled("EnemyBullet"));
        Assert.True(b.activeSelf);

        // Melee: runs right to the players and swings; the hitbox event hurts whoever it touches.
        Assert.True(EngineHost.RunUntil(() => melee.onAttack, 4f));
        Assert.True(melee.transform.position.x > -4);
        melee.characterModel.SendMessage("hitBoxOn");
        melee.AttackHitbox.SendMessage("OnTriggerEnter", p2.GetComponent<Collider>());
        // The melee hitbox's damage is not set here; the assertion expects a 1000 loss, 5000 to
        // 4000.
        Assert.Equal(4000, p2.CurrentHp);
        melee.characterModel.SendMessage("hitBoxOff");
        Assert.False(melee.AttackHitbox.activeSelf);
        // After timeForNextAttack it is ready again and runs after the players, who stepped away.
        p1.transform.position = new Vector3(6, 1, 0);
        p2.transform.position = new Vector3(6.5f, 1, 0);
        Assert.True(EngineHost.RunUntil(() => melee.moveSpeed > 0 && !melee.onAttack, 2f));

        // Deaths: points go to the player whose bullet killed; a shot at a corpse scores nothing more.
        Hit(Shot(p1, "Normal", 5), rifle);
        Hit(Shot(p2, "Fire", 5), melee);
        Hit(Shot(p2, "Normal", 5), rifle);
        Assert.Equal(100, Settings.player1Points);
        Assert.Equal(100, Settings.player2Points);
        Assert.True(rifle.isDead && melee.isDead);
        Assert.True(rifle.anim.GetBool("Death"));
        // The corpse must hold x to three decimal places for a full second, with its trigger box
        // and the melee hitbox's collider off.
        float x = rifle.transform.position.x;
        EngineHost.RunSeconds(1f);
        Assert.Equal(x, rifle.transform.position.x, 3);
        Assert.False(rifle.GetComponent<BoxCollider>().enabled);
        Assert.False(melee.AttackHitbox.GetComponent<BoxCollider>().enabled);
        // Three seconds after the deaths, both soldiers are inactive.
        EngineHost.RunSeconds(2f);
        Assert.False(rifle.gameObject.activeSelf);
        Assert.False(melee.gameObject.activeSelf);
        // Each test ends by checking that nothing was logged as an error during the run.
        Assert.Empty(EngineHost.Errors);
    }
    [Fact]
    public void SoldierIntroWaitsForAPlayerAndALostTargetIsAwaited()
    {
        Health p1 = null;
        SoldierMovement held = null, sniper = null;
        EngineHost.Build(() =>
        {
            World();
            p1 = Player("P1", 0, 0);
            // No parent, unlike the wave soldiers, so the intro alone decides when it starts.
            held = Soldier("Held", "Rifle", 12, null);
            SoldierIntro intro = held.GetComponent<SoldierIntro>();
            intro.UseIntro = true;
            intro.UseDistance = true;
            // With an activation distance of 5, P1 at 0 is 12 away and the soldier waits; moving
            // P1 to 8 leaves 4 and releases it.
            intro.DistanceToActivate = 5;
            intro.charMesh = SceneKit.Add<SkinnedMeshRenderer>("Mesh", held.transform);
            // RifleStatic takes the rifle branch; its 20-unit range covers P1 at 0 from -6.
            sniper = Soldier("Sniper", "RifleStatic", -6, null);
            sniper.maxRangeAttack = 20;
            sniper.aimTime = 0.5f;
            // aimTime starts at 0.5, and the assertion later expects 1, the aimTimeFixed value,
            // once the aim timer has run.
            sniper.aimTimeFixed = 1;
        });
        EngineHost.RunSeconds(1f);
        // During the first second the held soldier stays at 12, its movement disabled, with one of
        // the two intro triggers set.
        Assert.Equal(12, held.transform.position.x, 3);
        Assert.False(held.enabled);
        Animator a = held.anim;
        Assert.True(a.GetTriggerState("introShort") || a.GetTriggerState("introLong"));
        p1.transform.position = new Vector3(8, 1, 0);
        EngineHost.RunSeconds(0.5f);
        Assert.True(held.enabled && a.GetBool("StopIntro"));
        Assert.NotEqual(12, held.transform.position.x, 3);

        // The static rifleman drops from crouch on its aim timer; with its only player gone it waits for one.
        Assert.False(sniper.anim.GetBool("Crouched"));
        Assert.Equal(1, sniper.aimTime);
        // Hiding the only player must clear both targets without errors; bringing it back lets the
        // sniper reacquire it within 0.2 s.
        p1.gameObject.SetActive(false);
        EngineHost.RunSeconds(0.5f);
        Assert.Null(sniper.target);
        Assert.Null(held.target);
        p1.gameObject.SetActive(true);
        EngineHost.RunSeconds(0.2f);
        Assert.Same(p1.transform, sniper.target);
        Assert.Empty(EngineHost.Errors);
    }
}

public class MutantTests : EnemyRig
{
    ZombieMovement Zombie(string name, float x)
    {
        // Built at y 0, so Hit's dy offsets compare directly against neckY 1.5.
        GameObject go = SceneKit.Obj(name);
        go.transform.position = new Vector3(x, 0, 0);
        BoxCollider bc = go.AddComponent<BoxCollider>();
        bc.isTrigger = true;
        // 60 hp; two bullets above the neck take the head off.
        Health hp = EnemyHp(go, 60, "Flesh", "Zombie", "Zombie");
        hp.neckY = 1.5f;
        hp.headBulletsNeeded = 2;
        ZombieSounds sounds = Fill(go.AddComponent<ZombieSounds>());
        ZombieDamageSystem d = Fill(go.AddComponent<ZombieDamageSystem>());
        d.soundScript = sounds;
        d.speed = 2;
        d.dropArmTimer = 1;
        d.Head = SceneKit.Obj("Head", go.transform, false);
        d.Larm = SceneKit.Obj("Larm", go.transform, false);
        d.headLerpPos = At("HeadTo", x - 2, 0, go.transform);
        d.LarmLerpPos = At("ArmTo", x + 2, 0, go.transform);
        d.origHead = SceneKit.Add<SkinnedMeshRenderer>("OrigHead", go.transform);
        d.origLarm = SceneKit.Add<SkinnedMeshRenderer>("OrigArm", go.transform);
        d.origLHand = SceneKit.Add<SkinnedMeshRenderer>("OrigHand", go.transform);
        d.origFullBody = new List<SkinnedMeshRenderer> { d.origHead, d.origLarm };
        d.explodeParts = new List<GameObject>();
        d.explodePartsTargetPosition = new List<Transform>();
        // Eight hidden parts, with targets at x + i - 4 and height 3: for the zombie at 5 they
        // span x 1 to 8.
        for (int i = 0; i < 8; i++)
        {
            d.explodeParts.Add(SceneKit.Obj("Part" + i, go.transform, false));
            d.explodePartsTargetPosition.Add(At("PartTo" + i, x + i - 4, 3, go.transform));
        }
        d.halffxObj = SceneKit.Obj("HalfFire", go.transform, false);
        d.fxObjb = SceneKit.Obj("Fire", go.transform, false);
        d.halffxObjLaser = SceneKit.Obj("HalfLaser", go.transform, false);
        d.fxObjLaserb = SceneKit.Obj("Laser", go.transform, false);
        d.fireFxScript = d.fxObjb.AddComponent<PSMeshRendererUpdater>();
        d.fireFxScriptb = d.fxObjb.AddComponent<PSMeshRendererUpdater>();
        d.LaserFxScript = d.fxObjLaserb.AddComponent<PSMeshRendererUpdater>();
        d.LaserFxScriptb = d.fxObjLaserb.AddComponent<PSMeshRendererUpdater>();
        ZombieMovement m = go.AddComponent<ZombieMovement>();
        // Copied after Fill on the damage system, so movement and damage share that Animator
        // reference.
        m.anim = d.anim;
        m.model = SceneKit.Obj("Model", go.transform);
        m.speed = 1;
        m.rotSpeed = 5;
        m.attackDistance = 0.8f;
        m.attackTime = 0.5f;
        m.attackRate = 1;
        m.bc = bc;
        // Three seconds from death until the body is switched off, as the end of the first zombie
        // test checks.
        m.timeOff = 3;
        // The bite box starts inactive; the movement turns it on for an attack.
        m.bcAttack = SceneKit.Obj("Attack", go.transform, false);
        m.bcAttack.AddComponent<BoxCollider>().isTrigger = true;
        ZombieAttackInfo info = m.bcAttack.AddComponent<ZombieAttackInfo>();
        info.typeOfDamage = "Normal";
        info.hitboxOwner = go;
        return m;
    }

    [Fact]
    public void ZombiesWalkBiteLoseHeadAndArmAndDieThroughTheirDamageSystem()
    {
        Health p1 = null, p2 = null;
        ZombieMovement a = null, b = null;
        EngineHost.Build(() =>
        {
            World();
            // P1 is 3 units from zombie A and P2 is 4 from zombie B, so each zombie walks its own
            // way: A left past -2, B right past 5.
            p1 = Player("P1", -3, 0);
            p2 = Player("P2", 9, 1);
            a = Zombie("ZombieA", 0);
            b = Zombie("ZombieB", 5);
        });
        ZombieDamageSystem da = a.GetComponent<ZombieDamageSystem>(), db = b.GetComponent<ZombieDamageSystem>();
        Health ha = a.GetComponent<Health>(), hb = b.GetComponent<Health>();
        Assert.True(EngineHost.RunUntil(() => a.onAttack, 4f));
        Assert.Same(p1.transform, a.target);
        Assert.True(a.transform.position.x < -2);
        Assert.True(b.transform.position.x > 5 && b.anim.GetBool("Walk"));
        Assert.True(a.bcAttack.activeSelf);
        a.bcAttack.SendMessage("OnTriggerEnter", p1.GetComponent<Collider>());
        // The expected bite loss is 1000, 5000 to 4000.
        Assert.Equal(4000, p1.CurrentHp);
        // attackTime is 0.5, so after 0.6 s the bite box is off again.
        EngineHost.RunSeconds(0.6f);
        Assert.False(a.bcAttack.activeSelf);

        // Shots below the neck only hurt; the third one above it takes the head off, which stops the seeking.
        BaseMgBullet gun = Shot(p2, "Normal", 5);
        // One shot at dy 1, below the neck, then shots at dy 2; head loss is checked after the
        // second and third shots at dy 2.
        Hit(gun, a, 1f);
        Hit(gun, a, 2f);
        Hit(gun, a, 2f);
        Assert.False(da.Head.activeSelf);
        Hit(gun, a, 2f);
        // The flying head piece appears and the original head mesh turns off.
        Assert.True(da.Head.activeSelf && !da.origHead.enabled);
        Assert.True(a.headOff && a.GetComponent<ZombieSounds>().headOff);
        EngineHost.RunSeconds(0.2f);
        Assert.Null(a.target);
        // Half its health gone: the arm drops; the last shot kills, with no voice left to scream.
        Hit(Shot(p2, "Normal", 20), a);
        Assert.True(da.Larm.activeSelf && !da.origLarm.enabled);
        Hit(Shot(p2, "Normal", 20), a);
        Assert.True(a.isDead && ha.dead);
        Assert.True(a.anim.GetBool("Death"));
        Assert.False(a.bc.enabled);
        Assert.False(a.GetComponent<ZombieSounds>().deadSound.isPlaying);
        // dropArmTimer is 1, so 1.2 s later the dropped head and arm are hidden, while the body
        // stays up until its 3 s timeOff.
        EngineHost.RunSeconds(1.2f);
        Assert.False(da.Head.activeSelf || da.Larm.activeSelf);
        Assert.True(a.gameObject.activeSelf);

        // An explosion does six times the damage and blows the body apart; the body goes when the parts do.
        Hit(Shot(p1, "BigExplotion", 10), b);
        Assert.True(b.isDead && db.fullExplotion && b.fullbodyExplotionZombie);
        // The blast took head and arm off first, so those two parts stay hidden in the burst.
        Assert.True(db.explodeParts.FindAll(o => o.activeSelf).Count == 6 && db.Head.activeSelf && db.Larm.activeSelf);
        Assert.False(db.explodeParts[1].activeSelf || db.explodeParts[2].activeSelf);
        Assert.False(db.origHead.enabled);
        // Part 3's target sits at height 3, so within half a second the part must rise.
        Vector3 part = db.explodeParts[3].transform.position;
        EngineHost.RunSeconds(0.5f);
        Assert.True(db.explodeParts[3].transform.position.y > part.y);
        // 1.2 s after the blast, the body and every part are inactive.
        EngineHost.RunSeconds(0.7f);
        Assert.False(b.gameObject.activeSelf);
        Assert.True(db.explodeParts.TrueForAll(o => !o.activeSelf));
        // By now zombie A has been dead for more than its 3 s timeOff.
        EngineHost.RunSeconds(2f);
        Assert.False(a.gameObject.activeSelf);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void ZombieHeadDropsOnceAndDeathVoiceFollowsTheDamageType()
    {
        ZombieMovement a = null, b = null;
        Health p1 = null;
        EngineHost.Build(() =>
        {
            World();
            // P1 at 40 is far from both zombies, so no attack interferes with the shots.
            p1 = Player("P1", 40, 0);
            a = Zombie("ZombieA", 0);
            b = Zombie("ZombieB", 5);
        });
        ZombieDamageSystem da = a.GetComponent<ZombieDamageSystem>();
        // Two hits above the neck match headBulletsNeeded 2, even at damage 1.
        Hit(Shot(p1, "SmallLaser", 1), a, 2f);
        Hit(Shot(p1, "SmallLaser", 1), a, 2f);
        Assert.True(da.Head.activeSelf);
        // After the 1 s drop timer the head piece is hidden; the plasma hit and the further neck
        // shot must not bring it back.
        EngineHost.RunSeconds(1.2f);
        Assert.False(da.Head.activeSelf);
        Hit(Shot(p1, "PlasmaExplotion", 1), a);
        Hit(Shot(p1, "SmallLaser", 1), a, 2f);
        Assert.False(da.Head.activeSelf);
        // The fourth big-laser hit turns the half-laser look on, and only once.
        ZombieDamageSystem db = b.GetComponent<ZombieDamageSystem>();
        BaseMgBullet laser = Shot(p1, "BigLaser", 1);
        // Three big-laser hits leave the half-laser look off; the fourth turns it on. Reset by
        // hand, it stays off on the fifth hit.
        for (int i = 0; i < 3; i++)
        {
            Hit(laser, b);
        }
        Assert.False(db.halffxObjLaser.activeSelf);
        Hit(laser, b);
        Assert.True(db.halffxObjLaser.activeSelf);
        db.halffxObjLaser.SetActive(false);
        Hit(laser, b);
        Assert.False(db.halffxObjLaser.activeSelf);
        // Fire: burnt voice (clip 2) at 0.8 volume, with both fire effects on the body.
        ZombieSounds sb = b.GetComponent<ZombieSounds>();
        // 100 fire damage finishes zombie B, whatever the earlier 1-damage lasers took.
        Hit(Shot(p1, "Fire", 100), b);
        Assert.Same(sb.DeadVoices[2], sb.deadSound.clip);
        Assert.True(sb.deadSound.isPlaying && sb.deadSound.volume == 0.8f);
        Assert.True(b.GetComponent<ZombieDamageSystem>().fxObjb.activeSelf);
        Assert.Empty(EngineHost.Errors);
    }
    MutantDeath Mutant(GameObject go, string type, float hp)
    {
        // Trigger box, health, death with its fire and laser effects, and a 0.2 s fade: the kit
        // both mutants share.
        go.AddComponent<BoxCollider>().isTrigger = true;
        EnemyHp(go, hp, "Flesh", "Mutant");
        MutantDeath d = Fill(go.AddComponent<MutantDeath>());
        d.mutantType = type;
        d.fxObj = SceneKit.Obj("Fire", go.transform, false);
        d.fxObjL = SceneKit.Obj("Laser", go.transform, false);
        d.fireFxScript = d.fxObj.AddComponent<PSMeshRendererUpdater>();
        d.laserFxScript = d.fxObjL.AddComponent<PSMeshRendererUpdater>();
        Fade(go, 0.2f);
        return d;
    }

    GameObject Hitbox(string name, Transform parent)
    {
        // Inactive trigger dealing 30; burnedPlayers starts empty and is filled by the damage
        // script.
        GameObject h = SceneKit.Obj(name, parent, false);
        h.AddComponent<BoxCollider>().isTrigger = true;
        FuegoStageDamage f = h.AddComponent<FuegoStageDamage>();
        f.burnedPlayers = new List<GameObject>();
        f.Damage = 30;
        f.typeOfDamage = "Normal";
        return h;
    }

    [Fact]
    public void MutantsPaceFlyTheirCircuitsAttackAndDie()
    {
        Health p1 = null, p2 = null;
        MutantLowMovement low = null;
        MutantHeadMove head = null;
        EngineHost.Build(() =>
        {
            World();
            p1 = Player("P1", 0, 0);
            p2 = Player("P2", 20, 1);
            GameObject lg = SceneKit.Obj("LowMutant");
            // z 3 sets the low mutant off the actors' plane; its intro point and limits sit at z
            // 0.
            lg.transform.position = new Vector3(4, 0, 3);
            // Built with 40 hp, but the assertion after the first step expects 60.
            MutantDeath ld = Mutant(lg, "LowMutant", 40);
            low = lg.AddComponent<MutantLowMovement>();
            low.hpScript = lg.GetComponent<Health>();
            low.hpScript.shieldOn = true;
            low.anim = ld.anim;
            low.speed = 2;
            low.OnIntro = true;
            low.introRotLeft = true;
            low.distanceRotIntro = 1;
            // Intro point at x 4; later it paces between x 2 and 6.
            low.introPos = At("Intro", 4, 0);
            low.leftMinPos = At("Left", 2, 0);
            low.rightMaxPos = At("Right", 6, 0);
            low.model3d = SceneKit.Obj("Model", lg.transform);
            // Yaw 90 faces right and 270 left; the model starts facing right.
            low.childRotRight = Quaternion.Euler(0, 90, 0);
            low.childRotLeft = Quaternion.Euler(0, 270, 0);
            low.rotchildSpeed = 0.5f;
            low.model3d.transform.rotation = low.childRotRight;
            // One second before the sensor re-arms, hence the 1.1 s wait after the bite.
            low.timeResetAttack = 1;
            low.canAttack = true;
            low.triggerSensorFront = SceneKit.Obj("Sensor", lg.transform, false);
            low.triggerSensorFront.AddComponent<MutantLowSensor>().moveScript = low;
            MutantLowAssistant la = Fill(low.model3d.AddComponent<MutantLowAssistant>());
            la.moveScript = low;
            la.hitboxHand = ld.attackHitBox = Hitbox("Hand", lg.transform);
            la.hitboxBite = ld.biteHitbox = Hitbox("Bite", lg.transform);
            ld.moveScriptLow = low;
            ld.isLow = true;
            ld.sdScript = lg.AddComponent<SelfDeactivate>();
            ld.sdScript.enabled = false;
            // The self-deactivate timer stays disabled here.
            ld.sdScript.timerOff = 5;

            GameObject hg = SceneKit.Obj("Brain");
            // The brain starts shielded at height 10 and flies in to startPos at (0, 5).
            hg.transform.position = new Vector3(0, 10, 0);
            MutantDeath hd = Mutant(hg, "Brain", 20);
            hd.GetComponent<Health>().shieldOn = true;
            head = Fill(hg.AddComponent<MutantHeadMove>());
            head.anim = hd.anim;
            head.intro = true;
            head.startPos = At("Start", 0, 5);
            head.speed = 10;
            head.loopSpeed = 10;
            head.timeAttack = 1.5f;
            head.floorLevel = 0.5f;
            head.fallSpeed = 6;
            head.leftBrain = SceneKit.Obj("LeftBrain", hg.transform);
            head.rightBrain = SceneKit.Obj("RightBrain", hg.transform);
            // The idle loop tops out at I3, height 8; the attack circuit ends at L2, (4, 1).
            head.circuitIdlePoints = new List<Transform> { At("I0", 0, 5), At("I1", 2, 5), At("I2", 2, 6), At("I3", 0, 8) };
            head.circuitPoints = new List<Transform> { At("L0", 0, 5), At("L1", 1, 2), At("L2", 4, 1) };
            MutantHeadAssistant ha = Fill(hg.AddComponent<MutantHeadAssistant>());
            ha.moveScript = head;
            ha.attackHitbox = Hitbox("HeadHit", hg.transform);
            hd.moveScriptHead = head;
            hd.assistantHead = ha;
        });
        // One frame, so the start-up code runs before the hp check.
        EngineHost.Step();
        Assert.Equal(60, low.hpScript.CurrentHp);

        // The head flies in shielded, then visits every idle point, the last one too.
        float top = 0;
        // The lambda keeps the highest y seen while idle, proving the head reached the last idle
        // point before its attack loop.
        Assert.True(EngineHost.RunUntil(() => { top = head.idle ? Mathf.Max(top, head.transform.position.y) : top; return head.OnLoop; }, 4f));
        Assert.False(head.GetComponent<Health>().shieldOn);
        Assert.Equal(8, top, 3);
        Assert.True(head.anim.GetBool("attack"));
        // Its attack loop ends on the final circuit point before it idles again.
        Assert.True(EngineHost.RunUntil(() => head.idle, 2f));
        // Exact equality: the loop ends precisely on L2, at z 0.
        Assert.Equal(new Vector3(4, 1, 0), head.transform.position);

        // The low mutant walks in, paces between its limits and attacks a player its sensor feels.
        Assert.True(EngineHost.RunUntil(() => low.onfight, 3f));
        Assert.False(low.hpScript.shieldOn);
        // The mutant paces down to its left limit at 2, then back past 5.
        Assert.True(EngineHost.RunUntil(() => low.transform.position.x <= 2, 2f));
        Assert.True(EngineHost.RunUntil(() => low.transform.position.x >= 5, 3f));
        // One stay message from P1 starts an attack: fighting, canAttack and the sensor all switch
        // off.
        low.triggerSensorFront.SendMessage("OnTriggerStay", p1.GetComponent<Collider>());
        Assert.False(low.onfight || low.canAttack || low.triggerSensorFront.activeSelf);
        Assert.True(low.anim.GetBool("attack") || low.anim.GetBool("bait"));
        MutantLowAssistant events = low.model3d.GetComponent<MutantLowAssistant>();
        events.SendMessage("AttackBite");
        // Two stays yet a single 30 loss, 5000 to 4970: a repeat touch during one bite is expected
        // to count once.
        events.hitboxBite.SendMessage("OnTriggerStay", p1.GetComponent<Collider>());
        events.hitboxBite.SendMessage("OnTriggerStay", p1.GetComponent<Collider>());
        Assert.Equal(4970, p1.CurrentHp);
        events.SendMessage("AttackBiteOff");
        Assert.True(low.onfight && !events.hitboxBite.activeSelf);
        // 1.1 s is past the 1 s reset, so the attack and the sensor are back.
        EngineHost.RunSeconds(1.1f);
        Assert.True(low.canAttack && low.triggerSensorFront.activeSelf);

        // Killed as it turns to the left, it stops turning; the body fades out two seconds later.
        Assert.True(EngineHost.RunUntil(() => low.rotateLeft, 4f));
        // 100 fire damage exceeds the mutant's health; the fire effect turns on.
        Hit(Shot(p2, "Fire", 100), low);
        Assert.True(low.isDead && low.anim.GetBool("dead"));
        Assert.True(low.GetComponent<MutantDeath>().fxObj.activeSelf);
        Quaternion turn = low.model3d.transform.rotation;
        float x = low.transform.position.x;
        EngineHost.RunSeconds(0.5f);
        // Exact quaternion equality: a dead mutant stops turning.
        Assert.True(turn == low.model3d.transform.rotation);
        Assert.Equal(x, low.transform.position.x);
        // The brain's shield dropped during its intro, so this 100-damage shot kills it.
        Hit(Shot(p2, "Normal", 100), head);
        // The left brain is detached; a null parent converts to false.
        Assert.True(head.isDead && !head.leftBrain.transform.parent);
        EngineHost.RunSeconds(2f);
        // It falls to floorLevel 0.5; the lower bound allows 0.11 of settling below it.
        Assert.InRange(head.transform.position.y, 0.39f, 0.5f);
        Assert.True(head.anim.GetBool("floor"));
        Assert.False(low.gameObject.activeSelf);
        // DestroyHead is the assistant's message; it hides the whole brain.
        head.GetComponent<MutantHeadAssistant>().SendMessage("DestroyHead");
        Assert.False(head.gameObject.activeSelf);
        Assert.Empty(EngineHost.Errors);
    }
}

public class AlienTests : EnemyRig
{
    // The rig's alien, its fire and laser scripts on their own effects.
    AlienDeath Alien(string name, string type, float x, float y, float hp)
    {
        // Calls the rig's builder explicitly, because this method hides it; fireFx is the object
        // the death component holds after Fill.
        AlienDeath d = EnemyRig.Alien(name, type, x, y, hp);
        d.fireScript = d.fireFx.AddComponent<PSMeshRendererUpdater>();
        d.LaserFx = SceneKit.Obj("LaserFx", d.transform, false);
        d.LaserScript = d.LaserFx.AddComponent<PSMeshRendererUpdater>();
        return d;
    }

    [Fact]
    public void DogBitesAndDiesThroughAlienDeathWhileABatTurnsSwoopsAndFalls()
    {
        Health p1 = null, p2 = null;
        ZombieDogMovement dog = null;
        BatMovement bat = null;
        EngineHost.Build(() =>
        {
            World();
            p1 = Player("P1", 0, 0);
            // The dog at 6 has P1 six units away and P2 eighteen, so P1 is the nearest.
            p2 = Player("P2", -12, 1);
            AlienDeath dd = Alien("Dog", "ZombieDog", 6, 0, 30);
            dog = dd.zombieDogScript = dd.gameObject.AddComponent<ZombieDogMovement>();
            dog.anim = dd.anim;
            dog.model = SceneKit.Obj("Model", dd.transform);
            dog.runSpeed = 4;
            dog.rotSpeed = 5;
            dog.bc = dd.GetComponent<BoxCollider>();
            dog.biteBc = SceneKit.Add<BoxCollider>("Bite", dd.transform);
            // The bite box stays off until a bite starts.
            dog.biteBc.enabled = false;
            dog.biteDistance = 1;
            dog.biteTime = 0.3f;
            dog.biteRate = 1;
            dog.soundScript = dd.soundScript;
            dog.timeOff = 1;

            AlienDeath bd = Alien("Bat", "Bat", 10, 6, 10);
            bat = bd.gameObject.AddComponent<BatMovement>();
            bat.anim = bd.anim;
            bat.model = SceneKit.Obj("Model", bd.transform);
            // The bat starts at a tenth of its size and grows to Xsize 1 at sizeUpSpeed 2; its
            // body box stays off until then.
            bat.model.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            bat.lookLeft = Quaternion.Euler(0, 270, 0);
            bat.lookRight = Quaternion.Euler(0, 90, 0);
            bat.model.transform.rotation = bat.lookRight;
            bat.speed = 2;
            bat.increaseSize = true;
            bat.sizeUpSpeed = 2;
            bat.Xsize = 1;
            bat.rotationSpeed = 1;
            bat.bc = bd.GetComponent<BoxCollider>();
            bat.bc.enabled = false;
            bat.attackBc = SceneKit.Add<BoxCollider>("Attack", bd.transform);
            bat.RaycastOrigin = bd.transform;
            bat.RayLength = 0.2f;
            bat.GroundLayer = 1 << Ground;
        });
        AlienSounds dogSounds = dog.soundScript;

        // The dog runs at the nearest player and bites with a fresh pitch; the bite box is on only while biting.
        Assert.True(EngineHost.RunUntil(() => dog.onBite, 3f));
        Assert.Same(p1.transform, dog.target);
        Assert.True(dog.biteBc.enabled && dog.anim.GetBool("Attack"));
        Assert.True(dogSounds.attackSource.isPlaying);
        // The pitch is randomised within 0.8 to 1.1, and must differ from the default 1.
        Assert.InRange(dogSounds.attackSource.pitch, 0.8f, 1.1f);
        Assert.NotEqual(1f, dogSounds.attackSource.pitch);
        // 0.4 s exceeds biteTime 0.3, so the bite box is off.
        EngineHost.RunSeconds(0.4f);
        Assert.False(dog.biteBc.enabled);

        // The bat grows in, then turns its model all the way round toward the player it swoops at.
        Assert.True(EngineHost.RunUntil(() => bat.bc.enabled, 1f));
        EngineHost.RunSeconds(1.6f);
        // Within 45° of the left-facing pose, with the bat below its start at (10, 6).
        Assert.True(Quaternion.Angle(bat.model.transform.rotation, bat.lookLeft) < 45f);
        Assert.True(bat.transform.position.x < 10 && bat.transform.position.y < 6);

        // 50 laser damage kills the 30-hp dog and shows its laser effect.
        Hit(Shot(p1, "BigLaser", 50), dog);
        Assert.True(dog.isDead && !dog.bc.enabled && !dog.biteBc.enabled);
        Assert.True(dog.GetComponent<AlienDeath>().LaserFx.activeSelf);
        Assert.True(dogSounds.deadSource.isPlaying);
        Hit(Shot(p2, "Normal", 50), bat);
        Assert.True(bat.isDead && bat.anim.GetBool("Dead"));
        float x = dog.transform.position.x;
        // The dead dog holds x exactly and stays active after 0.8 s, but is hidden within 4.8 s.
        EngineHost.RunSeconds(0.8f);
        Assert.Equal(x, dog.transform.position.x);
        Assert.True(dog.gameObject.activeSelf);
        EngineHost.RunSeconds(4f);
        Assert.False(dog.gameObject.activeSelf);
        // The bat falls to the floor and is hidden two seconds after landing.
        Assert.True(EngineHost.RunUntil(() => bat.floor, 5f));
        float y = bat.transform.position.y;
        // Landed near the floor; the 1.9 s and 0.2 s waits bracket a two-second hide delay.
        Assert.InRange(y, 0f, 0.3f);
        EngineHost.RunSeconds(1.9f);
        Assert.True(bat.gameObject.activeSelf);
        EngineHost.RunSeconds(0.2f);
        Assert.False(bat.gameObject.activeSelf);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void FlyDivesAtAPlayerAndTurnsBackWhenItIsGone()
    {
        GameObject p1 = null;
        FlyMovement fly = null;
        EngineHost.Build(() =>
        {
            World();
            // Only tag and position: this player has no collider or health, since the test checks
            // targeting alone.
            p1 = SceneKit.Obj("P1");
            p1.tag = "Player";
            p1.transform.position = new Vector3(0, 1, 0);
            AlienDeath fd = Alien("Fly", "Fly", 5, 5, 10);
            fly = fd.flyScript = fd.gameObject.AddComponent<FlyMovement>();
            fly.anim = fd.anim;
            fly.model = SceneKit.Obj("Model", fd.transform);
            fly.MasterCoCoon = SceneKit.Obj("Cocoon");
            // The cocoon sits three units above the fly, which starts circling (5, 5) at radius
            // 0.5.
            fly.MasterCoCoon.transform.position = new Vector3(5, 8, 0);
            fly.Idle = true;
            fly.canAttack = true;
            fly.rotationCenter = At("Center", 5, 5);
            fly.rotationRadius = 0.5f;
            fly.angularSpeed = 3;
            fly.startPoint = At("StartPoint", 5, 5);
            fly.maxHeight = 2;
            fly.distanceTargetAttack = 1.5f;
            fly.durationb = 1;
            // Limits at ±50, so they never constrain the dive.
            fly.limitRightX = 50;
            fly.limitLeftX = -50;
            fly.rotSpeed = 5;
            fly.lookLeft = Quaternion.Euler(0, 270, 0);
            fly.lookRight = Quaternion.Euler(0, 90, 0);
            fly.bc = fd.GetComponent<BoxCollider>();
            fly.attackBc = SceneKit.Add<BoxCollider>("Attack", fd.transform);
            fly.RaycastOrigin = fd.transform;
            fly.RayLength = 0.2f;
            fly.GroundLayer = 1 << Ground;
            fly.downSpeed = 4;
        });
        Assert.True(EngineHost.RunUntil(() => fly.onAttack, 8f));
        EngineHost.RunSeconds(0.3f);
        Assert.True(fly.onAttack && !fly.targetDead);
        Assert.True(EngineHost.RunUntil(() => fly.anim.GetBool("Attack"), 4f));
        // With its target gone, two frames must be enough to turn the fly back and switch its
        // attack box off.
        p1.SetActive(false);
        EngineHost.Step(2);
        Assert.True(fly.returning || fly.preIdle);
        Assert.False(fly.attackBc.enabled);
        Assert.Empty(EngineHost.Errors);
    }
}

public class AircraftTests : EnemyRig
{
    [Fact]
    public void JetsDescendStrafeAndBombPlayersFromThePoolAndPatrolWhenNoneIsLeft()
    {
        Health p1 = null, p2 = null;
        ShootingJet shooter = null;
        JetBombAttack bomber = null;
        EngineHost.Build(() =>
        {
            // Jet bullets deal 25 through their hitbox; dropped bombs deal 60 as SmallExplotion.
            // Two copies of each are pooled.
            GameObject bullet = JetShot("JetBullet");
            GameObject bomb = Prefab("JetBomb", trigger: true);
            BaseMgBullet bb = bomb.AddComponent<BaseMgBullet>();
            bb.isdroppedBomb = true;
            bb.speed = 4;
            bb.Damage = 60;
            bb.typeOfDamage = "SmallExplotion";
            World((bullet, 2), (bomb, 2));
            p1 = Player("P1", 2, 0);
            p2 = Player("P2", 3, 1);

            GameObject sj = SceneKit.Obj("ShootingJet");
            // Both jets start at height 12, above the air limits at 7; the shooter left of the
            // players, the bomber right.
            sj.transform.position = new Vector3(-4, 12, 0);
            Health sh = EnemyHp(sj, 50, "Metal", "Tank");
            shooter = Fill(sj.AddComponent<ShootingJet>());
            shooter.hpScript = sh;
            // One Animator serves both gun sides.
            shooter.animLeft = shooter.animRight = SceneKit.Add<Animator>("Guns", sj.transform);
            shooter.jetCabinet = SceneKit.Obj("Cabinet", sj.transform);
            shooter.leftSpawn = At("LeftGun", -4.5f, 12, sj.transform);
            shooter.rightSpawn = At("RightGun", -3.5f, 12, sj.transform);
            shooter.patrol = true;
            shooter.speedIdle = 6;
            shooter.speedToTarget = 6;
            shooter.rotSpeed = 3;
            // Yaw 0 faces right and 180 left, for both jets.
            shooter.rotRight = Quaternion.Euler(0, 0, 0);
            shooter.rotLeft = Quaternion.Euler(0, 180, 0);
            shooter.timeToShoot = 1;
            shooter.minTime = 1;
            shooter.maxTime = 2;
            shooter.bulletTag = "JetBullet";

            GameObject bj = SceneKit.Obj("BomberJet");
            bj.transform.position = new Vector3(14, 12, 0);
            Health bh = EnemyHp(bj, 50, "Metal", "Tank");
            bomber = Fill(bj.AddComponent<JetBombAttack>());
            bomber.hpScript = bh;
            bomber.jetCabinet = SceneKit.Obj("Cabinet", bj.transform);
            bomber.spawnerPos = At("Hatch", 14, 11.5f, bj.transform);
            bomber.bombTag = "JetBomb";
            bomber.patrol = true;
            bomber.speedIdle = 6;
            bomber.speedToTarget = 8;
            bomber.speedBombing = 8;
            bomber.rotSpeed = 3;
            bomber.rotRight = Quaternion.Euler(0, 0, 0);
            bomber.rotLeft = Quaternion.Euler(0, 180, 0);
            bomber.betweenBombsAttack = 0.2f;
            bomber.betweenBombsAttackFullScreen = 0.2f;
            bomber.resetAttackTimer = 0.5f;
        });
        // Both come down to cruise height (1.8 to 2.5 above the camera) and pick a run.
        Assert.True(EngineHost.RunUntil(() => !shooter.patrol && !bomber.patrol, 3f));
        // 3.8 to 4.5 is the camera's y of 2 plus the 1.8 to 2.5 cruise offset.
        Assert.InRange(shooter.transform.position.y, 3.8f, 4.5f);
        Assert.NotNull(shooter.target);
        Assert.True(bomber.targetAttack || bomber.fullScreenAttack);

        // The shooter strafes to a side of its player and fires two pooled shots at once.
        Assert.True(EngineHost.RunUntil(() => Pooled("JetBullet").Exists(o => o.activeSelf), 5f));
        GameObject shot = Pooled("JetBullet").Find(o => o.activeSelf);
        Assert.Same(shooter.gameObject, shot.GetComponent<BulletJetMovement>().hitboxOwner);
        Assert.True(shooter.ShootSound.isPlaying);
        BulletJetHitbox hb = shot.GetComponent<BulletJetMovement>().hitboxScript;
        hb.SendMessage("OnTriggerEnter", p1.GetComponent<Collider>());
        // 5000 - 25 = 4975; the bullet and its hitbox are both off after the hit.
        Assert.Equal(4975, p1.CurrentHp);
        Assert.False(shot.activeSelf || hb.gameObject.activeSelf);

        // The bomber drops its pooled bombs, three a run, the pool growing past its two.
        Assert.True(EngineHost.RunUntil(() => Pooled("JetBomb").Count >= 3, 6f));
        GameObject bomb = Pooled("JetBomb").Find(o => o.activeSelf);
        Assert.Same(bomber.gameObject, bomb.GetComponent<BaseMgBullet>().hitboxOwner);
        float y = bomb.transform.position.y;
        // Five frames of falling must lower the bomb.
        EngineHost.Step(5);
        Assert.True(bomb.transform.position.y < y);
        bomb.SendMessage("OnTriggerEnter", p2.GetComponent<Collider>());
        // 5000 - 60 = 4940.
        Assert.Equal(4940, p2.CurrentHp);
        Assert.False(bomb.activeSelf);

        // With both players gone the jets sweep between the camera's air limits instead of failing.
        EngineHost.RunUntil(() => bomber.targetAttack, 8f);
        p1.gameObject.SetActive(false);
        p2.gameObject.SetActive(false);
        EngineHost.RunSeconds(1f);
        Assert.Null(shooter.target);
        float sx = shooter.transform.position.x;
        EngineHost.RunSeconds(0.5f);
        // With no target the shooter keeps moving along x, between the camera's air limits.
        Assert.NotEqual(sx, shooter.transform.position.x);
        p1.gameObject.SetActive(true);
        EngineHost.RunSeconds(1f);
        // One reactivated player is enough for the shooter to take a target again.
        Assert.Same(p1.transform, shooter.target);
        Assert.Empty(EngineHost.Errors);
    }
}

public class RobotTests : EnemyRig
{
    [Fact]
    public void TankWakesFiresShedsItsPartsAndDiesAfterTheLastCheckpoint()
    {
        Health p1 = null, tankHp = null;
        StaticTankShoot tank = null;
        ActivateSoldiers wave = null;
        BodyPartsDestruction parts = null;
        EngineHost.Build(() =>
        {
            GameObject shell = Prefab("TankShell", trigger: true);
            // Tank shells move at speed 5; their damage is not set here. One copy is pooled.
            shell.AddComponent<BaseMgBullet>().speed = 5;
            World((shell, 1));
            p1 = Player("P1", 0, 0);
            GameObject tg = SceneKit.Obj("Tank");
            tg.transform.position = new Vector3(8, 1, 0);
            BoxCollider bc = tg.AddComponent<BoxCollider>();
            bc.isTrigger = true;
            tankHp = EnemyHp(tg, 100, "Metal", "Tank", "Tank");
            tankHp.shieldOn = true;
            // A terminator with four checkpoints; the plate loop below relies on exactly four.
            tankHp.terminator = true;
            tankHp.terminatorCheckpoints = new List<float> { 0, 0, 0, 0 };
            tank = Fill(tg.AddComponent<StaticTankShoot>());
            tank.hpScript = tankHp;
            tank.bulletTag = "TankShell";
            tank.spawnerBullet = At("Muzzle", 7, 1.5f, tg.transform);
            tank.tankHead = SceneKit.Obj("Head", tg.transform);
            tank.rotSpeed = 5;
            tank.timeBack = 0.3f;
            // Firing raises the cannon to 20° on z; the destroyed pose is -30°.
            tank.shootPos = Quaternion.Euler(0, 0, 20);
            RobotDeath rd = Fill(tg.AddComponent<RobotDeath>());
            rd.typeOfRobot = "Tank";
            rd.bc = bc;
            rd.tankCanon = tank.tankHead;
            rd.destroyedPos = Quaternion.Euler(0, 0, -30);
            rd.rotSpeed = 1;
            parts = Fill(tg.AddComponent<BodyPartsDestruction>());
            parts.bodyParts = new List<GameObject>();
            for (int i = 0; i < 4; i++)
            {
                parts.bodyParts.Add(SceneKit.Obj("Plate" + i, tg.transform));
            }
            parts.speed = 3;
            // Each plate leaves the list when it breaks off; timeOff 0.3 fits inside the 0.4 s
            // waits of the loop.
            parts.timeOff = 0.3f;
            wave = SceneKit.Add<ActivateSoldiers>("TankWave");
            wave.cameraScript = Cam;
            wave.enemies = new List<GameObject>();
            // A special wave: no ordinary enemies, just the tank under the TankLevel1 action.
            wave.specialAction = "TankLevel1";
            wave.specialEnemy = new List<GameObject> { tg };
        });
        BaseMgBullet gun = Shot(p1, "Normal", 21);
        EngineHost.RunSeconds(1f);
        // While the shield is on, a 21-damage hit leaves health at 100.
        Hit(gun, tankHp);
        Assert.Equal(100, tankHp.CurrentHp);

        // The camera's wave call takes the shield off and starts the cannon on its 4 s clock (easy).
        wave.SetEnemies();
        Assert.False(tankHp.shieldOn || wave.gameObject.activeSelf);
        // Up to 4.2 s, just past the 4 s firing clock.
        Assert.True(EngineHost.RunUntil(() => Pooled("TankShell")[0].activeSelf, 4.2f));
        Assert.Same(tank.gameObject, Pooled("TankShell")[0].GetComponent<BaseMgBullet>().hitboxOwner);
        Assert.True(tank.fireFx.isPlaying && tank.shootSound.isPlaying);

        // Each 20% checkpoint breaks one plate off; the hit after the fourth kills the tank.
        for (int i = 1; i <= 4; i++)
        {
            Hit(gun, tankHp);
            Assert.Equal(4 - i, parts.bodyParts.Count);
            EngineHost.RunSeconds(0.4f);
        }
        Assert.True(tank.halfDamageSmoke.isPlaying);
        // The fifth hit takes 16 below zero, and player 1 gets the 100 points.
        Hit(gun, tankHp);
        Assert.True(tankHp.dead);
        Assert.Equal(100, Settings.player1Points);
        // A dead tank is retagged "Floor", and its attack and script are off.
        Assert.Equal("Floor", tank.tag);
        Assert.False(tank.attack || tank.enabled);
        EngineHost.RunSeconds(2f);
        // Two seconds are enough for the cannon to reach the destroyed pose exactly.
        Assert.True(Quaternion.Euler(0, 0, -30) == tank.tankHead.transform.rotation);
        Assert.Empty(EngineHost.Errors);
    }
}
