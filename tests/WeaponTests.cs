// Player weapons, bombs and grenades, pickups on a player rig as the first stage holds it.
using System.Collections.Generic;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static SceneRig;

/// <summary>
/// Shared fixture for the weapon tests: it builds the floor, settings, bullet pool and camera,
/// wires players and enemies the way the stage does, and steps the engine while delivering trigger
/// entries between pooled colliders and enemy colliders.
/// </summary>
public abstract class WeaponRig : EngineTest
{
    /// <summary>
    /// Ground is the floor's layer and also the player's ground mask (1 &lt;&lt; 8 = 256);
    /// EnemyLayer gives the flame and laser masks 1 &lt;&lt; 10 = 1024.
    /// </summary>
    protected const int Ground = 8, EnemyLayer = 10;
    /// <summary>
    /// The order of Names is the weapon index used everywhere: crate weaponNumber, the allWeapons
    /// children, the HUD letters and PlayerData.weaponNames. So 1 is Laser, 2 Chaser, 3 Flame, 4
    /// Spread and 6 Rocket, which is how the tests pick slot ids.
    /// </summary>
    protected static readonly string[] Names = { "BaseMG", "Laser", "Chaser", "Flame", "Spread", "Shotgun", "Rocket", "SuperMG" };
    protected SettingsGamemanagger Settings;
    protected ObjectPooler Pool;
    /// <summary>
    /// Colliders that Run checks every pooled collider against; only Enemy adds to it, so pooled
    /// shots are never delivered to players here.
    /// </summary>
    protected readonly List<Collider> Targets = new List<Collider>();
    /// <summary>
    /// Pairs of pooled collider and target that overlapped on the last step, so OnTriggerEnter goes
    /// out once per entry rather than every frame.
    /// </summary>
    readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

    /// <summary>
    /// Handles to one player's parts so tests can read them after the scene is built.
    /// </summary>
    protected class Rig
    {
        public GameObject Go;
        public PlayerMovement Move;
        public PlayerWeapon Wpn;
        public PlayerData Data;
        public Health Hp;
        public PlayerHolderDataCanvas Hud;
        public GameObject Model;
    }

    // Floor, settings (as the menus leave them), impact sounds, the bullet pool and a still camera.
    protected void World(bool backCam = false)
    {
        SceneRig.Floor(Ground);
        Settings = SceneKit.Add<SettingsGamemanagger>("Settings");
        // Disabled so Unity gives it no per-frame callbacks; the fields below are set directly, as
        // the menus would leave them.
        Settings.enabled = false;
        Settings.arcadeMode = true;
        Settings.isBackCamStage = backCam;
        // Three lives each; the HUD tests expect this to show as "02", and four lives as "03".
        Settings.player1Lives = Settings.player2Lives = 3;
        // Slot B starts as weapon 4 (Spread) for both players unless a test changes it before the
        // scene starts.
        Settings.player1SlotBId = Settings.player2SlotBId = 4;
        Fill(SceneKit.Add<MasterAudio>("Audio"));
        Pool = SceneKit.Add<ObjectPooler>("Pool");
        // Run, Active and Pooled(tag) all read pooledObjects, so it must exist before the first
        // step.
        Pool.pooledObjects = new List<GameObject>();
        Pool.itemsToPool = new List<ObjectPoolItem>();
        // Every base-MG level tag, the back-camera tag and the spread tags share one bullet: speed
        // 25, damage 1, "Normal".
        foreach (string t in new[] { "Mg", "Mg2", "Mg4", "MgBack", "Spread", "SpreadBack", "SuperMg" })
        {
            Pooled(Bullet<BaseMgBullet>(t, b => { b.speed = 25; b.Damage = 1; b.typeOfDamage = "Normal"; b.impactTag = "Impact"; }));
        }
        // Damage 3 is the whole drop the chaser test expects from one hit (1000 to 997).
        Pooled(Bullet<ChaserBullet>("Chaser", b => { b.speed = 8; b.Damage = 3; b.typeOfDamage = "SmallExplotion"; b.impactTag = "Impact"; b.rotationSpeed = 720; b.timerToFollow = 0.05f; b.timerExplode = 3; }));
        Pooled(Bullet<ShotgunBullet>("Shotgun", b => { b.speed = 25; b.Damage = 4; b.typeOfDamage = "Normal"; b.impactTag = "Impact"; }));
        // Two rocket tags let the weapon level choose the pool; the slot test expects "Rocket2" at
        // level 2 and "Rocket" at level 0.
        foreach (string t in new[] { "Rocket", "Rocket2" })
        {
            Pooled(Bullet<RocketLauncherBullet>(t, b => { b.initialSpeed = b.speed = 15; b.maxSpeed = 30; b.increaseAmmount = 10; b.Damage = 10; b.typeOfDamage = "BigExplotion"; b.impactTag = "Impact"; b.timerVertical = 0.2f; b.initialVertical = 0.1f; }));
        }
        Pooled(Grenade());
        // Impact and Boom effects switch themselves off after 0.2 s; Boom is the grenade's
        // explosion tag and is counted with Active("Boom").
        Pooled(Bullet<SelfDeactivate>("Impact", e => e.timerOff = 0.2f));
        Pooled(Bullet<SelfDeactivate>("Boom", e => e.timerOff = 0.2f));
        GameObject cam = SceneKit.Obj("Camera");
        // Tagged MainCamera so lookups of the main camera by tag find this object.
        cam.tag = "MainCamera";
        CamPlataforma c = cam.AddComponent<CamPlataforma>();
        // The camera component is disabled so it keeps still; its limits are only data for code
        // that reads them.
        c.enabled = false;
        c.XLimitLeft = -50;
        c.XLimitRight = 50;
        c.XLimitRightZ = 10;
        c.maxXdistance = 10;
    }

    /// <summary>
    /// Two copies of each prefab go into the pool list.
    /// </summary>
    void Pooled(GameObject prefab)
    {
        Pool.itemsToPool.Add(new ObjectPoolItem { objectToPool = prefab, amountToPool = 2 });
    }

    /// <summary>
    /// Builds a pool prefab named and tagged with the pool tag, with a 0.3 unit trigger box, then
    /// lets the caller set up the component. A T already on the object is reused, otherwise one is
    /// added.
    /// </summary>
    static GameObject Bullet<T>(string tag, System.Action<T> set) where T : Component
    {
        GameObject go = SceneKit.Obj(tag, null, false);
        go.tag = tag;
        BoxCollider bc = go.AddComponent<BoxCollider>();
        bc.isTrigger = true;
        bc.size = new Vector3(0.3f, 0.3f, 0.3f);
        T c = go.GetComponent<T>() ?? go.AddComponent<T>();
        set?.Invoke(c);
        return go;
    }

    // The grenade prefab: body, model, fading material and the blast zone that the explosion opens.
    static GameObject Grenade()
    {
        // A throw uses Xvalue 4 and Yvalue 6, and the grenade goes off 1.5 s after it spawns; the
        // bomb test checks both sides of that time, at 1.4 s and 1.6 s.
        GameObject go = Bullet<Grenade>("Grenade", g => { g.Xvalue = 4; g.Yvalue = 6; g.timeToExplode = 1.5f; g.explotionTag = "Boom"; g.speedLerp = 3; g.fadeSpeed = 3; g.UseLerp = true; g.TimeToReactivate = 0.1f; });
        Grenade gr = go.GetComponent<Grenade>();
        // The Rigidbody is what the throw pushes; the bomb test expects a positive x velocity
        // right after spawning.
        gr.rb = go.AddComponent<Rigidbody>();
        gr.bombModel = SceneKit.Obj("Model", go.transform);
        gr.r = gr.bombModel.AddComponent<MeshRenderer>();
        gr.r.sharedMaterial = new Material((Shader)null);
        gr.hitboxDamage = SceneKit.Obj("Blast", go.transform, false);
        // A 5 unit trigger cube centred on the grenade reaches enemies up to 2.5 units away in
        // each axis. With the grenade one unit over Near at x 4, the box spans x 1.5 to 6.5 and so
        // also covers Far's collider at x 5 to 6.
        BoxCollider zone = gr.hitboxDamage.AddComponent<BoxCollider>();
        zone.isTrigger = true;
        zone.size = new Vector3(5, 5, 5);
        GrenadeZoneDamage z = gr.hitboxDamage.AddComponent<GrenadeZoneDamage>();
        // Damage 20 per blast takes a 30 hp enemy to 10, as the bomb test expects for each enemy
        // hit once.
        z.Damage = 20;
        z.typeOfDamage = "BigExplotion";
        z.hitEnemy = new List<GameObject>();
        z.master = gr;
        z.masterGo = go;
        // After 0.5 s the grenade is expected to be inactive again, with its model back on for
        // reuse.
        z.timeToReset = 0.5f;
        return go;
    }

    /// <summary>
    /// Adds a named child at a local offset, with pitch as the X rotation and yaw as the Y
    /// rotation.
    /// </summary>
    static Transform Child(string name, Transform parent, float x, float y, float z, float pitch = 0, float yaw = 0)
    {
        Transform t = SceneKit.Obj(name, parent).transform;
        t.localPosition = new Vector3(x, y, z);
        t.localRotation = Quaternion.Euler(pitch, yaw, 0);
        return t;
    }

    /// <summary>
    /// One muzzle per pitch, at height 1.3 and 0.8 ahead of the model. Spread gets pitches -8, 0
    /// and 8 plus -16 and 16 for the higher level, which makes the five Spread shots the tests
    /// count at level 1.
    /// </summary>
    static List<Transform> Guns(Transform model, string name, params float[] pitches)
    {
        List<Transform> list = new List<Transform>();
        foreach (float p in pitches)
        {
            list.Add(Child(name, model, 0, 1.3f, 0.8f, p));
        }
        return list;
    }

    static PlayerHolderDataCanvas Hud(string name)
    {
        PlayerHolderDataCanvas hud = SceneKit.Add<PlayerHolderDataCanvas>(name);
        // The tag is the canvas name ("CanvasPlayer1" for id 0), so code that finds a player's HUD
        // by tag gets this one.
        hud.gameObject.tag = name;
        Transform t = hud.transform;
        hud.canvasLettersA = new List<GameObject>();
        hud.canvasLettersB = new List<GameObject>();
        string dbg = "";
        // One A and one B letter image per weapon, indexed like Names.
        for (int i = 0; i < 8; i++)
        {
            hud.canvasLettersA.Add(SceneKit.Add<Image>("A" + Names[i], t).gameObject);
            hud.canvasLettersB.Add(SceneKit.Add<Image>("B" + Names[i], t).gameObject);
        }
        hud.bombText = SceneKit.Add<TMP_Text>("Bombs", t);
        hud.LifeText = SceneKit.Add<TMP_Text>("Lives", t);
        hud.skullImg = SceneKit.Obj("Skull", t, false);
        hud.hearthImg = SceneKit.Obj("Heart", t);
        hud.fireSlider = SceneKit.Add<Slider>("FireA", t);
        hud.fireSliderBSlot = SceneKit.Add<Slider>("FireB", t);
        hud.myDataCanvas = SceneKit.Obj("Data", t);
        hud.myContinueCanvas = SceneKit.Obj("Continue", t, false);
        hud.GameOverCanvas = SceneKit.Obj("GameOver", t, false);
        hud.wpnAbackground = SceneKit.Add<Image>("GunA", t).gameObject;
        hud.wpnBbackground = SceneKit.Add<Image>("GunB", t).gameObject;
        hud.fillSliderA = SceneKit.Add<Image>("FillA", t).gameObject;
        hud.fillSliderB = SceneKit.Add<Image>("FillB", t).gameObject;
        hud.OpacarAFill = SceneKit.Obj("DimA", t);
        hud.OpacarBFill = SceneKit.Obj("DimB", t);
        return hud;
    }

    // One player with its movement, weapons, HUD data and health, wired as the stage's player prefab.
    protected Rig Player(int id, Vector3 at)
    {
        Rig r = new Rig();
        // Ids are zero based and names one based: id 0 is Player1 with CanvasPlayer1.
        r.Hud = Hud("CanvasPlayer" + (id + 1));
        GameObject go = r.Go = SceneKit.Obj("Player" + (id + 1));
        Transform p = go.transform;
        go.tag = "Player";
        p.position = at;
        CharacterController cc = go.AddComponent<CharacterController>();
        // With centre y 1 and height 2 the capsule spans y 0 to 2 above the player's feet.
        cc.center = new Vector3(0, 1, 0);
        cc.height = 2;
        cc.radius = 0.4f;
        Animator anim = go.AddComponent<Animator>();
        go.AddComponent<KilledEnemy>().playerID = id;
        Transform model = (r.Model = SceneKit.Obj("Model", p)).transform;
        // Yaw 90 turns the model's forward axis onto world +X. A point at local (0, 1.3, 0.8)
        // under the model therefore sits 0.8 units along +X in the world, and local x maps to
        // world -Z.
        model.localRotation = Quaternion.Euler(0, 90, 0);

        PlayerMovement m = r.Move = go.AddComponent<PlayerMovement>();
        PlayerWeapon w = r.Wpn = go.AddComponent<PlayerWeapon>();
        PlayerData d = r.Data = go.AddComponent<PlayerData>();
        m.playerId = id;
        m.characterModel = r.Model;
        m.anim = anim;
        m.wpnScript = w;
        m.canMove = true;
        m.runSpeed = 4.4f;
        m.jumpSpeed = 10;
        m.crouchSpeed = 2;
        m.gravity = 20;
        m.rotSpeed = 5;
        m.timeToReJump = 0.2f;
        m.walkBuffLimit = m.CrouchBuffLimit = 0.2f;
        m.timeToCrouch = 0.1f;
        m.maxForceHorizontal = 3;
        m.negativeAmmount = 1;
        m.walkSpeedBackCam = 4;
        m.jumpSpeedBackCam = 10;
        m.myName = "Ray";
        // Two ground rays, 0.2 either side of the centre and 0.7 long, tested against the floor
        // layer.
        m.RaycastOrigin = Child("RayA", p, 0.2f, 0.5f, 0);
        m.RaycastOriginB = Child("RayB", p, -0.2f, 0.5f, 0);
        m.RayLength = 0.7f;
        m.GroundLayer = 1 << Ground;
        m.frontLegsOrig = Child("Legs", p, 0, 1, 0);
        m.rayLegsLength = 0.6f;
        // Mask 0 selects no layer.
        m.TanksLayer = 0;
        m.posSkull = SceneKit.Obj("Skull", p);
        m.posBodySkeleton = SceneKit.Obj("Skeleton", p);
        m.chestPos = Child("Chest", p, 0, 1.3f, 0);
        m.upPos = Child("Up", p, 0, 1.3f, 0);
        m.dwnPos = Child("Down", p, 0, 0.8f, 0);
        m.canvasPosToFollow = Child("Tag", p, 0, 2.5f, 0);
        m.canvasPosToFollowC = Child("TagC", p, 0, 2f, 0);
        m.canvasObj = SceneKit.Obj("Arrow", p);

        w.moveScript = m;
        w.soundScript = Fill(go.AddComponent<PlayerSounds>());
        w.dataScript = d;
        w.anim = anim;
        w.characterModel = r.Model;
        // One child per weapon under the model, in Names order, so allWeapons[i] is weapon i; the
        // crate test expects the picked weapon's child to be active.
        w.allWeapons = new List<GameObject>();
        foreach (string n in Names)
        {
            w.allWeapons.Add(SceneKit.Obj(n, model));
        }
        // Grenade points hang off the player, not the model, so their x offsets are already world
        // +X; the bomb test expects a new grenade at grenadeSpawnPoint's position.
        w.grenadeSpawnPoint = Child("Throw", p, 0.5f, 1.5f, 0);
        w.grenadeGuideUp = Child("ThrowUp", p, 0.5f, 1.5f, 0);
        w.grenadeGuideCrouch = Child("ThrowLow", p, 0.5f, 0.8f, 0);
        w.grenadeTagToUse = "Grenade";
        w.timeToNextGrenade = 0.2f;
        w.timeResetGrenades = 0.3f;
        w.maxTimeThrowGrenade = 1.5f;
        w.bulletSpawnPointsBaseMG = Guns(model, "MgGun", 0);
        w.bulletTagBaseMG = "Mg";
        w.bulletTagBaseMGLvl2 = "Mg2";
        w.bulletTagBaseMGLvl4 = "Mg4";
        w.bulletTagBaseMGBackCam = "MgBack";
        w.timeToNextShootBaseMg = Times(0.1f, 0.1f, 0.08f);
        w.bulletSpawnPointsChaser = Guns(model, "ChaserGun", 0);
        w.bulletTagChaserLvl3 = w.bulletTagChaserLvl4 = "Chaser";
        w.timeToNextShootChaser = Times(0.3f, 0.3f, 0.3f);
        // Starts empty; the chaser test expects ChaserDetector to add entering enemies, skip
        // duplicates and drop inactive or exiting ones.
        w.enemies = new List<Transform>();
        w.bulletSpawnPointsSpread = Guns(model, "SpreadGun", -8, 0, 8);
        w.bulletSpawnHighLevelSpreadAdd = Guns(model, "SpreadGunHigh", -16, 16);
        w.bulletTagSpread = "Spread";
        w.timeToNextShootSpread = Times(0.3f, 0.3f, 0.3f);
        // Under the yawed model these local x offsets become world z offsets of 0.3, 0 and -0.3,
        // and the level 2 set adds ±0.6. With the player at z 3 every shot starts within 2.4 to
        // 3.6, inside the 2.3 to 3.7 range the back-camera test checks.
        w.SpreadSpawnersBackCam = new List<Transform> { Child("BackSpread", model, -0.3f, 1.3f, 0.8f), Child("BackSpread", model, 0, 1.3f, 0.8f), Child("BackSpread", model, 0.3f, 1.3f, 0.8f) };
        w.SpreadSpawnersBackCamLvl2 = new List<Transform> { Child("BackSpread2", model, -0.6f, 1.3f, 0.8f), Child("BackSpread2", model, 0.6f, 1.3f, 0.8f) };
        w.spreadBulletTagCamBack = "SpreadBack";
        w.bulletSpawnPointsShotgun = Guns(model, "ShotGun", -3, 3);
        w.bulletTagShotgun = w.bulletTagShotgunLvl2 = "Shotgun";
        w.timeToNextShootShotgun = Times(0.5f, 0.5f, 0.5f);
        w.bulletSpawnPointsRocket = Guns(model, "RocketGun", 0);
        w.bulletTagRocket = "Rocket";
        w.bulletTagRocketLvl2 = "Rocket2";
        w.timeToNextShootRocket = Times(0.5f, 0.5f, 0.5f);
        w.bulletSpawnPointsSuperMG = Guns(model, "SuperGun", 0);
        w.bulletTagSuperMG = w.bulletTagSuperMGLvl2 = w.bulletTagSuperMGLvl3 = w.bulletTagSuperMGLvl4 = "SuperMg";
        w.timeToNextShootSuperMg = Times(0.1f, 0.1f, 0.1f, 0.1f);
        w.MachineGunModel = SceneKit.Obj("SuperGunModel", model);
        w.MachineGunModel.AddComponent<MeshRenderer>();
        w.SuperMgMaterial = new List<Material>();
        w.SuperMachineGunMuffle = new List<ParticleSystem>();
        // Four Super MG materials and four muzzle particle systems, named by their index.
        for (int i = 0; i < 4; i++)
        {
            w.SuperMgMaterial.Add(new Material((Shader)null) { name = "Super" + i });
            w.SuperMachineGunMuffle.Add(SceneKit.Add<ParticleSystem>("SuperMuzzle" + i, model));
        }

        // Flame thrower: fuel per level, refill, HUD fill colours, its damage ray and light.
        w.FlameShotMaxGas = Times(60, 80, 100);
        // The flame test expects about 30 of 60 fuel gone after 0.3 s of firing, a burn of about
        // 100 per second.
        w.GasDecreaseOnUse = 100;
        w.RecoveryGasTime = w.RecoveryGasTimeBSlot = 0.5f;
        w.gasFlameFx = SceneKit.Obj("GasFx", model);
        w.FireLight = SceneKit.Obj("FireLight", model, false);
        w.timeToFireLightOn = 0.2f;
        w.colorTimer = 0.05f;
        w.fillOn = Color.white;
        w.fillYellow = Color.yellow;
        w.fillBlack = Color.black;
        Fill(w);
        // The flame's damage ray hangs off the player; its origin and end points below sit under
        // the model, so their forward offsets of 4 standing and 5 moving point along world +X.
        FlameShot fs = w.flameshotDamageScript = SceneKit.Add<FlameShot>("FlameRay", p);
        fs.PlayerId = id;
        fs.moveScript = m;
        fs.Damage = 1;
        fs.typeOfDamage = "Fire";
        fs.hitboxOwner = go;
        fs.fireFx = w.FlameShotFire;
        fs.rayOrig = Child("FlameFrom", model, 0, 1.3f, 0.5f);
        fs.rayEndFrontStatic = Child("FlameTo", model, 0, 1.3f, 4);
        fs.rayEndFrontMovement = Child("FlameToRun", model, 0, 1.3f, 5);
        // The downward end sits one unit ahead and one below the feet.
        fs.rayEndDown = Child("FlameDown", p, 1, -1, 0);
        fs.referenciaX = go;
        fs.nextHitTimer = 0.1f;
        fs.myLayerMask = 1 << EnemyLayer;
        fs.rayBackCamOrigin = Child("FlameBackFrom", p, 0.5f, 1.3f, 0);
        fs.rayBackEnding = Child("FlameBackTo", p, 4, 1.3f, 0);
        // Heights used for crouching (0.7) and standing (1.3).
        fs.CrouchYPos = 0.7f;
        fs.StandYPos = 1.3f;

        // Laser: the beam and its end point, which sticks to what the ray meets.
        LaserScript beam = w.laserScript = SceneKit.Add<LaserScript>("LaserGun", model);
        // The beam starts at muzzle height, 0.6 ahead of the model.
        beam.transform.localPosition = new Vector3(0, 1.3f, 0.6f);
        beam.disableDelay = 0.2f;
        LaserZvalue lz = w.LaserSettings = SceneKit.Add<LaserZvalue>("LaserEnd", p);
        // At laser level 1 the test expects 3 damage per tick, so every drop on the first enemy is
        // a multiple of 3. The length of 7 reaches the enemy at x 3 before the one at 4.5.
        lz.LaserLength = Times(5, 7, 9);
        lz.LaserDamage = Times(2, 3, 4);
        lz.MagneticDuration = Times(0.5f, 0.5f, 0.5f);
        lz.hitboxOwner = go;
        lz.Player = go;
        lz.moveScript = m;
        lz.CustomPoint = Child("LaserPoint", p, 5, 1.3f, 0);
        lz.CustomPointDown = Child("LaserPointDown", p, 1, -1, 0);
        lz.CustomUpReference = Child("LaserUp", p, 0, 6, 0);
        // The end point starts at its own transform; the laser test expects LaserEnd to become the
        // struck enemy while firing and to return to defaultLaserEnd once the beam is off.
        lz.LaserEnd = lz.defaultLaserEnd = lz.transform;
        lz.RaycastStart = beam.transform;
        lz.laserScript = beam;
        // Beam and end point refer to each other, and the test expects endPoint to be replaced by
        // the struck enemy.
        beam.endPoint = lz.gameObject;
        lz.myLayerMask = 1 << EnemyLayer;
        lz.nextHitTimer = 0.1f;
        lz.typeDamage = "BigLaser";
        lz.UpBuffLimit = lz.lookCamLimit = 0.3f;
        // CallGrenade sits on the model because the bomb test sends "CallGrenadeSpawn" to the
        // model to spawn the grenade.
        model.gameObject.AddComponent<CallGrenade>().wpnScript = w;
        SceneKit.Add<ChaserDetector>("ChaserZone", p).wpnScript = w;

        d.playerId = id;
        d.weaponNames = new List<string>(Names);
        // Eight levels, all zero, one per weapon in Names order.
        d.weaponsLevels = new List<int>(new int[8]);
        d.LetterSpritesSlotA = new List<GameObject>();
        d.LetterSpritesSlotB = new List<GameObject>();
        d.playerWeaponScript = w;
        d.moveScript = m;
        d.InvokeSafeTime = 0.2f;
        d.colorOn = d.gunsOn = Color.white;
        d.colorOff = d.gunsOff = Color.gray;

        Health h = r.Hp = go.AddComponent<Health>();
        h.isPlayer = true;
        h.playerId = id;
        h.bodyType = "Flesh";
        h.typeOfCharacter = "Player";
        // One hit point; the shield test expects a 5 damage hit while shielded to leave it at 1.
        h.CurrentHp = 1;
        h.dataScript = d;
        h.moveScript = m;
        // The shield effect object starts inactive; the shield pickup test expects it on while the
        // shield lasts and off again later.
        h.shieldfxObj = SceneKit.Obj("Shield", p, false);
        h.shieldFxScript = h.shieldfxObj.AddComponent<PSMeshRendererUpdater>();
        return r;
    }

    // A standing enemy that counts kill points for whoever fired the lethal shot.
    protected Health Enemy(string name, float x, float hp, float z = 0)
    {
        // Enemy box: a 1 × 2.5 × 1 trigger standing on y 0, so at x 4 it covers x 3.5 to 4.5. Its
        // collider goes into Targets so pooled shots reach it through Run.
        GameObject go = SceneKit.Obj(name);
        go.tag = "Enemy";
        go.layer = EnemyLayer;
        go.transform.position = new Vector3(x, 0, z);
        BoxCollider bc = go.AddComponent<BoxCollider>();
        bc.isTrigger = true;
        bc.center = new Vector3(0, 1.25f, 0);
        bc.size = new Vector3(1, 2.5f, 1);
        Health h = go.AddComponent<Health>();
        h.bodyType = "Flesh";
        h.typeOfCharacter = "HumanEnemy";
        h.CurrentHp = hp;
        // Each kill is worth 100 points to the shooter; the tests expect 100 for one kill and 200
        // for two.
        h.pointsForPlayer = 100;
        go.AddComponent<EnemyHumanoidDeath>().TypeOfEnemy = "Dummy";
        Targets.Add(bc);
        return h;
    }

    // The host's part of physics: a trigger that starts overlapping a target gets OnTriggerEnter.
    protected void Run(float seconds)
    {
        // The frame count subtracts 0.0001 before rounding up, so a quotient that should be 6 but
        // comes out as 6.0000001 still gives 6 frames, and 5.9999999 also gives 6.
        for (int i = 0; i < Mathf.CeilToInt(seconds / EngineHost.FrameTime - 0.0001f); i++)
        {
            EngineHost.Step();
            // The pool list is copied first, since messages sent inside the loop can add pooled
            // objects and change the list being walked.
            foreach (GameObject o in Pool.pooledObjects.ToArray())
            {
                // includeInactive is true so children such as the grenade's blast zone are listed
                // while off; the active check below skips them until they switch on.
                foreach (Collider a in o.GetComponentsInChildren<Collider>(true))
                {
                    foreach (Collider b in Targets)
                    {
                        // The pair counts only while both objects are active in the hierarchy, the
                        // pooled collider is enabled and their boxes overlap.
                        bool on = a.gameObject.activeInHierarchy && a.enabled && b.gameObject.activeInHierarchy && Overlap(a.bounds, b.bounds);
                        // HashSet.Add returns false for a pair already touching, so only the first
                        // frame of an overlap sends OnTriggerEnter.
                        if (on && touching.Add((a, b)))
                        {
                            a.SendMessage("OnTriggerEnter", b);
                        }
                        else if (!on)
                        {
                            // Removing the pair when they part lets a reused bullet hit the same
                            // target again later.
                            touching.Remove((a, b));
                        }
                    }
                }
            }
        }
    }

    static bool Overlap(Bounds a, Bounds b)
    {
        // Axis-aligned box test with inclusive bounds, so boxes that only share a face still
        // count.
        return a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y && a.min.z <= b.max.z && a.max.z >= b.min.z;
    }

    /// <summary>
    /// Holds Shoot for the given time, then runs 0.1 s more so the release is seen before the next
    /// call.
    /// </summary>
    protected void Shoot(int player, float seconds)
    {
        InputDevice.Press(player, "Shoot");
        Run(seconds);
        InputDevice.Release(player, "Shoot");
        Run(0.1f);
    }

    /// <summary>
    /// A tap: 0.05 s down and 0.05 s up, so two taps in a row read as separate presses.
    /// </summary>
    protected void Press(int player, string action)
    {
        InputDevice.Press(player, action);
        Run(0.05f);
        InputDevice.Release(player, action);
        Run(0.05f);
    }

    /// <summary>
    /// Counts pooled copies of a tag that are currently active; Pooled(tag) below counts every
    /// copy, active or not.
    /// </summary>
    protected int Active(string tag)
    {
        return Pool.pooledObjects.FindAll(o => o.tag == tag && o.activeSelf).Count;
    }

    protected int Pooled(string tag)
    {
        return Pool.pooledObjects.FindAll(o => o.tag == tag).Count;
    }
}


public class WeaponTests : WeaponRig
{
    Rig P1, P2;

    /// <summary>
    /// The callback runs inside the build after P1 exists, so it can add enemies and change
    /// settings; the tests expect those settings to be read when the scene starts. The 0.3 s run
    /// lets start-up finish before any assertion.
    /// </summary>
    void Stage(System.Action more = null, bool backCam = false, float x = 0, float z = 0)
    {
        EngineHost.Build(() =>
        {
            World(backCam);
            P1 = Player(0, new Vector3(x, 0, z));
            more?.Invoke();
        });
        Run(0.3f);
    }

    // A weapon crate for each of the eight weapons, then fire at two enemies in a row.
    [Fact]
    public void EveryWeaponFromItsCrateFiresPooledShotsThatDamageEnemies()
    {
        // Near (40 hp, x 4) stands in front of Far (1000 hp, x 5.5) on the line of fire.
        Health near = null, far = null;
        GrabWeapon crate = null;
        Stage(() =>
        {
            near = Enemy("Near", 4, 40);
            far = Enemy("Far", 5.5f, 1000);
            crate = SceneKit.Add<GrabWeapon>("Crate");
            crate.cubeModel = SceneKit.Obj("Cube", crate.transform);
            crate.rotateSpeed = 90;
        });
        // An enemy walking through the crate does not take it.
        crate.SendMessage("OnTriggerEnter", near.GetComponent<Collider>());
        Assert.True(crate.gameObject.activeSelf);
        for (int i = 0; i < 8; i++)
        {
            // The same crate is reused for each weapon: it is given weapon i, reactivated and
            // touched by P1's collider.
            crate.weaponName = Names[i];
            crate.weaponNumber = i;
            crate.gameObject.SetActive(true);
            crate.SendMessage("OnTriggerEnter", P1.Go.GetComponent<Collider>());
            Assert.False(crate.gameObject.activeSelf);
            Run(0.3f);
            Assert.Equal(i, P1.Wpn.currentWeapon);
            Assert.True(P1.Wpn.allWeapons[i].activeSelf);
            Assert.True(P1.Data.LetterSpritesSlotA[i].activeSelf);
            Assert.Equal(Names[i], P1.Data.SlotAweapon);
            Assert.Equal(i, Settings.player1SlotAId);
            float before = near.CurrentHp;
            // 0.7 s of fire plus 0.5 s for slower shots such as the chaser and rocket to land.
            Shoot(0, 0.7f);
            Run(0.5f);
            Assert.True(near.CurrentHp < before, Names[i] + " did no damage");
        }
        // The first enemy died once (one kill credited) and took every shot meant for the one behind.
        Assert.True(near.dead);
        // 100 points means exactly one kill credited, even though Near is shot by every later
        // weapon after it died.
        Assert.Equal(100f, Settings.player1Points);
        Assert.Equal(1000f, far.CurrentHp);
        // Accepts the Mg pool grown by at most one copy past its two prefab copies.
        Assert.InRange(Pooled("Mg"), 2, 3);
        Assert.Empty(EngineHost.Errors);
    }

    // Slots A/B switch weapon and HUD; a switch while firing is ignored; levels pick the pools and spawners; two players apart.
    [Fact]
    public void SlotsLevelsAndHudPerPlayer()
    {
        Stage(() =>
        {
            // P1 has Spread at level 1 and Rocket at level 2; P2 has base MG at level 2 and Rocket
            // in slot B.
            Settings.p1SpreadLevel = 1;
            Settings.p1RocketLevel = 2;
            Settings.p2baseMgLevel = 2;
            Settings.player2SlotBId = 6;
            P2 = Player(1, new Vector3(-3, 0, 0));
        });
        // Ten bombs show as "10", three lives as "02".
        Assert.Equal("10", P1.Hud.bombText.text);
        Assert.Equal("02", P1.Hud.LifeText.text);
        Assert.Equal(Color.white, P1.Hud.canvasLettersA[0].GetComponent<Image>().color);
        Assert.True(P1.Hud.canvasLettersB[4].activeSelf);
        Assert.True(P2.Hud.canvasLettersB[6].activeSelf);
        Shoot(0, 0.05f);
        Shoot(1, 0.05f);
        // P2's base MG at level 2 is expected to use the "Mg4" pool, and P1's at level 0 the plain
        // "Mg" pool.
        Assert.Equal(1, Active("Mg4"));
        Assert.Equal(1, Active("Mg"));
        Assert.Equal(0, Active("Mg2"));

        // WeaponB is tapped while Shoot is held, and the slot is expected to stay 0.
        InputDevice.Press(0, "Shoot");
        Press(0, "WeaponB");
        InputDevice.Release(0, "Shoot");
        Assert.Equal(0, P1.Data.SlotInUse);
        Press(0, "WeaponB");
        Run(0.3f);
        Assert.Equal(1, P1.Data.SlotInUse);
        Assert.Equal(4, P1.Wpn.currentWeapon);
        Assert.True(P1.Wpn.usingBSlot);
        Assert.Equal(Color.gray, P1.Hud.canvasLettersA[0].GetComponent<Image>().color);
        Assert.Equal(Color.white, P1.Hud.canvasLettersB[4].GetComponent<Image>().color);
        Assert.Equal(Color.white, P1.Hud.wpnBbackground.GetComponent<Image>().color);
        Assert.True(P1.Hud.OpacarAFill.activeSelf);
        Assert.False(P1.Hud.OpacarBFill.activeSelf);
        Assert.Equal(0, P2.Data.SlotInUse);
        Shoot(0, 0.05f);
        // Three spread muzzles plus the two high ones at level 1 give five shots.
        Assert.Equal(5, Active("Spread"));
        // A crate taken on slot B replaces slot B's weapon, at that weapon's own level.
        GrabWeapon crate = SceneKit.Add<GrabWeapon>("Crate");
        crate.cubeModel = SceneKit.Obj("Cube", crate.transform);
        crate.weaponName = Names[6];
        crate.weaponNumber = 6;
        crate.SendMessage("OnTriggerEnter", P1.Go.GetComponent<Collider>());
        Run(0.6f);
        Assert.Equal(6, Settings.player1SlotBId);
        Assert.True(P1.Hud.canvasLettersB[6].activeSelf && !P1.Hud.canvasLettersB[4].activeSelf);
        Shoot(0, 0.05f);
        // Rocket level 2 is expected to fire from the "Rocket2" pool.
        Assert.Equal(1, Active("Rocket2"));

        Press(0, "WeaponA");
        Press(1, "WeaponB");
        Run(0.3f);
        Assert.Equal(0, P1.Wpn.currentWeapon);
        Assert.Equal(6, P2.Wpn.currentWeapon);
        Assert.Equal(0, P1.Wpn.BaseMgLevel);
        Assert.Equal(2, P2.Wpn.BaseMgLevel);
        Shoot(1, 0.05f);
        // P2's rocket is at level 0 and so uses "Rocket"; P1's earlier Rocket2 shot is not counted
        // here.
        Assert.Equal(1, Active("Rocket"));
        Assert.Empty(EngineHost.Errors);
    }

    // Fire meter: the flame burns fuel shown on the HUD slider, stops when empty, blinks the fill and refills a fifth.
    [Fact]
    public void FlameBurnsFuelStopsWhenEmptyAndRefills()
    {
        Health e = null;
        Stage(() =>
        {
            // Slot A is weapon 3, the flame, at level 0, with 60 fuel.
            Settings.player1SlotAId = 3;
            e = Enemy("Target", 3, 1000);
        });
        Assert.Equal(60f, P1.Hud.fireSlider.maxValue);
        Assert.Equal(60f, P1.Hud.fireSlider.value);
        InputDevice.Press(0, "Shoot");
        Run(0.3f);
        Assert.True(P1.Wpn.FlameShotFire.isPlaying);
        Assert.True(P1.Wpn.FireLight.activeSelf);
        // 0.3 s at about 100 per second burns about 30 of the 60.
        Assert.InRange(P1.Hud.fireSlider.value, 28f, 32f);
        Assert.True(e.CurrentHp < 1000);
        InputDevice.Release(0, "Shoot");
        Run(0.1f);
        Assert.False(P1.Wpn.FlameShotFire.isPlaying);
        Assert.False(P1.Wpn.FireLight.activeSelf);
        float hp = e.CurrentHp;
        Run(0.3f);
        // No flame damage is expected once the trigger is released.
        Assert.Equal(hp, e.CurrentHp);

        InputDevice.Press(0, "Shoot");
        // The remaining fuel (about 30) runs out within 0.3 s, so at 0.4 s the flame is expected
        // to be off even while Shoot is held.
        Run(0.4f);
        Assert.False(P1.Wpn.FlameShotFire.isPlaying);
        Assert.False(P1.Wpn.gasFlameFx.activeSelf);
        Run(0.1f);
        Color c1 = P1.Hud.fillSliderA.GetComponent<Image>().color;
        Run(0.05f);
        // The empty meter's fill is expected to change colour between two reads 0.05 s apart.
        Assert.NotEqual(c1, P1.Hud.fillSliderA.GetComponent<Image>().color);
        InputDevice.Release(0, "Shoot");
        Run(1.6f);
        // After release the meter refills to 12, a fifth of 60.
        Assert.Equal(12f, P1.Wpn.FlameShotCurrentGas);
        Assert.Equal(12f, P1.Hud.fireSlider.value);
        Assert.True(P1.Wpn.gasFlameFx.activeSelf);
        Assert.Empty(EngineHost.Errors);
    }

    // Homing: a chaser shot turns to the nearest detected enemy above the line of fire; a vanished enemy leaves the list.
    [Fact]
    public void ChaserShotsHomeOnDetectedEnemies()
    {
        Health high = null, gone = null;
        Stage(() =>
        {
            // Slot A is the chaser; High stands 3.5 units up, above muzzle height, and Gone 6 up.
            Settings.player1SlotAId = 2;
            high = Enemy("High", 4, 1000);
            high.transform.position = new Vector3(4, 3.5f, 0);
            gone = Enemy("Gone", 2, 1000);
            gone.transform.position = new Vector3(2, 6, 0);
        });
        ChaserDetector zone = P1.Go.GetComponentInChildren<ChaserDetector>();
        zone.SendMessage("OnTriggerEnter", high.GetComponent<Collider>());
        zone.SendMessage("OnTriggerEnter", gone.GetComponent<Collider>());
        // A repeated entry for High still leaves two entries, so the list holds no duplicates.
        zone.SendMessage("OnTriggerEnter", high.GetComponent<Collider>());
        Assert.Equal(2, P1.Wpn.enemies.Count);
        gone.gameObject.SetActive(false);
        Run(0.05f);
        Assert.Equal(new List<Transform> { high.transform }, P1.Wpn.enemies);
        Shoot(0, 0.05f);
        Run(1);
        // One chaser hit at 3 damage: 1000 to 997.
        Assert.Equal(997f, high.CurrentHp);
        Assert.Equal(high.transform, P1.Go.GetComponent<PlayerWeapon>().bestTarget);

        // After High leaves the zone the next shot is not expected to home, and High keeps 997.
        zone.SendMessage("OnTriggerExit", high.GetComponent<Collider>());
        Shoot(0, 0.05f);
        Run(1);
        Assert.Equal(997f, high.CurrentHp);
        Assert.Empty(EngineHost.Errors);
    }

    // Laser: the beam sticks to the first enemy and ticks damage by level; release turns it off after its delay.
    [Fact]
    public void LaserSticksToTheFirstEnemyAndTicksDamage()
    {
        Health first = null, second = null;
        Stage(() =>
        {
            Settings.player1SlotAId = 1;
            Settings.p1LaserLevel = 1;
            first = Enemy("First", 3, 1000);
            second = Enemy("Second", 4.5f, 1000);
        });
        InputDevice.Press(0, "Shoot");
        Run(0.5f);
        Assert.True(P1.Wpn.laserScript.IsLaserOn);
        Assert.Equal(first.transform, P1.Wpn.LaserSettings.LaserEnd);
        Assert.Equal(first.gameObject, P1.Wpn.laserScript.endPoint);
        // Only whole ticks of 3 damage have landed, and the farther enemy takes none.
        Assert.True(first.CurrentHp < 1000 && (1000 - first.CurrentHp) % 3 == 0);
        Assert.Equal(1000f, second.CurrentHp);
        Assert.True(MasterAudio.AudioResources.LaserDamaging[0]);
        InputDevice.Release(0, "Shoot");
        Run(0.1f);
        // 0.1 s after release the beam is still on, because disableDelay is 0.2 s; by 0.3 s it is
        // off and the end point is back to its default.
        Assert.True(P1.Wpn.laserScript.IsLaserOn);
        Run(0.2f);
        Assert.False(P1.Wpn.laserScript.IsLaserOn);
        Assert.Equal(P1.Wpn.LaserSettings.defaultLaserEnd, P1.Wpn.LaserSettings.LaserEnd);
        Assert.False(MasterAudio.AudioResources.LaserDamaging[0]);
        Assert.Empty(EngineHost.Errors);
    }

    // Fault PlayerWeapon.cs:1559/1589: back-camera spread bullets keep their lane and credit their shooter.
    [Fact]
    public void BackCameraSpreadBulletsKeepTheirLaneAndOwner()
    {
        Health e = null;
        Stage(() =>
        {
            // Back-camera stage with the player at z 3 and a 1 hp enemy ahead at x 5, z 3.
            Settings.player1SlotAId = 4;
            Settings.p1SpreadLevel = 1;
            e = Enemy("Ahead", 5, 1, 3);
        }, true, 0, 3);
        Shoot(0, 0.05f);
        List<GameObject> shots = Pool.pooledObjects.FindAll(o => o.tag == "SpreadBack" && o.activeSelf);
        Assert.Equal(5, shots.Count);
        foreach (GameObject s in shots)
        {
            Assert.Equal(P1.Go, s.GetComponent<BaseMgBullet>().hitboxOwner);
            // Each shot starts within 0.7 of the player's lane at z 3.
            Assert.InRange(s.transform.position.z, 2.3f, 3.7f);
        }
        Run(0.3f);
        Assert.True(e.dead);
        // 100 points means the kill was credited to player 1 as the shooter.
        Assert.Equal(100f, Settings.player1Points);
        Assert.Empty(EngineHost.Errors);
    }

    // Fault PlayerData.cs ChangeWeaponSlotB: slot B's level goes to slot B's weapon, not slot A's (here the flame's refill).
    [Fact]
    public void SlotBLevelGoesToSlotBWeapon()
    {
        Stage(() =>
        {
            // Slot A is the flame at level 2 (100 fuel) and Spread is at level 1 for slot B.
            Settings.player1SlotAId = 3;
            Settings.p1FireLevel = 2;
            Settings.p1SpreadLevel = 1;
        });
        // 1.1 s at about 100 per second empties even the level 2 tank of 100.
        Shoot(0, 1.1f);
        Assert.True(P1.Wpn.FlameShotCurrentGas <= 0);
        // As the first-person controller switches slots, with its own copy of the level.
        P1.Data.ChangeWeaponSlotB(4, 1, "Spread");
        Run(2);
        // After the slot B switch the flame keeps level 2, so its refill is a fifth of 100, which
        // is 20.
        Assert.Equal(2, P1.Wpn.FlameshotLevel);
        Assert.Equal(20f, P1.Wpn.FlameShotCurrentGas);
        Shoot(0, 0.05f);
        // Slot B's spread fires five shots at level 1.
        Assert.Equal(5, Active("Spread"));
        Assert.Empty(EngineHost.Errors);
    }
}

/// <summary>
/// Two players and two enemies for grenade and pickup tests: Near at x 4 and Far at x 5.5, both on
/// 30 hp by default.
/// </summary>
public class BombAndPickupTests : WeaponRig
{
    Rig P1, P2;
    Health Near, Far;

    void Stage(float nearHp = 30)
    {
        EngineHost.Build(() =>
        {
            World();
            P1 = Player(0, Vector3.zero);
            P2 = Player(1, new Vector3(-3, 0, 0));
            Near = Enemy("Near", 4, nearHp);
            Far = Enemy("Far", 5.5f, 30);
        });
        Run(0.3f);
    }

    /// <summary>
    /// The first active pooled grenade, or null if none is out.
    /// </summary>
    GameObject Grenade()
    {
        return Pool.pooledObjects.Find(o => o.tag == "Grenade" && o.activeSelf);
    }

    // Throw (count and HUD), the throw animation's event spawns a pooled grenade that blasts both enemies once.
    [Fact]
    public void GrenadeThrowBlastsNearbyEnemiesOnce()
    {
        Stage();
        Press(0, "Bomb");
        // One tap uses one of the ten bombs; P2's count is untouched.
        Assert.Equal(9, P1.Wpn.currentBombs);
        Assert.Equal("09", P1.Hud.bombText.text);
        Assert.Equal("10", P2.Hud.bombText.text);
        Assert.True(P1.Wpn.throwGrenade);
        // A second press during the throw, and shooting, do nothing.
        Press(0, "Bomb");
        Shoot(0, 0.1f);
        Assert.Equal(9, P1.Wpn.currentBombs);
        Assert.Equal(0, Active("Mg"));
        // Sent as the throw animation's event would be, through CallGrenade on the model.
        P1.Model.SendMessage("CallGrenadeSpawn");
        GameObject g = Grenade();
        Assert.Equal(P1.Go, g.GetComponent<Grenade>().hitboxOwner);
        Assert.Equal(P1.Wpn.grenadeSpawnPoint.position, g.transform.position);
        Assert.True(g.GetComponent<Rigidbody>().velocity.x > 0);
        // The host flies it onto the first enemy.
        g.transform.position = Near.transform.position + Vector3.up;
        g.SendMessage("OnTriggerEnter", Near.GetComponent<Collider>());
        // Both enemies take 20 once each (30 to 10), even though the grenade itself got entries
        // from both and the blast zone overlaps them both.
        g.SendMessage("OnTriggerEnter", Far.GetComponent<Collider>());
        Run(0.1f);
        Assert.False(g.GetComponent<Grenade>().bombModel.activeSelf);
        Assert.Equal(1, Active("Boom"));
        Assert.Equal(10f, Near.CurrentHp);
        Assert.Equal(10f, Far.CurrentHp);
        // The 0.5 s reset has passed, so the grenade is back in the pool with its model shown.
        Run(0.5f);
        Assert.False(g.activeSelf);
        Assert.True(g.GetComponent<Grenade>().bombModel.activeSelf);

        // Player 2's grenade is left alone and goes off on its timer, killing both for player 2.
        Press(1, "Bomb");
        P2.Model.SendMessage("CallGrenadeSpawn");
        g = Grenade();
        Assert.Equal(P2.Go, g.GetComponent<Grenade>().hitboxOwner);
        g.transform.position = Far.transform.position + new Vector3(0, 3, 0);
        // 1.4 s is under the 1.5 s fuse, so Far still has 10; by 1.6 s the blast of 20 has killed
        // both.
        Run(1.4f);
        Assert.Equal(10f, Far.CurrentHp);
        Run(0.2f);
        Assert.True(Near.dead && Far.dead);
        // Two kills at 100 each go to player 2 as the grenade's owner.
        Assert.Equal(200f, Settings.player2Points);
        Assert.Equal(0f, Settings.player1Points);
        Assert.Empty(EngineHost.Errors);
    }

    // Shield, bombs and life pickups for either player; a dropped item appears once when its enemy dies.
    [Fact]
    public void PickupsAndDroppedItems()
    {
        // Near has 3 hp so a short burst of 1 damage MG shots kills it.
        Stage(3);
        // The drop starts inactive and is tied to Near through DropItem, so it should appear only
        // when Near dies.
        GrabItem drop = SceneKit.Add<GrabItem>("Drop", null, false);
        drop.ItemName = "Life";
        drop.cubeModel = SceneKit.Obj("Cube", drop.transform);
        Near.gameObject.AddComponent<DropItem>().itemDrop = drop.gameObject;
        Near.dropScript = Near.GetComponent<DropItem>();
        Collider c1 = P1.Go.GetComponent<Collider>(), c2 = P2.Go.GetComponent<Collider>();

        // Builds an active pickup whose ItemName is its object name.
        GrabItem Item(string name)
        {
            GrabItem it = SceneKit.Add<GrabItem>(name);
            it.ItemName = name;
            it.cubeModel = SceneKit.Obj("Cube", it.transform);
            return it;
        }
        GrabItem bombs = Item("Bombs");
        // An enemy touching the pickup leaves it in place.
        bombs.SendMessage("OnTriggerEnter", Near.GetComponent<Collider>());
        Assert.True(bombs.gameObject.activeSelf);
        bombs.SendMessage("OnTriggerEnter", c1);
        Assert.False(bombs.gameObject.activeSelf);
        // A bomb pickup adds ten: 10 to 20.
        Assert.Equal(20, P1.Wpn.currentBombs);
        Assert.Equal("20", P1.Hud.bombText.text);

        Item("Life").SendMessage("OnTriggerEnter", c2);
        // A life pickup raises P2 from 3 to 4 lives ("03") and leaves P1 at 3.
        Assert.Equal(4, Settings.player2Lives);
        Assert.Equal("03", P2.Hud.LifeText.text);
        Assert.Equal(3, Settings.player1Lives);

        Item("Shield").SendMessage("OnTriggerEnter", c1);
        Run(0.1f);
        Assert.True(P1.Hp.shieldOn && P1.Hp.shieldfxObj.activeSelf);
        // While shielded a 5 damage hit leaves the player's single hit point.
        P1.Hp.ReceiveDamage("Normal", 5, Near.gameObject);
        Assert.Equal(1f, P1.Hp.CurrentHp);
        // After 7.5 s the shield and its effect are expected to be off.
        Run(7.5f);
        Assert.False(P1.Hp.shieldOn || P1.Hp.shieldfxObj.activeSelf);

        Shoot(0, 0.5f);
        Run(0.3f);
        Assert.True(Near.dead);
        Assert.True(drop.gameObject.activeSelf);
        drop.SendMessage("OnTriggerEnter", c1);
        // The dropped life goes to P1: 3 to 4, shown as "03".
        Assert.Equal(4, Settings.player1Lives);
        Assert.Equal("03", P1.Hud.LifeText.text);
        Shoot(0, 0.3f);
        Run(0.3f);
        // Shooting the dead enemy again does not bring the taken drop back.
        Assert.False(drop.gameObject.activeSelf);
        Assert.Empty(EngineHost.Errors);
    }
}
