/*
 * Tests that load the first stage with chosen settings and check how players behave. Load writes
 * the settings singleton as the menus would leave it, loads stage 1, and waits for player 1 and
 * the end of the black fade. P, Soldier and Hit fetch players and deal damage through Health with
 * the first soldier as the source. Each test then steps the engine clock by fixed times or with
 * RunUntil, feeds input by player id, and asserts on settings, HUD and component state. The
 * settings instance keeps its values across stage reloads, so a test can change them and reload
 * without calling Load again.
 */
using System.Collections.Generic;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PlayerTests : EngineTest
{
    /// <summary>Settings as the menus leave them, then the first stage.</summary>
    static Scenes.StageRig Load(string p1 = "Ray", string p1Color = "RayGreen", string p2 = null, string p2Color = null, bool arcade = false, bool turbo = false, int lives = 3, int continues = 2)
    {
        // The settings object is built before its fields are written below, because the stage that
        // loads afterwards reads its instance.
        EngineHost.Build(() => Scenes.EnsureSettings());
        SettingsGamemanagger gm = SettingsGamemanagger.Instance;
        // Story and arcade are always set as opposites, so exactly one mode is on for each call.
        gm.storyMode = !arcade;
        gm.arcadeMode = arcade;
        gm.turboMode = turbo;
        gm.p1Character = p1;
        gm.p1CharacterColor = p1Color;
        gm.p2Character = p2;
        gm.p2CharacterColor = p2Color;
        // A missing second character marks player 2 as out from the start, so one-player loads
        // spawn no second player and leave its HUD off.
        gm.p2GameOver = p2 == null;
        // Both players get the same lives and continues; the defaults are 3 and 2.
        gm.player1Lives = gm.player2Lives = lives;
        gm.p1Continues = gm.p2Continues = continues;
        EngineHost.LoadScene(Scenes.Stage1);
        // Waits up to 3 s for player 1 and a fully faded cover. The result is ignored, so a
        // timeout shows up in later assertions instead.
        EngineHost.RunUntil(() => Scenes.ActivePlayer(0) != null && Scenes.Stage.Config.blackImg.alpha <= 0f, 3f);
        EngineHost.RunSeconds(0.3f);
        return Scenes.Stage;
    }

    /// <summary>
    /// Returns the active player by id, 0 or 1, or null while that player is not spawned.
    /// </summary>
    static PlayerMovement P(int id)
    {
        return Scenes.ActivePlayer(id);
    }

    static GameObject Soldier()
    {
        // The first soldier in the stage is the damage source and also carries the taunt animator
        // checked after a death.
        return Scenes.Stage.Soldiers[0].gameObject;
    }

    static void Hit(int id, string type, float damage = 1f)
    {
        // The type string picks the death that follows, as the death tests show.
        P(id).GetComponent<Health>().ReceiveDamage(type, damage, Soldier());
    }

    [Fact]
    public void StageStartShowsTheChosenCharactersAndColoursThenClearsTheBlackCover()
    {
        // Asuna is entry 1 of player 1's character list and Z is entry 2 of player 2's list, so
        // only those roots should be active.
        Scenes.StageRig s = Load("Asuna", "AsunaBlue", "Z", "Zalt", turbo: true);
        Assert.Equal(0f, s.Config.blackImg.alpha);
        Assert.True(s.P1[1].Root.activeSelf);
        Assert.False(s.P1[0].Root.activeSelf || s.P1[2].Root.activeSelf || s.P2[0].Root.activeSelf || s.P2[1].Root.activeSelf);
        Assert.True(s.P2[2].Root.activeSelf);
        Assert.Equal("AsunaBlue", s.P1[1].Body.material.GetTexture("_MainTex").name);
        Assert.Equal("Zalt", s.P2[2].Body.sharedMaterials[0].name);
        // Turbo runs the game at a time scale of 1.2.
        Assert.Equal(1.2f, Time.timeScale, 3);
        // Three lives show as "02": the text counts the lives left after the one in play, in two
        // digits.
        Assert.Equal("02", s.Hud[1].LifeText.text);
        Assert.True(s.Hud[1].GetComponent<CanvasStoryModeManagger>().zBombObj.activeSelf);
        Assert.Empty(EngineHost.Errors);

        // One player, normal speed: player 2's character and HUD stay off.
        SettingsGamemanagger.Instance.p1Character = "Ray";
        SettingsGamemanagger.Instance.p1CharacterColor = "RayRed";
        SettingsGamemanagger.Instance.p2GameOver = true;
        SettingsGamemanagger.Instance.turboMode = false;
        // Reloading skips Load, so nothing here waits for the fade.
        EngineHost.LoadScene(Scenes.Stage1);
        s = Scenes.Stage;
        Assert.Equal(1f, s.Config.blackImg.alpha);
        EngineHost.RunSeconds(0.3f);
        // Player 1 is still missing 0.3 s into the stage and is present 2 s later.
        Assert.Null(P(0));
        EngineHost.RunSeconds(2f);
        Assert.Equal("Ray", P(0).myName);
        Assert.Equal("RayRed", s.P1[0].Body.material.GetTexture("_MainTex").name);
        Assert.Null(P(1));
        Assert.False(s.Hud[1].gameObject.activeSelf);
        // With turbo off the time scale is exactly 1.
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void PlayerRunsJumpsCrouchesAndTurnsWhileTheCameraFollowsWithinItsLimits()
    {
        Load(p2: "Asuna", p2Color: "AsunaRed");
        PlayerMovement p1 = P(0);
        PlayerMovement p2 = P(1);
        CamPlataforma cam = Scenes.Stage.Cam;
        // Player 2 spawns 1.2 deeper in z than player 1.
        Assert.Equal(1.2f, p2.transform.position.z);

        // Player 2 walks right alongside player 1, so the camera midpoint check below covers two
        // moving players.
        InputDevice.SetAxis(1, "MoveHorizontal", 1f);
        Push(0, "MoveHorizontal", 1f, 1f);
        InputDevice.SetAxis(1, "MoveHorizontal", 0f);
        Assert.InRange(p1.transform.position.x, 1.5f, 2.5f);
        Assert.True(cam.transform.position.x > 0.2f);
        EngineHost.RunSeconds(2f);
        // Once both stop, the camera sits on the midpoint of the two players' x positions, to one
        // decimal.
        Assert.Equal((p1.transform.position.x + p2.transform.position.x) / 2f, cam.transform.position.x, 1);

        // Turning left, then running left past the camera's left edge: held at the limit.
        Push(0, "MoveHorizontal", -1f, 0.2f);
        Assert.True(p1.lookLeft);
        Assert.Equal(180f, p1.transform.eulerAngles.y, 1);
        Push(0, "MoveHorizontal", -1f, 3f);
        // Running left for 3 s leaves player 1 pinned at the camera's left limit, to two decimals.
        Assert.Equal(cam.XLimitLeft, p1.transform.position.x, 2);
        // The camera itself stays at or above its minimum x, with a 0.01 tolerance.
        Assert.True(cam.transform.position.x >= cam.minCamXposition - 0.01f);

        // Jump: up, then back on the ground.
        float y0 = p1.transform.position.y;
        InputDevice.Press(0, "Jump");
        EngineHost.RunSeconds(0.25f);
        InputDevice.Release(0, "Jump");
        Assert.True(p1.transform.position.y > y0 + 1f);
        // The grounded flag is off while in the air and back on after landing at the starting
        // height.
        Assert.False(p1.ControllerGrounded);
        EngineHost.RunSeconds(1.2f);
        Assert.Equal(y0, p1.transform.position.y, 2);
        Assert.True(p1.ControllerGrounded);

        // Crouch lowers the capsule; standing up restores it.
        InputDevice.SetAxis(0, "MoveVertical", -1f);
        EngineHost.RunSeconds(0.3f);
        // A crouched capsule is 1.4 high and a standing one is 2.
        Assert.Equal(1.4f, p1.controller.height);
        Assert.True(p1.buffCrouch);
        InputDevice.SetAxis(0, "MoveVertical", 0f);
        EngineHost.RunSeconds(0.5f);
        Assert.Equal(2f, p1.controller.height);

        // Paused: input moves nobody.
        float x = p2.transform.position.x;
        // Pause is set directly on the settings instead of through the pause menu.
        SettingsGamemanagger.Instance.onPause = true;
        Push(1, "MoveHorizontal", 1f, 0.5f);
        Assert.Equal(x, p2.transform.position.x);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void NeutralJumpDriftIsCappedBothWays()
    {
        Load();
        PlayerMovement p1 = P(0);
        // A cap of 1 keeps the drift limit small enough to reach within the short window below.
        p1.maxForceHorizontal = 1f;
        // Left and right are tested in one run, each starting with a 0.5 s wait so the player is
        // back on the ground.
        foreach (float dir in new[] { -1f, 1f })
        {
            EngineHost.RunSeconds(0.5f);
            InputDevice.Press(0, "Jump");
            EngineHost.RunSeconds(0.15f);
            InputDevice.Release(0, "Jump");
            // A jump pressed with no horizontal input counts as a neutral jump.
            Assert.True(p1.neutralJump);
            InputDevice.SetAxis(0, "MoveHorizontal", dir);
            EngineHost.RunSeconds(0.6f);
            // Multiplying by dir makes the drift positive when it follows the stick; the range 0.5
            // to 1.1 holds it near the cap of 1.
            Assert.InRange(p1.neutralForceHorizontal * dir, 0.5f, 1.1f);
            InputDevice.SetAxis(0, "MoveHorizontal", 0f);
            // Releasing the stick and waiting 0.6 s lets the player land before the next
            // direction.
            EngineHost.RunSeconds(0.6f);
        }
    }

    [Fact]
    public void MovingPlatformCarriesItsRidersEachByItsOwnInput()
    {
        Scenes.StageRig s = Load(p2: "Asuna", p2Color: "AsunaRed");
        PlayerMovement p1 = P(0);
        PlayerMovement p2 = P(1);
        Plataforma platform = s.Platform;
        // Camera and players are placed by the platform near x 24, with player 2 kept at z 1.2.
        s.Cam.transform.position = new Vector3(24f, 4f, -10f);
        p1.transform.position = new Vector3(23.6f, 2f, 0f);
        p2.transform.position = new Vector3(24.6f, 2f, 1.2f);
        EngineHost.RunSeconds(0.3f);
        // Triggers are sent as messages, without physics. Player 1 enters twice to check
        // duplicates.
        platform.SendMessage("OnTriggerEnter", p1.controller);
        platform.SendMessage("OnTriggerEnter", p2.controller);
        platform.SendMessage("OnTriggerEnter", p1.controller);
        // The repeated entry is not stored twice, so the platform holds exactly two riders.
        Assert.Equal(2, platform.myChilds.Count);
        // A rider's platformPlusSpeed is 1 while on the platform and drops to 0 once it leaves.
        Assert.Equal(1f, p1.platformPlusSpeed);

        // Player 2 walks while player 1 stands: player 2 is not pinned by player 1's standing still.
        float x2 = p2.transform.position.x;
        InputDevice.SetAxis(1, "MoveHorizontal", 1f);
        EngineHost.RunSeconds(0.3f);
        InputDevice.SetAxis(1, "MoveHorizontal", 0f);
        // Player 2 covers more than 0.8 in 0.3 s, so player 1 standing still does not hold it
        // back.
        Assert.True(p2.transform.position.x > x2 + 0.8f);

        // A lone rider standing still rides with the platform.
        platform.SendMessage("OnTriggerExit", p2.controller);
        Assert.Equal(0f, p2.platformPlusSpeed);
        p1.transform.position = new Vector3(platform.transform.position.x, 2f, 0f);
        // The platform's ghost transform is placed on the rider before the ride is measured.
        platform.ghost.position = p1.transform.position;
        float offset = p1.transform.position.x - platform.transform.position.x;
        EngineHost.RunSeconds(1f);
        // The rider's offset from the platform stays the same, to two decimals, over a full
        // second.
        Assert.Equal(offset, p1.transform.position.x - platform.transform.position.x, 2);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void DepthPlaneChangeCarriesBothPlayersAndGivesThemBackControl()
    {
        Scenes.StageRig s = Load(p2: "Asuna", p2Color: "AsunaRed");
        PlayerMovement p1 = P(0);
        PlayerMovement p2 = P(1);
        CameraChangePlanes zone = s.PlaneZone;
        // The camera's sensor reaching the stage's sensor zone turns the change on; the players walk in.
        EngineHost.SimulatePhysics = true;
        s.Cam.transform.position = new Vector3(32f, 4f, -10f);
        p1.transform.position = new Vector3(32f, 0f, 0f);
        p2.transform.position = new Vector3(32f, 0f, 1.2f);
        EngineHost.RunSeconds(0.1f);
        // With the camera at x 32 the plane-change zone is already active.
        Assert.True(zone.gameObject.activeSelf);
        s.Cam.transform.position = new Vector3(40f, 4f, -10f);
        p1.transform.position = new Vector3(40f, 0f, 0f);
        p2.transform.position = new Vector3(39f, 0f, 1.2f);
        EngineHost.RunSeconds(1f);
        // Walking into the zone at x 40 disables both movement scripts.
        Assert.False(p1.enabled || p2.enabled);
        // The camera shows its static wave while the change runs, and the wave is off once both
        // players are enabled again.
        Assert.True(EngineHost.RunUntil(() => zone.checkFinish, 3f));
        Assert.True(s.Cam.StaticWave);
        Assert.True(EngineHost.RunUntil(() => p1.enabled && p2.enabled, 5f));
        Assert.False(s.Cam.StaticWave);
        Assert.True(p1.GetComponent<PlayerFixedZ>().holdZ && p2.GetComponent<PlayerFixedZ>().holdZ);
        // On the new plane player 1 is at z 6 and player 2 at 7.2. Player 2 keeps its 1.2 offset,
        // and holdZ keeps both there.
        Assert.Equal(6f, p1.transform.position.z, 2);
        Assert.Equal(7.2f, p2.transform.position.z, 2);
        Push(1, "MoveHorizontal", 1f, 0.5f);
        Assert.True(p2.transform.position.x > 39.5f);

        // The later zone (the stage 7 train's): players freeze on walking in, then each is released on arrival for good.
        NewCameraChangePlanes next = SceneKit.Add<NewCameraChangePlanes>("NewPlaneChangeZone");
        next.transform.position = new Vector3(45f, 0f, 7f);
        // A 4 by 4 by 6 hit box around (45, 0, 7) catches the players as they walk in.
        Scenes.Hitbox(next.gameObject, new Vector3(4f, 4f, 6f));
        next.playersOnZone = new List<GameObject>();
        next.circleGreen = SceneKit.Obj("GreenCircle", next.transform);
        next.mainCamera = s.Cam.gameObject;
        next.Speed = 6f;
        next.changeSpeed = 4f;
        // The camera's current y and z are passed in as the values to use.
        next.YandZvalues = new Vector2(s.Cam.transform.position.y, s.Cam.transform.position.z);
        next.zposP1 = 7.5f;
        next.zposP2 = 8.75f;
        next.PathToFollow = new List<Transform>();
        next.PathToFollowp2 = new List<Transform>();
        // Each player gets seven path points. y goes 0, 0.5, 1, 1.5, then 1, 0.5, 0. z steps by
        // 0.25 from 6 for player 1 and from 7.25 for player 2. The last points, 7.5 and 8.75,
        // match zposP1 and zposP2.
        for (int i = 0; i < 7; i++)
        {
            float y = i < 4 ? i * 0.5f : (6 - i) * 0.5f;
            next.PathToFollow.Add(SceneKit.Obj("PathP1_" + i).transform);
            next.PathToFollow[i].position = new Vector3(45f, y, 6f + i * 0.25f);
            next.PathToFollowp2.Add(SceneKit.Obj("PathP2_" + i).transform);
            next.PathToFollowp2[i].position = new Vector3(45f, y, 7.25f + i * 0.25f);
        }
        Push(0, "MoveHorizontal", 1f, 1.5f);
        Push(1, "MoveHorizontal", 1f, 1.5f);
        // After both walk in, both are frozen.
        Assert.False(p1.enabled || p2.enabled);
        Assert.True(EngineHost.RunUntil(() => p1.enabled && p2.enabled, 5f));
        EngineHost.RunSeconds(0.5f);
        float x = p1.transform.position.x;
        Push(0, "MoveHorizontal", 1f, 0.5f);
        // Player 1 still moves 0.5 s later, so the release lasts.
        Assert.True(p1.enabled && p2.enabled && p1.transform.position.x > x + 0.5f);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void DeathByDamageCostsALifeThenTheShieldedPlayerRespawnsOnScreen()
    {
        // Arcade mode, where a death costs a life.
        Scenes.StageRig s = Load(p2: "Asuna", p2Color: "AsunaRed", arcade: true);
        PlayerMovement p1 = P(0);
        Health h = p1.GetComponent<Health>();
        Animator taunt = Soldier().GetComponent<KilledPlayer>().anim;
        Hit(0, "Normal");
        Assert.True(h.dead);
        Assert.False(p1.canMove);
        // One hit takes lives from 3 to 2, and the HUD shows "01".
        Assert.Equal(2, SettingsGamemanagger.Instance.player1Lives);
        Assert.Equal("01", s.Hud[0].LifeText.text);
        Assert.True(taunt.GetBool("Taunt"));
        Assert.True(s.Cam.p1isDead);
        // A second hit while dead costs nothing more.
        Hit(0, "Normal");
        Assert.Equal(2, SettingsGamemanagger.Instance.player1Lives);

        // The respawn comes within 6 s, with 1 hp, the shield on, and x inside the camera limits.
        Assert.True(EngineHost.RunUntil(() => p1.canMove, 6f));
        Assert.Equal(1f, h.CurrentHp);
        Assert.True(h.shieldOn);
        Assert.InRange(p1.transform.position.x, s.Cam.XLimitLeft, s.Cam.XLimitRight);
        // After the respawn the model's z scale is back to 1 and the player has 10 bombs.
        Assert.Equal(1f, p1.characterModel.transform.localScale.z);
        Assert.Equal(10, p1.GetComponent<PlayerWeapon>().currentBombs);
        Hit(0, "Normal");
        // A hit during the spawn shield does not kill.
        Assert.False(h.dead);
        EngineHost.RunSeconds(4f);
        // After 4 more seconds the shield is off and the camera no longer counts player 1 as dead.
        Assert.False(h.shieldOn);
        Assert.True(p1.ControllerGrounded);
        Assert.False(s.Cam.p1isDead);

        // A pit gets through the shield.
        p1.GetComponent<Health>().StartCoroutine("shieldOnControl");
        // A "Hole" hit kills through the shield, removes the shield, and takes lives from 2 to 1.
        Hit(0, "Hole");
        Assert.True(h.dead);
        Assert.False(h.shieldOn);
        Assert.Equal(1, SettingsGamemanagger.Instance.player1Lives);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void EachDamageTypeHasItsOwnDeathAndStoryModeCountsDeathsInTheRank()
    {
        // Story mode, because arcade is false.
        Scenes.StageRig s = Load("Z", "Zorig");
        PlayerDeath death = P(0).GetComponent<PlayerDeath>();
        Health h = P(0).GetComponent<Health>();
        CanvasStoryModeManagger rank = s.Hud[0].GetComponent<CanvasStoryModeManagger>();
        Hit(0, "Fire");
        Assert.True(death.fxObj.activeSelf);
        // In story mode lives stay at 3 after a death. The rank reads A after one death and B
        // after three.
        Assert.Equal(3, SettingsGamemanagger.Instance.player1Lives);
        Assert.Equal("A", rank.myRank);
        Assert.True(EngineHost.RunUntil(() => P(0).canMove, 6f));
        Assert.False(death.fxObj.activeSelf);

        EngineHost.RunSeconds(4f);
        Hit(0, "BigExplotion");
        // A big explosion hides the body renderer and the weapons and shows the second blood
        // effect. All of these come back on respawn.
        Assert.False(death.soldierRender.enabled);
        Assert.True(death.bloodFxObjects[1].activeSelf);
        Assert.False(death.WeaponsMaster.activeSelf);
        Assert.True(EngineHost.RunUntil(() => P(0).canMove, 6f));
        Assert.True(death.soldierRender.enabled && death.WeaponsMaster.activeSelf);

        EngineHost.RunSeconds(4f);
        Hit(0, "SmallLaser");
        // The laser effect shows 4 s after the hit and is off again after the respawn.
        EngineHost.RunSeconds(4f);
        Assert.True(death.fxLaser.activeSelf);
        Assert.True(EngineHost.RunUntil(() => P(0).canMove, 6f));
        Assert.False(death.fxLaser.activeSelf);
        Assert.Equal("B", rank.myRank);

        // A damage type no death knows leaves the player down without a respawn.
        EngineHost.RunSeconds(4f);
        // With an unknown type the player is still unable to move 5 s later.
        Hit(0, "Unknown");
        EngineHost.RunSeconds(5f);
        Assert.False(P(0).canMove);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void LivesShowTwoDigitsOfTheLivesLeft()
    {
        // Ten lives show as "09".
        Scenes.StageRig s = Load(lives: 10);
        Assert.Equal("09", s.Hud[0].LifeText.text);
        // UpdateLives(11) shows "10".
        P(0).GetComponent<PlayerData>().UpdateLives(11);
        Assert.Equal("10", s.Hud[0].LifeText.text);
        // Zero lives leave the text empty and show the skull instead.
        P(0).GetComponent<PlayerData>().UpdateLives(0);
        Assert.Equal("", s.Hud[0].LifeText.text);
        Assert.True(s.Hud[0].skullImg.activeSelf);
    }

    [Fact]
    public void ShieldItemTakenDuringTheSpawnShieldStillLetsLaterItemsShield()
    {
        Load();
        Health h = P(0).GetComponent<Health>();
        GrabItem[] items = new GrabItem[2];
        EngineHost.Build(() =>
        {
            for (int i = 0; i < 2; i++)
            {
                items[i] = SceneKit.Add<GrabItem>("ShieldItem" + i);
                items[i].ItemName = "Shield";
                items[i].cubeModel = SceneKit.Obj("Cube", items[i].transform);
            }
        });
        // The spawn shield starts first, and the item is taken 1 s into it.
        h.StartCoroutine("shieldOnControl");
        EngineHost.RunSeconds(1f);
        items[0].SendMessage("OnTriggerEnter", P(0).controller);
        // A taken item deactivates its own object.
        Assert.False(items[0].gameObject.activeSelf);
        // The shield is still on 6 s after it started and off 9 s after.
        EngineHost.RunSeconds(5f);
        Assert.True(h.shieldOn);
        EngineHost.RunSeconds(3f);
        Assert.False(h.shieldOn);
        // A second item taken after that shields again within 0.1 s, with its effect shown.
        items[1].SendMessage("OnTriggerEnter", P(0).controller);
        EngineHost.RunSeconds(0.1f);
        Assert.True(h.shieldOn);
        Assert.True(h.shieldfxObj.activeSelf);
        Hit(0, "Normal");
        Assert.False(h.dead);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void LastLifeOpensTheContinueScreenAndContinuingSpawnsTheCharacterAgain()
    {
        // One life and one continue, so the first death opens the continue screen.
        Scenes.StageRig s = Load("Asuna", "AsunaRed", arcade: true, lives: 1, continues: 1);
        GameObject first = P(0).gameObject;
        Hit(0, "Normal");
        Assert.True(EngineHost.RunUntil(() => s.Continue[0].gameObject.activeSelf, 6f));
        Assert.False(first.activeSelf);
        Assert.False(s.Hud[0].myDataCanvas.activeSelf);
        // The credits text shows the one continue left as "01".
        Assert.Equal("01", s.Continue[0].CreditsText.text);
        // Describe marks the selected entry in brackets.
        Assert.Contains("continue? [Continue] credits 01", Scenes.Describe());

        // Pressing up keeps the cursor on entry 0, Continue.
        Push(0, "MoveVertical", 1f);
        Assert.Equal(0, s.Continue[0].numCursor);
        Hold(0, "Start");
        Assert.True(EngineHost.RunUntil(() => P(0) != null, 3f));
        // Continuing spawns a new player object instead of reactivating the old one.
        Assert.NotSame(first, P(0).gameObject);
        Assert.Equal("Asuna", P(0).myName);
        Assert.False(s.Continue[0].gameObject.activeSelf);
        Assert.True(s.Hud[0].myDataCanvas.activeSelf);
        // Continuing resets lives to 3 and uses up the continue; the HUD then shows "02".
        Assert.Equal(3, SettingsGamemanagger.Instance.player1Lives);
        Assert.Equal(0, SettingsGamemanagger.Instance.p1Continues);
        EngineHost.RunSeconds(0.5f);
        Assert.True(P(0).GetComponent<Health>().shieldOn);
        Assert.Equal("02", s.Hud[0].LifeText.text);
        Push(0, "MoveHorizontal", 1f, 0.5f);
        Assert.True(P(0).ControllerGrounded);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void GameOverComesWhenEveryPlayerIsOutThenTheRunResetsToTheMenu()
    {
        // Both players have one life and no continues, then player 1 is given one continue.
        Scenes.StageRig s = Load(p2: "Z", p2Color: "Zorig", arcade: true, lives: 1, continues: 0);
        SettingsGamemanagger gm = SettingsGamemanagger.Instance;
        gm.p1Continues = 1;

        // Player 1 declines the continue: out, while player 2 plays on.
        Hit(0, "Normal");
        Assert.True(EngineHost.RunUntil(() => s.Continue[0].gameObject.activeSelf, 6f));
        // Pressing down selects Game Over.
        Push(0, "MoveVertical", -1f);
        Assert.Contains("[Game Over]", Scenes.Describe());
        Hold(0, "Start");
        Assert.True(gm.p1GameOver);
        Assert.True(s.Hud[0].GameOverCanvas.activeSelf);
        EngineHost.RunSeconds(2f);
        // The shared game over text stays hidden while player 2 is still playing.
        Assert.False(gm.gameOverScript.gameOverText.gameObject.activeSelf);
        Assert.NotNull(P(1));

        // Player 2 has no continue left: game over at once after the fade, then the reset scene.
        Hit(1, "Normal");
        // With no continue left, player 2 goes straight to game over without the continue screen.
        Assert.True(EngineHost.RunUntil(() => gm.p2GameOver, 6f));
        Assert.False(s.Continue[1].gameObject.activeSelf);
        Assert.True(s.Hud[1].GameOverCanvas.activeSelf);
        EngineHost.RunSeconds(1.5f);
        Assert.Equal("Game Over", gm.gameOverScript.gameOverText.text);
        Assert.True(gm.gameOverScript.gameOverText.gameObject.activeSelf);
        // The run moves to the reset scene with the black screen fully opaque. There the game over
        // flags clear, lives return to 3 and the screen fades, then the menu loads.
        Assert.True(EngineHost.RunUntil(() => SceneManager.GetActiveScene().name == Scenes.ResetEng, 12f));
        Assert.Equal(1f, gm.gameOverScript.blackScreenGm.alpha);
        EngineHost.RunSeconds(0.2f);
        Assert.False(gm.p1GameOver || gm.p2GameOver);
        Assert.Equal(3, gm.player1Lives);
        Assert.Equal(0f, gm.gameOverScript.blackScreenGm.alpha);
        Assert.True(EngineHost.RunUntil(() => SceneManager.GetActiveScene().name == Scenes.MenuEng, 2f));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void PauseStopsTheGameMovesThroughItsEntriesAndResumes()
    {
        Load(p2: "Asuna", p2Color: "AsunaRed", turbo: true);
        SettingsGamemanagger gm = SettingsGamemanagger.Instance;
        PauseMenu menu = gm.pauseScriptsp1.pauseMenu.GetComponent<PauseMenu>();
        // Player 2 pauses, so the menu takes player id 1.
        Hold(1, "Start");
        Assert.True(gm.onPause);
        Assert.True(menu.gameObject.activeSelf);
        Assert.Equal(1, menu.playerId);
        // A paused game runs at a time scale of 0.0001, not 0.
        Assert.Equal(0.0001f, Time.timeScale);
        Assert.Equal("Pause", gm.pauseText.text);

        // Player 1 cannot pause on top; its moves are ignored by player 2's menu.
        Hold(0, "Start");
        // While player 2 owns the menu, player 1's menu input and movement are ignored.
        Push(0, "MoveVertical", -1f);
        Assert.Equal(0, menu.currentOption);
        float x = P(0).transform.position.x;
        Push(0, "MoveHorizontal", 1f, 0.5f);
        Assert.Equal(x, P(0).transform.position.x);

        // Up at entry 0 stays at 0, and three downs end at entry 2, so the cursor does not wrap.
        Push(1, "MoveVertical", 1f);
        Assert.Equal(0, menu.currentOption);
        Push(1, "MoveVertical", -1f);
        Push(1, "MoveVertical", -1f);
        Push(1, "MoveVertical", -1f);
        Assert.Equal(2, menu.currentOption);
        Assert.Contains("[" + menu.textObjs[2].text + "]", Scenes.Describe());
        // Two ups return to entry 0, and Start resumes at the turbo time scale.
        Push(1, "MoveVertical", 1f);
        Push(1, "MoveVertical", 1f);
        Hold(1, "Start");
        Assert.False(gm.onPause);
        Assert.False(menu.gameObject.activeSelf);
        Assert.Equal(1.2f, Time.timeScale, 3);
        Push(0, "MoveHorizontal", 1f, 0.5f);
        Assert.True(P(0).transform.position.x > x + 1f);

        // Controls: the mapper opens; closing it resumes the game.
        Hold(0, "Start");
        // When player 1 pauses, the menu switches to player id 0.
        Assert.Equal(0, menu.playerId);
        Push(0, "MoveVertical", -1f);
        // Entry 1 opens the control mapper, and the game stays paused.
        Hold(0, "Start");
        Assert.True(gm.newChildMapper.activeSelf);
        Assert.True(gm.onPause);
        // Cancel closes the mapper and unpauses the game.
        Hold(0, "UICancel");
        Assert.False(gm.newChildMapper.activeSelf);
        Assert.False(gm.onPause);

        // Give up: the game over sequence runs at normal speed.
        Hold(0, "Start");
        EngineHost.RunSeconds(0.5f);
        // Two downs select entry 2, giving up.
        Push(0, "MoveVertical", -1f);
        Push(0, "MoveVertical", -1f);
        Hold(0, "Start");
        // Giving up restores a time scale of 1 despite turbo and puts both players out.
        Assert.Equal(1f, Time.timeScale);
        Assert.True(gm.p1GameOver && gm.p2GameOver);
        Assert.True(EngineHost.RunUntil(() => SceneManager.GetActiveScene().name == Scenes.ResetEng, 13f));
        Assert.Empty(EngineHost.Errors);
    }
}
