// The start's selection scene: both players' character selectors, then (story mode) the stage menu and the weapon menus.
using System.Collections.Generic;
using System.Linq;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static partial class Scenes
{
    public const string Selection = "SelectCharacters";
    // The first stage's scene is built by StageScene.cs; the later stages' scenes are not built.
    static readonly string[] s_stageScenes = { Stage1, "Stage2", "Stage3", "Stage4", "Stage5", "Stage6", "Stage7", "Stage8" };
    /// <summary>
    /// Display names for the weapon menus' indices, read by DescribeSelection through numWpn1 and
    /// numWpn2; six names, so the last index is 5, the maxWpns each WeaponMenu gets.
    /// </summary>
    static readonly string[] s_weaponNames = { "Machine gun", "Flame", "Spread", "Shotgun", "Super machine gun", "Chaser" };

    static partial void RegisterSelection()
    {
        EngineHost.RegisterScene(Selection, BuildSelection);
        // This describer is stored at registration, unlike FirstScene's, which is stored when the
        // scene is built.
        s_describe[Selection] = DescribeSelection;
    }

    /// <summary>The models, stat images and sounds one player's character selector works on.</summary>
    sealed class SelectorParts
    {
        public GameObject rayModel, asunaModel, raymodelFull, zModelFull, zStatusObj, menuRoot, nameObj, light;
        public SkinnedMeshRenderer asunaHair, asunaBody, zBody;
        public List<Material> rayMaterials, asunaMaterials;
        public Material[] zOrig, zAlt;
        public List<Sprite> statSprites;
        public List<Image> menuValues;
        public List<Color> swatches;
        public Animator rayAnim, asunaAnim, zAnim;
        public TMP_Text nameText;
        public AudioSource selectedSound;
    }

    static Material Mat(string name)
    {
        // The materials have no shader; only their names are read back here, where SelectorLine
        // reports a character's colour as its material name.
        return new Material((Shader)null) { name = name };
    }

    static Sprite SpriteNamed(string name)
    {
        return new Sprite { name = name };
    }

    // Ray's stats are (mid, high, low), Asuna's (high, mid, low): the selectors' own sprite order for fighter 0 or 1.
    static SelectorParts Selector(string player, string firstName, bool asunaFirst)
    {
        // All four model objects start inactive under a root named after the player; the selector
        // script is left to show one. Stat sprite index 0 is low, 1 mid and 2 high, and order maps
        // Speed, Power, Armor to them.
        SelectorParts p = new SelectorParts();
        Transform root = Obj(player + "Selector").transform;
        p.rayMaterials = new List<Material> { Mat("RayGreen"), Mat("RayRed") };
        p.asunaMaterials = new List<Material> { Mat("AsunaRed"), Mat("AsunaRedBody"), Mat("AsunaBlue"), Mat("AsunaBlueBody") };
        p.zOrig = new[] { Mat("Zorig") };
        p.zAlt = new[] { Mat("Zalt") };
        p.rayModel = Obj("Ray", root, false);
        // The starting materials are the first of each set: Ray green, Asuna's hair and body the
        // red pair, and Z's original array.
        p.rayModel.AddComponent<SkinnedMeshRenderer>().sharedMaterial = p.rayMaterials[0];
        p.rayAnim = p.rayModel.AddComponent<Animator>();
        p.raymodelFull = Obj("RayFull", root, false);
        p.asunaModel = Obj("Asuna", root, false);
        p.asunaAnim = p.asunaModel.AddComponent<Animator>();
        p.asunaHair = Add<SkinnedMeshRenderer>("Hair", p.asunaModel.transform);
        p.asunaHair.sharedMaterial = p.asunaMaterials[0];
        p.asunaBody = Add<SkinnedMeshRenderer>("Body", p.asunaModel.transform);
        p.asunaBody.sharedMaterial = p.asunaMaterials[1];
        p.zModelFull = Obj("Z", root, false);
        p.zAnim = p.zModelFull.AddComponent<Animator>();
        p.zBody = Add<SkinnedMeshRenderer>("Body", p.zModelFull.transform);
        p.zBody.sharedMaterials = p.zOrig;
        // With asunaFirst the stat values, the name and the light start inactive, so the second
        // player's panel starts hidden while the first player's starts shown.
        p.menuRoot = Obj("MenuValues", root, !asunaFirst);
        p.statSprites = new List<Sprite> { SpriteNamed("StatLow"), SpriteNamed("StatMid"), SpriteNamed("StatHigh") };
        p.menuValues = new List<Image>();
        foreach (string stat in new[] { "Speed", "Power", "Armor", "Colour" })
        {
            p.menuValues.Add(Add<Image>(stat, p.menuRoot.transform));
        }
        // Worked example: the first player's order {1, 2, 0} gives Speed mid, Power high, Armor
        // low; the second's {2, 1, 0} gives Speed high, Power mid, Armor low.
        int[] order = asunaFirst ? new[] { 2, 1, 0 } : new[] { 1, 2, 0 };
        for (int i = 0; i < 3; i++)
        {
            p.menuValues[i].sprite = p.statSprites[order[i]];
        }
        p.swatches = new List<Color> { Color.green, Color.red, new Color(0.9f, 0.2f, 0.3f), Color.blue, Color.grey, Color.yellow };
        // The fourth image is the colour swatch, not a stat: swatch 0 (green) beside Ray, swatch 2
        // (0.9, 0.2, 0.3) beside Asuna.
        p.menuValues[3].color = p.swatches[asunaFirst ? 2 : 0];
        p.nameObj = Obj("Name", root, !asunaFirst);
        p.nameText = p.nameObj.AddComponent<TextMeshProUGUI>();
        p.nameText.text = firstName;
        p.light = Obj("Light", root, !asunaFirst);
        // The Z lock marker starts hidden; SelectorLine adds the locked note only while it is
        // active.
        p.zStatusObj = Obj("ZLocked", root, false);
        p.selectedSound = Sound("Selected", root);
        return p;
    }

    public static void BuildSelection()
    {
        SelectionManagger manager = Add<SelectionManagger>("SelectionManagger");
        // DescribeSelection reports this scene as the one loading once the manager's goBlack is
        // set.
        manager.levelToLoad = s_stageScenes[0];
        // The black screen starts opaque, which is the alpha DescribeSelection prints first.
        manager.blackScreen = Group("BlackScreen", 1f);
        manager.fadeSpeed = 0.5f;
        manager.startTime = 0.5f;
        // A 180 s clip, 7,938,000 samples, set to loop.
        manager.music = Sound("SelectionMusic", null, 180f);
        manager.music.loop = true;
        manager.musicFadeSpeed = 0.4f;

        // The first player starts on Ray with the stat values, name and light shown.
        SelectorParts a = Selector("P1", "Ray", false);
        SelectCharactersMaster p1 = Add<SelectCharactersMaster>("P1Select");
        p1.managerScript = manager;
        p1.playerId = 0;
        // maxCharID is the last character index: three characters, 0 to 2.
        p1.maxCharID = 2;
        p1.resetAsunaAnimTime = 1.5f;
        p1.rayModel = a.rayModel;
        p1.asunaModel = a.asunaModel;
        p1.raymodelFull = a.raymodelFull;
        p1.zModelFull = a.zModelFull;
        p1.asunaHair = a.asunaHair;
        p1.asunaBody = a.asunaBody;
        p1.zBody = a.zBody;
        p1.rayMaterials = a.rayMaterials;
        p1.asunaMaterials = a.asunaMaterials;
        p1.ZarrayOrig = a.zOrig;
        p1.ZarrayAlt = a.zAlt;
        p1.characterValues = a.statSprites;
        p1.menuValues = a.menuValues;
        p1.lastValueColors = a.swatches;
        p1.rayAnim = a.rayAnim;
        p1.asunaAnim = a.asunaAnim;
        p1.zAnim = a.zAnim;
        p1.nameText = a.nameText;
        p1.selectedCharsound = a.selectedSound;
        p1.zStatusObj = a.zStatusObj;

        // The second selector starts on Asuna with its panel hidden; only this script gets those
        // hidden objects, through p2MenuValues, p2NameTextObj and p2Light.
        SelectorParts b = Selector("P2", "Asuna", true);
        SelectCharacterP2 p2 = Add<SelectCharacterP2>("P2Select");
        p2.managerScript = manager;
        p2.playerId = 1;
        p2.maxCharID = 2;
        p2.resetAsunaAnimTime = 1.5f;
        p2.rayModel = b.rayModel;
        p2.asunaModel = b.asunaModel;
        p2.raymodelFull = b.raymodelFull;
        p2.zModelFull = b.zModelFull;
        p2.asunaHair = b.asunaHair;
        p2.asunaBody = b.asunaBody;
        p2.zBody = b.zBody;
        p2.rayMaterials = b.rayMaterials;
        p2.asunaMaterials = b.asunaMaterials;
        p2.ZarrayOrig = b.zOrig;
        p2.ZarrayAlt = b.zAlt;
        p2.characterValues = b.statSprites;
        p2.menuValues = b.menuValues;
        p2.lastValueColors = b.swatches;
        p2.rayAnim = b.rayAnim;
        p2.asunaAnim = b.asunaAnim;
        p2.zAnim = b.zAnim;
        p2.nameText = b.nameText;
        p2.selectedCharsound = b.selectedSound;
        p2.zStatusObj = b.zStatusObj;
        p2.p2MenuValues = b.menuRoot;
        p2.p2NameTextObj = b.nameObj;
        p2.p2Light = b.light;
        // DescribeSelection reaches both selectors only through these two manager fields.
        manager.p1master = p1;
        manager.p2master = p2;

        // Story mode: once both are ready the camera turns to the stage menu of the chosen language.
        StoryModeManagger story = Add<StoryModeManagger>("StoryModeManagger", null, false);
        // The camera and the stage menu point at x 12 are the story manager's; the selectors
        // themselves hold no camera.
        story.mainCamera = Add<Camera>("Main Camera").gameObject;
        story.camTargetPos = Obj("StageMenuCameraPoint").transform;
        story.camTargetPos.position = new Vector3(12f, 0f, 0f);
        story.camSpeed = 12f;
        story.timeStart = 0.5f;
        story.selectCharText = Obj("SelectCharacterText");
        story.selectionManaggerScript = manager;
        // A stage menu is built for each language, each with its own weapon menus, and both share
        // the manager's black screen and music.
        story.engMenu = StageMenu("StageMenuEng", manager).gameObject;
        story.espMenu = StageMenu("StageMenuEsp", manager).gameObject;
        // The manager is handed the story manager's object, which was built inactive.
        manager.storyManagger = story.gameObject;
    }

    static StoryModeSelectionMenu StageMenu(string name, SelectionManagger manager)
    {
        StoryModeSelectionMenu menu = Add<StoryModeSelectionMenu>(name, null, false);
        Transform panel = Obj("StagePanel", menu.transform).transform;
        // Only player slot 0 steers the stage menu.
        menu.playerId = 0;
        menu.canPlay = true;
        // maxOptions is the last stage index: eight stage scenes give 7.
        menu.maxOptions = s_stageScenes.Length - 1;
        menu.rankImg = Add<Image>("Rank", panel);
        menu.statusImg = Add<Image>("Status", panel);
        menu.levelValueText = Add<TextMeshProUGUI>("Stage", panel);
        menu.flechaLeftValueText = Add<TextMeshProUGUI>("ArrowLeft", panel);
        menu.flechaLeftValueText.text = "<";
        menu.flechaRightValueText = Add<TextMeshProUGUI>("ArrowRight", panel);
        menu.flechaRightValueText.text = ">";
        // Rank sprites run S to F, seven in all; the status sprite at index 0 is Unlocked and at 1
        // Locked. DescribeSelection prints these sprite names.
        menu.rankSprites = new[] { "S", "A", "B", "C", "D", "E", "F" }.Select(SpriteNamed).ToList();
        menu.statusSprites = new List<Sprite> { SpriteNamed("Unlocked"), SpriteNamed("Locked") };
        menu.flechaOnColor = Color.white;
        menu.flechaOffColor = Color.gray;
        menu.levelToLoad = s_stageScenes.ToList();
        // The menu fades the manager's own black screen and music objects, not copies, so both
        // scripts act on the same objects.
        menu.blackScreen = manager.blackScreen;
        menu.fadeSpeed = 0.5f;
        menu.music = manager.music;
        menu.musicFadeSpeed = 0.4f;
        menu.selectedSound = Sound("Selected", menu.transform);
        menu.noSound = Sound("No", menu.transform);
        menu.nextMenuSound = Sound("NextMenu", menu.transform);
        // The panel is the only entry; DescribeSelection prints the stage menu line only while it
        // is active.
        menu.objectsOff = new List<GameObject> { panel.gameObject };

        StoryModeSelectWeapon weapons = Add<StoryModeSelectWeapon>("WeaponSelect", menu.transform, false);
        // This must come before the two WeaponMenu calls, which copy weapons.scriptLoadLevel into
        // each player's menu; in the other order they would copy null.
        weapons.scriptLoadLevel = menu;
        weapons.off = Obj("WeaponMenus", weapons.transform);
        weapons.player1wpnMenu = WeaponMenu(0, weapons).gameObject;
        weapons.player2wpnMenu = WeaponMenu(1, weapons).gameObject;
        weapons.selectedSound = Sound("Selected", weapons.transform);
        weapons.proceedSound = Sound("Proceed", weapons.transform);
        menu.wpnSelectManaggerObj = weapons.gameObject;
        return menu;
    }

    static PlayerSelectWeapon WeaponMenu(int playerId, StoryModeSelectWeapon weapons)
    {
        // Each player's menu starts inactive under the shared WeaponMenus object, named
        // P1WeaponMenu or P2WeaponMenu.
        PlayerSelectWeapon w = Add<PlayerSelectWeapon>("P" + (playerId + 1) + "WeaponMenu", weapons.off.transform, false);
        w.playerId = playerId;
        // maxWpns is the last weapon index: six entries in s_weaponNames give 5.
        w.maxWpns = 5;
        w.aguilaOn = Color.white;
        w.aguilaOff = Color.gray;
        w.aguila1Img = Add<Image>("SlotAMarker", w.transform);
        w.aguila2Img = Add<Image>("SlotBMarker", w.transform);
        w.spriteOn = Color.white;
        w.spriteOff = Color.gray;
        w.Lista1wpnsImg = new List<Image>();
        w.Lista2wpnsImg = new List<Image>();
        Transform listA = Obj("SlotA", w.transform).transform;
        Transform listB = Obj("SlotB", w.transform).transform;
        foreach (string weapon in s_weaponNames)
        {
            // Both slots get one image per entry of s_weaponNames in the same order, so an index
            // in numWpn1 or numWpn2 names the same weapon in either list and in DescribeSelection.
            w.Lista1wpnsImg.Add(Add<Image>(weapon, listA));
            w.Lista2wpnsImg.Add(Add<Image>(weapon, listB));
        }
        // The object lists are made from the image lists, so index i is the same weapon in all
        // four lists.
        w.Lista1wpnsObj = w.Lista1wpnsImg.Select(i => i.gameObject).ToList();
        w.Lista2wpnsObj = w.Lista2wpnsImg.Select(i => i.gameObject).ToList();
        w.scriptLoadLevel = weapons.scriptLoadLevel;
        w.masterScript = weapons;
        w.opacarF1 = Obj("DimSlotA", w.transform);
        w.opacarF2 = Obj("DimSlotB", w.transform);
        return w;
    }

    static string SelectorLine(string player, bool on, bool canPlay, TMP_Text nameText, SkinnedMeshRenderer ray,
        SkinnedMeshRenderer asunaHair, SkinnedMeshRenderer zBody, GameObject zLocked)
    {
        // A disabled selector script reads as a player not playing.
        if (!on)
        {
            return player + ": not playing";
        }
        string who = nameText.text;
        // The colour is the material name of the character the name text shows: Ray's body,
        // Asuna's hair, otherwise Z's first body material. Example: "P1: Ray (RayGreen),
        // choosing", and "ready" once canPlay is false.
        string colour = who == "Ray" ? ray.sharedMaterial.name : who == "Asuna" ? asunaHair.sharedMaterial.name : zBody.sharedMaterials[0].name;
        return string.Format("{0}: {1} ({2}){3}, {4}", player, who, colour, zLocked.activeSelf ? " [locked until the story is completed]" : "",
            canPlay ? "choosing" : "ready");
    }

    static string DescribeSelection()
    {
        // FindObjectOfType finds only active objects; with no manager the describer adds nothing
        // and Describe prints just the scene name.
        SelectionManagger m = Object.FindObjectOfType<SelectionManagger>();
        if (m == null)
        {
            return "";
        }
        SelectCharactersMaster p1 = m.p1master;
        SelectCharacterP2 p2 = m.p2master;
        List<string> lines = new List<string> { string.Format("black screen alpha {0:0.00}", m.blackScreen.alpha) };
        StoryModeSelectionMenu menu = Object.FindObjectOfType<StoryModeSelectionMenu>();
        // The two selector lines appear only while no stage menu is active; once one is active
        // they are left out.
        if (menu == null)
        {
            lines.Add(SelectorLine("P1", p1.enabled, p1.canPlay, p1.nameText, p1.rayModel.GetComponent<SkinnedMeshRenderer>(), p1.asunaHair, p1.zBody, p1.zStatusObj));
            lines.Add(SelectorLine("P2", p2.enabled, p2.canPlay, p2.nameText, p2.rayModel.GetComponent<SkinnedMeshRenderer>(), p2.asunaHair, p2.zBody, p2.zStatusObj));
        }
        // Once both players are ready, their choices are read back from the settings singleton.
        if (m.readyPlayers)
        {
            SettingsGamemanagger s = SettingsGamemanagger.Instance;
            lines.Add(string.Format("chosen: P1 {0} {1}, P2 {2} {3}", s.p1Character, s.p1CharacterColor, s.p2Character, s.p2CharacterColor));
        }
        // An arrow is drawn only while its text has the on colour, e.g. "< stage 2 >" when both
        // are lit; the status and rank are the current sprites' names.
        if (menu != null && menu.objectsOff[0].activeSelf)
        {
            lines.Add(string.Format("stage menu: {0}stage {1}{2}, {3}, best rank {4}", menu.flechaLeftValueText.color == menu.flechaOnColor ? "< " : "",
                menu.levelValueText.text, menu.flechaRightValueText.color == menu.flechaOnColor ? " >" : "", menu.statusImg.sprite?.name, menu.rankImg.sprite?.name));
        }
        PlayerSelectWeapon[] weapons = Object.FindObjectsOfType<PlayerSelectWeapon>();
        // && binds tighter than ||: the line appears when the manager is fading out, naming its
        // levelToLoad, or when a stage menu no longer takes input and no weapon menu is active,
        // naming the stage at currentOption.
        if (m.goBlack || menu != null && !menu.canPlay && weapons.Length == 0)
        {
            lines.Add("loading " + (m.goBlack ? m.levelToLoad : menu.levelToLoad[menu.currentOption]));
        }
        // Weapon menus are listed by player id, so P1 comes first; " <" marks the slot being
        // edited, slot A while lista1 is true and slot B otherwise.
        foreach (PlayerSelectWeapon w in weapons.OrderBy(w => w.playerId))
        {
            lines.Add(string.Format("P{0} weapons: slot A {1}{2}, slot B {3}{4}{5}", w.playerId + 1, s_weaponNames[w.numWpn1], w.lista1 ? " <" : "",
                s_weaponNames[w.numWpn2], w.lista1 ? "" : " <", w.selected ? ", ready" : ""));
        }
        return string.Join("\n", lines);
    }
}
