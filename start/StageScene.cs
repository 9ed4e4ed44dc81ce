// The start's first stage: players (three characters each), camera, HUD, pause menu, platforms and soldiers, as the stage scene holds them.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static partial class Scenes
{
    public const string Stage1 = "Stage1";
    public const string ResetEng = "ResetSettings2";
    public const string ResetEsp = "ResetSettingsEsp2";
    /// <summary>
    /// Masks are built from these layers as 1 &lt;&lt; layer: the floor's 8 gives 256, the enemies'
    /// 10 gives 1024.
    /// </summary>
    public const int FloorLayer = 8;
    public const int PlayerLayer = 9;
    public const int EnemyLayer = 10;
    /// <summary>
    /// Character index c everywhere in the stage: 0 Ray, 1 Asuna, 2 Z; the P1 and P2 arrays and
    /// StartLevelConfig's lists follow this order.
    /// </summary>
    public static readonly string[] Characters = { "Ray", "Asuna", "Z" };
    /// <summary>
    /// A weapon's number is its index here; the HUD letters, the player's weapon objects, the
    /// crates and DescribeStage all use this order.
    /// </summary>
    public static readonly string[] WeaponNames = { "MachineGun", "Laser", "Chaser", "Flame", "Spread", "Shotgun", "Rocket", "SuperMG" };

    /// <summary>One player's rig: the scripts a player object carries.</summary>
    public sealed class PlayerRig
    {
        public GameObject Root;
        public PlayerMovement Move;
        public PlayerWeapon Weapon;
        public PlayerData Data;
        public Health Health;
        public PlayerDeath Death;
        public PlayerFadeRespawn Respawn;
        public PlayerColorConfig Colors;
        public PlayerFixedZ FixedZ;
        public SkinnedMeshRenderer Body;
    }

    /// <summary>What BuildStage1 laid out, for tests and for other builders that add to it.</summary>
    public sealed class StageRig
    {
        public CamPlataforma Cam;
        public StartLevelConfig Config;
        /// <summary>
        /// P1 and P2 are indexed by character index; Hud and Continue by player id 0 or 1.
        /// </summary>
        public PlayerRig[] P1 = new PlayerRig[3];
        public PlayerRig[] P2 = new PlayerRig[3];
        public PlayerHolderDataCanvas[] Hud = new PlayerHolderDataCanvas[2];
        public ContinueCanvas[] Continue = new ContinueCanvas[2];
        public ObjectPooler Pool;
        public Transform PoolHolder;
        public Transform Prefabs;
        public Plataforma Platform;
        public CameraChangePlanes PlaneZone;
        public List<SoldierMovement> Soldiers = new List<SoldierMovement>();
        public List<GrabWeapon> Crates = new List<GrabWeapon>();
        /// <summary>
        /// Filled by Tex, so each texture name is made once per rig.
        /// </summary>
        public Dictionary<string, Texture> Textures = new Dictionary<string, Texture>();
    }

    /// <summary>
    /// Set at the start of BuildStage1 to the new rig; DescribeStage reads its pool, so it relies
    /// on the stage having been built by BuildStage1.
    /// </summary>
    public static StageRig Stage;

    static partial void RegisterStage()
    {
        // The lambda drops the returned rig, which stays reachable through Stage.
        EngineHost.RegisterScene(Stage1, () => BuildStage1());
        EngineHost.RegisterScene(ResetEng, BuildResetScene);
        // Both language names of the reset scene get the same builder.
        EngineHost.RegisterScene(ResetEsp, BuildResetScene);
        s_describe[Stage1] = DescribeStage;
    }

    /// <summary>The reset scene the game over loads: clears the run and goes back to the main menu.</summary>
    public static void BuildResetScene()
    {
        // Settings are ensured first so ResetSettings has an instance even when a reset scene is
        // loaded on its own.
        EnsureSettings();
        Add<ResetSettings>("ResetSettings");
    }

    /// <summary>
    /// SettingsGamemanagger as the menu scene makes it (with the pause menu, game over screen and control
    /// mapper it owns); a stage started directly gets a one-player story run with Ray.
    /// </summary>
    public static SettingsGamemanagger EnsureSettings()
    {
        // An instance made earlier, for example by the menus, is returned as it is, with its
        // chosen characters and mode; only a stage started with none gets the default run below.
        if (SettingsGamemanagger.Instance != null)
        {
            return SettingsGamemanagger.Instance;
        }
        SettingsGamemanagger gm = BuildSettings("english");
        // The run's fields are written after the campaign reset, so they are the last values
        // written; p2GameOver true leaves player 2 out.
        gm.ResetCampaignValues();
        gm.storyMode = true;
        gm.p1Character = "Ray";
        gm.p1CharacterColor = "RayGreen";
        gm.p2Character = "Asuna";
        gm.p2CharacterColor = "AsunaRed";
        gm.p2GameOver = true;
        return gm;
    }

    /// <summary>Builds the first stage; returns its rig (also kept in Scenes.Stage).</summary>
    public static StageRig BuildStage1()
    {
        // Settings come first, since the debug keys below read the chosen characters from the
        // singleton.
        EnsureSettings();
        StageRig s = new StageRig();
        // Stage points to this rig from the start, while it is still being filled.
        Stage = s;
        // The floor mask, 1 << 8 = 256, given to the soldiers below.
        int ground = 1 << FloorLayer;

        MasterAudio audio = Add<MasterAudio>("MasterAudio");
        FillAudio(audio);
        // One flag per player for laser and fire damage, set after FillAudio, which fills only
        // sound fields.
        audio.LaserDamaging = new bool[2];
        audio.FireDamaging = new bool[2];
        SetGameTime speed = Add<SetGameTime>("GameTime");
        speed.NormalModeSpeed = 1f;
        // Turbo runs the game 1.2 times as fast as normal.
        speed.turboModeSpeed = 1.2f;

        // The project's collision matrix: players and soldiers pass through each other.
        Physics.IgnoreLayerCollision(PlayerLayer, EnemyLayer);
        // The floor spans x -20 to 140 and z -5 to 15 with its top at y 0; the ledge rises from 0
        // to 1.5 between x 12 and 16.
        Solid("Floor", new Vector3(60f, -0.5f, 5f), new Vector3(160f, 1f, 20f));
        Solid("Ledge", new Vector3(14f, 0.75f, 0.5f), new Vector3(4f, 1.5f, 6f));

        // Camera: follows the players, keeps them inside maxXdistance, owns the respawn points.
        Camera camera = Add<Camera>("Main Camera");
        // MainCamera is the tag Camera.main looks up.
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0f, 4f, -10f);
        CamPlataforma cam = camera.gameObject.AddComponent<CamPlataforma>();
        s.Cam = cam;
        // One entry per player.
        cam.PlayersXposition = new List<float> { 0f, 0f };
        cam.PlayersYposition = new List<float> { 0f, 0f };
        cam.minCamXposition = 0f;
        cam.p1Zposition = 0f;
        // Player 2 sits 1.2 deeper than player 1, the same z offset as player 2's path in the
        // plane zone.
        cam.p2Zposition = 1.2f;
        cam.CamSpeed = 2f;
        cam.maxXdistance = 8f;
        cam.XLimitRightZ = 6f;
        cam.small = 0.1f;
        cam.mid = 0.2f;
        cam.big = 0.4f;
        cam.timerSmall = 0.2f;
        cam.timerMid = 0.3f;
        cam.timerBig = 0.5f;
        cam.lerpSpeed = 4f;
        cam.timeToChangeDir = 0.05f;
        cam.fadeSpeed = 0.5f;
        cam.currentOstVolume = 1f;
        cam.stageMusic = Sound("StageMusic", camera.transform, 120f);
        cam.backgroundMusic = new List<AudioClip> { cam.stageMusic.clip, Clip("Boss", 90f) };
        cam.leftPos = Obj("LeftPos", camera.transform).transform;
        cam.leftPos.localPosition = new Vector3(-8f, 0f, 10f);
        cam.rightPos = Obj("RightPos", camera.transform).transform;
        cam.rightPos.localPosition = new Vector3(8f, 0f, 10f);
        cam.RespawnPositions = new List<Transform>();
        // Sixteen respawn points ride under the camera: x = -6 + 0.8·i runs from -6 to 6, and z
        // alternates 10 and 11.2 for even and odd i; i = 3 gives (-3.6, 2, 11.2).
        for (int i = 0; i < 16; i++)
        {
            Transform r = Obj("Respawn" + i, camera.transform).transform;
            r.localPosition = new Vector3(-6f + i * 0.8f, 2f, 10f + (i % 2) * 1.2f);
            cam.RespawnPositions.Add(r);
        }
        // Starts empty; nothing in this builder adds to it.
        cam.plRespawnScripts = new List<PlayerFadeRespawn>();

        // Pools: every player weapon's shots, the grenade, the soldiers' rifle shots, and their impacts and blasts.
        s.Prefabs = Obj("Prefabs", null, false).transform;
        // The Prefabs root is inactive, so the templates under it stay out of play; pooled copies
        // go under Pool instead.
        s.PoolHolder = Obj("Pool").transform;
        s.Pool = Add<ObjectPooler>("ObjectPooler");
        s.Pool.pooledObjects = new List<GameObject>();
        s.Pool.itemsToPool = new List<ObjectPoolItem>();
        foreach (string tag in new[] { "BulletMG", "BulletMG2", "BulletMG4", "BulletMGBack", "BulletSpread", "BulletSpreadBack", "BulletSuperMG" })
        {
            // The seven player machine-gun and spread tags share one set of values; the enemy
            // rifle shot below is the same but moves at 6 instead of 20.
            Shot<BaseMgBullet>(s, tag, b => { b.speed = 20f; b.Damage = 1f; b.typeOfDamage = "Normal"; b.impactTag = "ImpactMG"; });
        }
        Shot<BaseMgBullet>(s, "EnemyBullet", b => { b.speed = 6f; b.Damage = 1f; b.typeOfDamage = "Normal"; b.impactTag = "ImpactMG"; });
        Shot<ChaserBullet>(s, "BulletChaser", b => { b.speed = 8f; b.Damage = 3f; b.typeOfDamage = "SmallExplotion"; b.impactTag = "ImpactMG"; b.rotationSpeed = 720f; b.timerToFollow = 0.05f; b.timerExplode = 3f; });
        Shot<ShotgunBullet>(s, "BulletShotgun", b => { b.speed = 25f; b.Damage = 4f; b.typeOfDamage = "Normal"; b.impactTag = "ImpactMG"; b.myRender = b.gameObject.AddComponent<MeshRenderer>(); });
        foreach (string tag in new[] { "BulletRocket", "BulletRocket2" })
        {
            // Rockets start at 15 and may speed up to 30; both rocket levels use the same values.
            Shot<RocketLauncherBullet>(s, tag, b => { b.initialSpeed = b.speed = 15f; b.maxSpeed = 30f; b.increaseAmmount = 10f; b.Damage = 10f; b.typeOfDamage = "BigExplotion"; b.impactTag = "Explotion"; b.timerVertical = 0.2f; b.initialVertical = 0.1f; b.myRender = b.gameObject.AddComponent<MeshRenderer>(); });
        }
        // The set action runs after Shot has added the kinematic Rigidbody, which GrenadeParts
        // then takes over.
        Shot<Grenade>(s, "Grenade", g => { g.Xvalue = 4f; g.Yvalue = 6f; g.timeToExplode = 1.5f; g.explotionTag = "Explotion"; g.speedLerp = 3f; g.fadeSpeed = 3f; g.UseLerp = true; g.TimeToReactivate = 0.1f; GrenadeParts(g); });
        // Impacts and explosions switch themselves off after 0.2 and 0.5 s; shots name them
        // through impactTag.
        Shot<SelfDeactivate>(s, "ImpactMG", e => e.timerOff = 0.2f);
        Shot<SelfDeactivate>(s, "Explotion", e => e.timerOff = 0.5f);
        // Bullet limits just outside the view: a shot that leaves the screen goes back to its pool.
        foreach (float x in new[] { -14f, 14f })
        {
            // The two limits ride under the camera, 14 units to each side, so they follow the
            // view.
            GameObject limit = Obj("BulletLimit", camera.transform);
            limit.tag = "BulletLimit";
            limit.transform.localPosition = new Vector3(x, 0f, 10f);
            Hitbox(limit, new Vector3(1f, 30f, 30f));
        }

        // HUD and continue screen of each player.
        for (int id = 0; id < 2; id++)
        {
            // HUDs come before the players because the player loop adds prefabs to s.Continue[id],
            // which BuildHud creates.
            BuildHud(s, id);
        }

        // Players: the three characters of each player, off until StartLevelConfig turns the chosen one on.
        s.Config = Add<StartLevelConfig>("StartLevelConfig");
        s.Config.timeOn = 0.5f;
        s.Config.fadeTime = 0.5f;
        s.Config.speed = 0.05f;
        // The black cover starts opaque; DescribeStage prints its alpha only while it is above 0.
        s.Config.blackImg = Group("BlackCover", 1f);
        s.Config.player1 = new List<GameObject>();
        s.Config.player2 = new List<GameObject>();
        Transform players = Obj("Players").transform;
        for (int id = 0; id < 2; id++)
        {
            for (int c = 0; c < 3; c++)
            {
                // Each character is built twice: a live copy, inactive under Players at x -2 for
                // player 1 or -3 for player 2, and an inactive copy under Prefabs that the
                // player's continue screen keeps as that character's prefab.
                PlayerRig rig = BuildPlayer(s, id, c, players, false);
                rig.Root.transform.position = new Vector3(id == 0 ? -2f : -3f, 0f, 0f);
                (id == 0 ? s.P1 : s.P2)[c] = rig;
                (id == 0 ? s.Config.player1 : s.Config.player2).Add(rig.Root);
                PlayerRig prefab = BuildPlayer(s, id, c, s.Prefabs, true);
                s.Continue[id].thePlayerPrefab.Add(prefab.Root);
            }
        }

        // A moving platform over a gap, and the depth-plane change further on (its sensor turns it on).
        GameObject platform = Solid("Platform", new Vector3(24f, 1.5f, 0.5f), new Vector3(3f, 0.5f, 6f));
        // The platform travels between x 20 and 28, three units wide and half a unit thick.
        s.Platform = platform.AddComponent<Plataforma>();
        s.Platform.moveX = true;
        s.Platform.speedX = 2f;
        s.Platform.timeChangeDir = 3f;
        s.Platform.back = true;
        s.Platform.goLeft = false;
        s.Platform.targetA = new Vector3(20f, 1.5f, 0.5f);
        s.Platform.targetB = new Vector3(28f, 1.5f, 0.5f);
        s.Platform.divisor = 2f;
        s.Platform.myChilds = new List<GameObject>();
        s.Platform.playersMovementScript = new List<PlayerMovement>();
        s.Platform.ghost = Obj("Ghost", platform.transform).transform;
        // Its trigger box just above the top: a player standing on it rides it, one under it doesn't.
        Hitbox(platform, new Vector3(3f, 0.4f, 6f)).center = new Vector3(0f, 0.75f, 0f);
        // The plane zone is built inactive at x 40; the sensor at x 32 lists it.
        s.PlaneZone = BuildPlaneZone(camera.gameObject);
        // The camera's sensor, and the sensor zone it reaches on the way that turns the depth-plane change on.
        SensorCam sensor = Add<SensorCam>("SensorCam", camera.transform);
        sensor.tag = "SensorCam";
        sensor.transform.localPosition = new Vector3(0f, 4f, 10f);
        sensor.TheCamera = camera.gameObject;
        sensor.camScript = cam;
        Hitbox(sensor.gameObject, new Vector3(0.5f, 1f, 1f));
        // The kinematic Rigidbody lets the sensor's trigger box raise trigger events with the
        // static trigger zones it passes, which Unity sends only when one of the two colliders has
        // a Rigidbody.
        sensor.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        ActivateSoldiers planeSensor = Add<ActivateSoldiers>("PlaneChangeSensor");
        planeSensor.transform.position = new Vector3(32f, 4f, 0f);
        Hitbox(planeSensor.gameObject, new Vector3(1f, 20f, 20f));
        planeSensor.cameraScript = cam;
        planeSensor.enemies = new List<GameObject> { s.PlaneZone.gameObject };

        // Soldiers ahead of the players.
        s.Soldiers.Add(BuildSoldier(new Vector3(10f, 0f, 0f), ground));
        // Soldiers stand at x 10 and 20, ahead of the players' start at -2 and -3.
        s.Soldiers.Add(BuildSoldier(new Vector3(20f, 0f, 0f), ground));

        // The debug keys a stage holds: X, C, V kill the soldiers; M, N turn player 1 off and on, L, K player 2;
        // E, Q cycle player 1's weapons (on the player); the speed cap of a platform stage.
        SettingsGamemanagger gm = SettingsGamemanagger.Instance;
        // The kill keys get the soldiers' Health components in the order the soldiers were built.
        Add<InstantKillEnemy>("InstantKillEnemy").hpScript = s.Soldiers.ConvertAll(x => x.GetComponent<Health>());
        playersOnOff onOff = Add<playersOnOff>("PlayersOnOff");
        // IndexOf gives -1 for a name not in Characters, and Math.Max turns that into 0, Ray; "Z"
        // gives 2.
        onOff.player1 = s.P1[Math.Max(0, Array.IndexOf(Characters, gm.p1Character))].Root;
        onOff.player2 = s.P2[Math.Max(0, Array.IndexOf(Characters, gm.p2Character))].Root;
        Add<ResetDebug>("ResetDebug");

        // Weapon crates past the platform, one for each weapon but the base machine gun.
        for (int i = 1; i < 8; i++)
        {
            GrabWeapon crate = Add<GrabWeapon>("Crate" + WeaponNames[i]);
            // Crates i = 1 to 7 stand at x 28 + 3·i, from Laser at 31 to SuperMG at 49;
            // weaponNumber is the WeaponNames index, and index 0, the base machine gun, gets none.
            crate.transform.position = new Vector3(28f + i * 3f, 0.5f, 0f);
            Hitbox(crate.gameObject, new Vector3(0.8f, 0.8f, 2f));
            crate.weaponName = WeaponNames[i];
            crate.weaponNumber = i;
            crate.cubeModel = Obj("Cube", crate.transform);
            crate.rotateSpeed = 90f;
            s.Crates.Add(crate);
        }
        return s;
    }

    public static void AddPool(StageRig s, GameObject prefab, int amount)
    {
        // Every pool may grow past its starting amount and keeps its copies under PoolHolder.
        s.Pool.itemsToPool.Add(new ObjectPoolItem { objectToPool = prefab, amountToPool = amount, contenedor = s.PoolHolder, shouldExpand = true });
    }

    /// <summary>A pooled shot or effect prefab: tag, trigger box and kinematic body (so shots meet floors and limits; their scripts move them), its script set.</summary>
    static T Shot<T>(StageRig s, string tag, Action<T> set) where T : Behaviour
    {
        // The prefab is named and tagged with its pool tag, and made under the inactive Prefabs
        // root.
        T c = Add<T>(tag, s.Prefabs);
        c.tag = tag;
        Hitbox(c.gameObject, new Vector3(0.3f, 0.3f, 0.3f));
        c.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        set(c);
        // Eight copies of every shot and effect to start with.
        AddPool(s, c.gameObject, 8);
        return c;
    }

    /// <summary>The grenade's body, fading model and the blast zone its explosion opens.</summary>
    static void GrenadeParts(Grenade g)
    {
        // The grenade and its blast zone both deal 20 BigExplotion damage.
        g.Damage = 20f;
        g.typeOfDamage = "BigExplotion";
        g.rb = g.GetComponent<Rigidbody>();
        // A thrown grenade flies on its body and lands on floors with a solid box; its trigger box meets enemies.
        g.rb.isKinematic = false;
        // Z is frozen so a thrown grenade stays in the depth plane it was thrown in.
        g.rb.constraints = RigidbodyConstraints.FreezePositionZ;
        // This second box is solid, so the grenade lands on floors, while the trigger box from
        // Shot meets enemies.
        g.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.3f);
        g.bombModel = Obj("Model", g.transform);
        g.r = g.bombModel.AddComponent<MeshRenderer>();
        g.r.sharedMaterial = new Material((Shader)null);
        // The blast object starts inactive; DescribeStage reports a grenade as exploding while it
        // is active.
        g.hitboxDamage = Obj("Blast", g.transform, false);
        Hitbox(g.hitboxDamage, new Vector3(5f, 5f, 5f));
        GrenadeZoneDamage zone = g.hitboxDamage.AddComponent<GrenadeZoneDamage>();
        zone.Damage = 20f;
        zone.typeOfDamage = "BigExplotion";
        zone.hitEnemy = new List<GameObject>();
        zone.master = g;
        zone.masterGo = g.gameObject;
        zone.timeToReset = 0.5f;
    }

    static GameObject Solid(string name, Vector3 center, Vector3 size)
    {
        GameObject go = Obj(name);
        // Solids carry the Floor tag and layer 8, matching the 256 ground masks, and their boxes
        // are not triggers.
        go.tag = "Floor";
        go.layer = FloorLayer;
        go.transform.position = center;
        go.AddComponent<BoxCollider>().size = size;
        return go;
    }

    public static BoxCollider Hitbox(GameObject go, Vector3 size)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        // The box is returned so callers can move its center.
        box.isTrigger = true;
        return box;
    }

    static AudioClip Clip(string name, float seconds = 0.5f)
    {
        // The default half second gives 22050 samples.
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }

    /// <summary>Gives every public AudioSource field a source and every empty clip list three clips, as a sound script's inspector holds them.</summary>
    public static void FillAudio(Component c)
    {
        // Only public instance fields are visited.
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            // An AudioSource field gets a new source, named after the field and placed under the
            // component, only while it is null, so sources already set are kept.
            if (f.FieldType == typeof(AudioSource) && f.GetValue(c) == null)
            {
                f.SetValue(c, Sound(f.Name, c.transform));
            }
            if (f.FieldType == typeof(List<AudioClip>))
            {
                // A clip list field is replaced whatever it held, with three clips: name0 of 0.5
                // s, name1 of 2 s and name2 of 0.5 s.
                f.SetValue(c, new List<AudioClip> { Clip(f.Name + "0"), Clip(f.Name + "1", 2f), Clip(f.Name + "2") });
            }
        }
    }

    static Texture Tex(StageRig s, string name)
    {
        // Each texture name is made once per rig as a 64 × 64 texture, then shared by every player
        // rig that asks for it.
        if (!s.Textures.TryGetValue(name, out Texture t))
        {
            t = new Texture2D(64, 64);
            t.name = name;
            s.Textures[name] = t;
        }
        return t;
    }

    static void BuildHud(StageRig s, int id)
    {
        string name = "CanvasPlayer" + (id + 1);
        PlayerHolderDataCanvas hud = Add<PlayerHolderDataCanvas>(name);
        // The tag and name are CanvasPlayer1 or CanvasPlayer2; DescribeStage finds the HUD by this
        // name.
        hud.tag = name;
        s.Hud[id] = hud;
        Transform t = hud.transform;
        GameObject data = Obj("Data", t);
        hud.myDataCanvas = data;
        hud.canvasLettersA = new List<GameObject>();
        hud.canvasLettersB = new List<GameObject>();
        // Eight letters per slot, in WeaponNames order.
        for (int i = 0; i < 8; i++)
        {
            hud.canvasLettersA.Add(Add<Image>("LetterA_" + WeaponNames[i], data.transform).gameObject);
            hud.canvasLettersB.Add(Add<Image>("LetterB_" + WeaponNames[i], data.transform).gameObject);
        }
        hud.bombText = Add<TextMeshProUGUI>("Bombs", data.transform);
        hud.LifeText = Add<TextMeshProUGUI>("Lives", data.transform);
        // The skull starts hidden and the heart shown; below, slot A's dimmer starts hidden and
        // slot B's shown.
        hud.skullImg = Obj("Skull", data.transform, false);
        hud.hearthImg = Obj("Heart", data.transform);
        hud.fireSlider = Add<Slider>("FireSliderA", data.transform);
        hud.fireSliderBSlot = Add<Slider>("FireSliderB", data.transform);
        hud.wpnAbackground = Add<Image>("WeaponA", data.transform).gameObject;
        hud.wpnBbackground = Add<Image>("WeaponB", data.transform).gameObject;
        hud.fillSliderA = Add<Image>("FillA", hud.fireSlider.transform).gameObject;
        hud.fillSliderB = Add<Image>("FillB", hud.fireSliderBSlot.transform).gameObject;
        hud.OpacarAFill = Obj("DimA", data.transform, false);
        hud.OpacarBFill = Obj("DimB", data.transform);

        CanvasStoryModeManagger story = hud.gameObject.AddComponent<CanvasStoryModeManagger>();
        story.playerID = id;
        story.rankObj = Obj("Rank", data.transform);
        story.rankLetters = new List<GameObject>();
        foreach (string letter in new[] { "S", "A", "B", "C", "D", "E", "F" })
        {
            // Only the S letter starts shown, matching myRank S.
            story.rankLetters.Add(Obj("Rank" + letter, story.rankObj.transform, letter == "S"));
        }
        story.myRank = "S";
        story.arcadeObj = Group("Arcade", 1f, data.transform);
        story.bombObj = Obj("BombIcon", data.transform);
        story.zBombObj = Obj("ZBombIcon", data.transform, false);

        GameObject over = Obj("GameOver", t, false);
        hud.GameOverCanvas = over;
        // The continue screen starts inactive; DescribeStage finds it through
        // GetComponentInChildren, which returns only active components, so it is reported only
        // while shown.
        ContinueCanvas cont = Add<ContinueCanvas>("Continue", t, false);
        s.Continue[id] = cont;
        hud.myContinueCanvas = cont.gameObject;
        cont.playerId = id;
        cont.ContinueText = Add<TextMeshProUGUI>("ContinueText", cont.transform);
        cont.ContinueText.text = "Continue";
        cont.CreditsText = Add<TextMeshProUGUI>("CreditsText", cont.transform);
        cont.GameOverText = Add<TextMeshProUGUI>("GameOverText", cont.transform);
        cont.GameOverText.text = "Game Over";
        cont.colorOn = Color.yellow;
        cont.colorOff = Color.white;
        cont.colorOnCredits = Color.yellow;
        cont.colorOffCredits = Color.gray;
        // Starts empty; BuildStage1 adds three prefab roots per player, in character order.
        cont.thePlayerPrefab = new List<GameObject>();
        cont.respawnRotation = Quaternion.identity;
        cont.holderData = hud;
        cont.gameplayHud = data;
        cont.rayLength = 10f;
        cont.GroundLayer = 1 << FloorLayer;
        cont.RespawnPositions = new List<Transform>();
        cont.maxTimeWait = 1f;
        cont.gameOverCanvas = over;
        cont.gameOverTextChild = Add<TextMeshProUGUI>("GameOverText", over.transform);
    }

    static Transform Point(string name, Transform parent, Vector3 local)
    {
        Transform p = Obj(name, parent).transform;
        p.localPosition = local;
        return p;
    }

    static List<float> Levels(params float[] values)
    {
        // A list indexed by weapon level: the base machine gun's four values shorten the wait from
        // 0.15 s to 0.08 s.
        return new List<float>(values);
    }

    /// <summary>Muzzles under a weapon object, one a pitch (degrees), firing along the model's forward.</summary>
    static List<Transform> Guns(Transform weapon, string name, params float[] pitches)
    {
        List<Transform> list = new List<Transform>();
        foreach (float pitch in pitches)
        {
            // Every muzzle sits at the same local point and differs only in pitch about x: pitches
            // -8, 0 and 8 give a fan of three.
            Transform m = Point(name, weapon, new Vector3(0f, 1.3f, 0.8f));
            m.localRotation = Quaternion.Euler(pitch, 0f, 0f);
            list.Add(m);
        }
        return list;
    }

    /// <summary>One player object for player id with character c (0 Ray, 1 Asuna, 2 Z).</summary>
    public static PlayerRig BuildPlayer(StageRig s, int id, int c, Transform parent, bool active)
    {
        string character = Characters[c];
        int ground = 1 << FloorLayer;
        PlayerRig rig = new PlayerRig();
        GameObject root = Obj("Player" + (id + 1) + "_" + character, parent, active);
        rig.Root = root;
        root.tag = "Player";
        root.layer = PlayerLayer;
        Transform t = root.transform;
        CharacterController cc = root.AddComponent<CharacterController>();
        // A center of 1 with height 2 spans y 0 to 2, so the feet are at the root's origin.
        cc.center = new Vector3(0f, 1f, 0f);
        cc.height = 2f;
        cc.radius = 0.4f;

        GameObject model = Obj("Model", t);
        model.transform.localRotation = Quaternion.Euler(0f, 90f, 0f);
        Animator anim = model.AddComponent<Animator>();
        rig.Body = Add<SkinnedMeshRenderer>("Body", model.transform);
        rig.Body.sharedMaterial = new Material((Shader)null);
        List<SkinnedMeshRenderer> renderers = new List<SkinnedMeshRenderer> { rig.Body };
        // Only Asuna gets a hair renderer; the renderer list goes to the colour script.
        if (c == 1)
        {
            SkinnedMeshRenderer hair = Add<SkinnedMeshRenderer>("Hair", model.transform);
            hair.sharedMaterial = new Material((Shader)null);
            renderers.Add(hair);
        }
        GameObject weapons = Obj("Weapons", model.transform);

        PlayerMovement move = root.AddComponent<PlayerMovement>();
        PlayerWeapon wpn = root.AddComponent<PlayerWeapon>();
        PlayerData data = root.AddComponent<PlayerData>();
        Health health = root.AddComponent<Health>();
        PlayerDeath death = root.AddComponent<PlayerDeath>();
        PlayerFadeRespawn respawn = root.AddComponent<PlayerFadeRespawn>();
        PlayerSounds sounds = root.AddComponent<PlayerSounds>();
        PlayerColorConfig colors = root.AddComponent<PlayerColorConfig>();
        PlayerFixedZ fixedZ = root.AddComponent<PlayerFixedZ>();
        root.AddComponent<KilledEnemy>().playerID = id;
        if (id == 0)
        {
            // Only player 1's objects get the weapon-cycling test script.
            root.AddComponent<ChangeWeaponTest>();
        }
        rig.Move = move;
        rig.Weapon = wpn;
        rig.Data = data;
        rig.Health = health;
        rig.Death = death;
        rig.Respawn = respawn;
        rig.Colors = colors;
        rig.FixedZ = fixedZ;

        // Movement.
        move.playerId = id;
        move.myName = character;
        move.characterModel = model;
        move.anim = anim;
        move.wpnScript = wpn;
        move.canMove = true;
        // Run speeds are Ray 4.25, Asuna 4.1 and Z 4.4; Asuna jumps at 10.75, the others at 10.
        move.runSpeed = c == 0 ? 4.25f : c == 1 ? 4.1f : 4.4f;
        move.jumpSpeed = c == 1 ? 10.75f : 10f;
        move.airMoveSpeed = 4.25f;
        move.crouchSpeed = 0f;
        move.timeToReJump = 0.2f;
        move.walkBuffLimit = 0.15f;
        move.CrouchBuffLimit = 0.15f;
        move.timeToCrouch = 0.1f;
        move.gravity = 25f;
        move.rotSpeed = 8f;
        move.maxForceHorizontal = 3f;
        move.negativeAmmount = 1f;
        // Two ground rays, 0.3 to each side, start 0.2 above the feet and reach 0.4, so they end
        // 0.2 below the feet.
        move.RaycastOrigin = Point("GroundRayA", t, new Vector3(0.3f, 0.2f, 0f));
        move.RaycastOriginB = Point("GroundRayB", t, new Vector3(-0.3f, 0.2f, 0f));
        move.RayLength = 0.4f;
        move.GroundLayer = ground;
        move.frontLegsOrig = Point("Legs", t, new Vector3(0f, 0.5f, 0f));
        move.rayLegsLength = 0.6f;
        // Layer 11, mask 2048, the same mask the soldiers' front ray uses.
        move.TanksLayer = 1 << 11;
        move.posSkull = Obj("SkullPos", t);
        move.posBodySkeleton = Obj("BodyPos", t);
        move.chestPos = Point("Chest", t, new Vector3(0f, 1.3f, 0f));
        move.upPos = Point("ChestUp", t, new Vector3(0f, 1.3f, 0f));
        move.dwnPos = Point("ChestDown", t, new Vector3(0f, 0.8f, 0f));
        move.canvasPosToFollow = Point("CanvasPos", t, new Vector3(0f, 2.4f, 0f));
        move.canvasPosToFollowC = Point("CanvasPosCrouch", t, new Vector3(0f, 1.8f, 0f));
        move.canvasObj = Obj("Canvas2D", t);
        move.walkSpeedBackCam = 3.5f;
        move.jumpSpeedBackCam = 9f;

        // Weapons: the eight weapon objects (slot A's shown), their spawn points, pool tags, muzzles and levels.
        wpn.moveScript = move;
        wpn.soundScript = sounds;
        wpn.dataScript = data;
        wpn.anim = anim;
        wpn.characterModel = model;
        wpn.allWeapons = new List<GameObject>();
        for (int i = 0; i < 8; i++)
        {
            // Only weapon 0, the base machine gun, starts shown.
            wpn.allWeapons.Add(Obj(WeaponNames[i], weapons.transform, i == 0));
        }
        Transform gun = wpn.allWeapons[0].transform;
        wpn.bulletSpawnPointsBaseMG = Guns(gun, "Muzzle", 0f);
        wpn.bulletTagBaseMG = "BulletMG";
        wpn.bulletTagBaseMGLvl2 = "BulletMG2";
        // Level 3 reuses level 2's tag; each of these tags has a pool in BuildStage1.
        wpn.bulletTagBaseMGLvl3 = "BulletMG2";
        wpn.bulletTagBaseMGLvl4 = "BulletMG4";
        wpn.bulletTagBaseMGBackCam = "BulletMGBack";
        wpn.timeToNextShootBaseMg = Levels(0.15f, 0.1f, 0.08f, 0.08f);
        wpn.baseMachineGunMuffle = Add<ParticleSystem>("MuzzleFlash", gun);

        // Laser: the beam, and its end point that LaserZvalue places ahead and sticks to the first enemy the ray meets.
        LaserScript laser = Add<LaserScript>("Laser", wpn.allWeapons[1].transform);
        laser.transform.localPosition = new Vector3(0f, 1.3f, 0.6f);
        laser.disableDelay = 0.2f;
        wpn.laserScript = laser;
        // The laser's end point sits under the player root, not under the laser object.
        LaserZvalue lz = wpn.LaserSettings = Add<LaserZvalue>("LaserEnd", t);
        laser.endPoint = lz.gameObject;
        lz.moveScript = move;
        lz.laserScript = laser;
        lz.Player = root;
        lz.hitboxOwner = root;
        // Three values per laser level for length, damage and pull time.
        lz.LaserLength = Levels(5f, 7f, 9f);
        lz.LaserDamage = Levels(2f, 3f, 4f);
        lz.MagneticDuration = Levels(0.5f, 0.5f, 0.5f);
        lz.CustomPoint = Point("LaserPoint", t, new Vector3(5f, 1.3f, 0f));
        lz.CustomPointDown = Point("LaserPointDown", t, new Vector3(1f, -1f, 0f));
        lz.CustomUpReference = Point("LaserUp", t, new Vector3(0f, 6f, 0f));
        // LaserEnd starts as the default end, the end point's own transform.
        lz.LaserEnd = lz.defaultLaserEnd = lz.transform;
        lz.RaycastStart = laser.transform;
        // The laser's ray meets only the enemy layer, mask 1024.
        lz.myLayerMask = 1 << EnemyLayer;
        lz.nextHitTimer = 0.1f;
        lz.typeDamage = "BigLaser";
        lz.UpBuffLimit = 0.3f;
        lz.lookCamLimit = 0.3f;

        // Chaser: homing shots at the nearest enemy inside the detector zone around the player.
        Transform chaser = wpn.allWeapons[2].transform;
        wpn.bulletSpawnPointsChaser = Guns(chaser, "ChaserMuzzle", 0f);
        wpn.bulletTagChaserLvl3 = "BulletChaser";
        wpn.bulletTagChaserLvl4 = "BulletChaser";
        wpn.timeToNextShootChaser = Levels(0.3f, 0.25f, 0.15f, 0.15f);
        wpn.ChaserGunMuffle = Add<ParticleSystem>("ChaserFlash", chaser);
        wpn.enemies = new List<Transform>();
        ChaserDetector detector = Add<ChaserDetector>("ChaserZone", t);
        detector.wpnScript = wpn;
        // The detector's trigger box is 18 wide, 10 tall and 4 deep, centred 2 above the feet.
        Hitbox(detector.gameObject, new Vector3(18f, 10f, 4f)).center = new Vector3(0f, 2f, 0f);

        // Flame thrower: fuel per level, refill, HUD fill colours, its damage ray and light.
        Transform flame = wpn.allWeapons[3].transform;
        FlameShot fs = wpn.flameshotDamageScript = Add<FlameShot>("FlameDamage", flame);
        wpn.FlameShotFire = Add<ParticleSystem>("Flame", flame);
        wpn.FireLight = Obj("FireLight", flame, false);
        wpn.gasFlameFx = Obj("GasFlame", flame);
        wpn.GasResetSound = Sound("GasReset", flame);
        // Maximum fuel grows by 2 per level, from 10 to 16.
        wpn.FlameShotMaxGas = Levels(10f, 12f, 14f, 16f);
        wpn.timeToNextShootFlame = Levels(0.1f, 0.1f, 0.1f, 0.1f);
        wpn.GasDecreaseOnUse = 2f;
        wpn.RecoveryGasTime = 2f;
        wpn.RecoveryGasTimeBSlot = 2f;
        wpn.timeToFireLightOn = 0.2f;
        wpn.colorTimer = 0.1f;
        wpn.fillOn = Color.white;
        wpn.fillYellow = Color.yellow;
        wpn.fillBlack = Color.black;
        fs.PlayerId = id;
        fs.moveScript = move;
        fs.Damage = 1f;
        fs.typeOfDamage = "Fire";
        fs.hitboxOwner = root;
        fs.fireFx = wpn.FlameShotFire;
        // The flame's ray starts 0.5 ahead at chest height and ends 4 ahead, or 5 when running,
        // along the model's forward.
        fs.rayOrig = Point("FlameFrom", model.transform, new Vector3(0f, 1.3f, 0.5f));
        fs.rayEndFrontStatic = Point("FlameTo", model.transform, new Vector3(0f, 1.3f, 4f));
        fs.rayEndFrontMovement = Point("FlameToRun", model.transform, new Vector3(0f, 1.3f, 5f));
        fs.rayEndDown = Point("FlameDown", t, new Vector3(1f, -1f, 0f));
        fs.referenciaX = root;
        fs.nextHitTimer = 0.1f;
        fs.myLayerMask = 1 << EnemyLayer;
        fs.rayBackCamOrigin = Point("FlameBackFrom", t, new Vector3(0.5f, 1.3f, 0f));
        fs.rayBackEnding = Point("FlameBackTo", t, new Vector3(4f, 1.3f, 0f));
        fs.CrouchYPos = 0.7f;
        fs.StandYPos = 1.3f;

        // Spread, shotgun, rocket launcher and super machine gun: a fan of muzzles each.
        Transform spread = wpn.allWeapons[4].transform;
        // Three spread muzzles at -8, 0 and 8 degrees; the high-level list adds two more at -16
        // and 16.
        wpn.bulletSpawnPointsSpread = Guns(spread, "SpreadMuzzle", -8f, 0f, 8f);
        wpn.bulletSpawnHighLevelSpreadAdd = Guns(spread, "SpreadMuzzleHigh", -16f, 16f);
        wpn.bulletTagSpread = "BulletSpread";
        // For shots toward the back plane, the spread's muzzles are offset sideways rather than
        // pitched: three at -0.3, 0 and 0.3, and at level 2 two more at ±0.6.
        wpn.SpreadSpawnersBackCam = new List<Transform> { Point("BackSpread", spread, new Vector3(-0.3f, 1.3f, 0.8f)), Point("BackSpread", spread, new Vector3(0f, 1.3f, 0.8f)), Point("BackSpread", spread, new Vector3(0.3f, 1.3f, 0.8f)) };
        wpn.SpreadSpawnersBackCamLvl2 = new List<Transform> { Point("BackSpread2", spread, new Vector3(-0.6f, 1.3f, 0.8f)), Point("BackSpread2", spread, new Vector3(0.6f, 1.3f, 0.8f)) };
        wpn.spreadBulletTagCamBack = "BulletSpreadBack";
        wpn.timeToNextShootSpread = Levels(0.4f, 0.3f, 0.3f, 0.3f);
        wpn.SpreadGunMuffle = Add<ParticleSystem>("SpreadFlash", spread);
        Transform shotgun = wpn.allWeapons[5].transform;
        // Two shotgun muzzles at ±3 degrees; its wait list has three levels.
        wpn.bulletSpawnPointsShotgun = Guns(shotgun, "ShotgunMuzzle", -3f, 3f);
        wpn.bulletTagShotgun = "BulletShotgun";
        wpn.bulletTagShotgunLvl2 = "BulletShotgun";
        wpn.timeToNextShootShotgun = Levels(0.65f, 0.6f, 0.6f);
        wpn.ShootGunMuffle = Add<ParticleSystem>("ShotgunFlash", shotgun);
        Transform rocket = wpn.allWeapons[6].transform;
        wpn.bulletSpawnPointsRocket = Guns(rocket, "RocketMuzzle", 0f);
        wpn.bulletTagRocket = "BulletRocket";
        wpn.bulletTagRocketLvl2 = "BulletRocket2";
        wpn.timeToNextShootRocket = Levels(0.8f, 0.7f, 0.7f, 0.7f);
        wpn.RocketLauncherMuffle = Add<ParticleSystem>("RocketFlash", rocket);
        Transform super = wpn.allWeapons[7].transform;
        wpn.bulletSpawnPointsSuperMG = Guns(super, "SuperMgMuzzle", 0f);
        // All four super machine-gun levels share one tag.
        wpn.bulletTagSuperMG = wpn.bulletTagSuperMGLvl2 = wpn.bulletTagSuperMGLvl3 = wpn.bulletTagSuperMGLvl4 = "BulletSuperMG";
        wpn.timeToNextShootSuperMg = Levels(0.12f, 0.11f, 0.1f, 0.1f);
        wpn.MachineGunModel = Add<MeshRenderer>("SuperMgModel", super).gameObject;
        wpn.SuperMgMaterial = new List<Material>();
        wpn.SuperMachineGunMuffle = new List<ParticleSystem>();
        // Four materials, SuperMg0 to SuperMg3, each paired with its own muzzle flash.
        for (int i = 0; i < 4; i++)
        {
            wpn.SuperMgMaterial.Add(new Material((Shader)null) { name = "SuperMg" + i });
            wpn.SuperMachineGunMuffle.Add(Add<ParticleSystem>("SuperMgFlash" + i, super));
        }

        // Grenades: thrown from the hand when the throw animation's event reaches CallGrenade on the model.
        wpn.grenadeSpawnPoint = Point("GrenadeSpawn", t, new Vector3(0.5f, 1.5f, 0f));
        wpn.grenadeGuideUp = Point("GrenadeGuideUp", t, new Vector3(0.5f, 1.5f, 0f));
        // The crouch guide sits at 0.8, lower than the standing guide and the spawn point at 1.5.
        wpn.grenadeGuideCrouch = Point("GrenadeGuideCrouch", t, new Vector3(0.5f, 0.8f, 0f));
        wpn.grenadeTagToUse = "Grenade";
        wpn.timeToNextGrenade = 0.2f;
        wpn.timeResetGrenades = 0.5f;
        wpn.maxTimeThrowGrenade = 1.5f;
        // CallGrenade must be on the model: the ClipEvent below is on the model and sends its
        // messages with SendMessage, which reaches only that object's components.
        model.AddComponent<CallGrenade>().wpnScript = wpn;
        // 0.15 s after the model Animator's grenade parameter turns on, CallGrenadeSpawn is sent.
        ClipEvent.Add(model, "grenade", (0.15f, "CallGrenadeSpawn"));

        // HUD data, health, death and respawn.
        data.moveScript = move;
        data.playerWeaponScript = wpn;
        data.weaponNames = new List<string>(WeaponNames);
        // Eight levels, one per WeaponNames entry, all 0.
        data.weaponsLevels = new List<int>(new int[8]);
        data.LetterSpritesSlotA = new List<GameObject>();
        data.LetterSpritesSlotB = new List<GameObject>();
        data.InvokeSafeTime = 0.2f;
        data.colorOn = Color.white;
        data.colorOff = Color.gray;
        data.gunsOn = Color.white;
        data.gunsOff = Color.gray;

        health.isPlayer = true;
        health.bodyType = "Flesh";
        health.typeOfCharacter = "Player";
        // A player starts with 1 hp.
        health.CurrentHp = 1f;
        health.dataScript = data;
        health.moveScript = move;
        // Z is flagged by c == 2, here and in the death and colour scripts.
        health.isZ = c == 2;
        health.shieldfxObj = Obj("Shield", t, false);
        health.shieldFxScript = health.shieldfxObj.AddComponent<PSMeshRendererUpdater>();
        // The shield effect, like the death effects below, follows the body mesh.
        health.shieldFxScript.MeshObject = rig.Body.gameObject;

        death.playerID = id;
        death.anim = anim;
        death.playerResDataScript = respawn;
        death.isZ = c == 2;
        death.soldierRender = rig.Body;
        death.WeaponsMaster = weapons;
        death.fxsPos = move.chestPos;
        death.SkullPos = move.posSkull.transform;
        death.bodyPos = move.posBodySkeleton.transform;
        death.canvas2dPlayer = move.canvasObj;
        death.fxObj = Obj("FireFx", t, false);
        death.fireFxScript = death.fxObj.AddComponent<PSMeshRendererUpdater>();
        death.fxLaser = Obj("LaserFx", t, false);
        death.laserFxScript = death.fxLaser.AddComponent<PSMeshRendererUpdater>();
        death.fxPoison = Obj("PoisonFx", t, false);
        death.poisonFxScript = death.fxPoison.AddComponent<PSMeshRendererUpdater>();
        foreach (PSMeshRendererUpdater fx in new[] { death.fireFxScript, death.laserFxScript, death.poisonFxScript })
        {
            fx.MeshObject = rig.Body.gameObject;
        }
        // Three blood objects, all starting inactive.
        death.bloodFxObjects = new[] { Obj("Blood", t, false), Obj("BloodSkull", t, false), Obj("BloodBody", t, false) };

        // The respawn script starts disabled with no respawn points of its own.
        respawn.enabled = false;
        respawn.thePlayer = model;
        respawn.fadeSpeed = 2f;
        respawn.rayLength = 10f;
        respawn.GroundLayer = ground;
        respawn.RespawnPositions = new List<Transform>();
        respawn.maxTimeWait = 1f;

        // FillAudio fills only the sound and clip-list fields, so timerFix is set separately.
        FillAudio(sounds);
        sounds.timerFix = 0.3f;

        colors.playerID = id;
        colors.searchMaterialSkinnedObjects = renderers;
        colors.myMaterials = new List<Material>();
        colors.isRay = c == 0;
        colors.isAsuna = c == 1;
        colors.isZ = c == 2;
        // The colour textures come from the rig's cache, so all six player objects share them.
        colors.SpriteRayGreen = Tex(s, "RayGreen");
        colors.SpriteRayRed = Tex(s, "RayRed");
        colors.AsunaRed = Tex(s, "AsunaRed");
        colors.AsunaBlue = Tex(s, "AsunaBlue");
        colors.AsunaRedHair = Tex(s, "AsunaRedHair");
        colors.AsunaBlondeHair = Tex(s, "AsunaBlondeHair");
        // Z's material arrays carry the same names as in the selection scene.
        colors.arrayTest = new[] { new Material((Shader)null) { name = "Zorig" } };
        colors.arrayTestAlt = new[] { new Material((Shader)null) { name = "Zalt" } };

        fixedZ.moveScript = move;
        fixedZ.speedCorrect = 4f;
        return rig;
    }

    /// <summary>The zone that carries the players to the far depth plane (off until the stage's sensor turns it on).</summary>
    static CameraChangePlanes BuildPlaneZone(GameObject camera)
    {
        CameraChangePlanes zone = Add<CameraChangePlanes>("PlaneChangeZone", null, false);
        // The zone sits at x 40 with a 6 × 4 × 6 trigger box, inactive until turned on.
        zone.transform.position = new Vector3(40f, 0f, 0f);
        Hitbox(zone.gameObject, new Vector3(6f, 4f, 6f));
        zone.playersOnZone = new List<GameObject>();
        zone.circleGreen = Obj("GreenCircle", zone.transform);
        zone.mainCamera = camera;
        zone.Speed = 6f;
        zone.timeCheck = 0.5f;
        zone.YandZvalues = new Vector2(6f, -4f);
        zone.distAnimacion = new Vector3(0f, 4f, -10f);
        zone.zposP1 = 6f;
        zone.changeSpeed = 4f;
        zone.PathToFollow = new List<Transform>();
        zone.PathToFollowp2 = new List<Transform>();
        for (int i = 0; i < 7; i++)
        {
            float z = i * 1f;
            // Seven path points with z = i and y rising 0, 1, 2, 3 then falling 2, 1, 0: an arch
            // over the depth change. Player 2's point is one unit further left and 1.2 deeper,
            // e.g. i = 2 gives (0, 2, 2) and (-1, 2, 3.2).
            float y = i < 4 ? i * 1f : (6 - i) * 1f;
            zone.PathToFollow.Add(Point("PathP1_" + i, zone.transform, new Vector3(0f, y, z)));
            zone.PathToFollowp2.Add(Point("PathP2_" + i, zone.transform, new Vector3(-1f, y, z + 1.2f)));
        }
        return zone;
    }

    /// <summary>A rifle soldier (Health, death, sounds, celebration) standing at pos.</summary>
    public static SoldierMovement BuildSoldier(Vector3 pos, int groundMask)
    {
        GameObject go = Obj("Soldier");
        go.tag = "Enemy";
        go.layer = EnemyLayer;
        go.transform.position = pos;
        // Turned 180 degrees so the soldier faces -x, toward the players, matching lookLeft.
        go.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
        CharacterController cc = go.AddComponent<CharacterController>();
        cc.center = new Vector3(0f, 1f, 0f);
        cc.radius = 0.4f;
        GameObject model = Obj("Model", go.transform);
        model.transform.localRotation = Quaternion.Euler(0f, 90f, 0f);
        Animator anim = model.AddComponent<Animator>();
        SoldierMovement move = go.AddComponent<SoldierMovement>();
        move.typeOfMovement = "Rifle";
        move.characterModel = model;
        move.anim = anim;
        move.runSpeed = 2f;
        move.jumpSpeed = 8f;
        move.gravity = 25f;
        move.rotSpeed = 5f;
        move.lookLeft = true;
        move.timeForNextAttack = 2f;
        move.distanceToFlip = 1f;
        // The soldier attacks a player between 3 and 6 units away.
        move.minRangeAttack = 3f;
        move.maxRangeAttack = 6f;
        move.RaycastOrigin = Point("GroundRay", go.transform, new Vector3(0f, 0.2f, 0f));
        move.RayLength = 0.4f;
        move.GroundLayer = groundMask;
        move.RaycastFrontOrigin = Point("FrontRay", go.transform, new Vector3(0f, 0.5f, 0f));
        move.RayFrontLength = 0.5f;
        // Layer 11, mask 2048, the same mask as the players' TanksLayer.
        move.FrontLayer = 1 << 11;
        move.bulletSpawner = Point("BulletSpawn", model.transform, new Vector3(0f, 1.3f, 0.8f));
        move.bulletTag = "EnemyBullet";
        move.timeNextShot = 2f;
        move.fireFx = Add<ParticleSystem>("RifleFlash", model.transform);
        move.aimTime = 1f;
        move.aimTimeFixed = 1f;
        move.staticRifleBullets = new List<GameObject>();
        // The trigger box, 0.8 × 2 × 3 and centred at 1, covers heights 0 to 2.
        move.myHitbox = Hitbox(go, new Vector3(0.8f, 2f, 3f));
        move.myHitbox.center = new Vector3(0f, 1f, 0f);
        // The shooting script is on the model because the attack clip's events are sent there.
        model.AddComponent<SoldierRifleShoot>().moveScript = move;
        // The attack clip sends ShootToPlayer at 0.5 s and StopAttack at 1 s, the last event,
        // which also ends the clip.
        ClipEvent.Add(model, "attack", (0.5f, "ShootToPlayer"), (1f, "StopAttack"));

        Health health = go.AddComponent<Health>();
        health.bodyType = "Flesh";
        health.typeOfCharacter = "HumanEnemy";
        // A soldier has 3 hp and gives 100 points.
        health.CurrentHp = 3f;
        health.pointsForPlayer = 100f;
        EnemyHumanoidDeath death = go.AddComponent<EnemyHumanoidDeath>();
        death.TypeOfEnemy = "Soldier";
        death.anim = anim;
        death.enemyModel = model;
        death.FireFx = new List<GameObject> { Obj("FireFx", go.transform, false) };
        // Each effect list holds one object, with its mesh updater at the same index.
        death.fireFxScript = new List<PSMeshRendererUpdater> { death.FireFx[0].AddComponent<PSMeshRendererUpdater>() };
        death.ElectricityFx = new List<GameObject> { Obj("LaserFx", go.transform, false) };
        death.laserFxScript = new List<PSMeshRendererUpdater> { death.ElectricityFx[0].AddComponent<PSMeshRendererUpdater>() };
        death.PoisonFx = new List<GameObject> { Obj("PoisonFx", go.transform, false) };
        death.poisonFxScript = new List<PSMeshRendererUpdater> { death.PoisonFx[0].AddComponent<PSMeshRendererUpdater>() };
        death.BloodFx = Obj("Blood", go.transform, false);
        SoldierSounds sounds = go.AddComponent<SoldierSounds>();
        FillAudio(sounds);
        death.soundScript = sounds;
        KilledPlayer celebrate = go.AddComponent<KilledPlayer>();
        celebrate.Celebrate = true;
        celebrate.anim = anim;
        celebrate.numCelebrateAnimations = 2;
        celebrate.celebrationSeconds = 2f;
        // The taunt clip laughs, then its last event hands the soldier back to the fight.
        SoldierCelebrationReset reset = model.AddComponent<SoldierCelebrationReset>();
        reset.moveScript = move;
        reset.soundScript = sounds;
        // The taunt ends at 2 s, the same length as celebrationSeconds.
        ClipEvent.Add(model, "Taunt", (0.3f, "LaughSoldier"), (2f, "ResetCel"));
        EnemySoldierFadeOut fade = go.AddComponent<EnemySoldierFadeOut>();
        // The fade-out script starts disabled.
        fade.enabled = false;
        fade.myTypeOfEnemy = "Soldier";
        fade.SkinnedObjects = new List<GameObject> { Add<SkinnedMeshRenderer>("Body", model.transform).gameObject };
        fade.infestorPrefab = Obj("Infestor", go.transform, false);
        fade.explotionInfestor = Obj("InfestorExplotion", go.transform, false);
        fade.timeExplode = 1f;
        fade.timeOff = 0.5f;
        return move;
    }

    /// <summary>The active player object of a player id (a continue spawns a new one), or null.</summary>
    public static PlayerMovement ActivePlayer(int id)
    {
        // FindObjectsOfType returns only active objects, so inactive characters and prefabs are
        // skipped; the first one with this id is returned, and null when none is active.
        foreach (PlayerMovement m in UnityEngine.Object.FindObjectsOfType<PlayerMovement>())
        {
            if (m.playerId == id)
            {
                return m;
            }
        }
        return null;
    }

    static string DescribeStage()
    {
        StringBuilder sb = new StringBuilder();
        // The settings singleton is read without a check; BuildStage1 creates it through
        // EnsureSettings.
        SettingsGamemanagger gm = SettingsGamemanagger.Instance;
        CamPlataforma cam = UnityEngine.Object.FindObjectOfType<CamPlataforma>();
        if (cam != null)
        {
            sb.AppendFormat("camera x {0:0.0}", cam.transform.position.x);
        }
        StartLevelConfig config = UnityEngine.Object.FindObjectOfType<StartLevelConfig>();
        if (config != null && config.blackImg.alpha > 0f)
        {
            sb.AppendFormat(", black cover {0:0.00}", config.blackImg.alpha);
        }
        // While paused, the stored game speed is shown instead of the paused timeScale.
        sb.AppendFormat(", speed x{0:0.0}", gm.onPause ? gm.currentGameTime : Time.timeScale);
        for (int id = 0; id < 2; id++)
        {
            bool over = id == 0 ? gm.p1GameOver : gm.p2GameOver;
            PlayerMovement m = ActivePlayer(id);
            sb.AppendFormat("\nP{0}: ", id + 1);
            GameObject hud = GameObject.Find("CanvasPlayer" + (id + 1));
            // While the continue screen is active, its line replaces the player line.
            ContinueCanvas cont = hud != null ? hud.GetComponentInChildren<ContinueCanvas>() : null;
            if (cont != null)
            {
                sb.AppendFormat("continue? [{0}] credits {1}", cont.numCursor == 0 ? "Continue" : "Game Over", cont.CreditsText.text);
            }
            else if (m != null)
            {
                Vector3 p = m.transform.position;
                PlayerData d = m.GetComponent<PlayerData>();
                Health h = m.GetComponent<Health>();
                // Example: "Ray at (-2.0, 0.0, 0.0) facing right, hp 1, lives 3, bombs 5, weapon
                // MachineGun"; lives show "-" when the player has no life text.
                sb.AppendFormat("{0} at ({1:0.0}, {2:0.0}, {3:0.0}) facing {4}, hp {5}, lives {6}, bombs {7}, weapon {8}{9}{10}",
                    m.myName, p.x, p.y, p.z, m.lookLeft ? "left" : "right", h.CurrentHp, d.currentLifeText != null ? d.currentLifeText.text : "-",
                    d.currentBombs, WeaponNames[m.GetComponent<PlayerWeapon>().currentWeapon], h.shieldOn ? ", shield" : "", h.dead ? ", down" : "");
            }
            else
            {
                // With no active player: game over when the player is out and the HUD is found,
                // not playing when out without a HUD, otherwise down.
                sb.Append(over && hud != null ? "game over" : over ? "not playing" : "down");
            }
        }
        List<string> enemies = new List<string>();
        foreach (SoldierMovement soldier in UnityEngine.Object.FindObjectsOfType<SoldierMovement>())
        {
            enemies.Add(string.Format("x {0:0.0} hp {1}{2}", soldier.transform.position.x, soldier.GetComponent<Health>().CurrentHp, soldier.isDead ? " dead" : ""));
        }
        // Only player shots are counted: the enemy's EnemyBullet, the impacts, explosions and
        // grenades have tags that do not start with "Bullet".
        sb.AppendFormat("\nsoldiers: {0}; player shots in flight: {1}", enemies.Count > 0 ? string.Join(" | ", enemies) : "none", Stage.Pool.pooledObjects.FindAll(o => o.activeInHierarchy && o.tag.StartsWith("Bullet")).Count);
        foreach (Grenade g in UnityEngine.Object.FindObjectsOfType<Grenade>())
        {
            sb.AppendFormat("\ngrenade at ({0:0.0}, {1:0.0}){2}", g.transform.position.x, g.transform.position.y, g.hitboxDamage.activeSelf ? ", exploding" : "");
        }
        PauseMenu pause = UnityEngine.Object.FindObjectOfType<PauseMenu>();
        if (pause != null)
        {
            // The highlighted option, the one whose text gradient's top-left is colorOn, is shown
            // in brackets.
            sb.AppendFormat("\npaused by P{0}: {1}", pause.playerId + 1, string.Join(" | ", pause.textObjs.ConvertAll(x => x.colorGradient.topLeft == pause.colorOn ? "[" + x.text + "]" : x.text)));
        }
        else if (gm.onPause && gm.controlMapper != null && gm.controlMapper.isOpen)
        {
            sb.Append("\npaused (controls open)");
        }
        if (gm.gameOverScript != null && gm.gameOverScript.gameOverText.gameObject.activeInHierarchy)
        {
            sb.Append("\n" + gm.gameOverScript.gameOverText.text);
        }
        return sb.ToString();
    }
}

/// <summary>
/// The host's part of the animator, which plays no clips here: when the trigger or bool that starts a clip turns on in this
/// object's Animator, the clip's events are sent to this object at their times, as Unity sends animation events.
/// </summary>
public sealed class ClipEvent : MonoBehaviour
{
    /// <summary>
    /// The Animator trigger or bool that starts the clip.
    /// </summary>
    public string parameter;
    /// <summary>
    /// Parallel arrays in rising time order; the last time is also where the clip ends.
    /// </summary>
    public float[] times;
    public string[] messages;
    /// <summary>
    /// A negative clock means no clip is playing.
    /// </summary>
    float m_clock = -1f;
    /// <summary>
    /// Last frame's on state, so only a rise from off to on restarts the clip.
    /// </summary>
    bool m_on;

    public static void Add(GameObject model, string parameter, params (float time, string message)[] events)
    {
        // At least one event is needed, since Update reads the last time to end the clip.
        ClipEvent e = model.AddComponent<ClipEvent>();
        e.parameter = parameter;
        e.times = Array.ConvertAll(events, x => x.time);
        e.messages = Array.ConvertAll(events, x => x.message);
    }

    void Update()
    {
        Animator anim = GetComponent<Animator>();
        bool on = anim.GetTriggerState(parameter) || anim.GetBool(parameter);
        // The trigger is cleared every frame, so a trigger starts the clip once.
        anim.ResetTrigger(parameter);
        if (on && !m_on)
        {
            m_clock = 0f;
        }
        m_on = on;
        if (m_clock < 0f)
        {
            return;
        }
        // Each frame covers the half-open window [from, clock), so each event is sent once, and
        // one at time 0 goes out on the first frame. With events at 0.5 and 1 and 0.2 s frames,
        // the windows [0, 0.2), [0.2, 0.4), [0.4, 0.6) send the first event in the third frame.
        float from = m_clock;
        m_clock += Time.deltaTime;
        for (int i = 0; i < times.Length; i++)
        {
            if (times[i] >= from && times[i] < m_clock)
            {
                SendMessage(messages[i]);
            }
        }
        // The clip ends in the frame the clock passes the last time, after that frame's window has
        // sent the last event. A bool still on restarts it at 0; a trigger clip stops at -1.
        if (m_clock > times[times.Length - 1])
        {
            // A clip that a bool keeps on plays again, as a looping state does.
            m_on = anim.GetBool(parameter);
            m_clock = m_on ? 0f : -1f;
        }
    }
}
