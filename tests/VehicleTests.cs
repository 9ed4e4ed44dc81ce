/*
 * Builds the ship, bike and first-person rigs in code, one component at a time, then drives them
 * with simulated input and time to check how each stage plays. Each Build* method creates a
 * holder, fills it inside a single Build callback, and returns it so a test can reach players and
 * HUD canvases by player index. The optional more callback runs last inside that callback, after
 * the stock objects exist, so a test can change settings or add enemies to the same scene. Shots
 * and effects come from the shared ObjectPooler and are found by tag, so tests count active pooled
 * objects to see what a press fired. Every test advances frames with Step, RunSeconds, RunUntil or
 * the input helpers and ends by checking that EngineHost.Errors is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static SceneKit;
using static StandIn.EngineHost;
using static StandIn.InputDevice;

// The ship stage, the bike stage and the first-person phases, each rig laid out as its scene holds it.
public class VehicleTests : SceneRig
{
    // ---------- scene pieces ----------

    static void Off(params GameObject[] objs)
    {
        // Switches off every object passed. The mine counter text, the extra-life item and the
        // first-person wait, continue and game-over canvases go through here, so they start hidden
        // and the tests can check later that gameplay turned them on.
        Array.ForEach(objs, o => o.SetActive(false));
    }

    /// <summary>
    /// Counts only objects in the shared pool. Tests compare this count before and after a press to
    /// measure how many shots it fired, so objects made with Obj, such as saucers, rocks and mines,
    /// never count here even when they carry a matching tag.
    /// </summary>
    static int Active(string tag)
    {
        return ObjectPooler.SharedInstance.pooledObjects.Count(o => o.activeSelf && o.CompareTag(tag));
    }

    /// <summary>
    /// LINQ's First throws when nothing matches, so a test that calls this fails at once if the
    /// shot or effect it expects was never spawned.
    /// </summary>
    static GameObject FirstActive(string tag)
    {
        return ObjectPooler.SharedInstance.pooledObjects.First(o => o.activeSelf && o.CompareTag(tag));
    }

    /// <summary>
    /// Delivers a trigger contact without any physics overlap: OnTriggerEnter is sent to the
    /// scripts on target's object, with other's Collider as the argument. If other has no Collider,
    /// GetComponent returns null and the handler receives null.
    /// </summary>
    static void Hit(Component target, Component other)
    {
        target.SendMessage("OnTriggerEnter", other.GetComponent<Collider>());
    }

    // One player's HUD: the holder canvas (found by tag and by name) and the boost/health slider canvas.
    static PlayerHolderDataCanvas PlayerCanvas(int id)
    {
        // Player 0 gets CanvasPlayer1 and any other id gets CanvasPlayer2. The same name is also
        // used as the tag, and FpsController later looks this object up by that name.
        string name = id == 0 ? "CanvasPlayer1" : "CanvasPlayer2";
        GameObject go = Obj(name);
        go.tag = name;
        PlayerHolderDataCanvas h = go.AddComponent<PlayerHolderDataCanvas>();
        // Eight letter objects for each weapon slot, matching the eight weapon names that
        // RiderData sets up. The loop below gives each letter an Image component.
        h.canvasLettersA = Objs("LetterA", 8, go.transform, true); h.canvasLettersB = Objs("LetterB", 8, go.transform, true);
        foreach (GameObject l in h.canvasLettersA.Concat(h.canvasLettersB))
        {
            l.AddComponent<Image>();
        }
        // The skull, continue and game-over panels start inactive. The lives tests expect losing
        // the last life to switch them on: the skull at once, then either continue or game over
        // depending on whether a continue is left.
        h.skullImg = Obj("Skull", go.transform, false);
        h.myContinueCanvas = Obj("Continue", go.transform, false);
        h.GameOverCanvas = Obj("GameOver", go.transform, false);
        // Both weapon-slot backgrounds carry an Image, and the holder keeps their GameObjects.
        h.wpnAbackground = Add<Image>("WpnA", go.transform).gameObject;
        h.wpnBbackground = Add<Image>("WpnB", go.transform).gameObject;
        Fill(h, true);
        CanvasStoryModeManagger story = Fill(go.AddComponent<CanvasStoryModeManagger>(), true);
        // playerID ties this lives manager to a player. FpsController later fetches this component
        // from the CanvasPlayer object by name and uses it as that player's lives manager.
        story.playerID = id;

        GameObject boost = Obj(id == 0 ? "BoostCanvas" : "BoostCanvasP2");
        // Player 2's boost canvas has its own name and tag. playerBikeBoost.boostTag and the bike
        // stage's sensor hookup look the canvas up with these exact tag strings, and the ship
        // tests read the health bar through the "BoostCanvasSlider" tag.
        boost.tag = id == 0 ? "BoostCanvasSlider" : "BoostCanvasSliderP2";
        boost.AddComponent<CanvasGroup>();
        CanvasBikeBoostInfo info = boost.AddComponent<CanvasBikeBoostInfo>();
        // The canvas group is linked by hand. The lives test expects its alpha to be 0 once both
        // ships are gone.
        info.canvasGroup = boost.GetComponent<CanvasGroup>();
        Fill(info, true);
        // Set after Fill, because this slider is only read once Fill has run. In the ship stage
        // the bar shows the ship's health, and ShipHitsDrop... expects 3 at full health.
        info.sliderCanvas.maxValue = 101f;
        return h;
    }

    // ---------- ship stage ----------

    sealed class ShipStage
    {
        public SettingsGamemanagger Settings;
        public ObjectPooler Pool;
        /// <summary>
        /// Ships and Canvases are both filled in player order, so index 0 in each belongs to player
        /// 1 and the tests can pair Ships[i] with Canvases[i].
        /// </summary>
        public List<PlayerShipMovement> Ships = new List<PlayerShipMovement>();
        public List<PlayerHolderDataCanvas> Canvases = new List<PlayerHolderDataCanvas>();
    }

    /// <summary>
    /// players sets how many canvas and ship pairs are built. more runs at the end of the Build
    /// callback, after the pool, prefabs and ships exist, so it can read st.Settings and add
    /// enemies. The holder is filled when it is returned, because the tests use it right after this
    /// call.
    /// </summary>
    static ShipStage BuildShipStage(int players, Action<ShipStage> more = null)
    {
        ShipStage st = new ShipStage();
        Build(() =>
        {
            Fill(Add<MasterAudio>("MasterAudio"), true);
            // Shadows are switched on here. The head boss test expects them to stay on through the
            // chess phase and to be off once the fight returns to the real stage.
            st.Settings = Settings(); st.Settings.shipLevelShadowsOn = true;
            Camera().AddComponent<CamPlataforma>().enabled = false;   // the ship stage's camera holds still; only its shakes run
            st.Pool = Pool();
            foreach (string t in new[] { "ShipBulletA", "ShipBulletB", "ShipBulletC", "ShipBulletD" })
            {
                // Six pooled copies of each tier. One ship's single press puts two of each tier in
                // flight, and a second volley of A brings A to four, so six leaves room for both.
                // Tier A does 1 damage and the other tiers do 2.
                GameObject b = Prefab(t, st.Pool, 6);
                ShipBullet sb = b.AddComponent<ShipBullet>();
                sb.bc = b.AddComponent<BoxCollider>(); sb.speed = 10f; sb.damage = t == "ShipBulletA" ? 1f : 2f;
                // When a bullet strikes, it leaves a ShipExplosion from the pool. The saucer test
                // expects exactly one after a bullet hits a shielded saucer, and Rock uses the
                // same tag for its own effect.
                sb.explotionTag = "ShipExplosion";
            }
            // Explosions and saucer debris switch themselves off after 0.3 s. The saucer test
            // counts one UfoTrash right after the kill.
            Prefab("ShipExplosion", st.Pool, 4).AddComponent<SelfDeactivate>().timerOff = 0.3f;
            Prefab("UfoTrash", st.Pool, 2).AddComponent<SelfDeactivate>().timerOff = 0.3f;
            Prefab("UfoBullet", st.Pool, 3).AddComponent<UfoBulletMovement>().speed = 4f;
            // Only one bomb is pooled, so only one bomb can be in flight. The ship's own 1 s bomb
            // interval also blocks a second launch right after the first.
            GameObject bomb = Prefab("ShipBomb", st.Pool, 1);
            PlayerBombShip pb = bomb.AddComponent<PlayerBombShip>();
            pb.particlesAdd = Objs("Charge", 2, bomb.transform); pb.timeIncrease = 0.2f;
            pb.timeIncreaseB = 0.2f; pb.timeBlow = 0.3f; pb.duration = 0.5f; pb.maxHeight = 2f; pb.go = true;
            // When the bomb lands it asks the pool for this tag. The bomb test expects the blast
            // within 1e-3 of the ship's bombCenterV3, which is (0, 2, 0).
            pb.explotionObjectTag = "ShipBombBlast";
            Fill(pb, true);
            GameObject blast = Prefab("ShipBombBlast", st.Pool, 1);
            PlayerBombShipExplotion ex = blast.AddComponent<PlayerBombShipExplotion>();
            // The hitbox child starts inactive. colliderOnTime is 0.1, and the bomb test finds it
            // active 0.15 s after the blast appears and gone again a second later.
            ex.bc = Obj("Hitbox", blast.transform, false);
            ex.bc.AddComponent<BoxCollider>();
            // 100 damage per enemy. Against saucers with 150 health this leaves 50, which is how
            // the bomb test shows that a second contact with the same saucer did nothing.
            Fill(ex.bc.AddComponent<PlayerBombShipHitbox>(), true).damage = 100f;
            ex.colliderOnTime = 0.1f; ex.timeExpand = 0.2f; ex.maxX = 6f; ex.maxY = 6f; ex.normalX = 1f;
            ex.normalY = 1f; ex.expansionSpeed = 10f; ex.expansionSpeedY = 10f;
            for (int id = 0; id < players; id++)
            {
                // The canvas is built before the ship for each id, so both lists stay in step for
                // every player.
                st.Canvases.Add(PlayerCanvas(id));
                st.Ships.Add(Ship(id));
            }
            // Runs inside the same Build callback, after both players exist.
            more?.Invoke(st);
        });
        return st;
    }

    static PlayerShipMovement Ship(int id)
    {
        GameObject go = Obj("PlayerShip" + (id + 1));
        // Player 2 starts 2 units to the right of player 1 at x = 2. The two-player test checks
        // that moving player 1 leaves player 2 exactly where it started.
        go.tag = "Player"; go.transform.position = new Vector3(id * 2f, 0f, 0f);
        BoxCollider bc = go.AddComponent<BoxCollider>();
        ShipHealth hp = go.AddComponent<ShipHealth>();
        PlayerShipMovement mv = go.AddComponent<PlayerShipMovement>();
        PlayerShipDamage dmg = go.AddComponent<PlayerShipDamage>();
        PlayerShipData data = go.AddComponent<PlayerShipData>();
        PlayerShipSound snd = Fill(go.AddComponent<PlayerShipSound>(), true);
        // Three health points drive the fire tiers the tests expect: D fires only at 3, C still
        // fires at 2, and at 1 only A and B are left.
        hp.playerShip = true; hp.currentHealth = 3f; hp.playerDmgScript = dmg; hp.dataScript = data;

        mv.playerId = id; mv.canMove = true; mv.canShoot = true; mv.hpScript = hp; mv.soundScript = snd;
        // Both respawn points are off screen at x = -12 and the centre points are at x = -3, with
        // player 2 one unit lower on y. After a death the ship flies back at respawnSpeed 30 and,
        // per the test, ends exactly on screenRespawnPos.
        mv.dataScript = data; mv.p1RespawnPosvalue = new Vector3(-12f, 0f, 0f);
        mv.p2respawnposValue = new Vector3(-12f, -1f, 0f); mv.p1CenterScreenValue = new Vector3(-3f, 0f, 0f);
        // Worked example from the flight test: full stick for 0.5 s at speedX 5 moves about 2.5
        // from x = 0, inside the accepted 2.2 to 3.2. Three more seconds would take it past 6, so
        // the test expects it to be held at maxX 6.
        mv.p2CenterScreenValue = new Vector3(-3f, -1f, 0f); mv.respawnSpeed = 30f; mv.play2d = true; mv.speedX = 5f;
        mv.speedY = 4f; mv.minX = -6f; mv.maxX = 6f; mv.minY = -3f; mv.maxY = 3f;
        // Six pilot models. After the first frame the tests expect index 0 to show for player 1
        // and index 2 for player 2.
        mv.riderModel = Objs("Pilot", 6, go.transform);
        mv.bulletAtag = "ShipBulletA"; mv.bulletBtag = "ShipBulletB"; mv.bulletCtag = "ShipBulletC";
        // Tier A refires every 0.2 s and tiers B to D every 0.3 s. A 0.25 s wait therefore lets
        // only A fire again, which takes A from 2 to 4 while the other tiers stay at 2.
        mv.bulletDtag = "ShipBulletD"; mv.timeBulletA = 0.2f; mv.timeBulletB = 0.3f; mv.timeBulletC = 0.3f;
        mv.timeBulletD = 0.3f;
        mv.allowShootA = mv.allowShootB = mv.allowShootC = mv.allowShootD = true;
        mv.canonsLight = Objs("CannonLight", 2, go.transform, true);
        // The ship starts with three bombs, which the HUD shows as "03", and waits 1 s between
        // bomb launches.
        mv.speedAnimCanonsLight = 2f; mv.speedAnimCanon = 2f; mv.bombTag = "ShipBomb"; mv.timeNextBomb = 1f;
        mv.currentBombs = 3; mv.bombShootOn = true; mv.bombCenterV3 = new Vector3(0f, 2f, 0f);
        // Three shadow objects. The hit test expects shadow 0 to show at full health and shadow 1
        // to show 0.2 s after the first hit.
        mv.shadows = Objs("Shadow", 3, go.transform);
        Fill(mv, true);

        dmg.playerBc = bc; dmg.moveScript = mv; dmg.hpScript = hp; dmg.soundScript = snd; dmg.dataScript = data;
        dmg.playerID = id; dmg.speed = 2f; dmg.offTime = 0.5f; dmg.offDeadTime = 0.5f;
        dmg.trueWpns = Objs("Wpn", 6, go.transform, true);
        // Puts each weapon at its own spot: even indices on the left at -1 - i, odd indices on the
        // right at 1 + i, and height 0.5·i. For example i = 2 gives (-3, 1) and i = 3 gives (4,
        // 1.5). Because every spot is different, the hit test can tell that a debris piece took
        // the place of the matching weapon.
        for (int i = 0; i < 6; i++)
        {
            dmg.trueWpns[i].transform.localPosition = new Vector3(i % 2 == 0 ? -1f - i : 1f + i, 0.5f * i, 0f);
        }
        // Seven debris pieces and one body object. The debris pieces are what the hit test
        // compares with the broken weapons' positions.
        dmg.fakeWpns = Objs("Debris", 7, go.transform); dmg.objOff = Objs("Body", 1, go.transform, true);
        dmg.canvas2DObj = Obj("Canvas2D", go.transform, false);
        dmg.canvas3DObj = Obj("Canvas3D", go.transform, false);
        Fill(dmg, true);

        data.moveScript = mv; data.damageScript = dmg; data.hpScript = hp;
        // Each sprite gets its own name so that Assert.Same can tell which one the data script put
        // in fillImg: yellow at 2 health and red at 1.
        data.greenImg = new Sprite { name = "Green" }; data.yellowImg = new Sprite { name = "Yellow" };
        data.redImg = new Sprite { name = "Red" };
        return mv;
    }

    static AsteroidMovement Rock(string name, bool active)
    {
        // active chooses whether the rock starts live, as in the ramming test, or parked for
        // AsteroidsMaster, as in the waves test.
        GameObject r = Obj(name, null, active);
        r.tag = "Enemy";
        // Placed at y = 40, far above the play area. In the waves test AsteroidsMaster has to move
        // each rock into a lane before it appears at the checked x and z.
        r.transform.position = new Vector3(0f, 40f, 0f);
        r.AddComponent<BoxCollider>();
        ShipHealth h = r.AddComponent<ShipHealth>();
        // Two health points. In the waves test two 1-damage hits break a rock, and its health is
        // back to 2 with isDead false, ready for reuse.
        h.imAsteroid = true; h.notShip = true; h.currentHealth = 2f;
        AsteroidMovement m = r.AddComponent<AsteroidMovement>();
        h.moveScriptAsteroid = m;
        m.hutboxScript = h; m.startHp = 2f; m.YroofPos = -6f; m.bulletTag = "ShipExplosion";
        return Fill(m, true);
    }

    // A saucer as a wave spawns it: flies its points, drops its shield, fires once at a player.
    static ShipHealth Ufo(string name, Vector3 at, float health)
    {
        GameObject go = Obj(name);
        go.tag = "Enemy"; go.transform.position = at;
        BoxCollider bc = go.AddComponent<BoxCollider>();
        ShipHealth hp = go.AddComponent<ShipHealth>();
        OvniMovement mv = go.AddComponent<OvniMovement>();
        UfoSniper sn = go.AddComponent<UfoSniper>();
        SelfDeactivate off = go.AddComponent<SelfDeactivate>();
        // Kept disabled here. After the kill the test waits 0.6 s, longer than this 0.5 s timer,
        // and expects the saucer to be inactive.
        off.enabled = false; off.timerOff = 0.5f;
        // The saucer starts shielded. The first bullet in the saucer test is spent and leaves an
        // explosion but takes no health.
        hp.isEnemyShip = true; hp.shieldOn = true; hp.currentHealth = health; hp.bc = bc; hp.moveScript = mv;
        hp.deactivateScript = off; hp.trashPartsTag = "UfoTrash";
        Fill(hp, true);
        mv.speed = 3f;
        // Two waypoints, one and two units to the left of the start, with looping on. The saucer
        // fires after timeShoot 0.8 s, and its shield time is 0.6 s.
        mv.TargetPoints = new List<Transform> { Obj(name + "P0").transform, Obj(name + "P1").transform };
        mv.TargetPoints[0].position = at + Vector3.left;
        mv.TargetPoints[1].position = at + Vector3.left * 2f;
        mv.timeNextTp = 0.2f; mv.loop = true; mv.timeShoot = 0.8f; mv.shootScript = sn; mv.shieldTime = 0.6f;
        sn.spawner = Obj("Spawner", go.transform).transform;
        sn.bulletTag = "UfoBullet"; sn.hpScript = hp;
        Fill(sn, true);
        return hp;
    }

    [Fact]
    public void ShipStageTwoPlayersFlyFireEveryTierAndShootDownAUfo()
    {
        // The saucer is built inside more and switched off straight away, so it does nothing until
        // the test activates it for its wave.
        ShipHealth ufo = null;
        ShipStage st = BuildShipStage(2, s =>
        {
            ufo = Ufo("Ufo", new Vector3(4f, 2f, 0f), 3f);
            ufo.gameObject.SetActive(false);
        });
        PlayerShipMovement p1 = st.Ships[0], p2 = st.Ships[1];
        // One frame, after which the HUD shows three bombs as "03" and player 2's lives as "02".
        Step();
        Assert.True(p1.riderModel[0].activeSelf);
        Assert.True(p2.riderModel[2].activeSelf);
        Assert.Equal("03", st.Canvases[0].bombText.text);
        Assert.Equal("02", st.Canvases[1].LifeText.text);

        // Kept to prove that input on pad 0 moves player 1 only.
        Vector3 start2 = p2.transform.position;
        Push(0, "MoveHorizontal", 1f, 0.5f);
        Assert.InRange(p1.transform.position.x, 2.2f, 3.2f);
        Assert.Equal(start2, p2.transform.position);
        Push(0, "MoveHorizontal", 0.15f, 0.5f);        // inside the dead zone: no drift
        Assert.InRange(p1.transform.position.x, 2.2f, 3.2f);
        // Three seconds at speed 5 would carry player 1 far past 6, so this checks the clamp at
        // maxX.
        Push(0, "MoveHorizontal", 1f, 3f);
        Assert.InRange(p1.transform.position.x, 6f, 6.1f);

        ufo.gameObject.SetActive(true);                 // its wave comes in
        Press(0, "Shoot");
        Step();
        // A single press fires two bullets of each of the four tiers at full health.
        foreach (string t in new[] { "ShipBulletA", "ShipBulletB", "ShipBulletC", "ShipBulletD" })
        {
            Assert.Equal(2, Active(t));
        }
        RunSeconds(0.25f);
        Assert.Equal(4, Active("ShipBulletA"));      // A reloads after 0.2 s, the others later
        Release(0, "Shoot");
        Step();
        // anims is read after Fill, and releasing Shoot clears its Shoot flag by the next frame.
        Assert.False(p1.anims[0].GetBool("Shoot"));

        GameObject bullet = FirstActive("ShipBulletA");
        Hit(bullet.GetComponent<ShipBullet>(), ufo);   // the saucer's shield is still up
        // The health stays at 3 because the shield is up, but the bullet is still used up and
        // leaves one pooled explosion.
        Assert.Equal(3f, ufo.currentHealth);
        Assert.False(bullet.activeSelf);
        Assert.Equal(1, Active("ShipExplosion"));

        // The saucer has been active since before the 0.25 s reload wait, and these 0.55 s take it
        // just past its 0.8 s timeShoot. The next check expects exactly one shot.
        RunSeconds(0.55f);
        Assert.Equal(1, Active("UfoBullet"));          // it fired once at one of the two ships
        GameObject shot = FirstActive("UfoBullet");
        Vector3 at = shot.transform.position;
        // The shot's direction over 0.2 s of flight is compared with the direction to each ship,
        // and it must be within 2 degrees of one of them because the sniper may have aimed at
        // either.
        RunSeconds(0.2f);
        Vector3 way = shot.transform.position - at;
        Assert.True(Vector3.Angle(way, p1.transform.position - at) < 2f || Vector3.Angle(way, p2.transform.position - at) < 2f);

        // A new volley is fired, and by now the saucer's 0.6 s shield time has passed.
        Press(0, "Shoot");
        Step();
        Release(0, "Shoot");
        // ToList takes the active bullets once, before Hit spends any of them. Hits stop as soon
        // as the saucer dies, since its 3 health can go with two or three bullets (A does 1, the
        // others 2).
        foreach (GameObject b in ObjectPooler.SharedInstance.pooledObjects.Where(o => o.activeSelf && o.GetComponent<ShipBullet>() != null).ToList())
        {
            if (!ufo.isDead)
            {
                Hit(b.GetComponent<ShipBullet>(), ufo);
            }
        }
        Assert.True(ufo.isDead);
        // On death the saucer turns off its collider, hides its child model and spawns one piece
        // of pooled debris.
        Assert.False(ufo.bc.enabled);
        Assert.False(ufo.childModel.activeSelf);
        Assert.Equal(1, Active("UfoTrash"));
        RunSeconds(0.6f);
        Assert.False(ufo.gameObject.activeSelf);       // its self-deactivate took it off
        Assert.Empty(Errors);
    }

    [Fact]
    public void ShipHitsDropFireTiersBreakWeaponsAndDeathReturnsTheShip()
    {
        AsteroidMovement rock = null;
        ShipStage st = BuildShipStage(1, s => rock = Rock("Asteroid", true));
        PlayerShipMovement ship = st.Ships[0];
        PlayerShipDamage dmg = ship.GetComponent<PlayerShipDamage>();
        ShipHealth hp = ship.hpScript;
        // This slider shows the ship's health, which is 3 after the first frame.
        Slider bar = GameObject.FindGameObjectWithTag("BoostCanvasSlider").GetComponent<CanvasBikeBoostInfo>().sliderCanvas;
        Step();
        Assert.Equal(3f, bar.value);
        Assert.True(ship.shadows[0].activeSelf);

        Hit(rock, ship);                                // an asteroid rams the ship
        // The ramming rock is switched off, and the ship loses one health point (3 to 2). Weapons
        // 2 and 3 break and their debris lands on their spots, while weapon 0 stays.
        Assert.False(rock.gameObject.activeSelf);
        Assert.Equal(2f, hp.currentHealth);
        Assert.False(dmg.trueWpns[2].activeSelf);
        Assert.False(dmg.trueWpns[3].activeSelf);
        Assert.True(dmg.trueWpns[0].activeSelf);
        Assert.Equal(dmg.trueWpns[2].transform.position, dmg.fakeWpns[2].transform.position);
        Assert.Equal(dmg.trueWpns[3].transform.position, dmg.fakeWpns[3].transform.position);
        Assert.Same(ship.dataScript.yellowImg, ship.dataScript.fillImg.sprite);
        // The second shadow takes up to 0.2 s to show after the hit.
        RunSeconds(0.2f);
        Assert.True(ship.shadows[1].activeSelf);

        Press(0, "Shoot");
        Step();
        Assert.Equal(2, Active("ShipBulletC"));
        Assert.Equal(0, Active("ShipBulletD"));         // tier D needs full health
        Release(0, "Shoot");
        // Waits out the 0.3 s reload of tiers B to D before the next volley is counted.
        RunSeconds(0.5f);

        // Health goes from 2 to 1: weapon 0 breaks too and the fill sprite turns red.
        hp.ReceivingDamage(1f);
        Assert.False(dmg.trueWpns[0].activeSelf);
        Assert.Same(ship.dataScript.redImg, ship.dataScript.fillImg.sprite);
        // Counts taken before the press so that only this volley is measured: two new A bullets
        // and no C.
        int a0 = Active("ShipBulletA"), c0 = Active("ShipBulletC");
        Press(0, "Shoot");
        Step();
        Release(0, "Shoot");
        Assert.Equal(a0 + 2, Active("ShipBulletA"));
        Assert.Equal(c0, Active("ShipBulletC"));        // one hit point left: only tiers A and B

        hp.ReceivingDamage(1f);                         // the third hit: the ship blows up and a life goes
        Assert.True(ship.isDead);
        // At death the shield comes on and the player's collider goes off, so the next hit lands
        // on a dead, shielded ship.
        Assert.True(hp.shieldOn);
        Assert.False(dmg.playerBc.enabled);
        Assert.Equal(2, st.Settings.player1Lives);
        // player1Lives goes from 3 to 2, and the counter shows the lives held in reserve, so 2
        // lives display as "01".
        Assert.Equal("01", st.Canvases[0].LifeText.text);
        hp.ReceivingDamage(5f);                         // shielded while dead
        Assert.Equal(0f, hp.currentHealth);
        // Input given while dead must not bring control back, and canMove stays false until the
        // return flight ends.
        Push(0, "MoveHorizontal", 1f, 0.2f);
        RunSeconds(0.3f);
        Assert.True(ship.isReturning);                  // rebuilt off screen, flying back without control
        Assert.False(ship.canMove);
        // RunUntil reports whether the condition came true within 3 s, and the assertion fails if
        // the ship never regains control.
        Assert.True(RunUntil(() => ship.canMove, 3f));
        Assert.Equal(ship.screenRespawnPos, ship.transform.position);
        // The return flight restores full health (3), every weapon and the collider.
        Assert.Equal(3f, hp.currentHealth);
        Assert.True(dmg.trueWpns.All(w => w.activeSelf));
        Assert.True(dmg.playerBc.enabled);
        Assert.True(hp.shieldOn);                       // two seconds of grace
        // 2.1 s covers the two seconds of grace plus a little margin.
        RunSeconds(2.1f);
        Assert.False(hp.shieldOn);

        hp.ReceivingDamage(2f);                         // next life, one heavy hit from 3 to 1: both stages break again
        // A single 2-damage hit from 3 breaks weapons 2, 3 and 0 together, while weapon 4 is kept.
        Assert.Equal(1f, hp.currentHealth);
        Assert.False(dmg.trueWpns[2].activeSelf);
        Assert.False(dmg.trueWpns[3].activeSelf);
        Assert.False(dmg.trueWpns[0].activeSelf);
        Assert.True(dmg.trueWpns[4].activeSelf);
        Assert.Empty(Errors);
    }

    [Fact]
    public void ShipLivesCounterPadsAndLastLifeGoesToContinueOrGameOver()
    {
        ShipStage st = BuildShipStage(2, s =>
        {
            // Each player is down to one life. Only player 2 is set to no continues, so the two
            // players should end differently.
            s.Settings.player1Lives = 1; s.Settings.player2Lives = 1; s.Settings.p2Continues = 0;
        });
        Step();
        // With one life and none in reserve the counter shows "00", matching "09" for 10 lives and
        // "01" for 2.
        Assert.Equal("00", st.Canvases[0].LifeText.text);
        // 3 damage against full health destroys each ship in one hit, using up its last life.
        st.Ships[0].hpScript.ReceivingDamage(3f);
        st.Ships[1].hpScript.ReceivingDamage(3f);
        Assert.True(st.Canvases[0].skullImg.activeSelf);
        // On the last life the counter text is cleared and the skull is shown.
        Assert.Equal("", st.Canvases[0].LifeText.text);
        RunSeconds(0.7f);
        Assert.True(st.Canvases[0].myContinueCanvas.activeSelf);     // player 1 still has a continue
        Assert.False(st.Settings.p1GameOver);
        Assert.True(st.Canvases[1].GameOverCanvas.activeSelf);      // player 2 has none
        Assert.True(st.Settings.p2GameOver);
        // Unity's overloaded == treats destroyed objects as null, so this checks that both ship
        // objects were destroyed.
        Assert.True(st.Ships[0] == null && st.Ships[1] == null);
        // The boost canvas has faded out completely now that no ship is left.
        Assert.Equal(0f, GameObject.FindGameObjectWithTag("BoostCanvasSlider").GetComponent<CanvasGroup>().alpha);
        Assert.Empty(Errors);
    }

    [Fact]
    public void ShipBombArcsToTheCentreBlowsUpAndHitsEachEnemyOnce()
    {
        ShipHealth a = null, b = null;
        ShipStage st = BuildShipStage(1, s =>
        {
            // Ten lives so that the bomb test has room to spare. The counter shows "09".
            s.Settings.player1Lives = 10;
            // 150 health each: one 100-damage blast contact leaves exactly 50.
            a = Ufo("UfoA", new Vector3(1f, 2f, 0f), 150f);
            b = Ufo("UfoB", new Vector3(-1f, 2f, 0f), 150f);
        });
        PlayerShipMovement ship = st.Ships[0];
        Step();
        Assert.Equal("09", st.Canvases[0].LifeText.text);   // 10 lives: 9 in reserve, padded to two digits
        Assert.Equal("03", st.Canvases[0].bombText.text);
        RunSeconds(0.7f);
        // Hold presses and releases Bomb over 0.05 s. The first launch drops the bomb count from 3
        // to 2.
        Hold(0, "Bomb", 0.05f);
        Assert.Equal(2, ship.currentBombs);
        Assert.Equal("02", st.Canvases[0].bombText.text);
        Assert.Equal(1, Active("ShipBomb"));
        Hold(0, "Bomb", 0.05f);                          // too soon: the launcher is reloading
        Assert.Equal(2, ship.currentBombs);

        GameObject bomb = FirstActive("ShipBomb");
        RunSeconds(0.2f);
        // The bomb rises above y = 1 on its way up to maxHeight 2.
        Assert.True(bomb.transform.position.y > 1f);     // on its arc
        // Waits up to 2 s for the bomb to turn into its blast. The next check confirms the bomb
        // itself is gone.
        RunUntil(() => Active("ShipBombBlast") == 1, 2f);
        Assert.False(bomb.activeSelf);
        Assert.True(Vector3.Distance(ship.bombCenterV3, FirstActive("ShipBombBlast").transform.position) < 1e-3f);
        PlayerBombShipExplotion blast = FirstActive("ShipBombBlast").GetComponent<PlayerBombShipExplotion>();
        // Past the blast's 0.1 s colliderOnTime, so the hitbox should be live.
        RunSeconds(0.15f);
        Assert.True(blast.bc.activeSelf);
        PlayerBombShipHitbox box = blast.bc.GetComponent<PlayerBombShipHitbox>();
        // Two contacts with saucer a and one with b. Both end at 50, so the hitbox damages each
        // enemy once and ignores the repeat.
        Hit(box, a);
        Hit(box, a);
        Hit(box, b);
        Assert.Equal(50f, a.currentHealth);
        Assert.Equal(50f, b.currentHealth);
        RunSeconds(1f);
        Assert.False(blast.bc.activeSelf);              // grown to full size, then gone
        Assert.Empty(Errors);
    }

    [Fact]
    public void ShipWavesReleaseUfosAndAsteroidLanesThatFallAndBreak()
    {
        WavesSpace waves = null;
        AsteroidsMaster rocks = null;
        ShipStage st = BuildShipStage(1, s =>
        {
            waves = Add<WavesSpace>("Waves");
            // Ten wave objects, with every spawn interval set to 0.5 s.
            waves.spawnedObjects = Objs("Wave", 10);
            waves.timesSpawnWaves = Enumerable.Repeat(0.5f, 13).ToList();
            // The asteroid field lives on wave 4, so it only runs while that wave is active.
            rocks = waves.spawnedObjects[4].AddComponent<AsteroidsMaster>();
            // Three lanes with x ranges -6 to -4, -1 to 1 and 4 to 6. Rocks start at y = 6 and one
            // is released every 0.3 s.
            rocks.minX = new List<float> { -6f, -1f, 4f }; rocks.maxX = new List<float> { -4f, 1f, 6f };
            rocks.currentY = 6f; rocks.minTime = rocks.maxTime = 0.3f; rocks.AsteroidsObj = new List<GameObject>();
            // Four rocks start inactive and parked above the scene until the field takes them.
            for (int i = 0; i < 4; i++)
            {
                rocks.AsteroidsObj.Add(Rock("Rock" + i, false).gameObject);
            }
        });
        Assert.True(RunUntil(() => waves.spawnedObjects[0].activeSelf, 0.6f));
        Assert.True(RunUntil(() => waves.spawnedObjects[4].activeSelf, 2.2f));
        RunSeconds(0.2f);
        GameObject first = rocks.AsteroidsObj[0];
        Assert.True(first.activeSelf);
        // The first rock has to be in lane 0's x range, -6 to -4, with a small margin on the upper
        // side.
        Assert.InRange(first.transform.position.x, -6.1f, -3.9f + 1.5f * 0.3f);
        Assert.Equal(0.35f, first.transform.position.z);
        float y = first.transform.position.y;
        RunSeconds(0.3f);
        Assert.True(first.transform.position.y < y);     // falling
        Assert.True(rocks.AsteroidsObj[1].activeSelf);
        // The second rock lands in the middle lane, and the test expects z = 0 there.
        Assert.Equal(0f, rocks.AsteroidsObj[1].transform.position.z);   // middle lane

        ShipHealth h1 = rocks.AsteroidsObj[1].GetComponent<ShipHealth>();
        // One hit of 1 leaves it active; a second one breaks it.
        h1.ReceivingDamage(1f);
        Assert.True(rocks.AsteroidsObj[1].activeSelf);
        h1.ReceivingDamage(1f);
        Assert.False(rocks.AsteroidsObj[1].activeSelf);  // broken, and reset for reuse
        Assert.Equal(2f, h1.currentHealth);
        Assert.False(h1.isDead);

        // When wave 6 comes up, wave 4 is off, and the test then waits for it to come back on its
        // own.
        Assert.True(RunUntil(() => waves.spawnedObjects[6].activeSelf, 2f));
        Assert.False(waves.spawnedObjects[4].activeSelf);   // the asteroid field pauses for the ufo waves
        Assert.True(RunUntil(() => waves.spawnedObjects[4].activeSelf, 1.5f));
        Assert.True(RunUntil(() => waves.spawnedObjects[9].activeSelf, 1.5f));
        // By wave 9 the field is told to stop, and its spawn time has dropped to 0.05 s.
        Assert.True(rocks.stopFight);
        Assert.Equal(0.05f, rocks.minTime);
        Assert.Empty(Errors);
    }

    [Fact]
    public void HeadBossTornadoesThenChessWarpThenFinalWavesAndDeath()
    {
        HeadBossMovement boss = null;
        BuildShipStage(2, s =>
        {
            GameObject head = Obj("HeadBoss");
            boss = head.AddComponent<HeadBossMovement>();
            // The health lives on a separate hurtbox object tagged Enemy. The boss reads it
            // through hpScript, and the test checks this object's position and whether it is
            // active.
            GameObject hurt = Obj("HeadHurtbox");
            hurt.tag = "Enemy";
            hurt.AddComponent<BoxCollider>();
            boss.hpScript = hurt.AddComponent<ShipHealth>(); boss.hpScript.currentHealth = 100f;
            // Seventeen waits of 0.1 s, with three of them made longer.
            boss.waitTimes = Enumerable.Repeat(0.1f, 17).ToList();
            boss.waitTimes[8] = 2f;
            boss.waitTimes[9] = 1f;
            boss.waitTimes[13] = 1f;
            // With two ships the test expects 1.6 times these values: 160 health, and thresholds
            // of 96 and 48. That gives the sequence below: 160, then 150 (tornadoes again), 90
            // (chess), 45 (reality) and 0 (death).
            boss.endFirstWaveHp = 60f; boss.endSecondWaveHp = 30f; boss.speedIdle = 1f; boss.maxY = 1f;
            boss.minY = -1f;
            boss.tornadosBc = Objs("TornadoBox", 3, head.transform);
            boss.tornadosBc2 = Objs("TornadoBoxEnd", 3, head.transform);
            boss.eyesOrder = new List<int> { 0, 0, 0 };
            boss.succionDeath = Obj("Succion", head.transform, false);
            Fill(boss.succionDeath.AddComponent<SuccionDeath>(), true);
            boss.succionHitbox = Obj("SuccionBox", head.transform, false);
            boss.wireframeHead = Obj("WireHead", null, false); boss.speed = 20f;
            boss.rotWire = Quaternion.Euler(0f, 90f, 0f); boss.rotWireSpeed = 5f;
            boss.stageWire = Objs("WireStage", 2); boss.offObj = Objs("RealStage", 2, active: true);
            boss.chessObjects = Objs("Board", 2); boss.playableChessObjects = Objs("Piece", 4, active: true);
            // Eighteen board cells in a 6 × 3 grid, where x = i % 6 and z = i / 6. For example i =
            // 7 gives (1, 0, 1).
            boss.movementsPositions = Enumerable.Range(0, 18).Select(i => new Vector3(i % 6, 0f, i / 6)).ToList();
            boss.currentMovesHorse = new List<int> { 0, 0 };
            boss.chessPiecesHitboxes = Objs("PieceBox", 2);
            boss.alfilSpeed = boss.horseSpeed = boss.queenSpeed = boss.towerSpeed = 40f;
            boss.maxSpeedChess = 80f; boss.finalSpeedChess = 100f;
            boss.deadCinemaObj = Obj("DeadCinema", null, false);
            boss.canvasHead = Group("CanvasHead", 1f);
            boss.sliderHead = Add<Slider>("HeadSlider", boss.canvasHead.transform);
            boss.soundScript = Fill(head.AddComponent<HeadSound>(), true);
            Fill(boss, true);
        });
        Step();
        Assert.Equal(160f, boss.hpScript.currentHealth);   // two ships: 1.6 times the health and thresholds
        Assert.Equal(160f, boss.sliderHead.value);
        Assert.True(RunUntil(() => boss.tornadosBc[0].activeSelf, 0.5f));
        Assert.True(RunUntil(() => boss.succionDeath.activeSelf, 4f));
        boss.hpScript.ReceivingDamage(10f);             // still above the first threshold: the tornado cycle repeats
        RunSeconds(1f);
        Assert.False(boss.wireframeHead.activeSelf);
        // 160 - 10 = 150, still above 96, and the slider follows it.
        Assert.Equal(150f, boss.sliderHead.value);

        // 150 - 60 = 90, which is under the scaled first threshold of 96, so the chess warp
        // follows.
        boss.hpScript.ReceivingDamage(60f);
        Assert.True(RunUntil(() => boss.wireframeHead.activeSelf, 7f));
        Assert.True(RunUntil(() => boss.StartChess, 4f));
        Assert.True(boss.chessObjects.All(o => o.activeSelf) && boss.stageWire.All(o => o.activeSelf));
        Assert.True(boss.offObj.All(o => !o.activeSelf));
        Assert.True(boss.chessPiecesHitboxes.All(o => o.activeSelf));
        // The shadows stay on through the chess warp.
        Assert.True(SettingsGamemanagger.Instance.shipLevelShadowsOn);
        Assert.True(RunUntil(() => boss.currentLoop == 1, 3f));
        // After the first loop, piece 3 stands on board cell 0.
        Assert.True(boss.movementsPositions[0] == boss.playableChessObjects[3].transform.position);

        boss.hpScript.ReceivingDamage(45f);             // under the second threshold: back to reality
        Step();
        Assert.False(boss.StartChess);
        Assert.True(boss.chessPiecesHitboxes.All(o => !o.activeSelf));
        Assert.True(RunUntil(() => boss.offObj[0].activeSelf, 5f));
        Assert.True(RunUntil(() => boss.tornadosBc2.Any(o => o.activeSelf), 3f));
        Assert.False(SettingsGamemanagger.Instance.shipLevelShadowsOn);
        // Back in the real stage the hurtbox moves to a fixed point. Unity's Vector3 == compares
        // approximately.
        Assert.True(new Vector3(2.77f, 10.87f, 2.17f) == boss.hpScript.transform.position);

        // 45 - 45 = 0: the boss dies, its hurtbox is switched off and the death scene starts.
        boss.hpScript.ReceivingDamage(45f);
        Step();
        Assert.True(boss.deadCinemaObj.activeSelf);
        Assert.False(boss.hpScript.gameObject.activeSelf);
        Assert.Equal(45f, boss.sliderHead.value);      // the bar keeps the last living value
        Assert.Empty(Errors);
    }

    // ---------- bike stage ----------

    sealed class BikeStage
    {
        public SettingsGamemanagger Settings;
        public List<PlayerMoveBike> Bikes = new List<PlayerMoveBike>();
        public List<PlayerHolderDataCanvas> Canvases = new List<PlayerHolderDataCanvas>();
        /// <summary>
        /// Both mines are owned by player 1's bike and report to the shared mine counter.
        /// </summary>
        public List<MineExplosive> Mines = new List<MineExplosive>();
        public MinesCounter Counter;
        /// <summary>
        /// One sensor is shared by the whole stage. Every boost canvas gets it, and the grenade
        /// test feeds both mines into it.
        /// </summary>
        public BikeBigSensor Sensor;
        public GameObject Cam;
    }

    /// <summary>
    /// Layer index of the road. Raycasts use the mask 1 &lt;&lt; 8 = 256, so they only detect this
    /// layer.
    /// </summary>
    const int GroundLayer = 8;

    static BikeStage BuildBikeStage(int players, Action<BikeStage> more = null)
    {
        BikeStage st = new BikeStage();
        Build(() =>
        {
            Fill(Add<MasterAudio>("MasterAudio"), true);
            st.Settings = Settings(); st.Cam = Camera();
            ObjectPooler pool = Pool();
            foreach (string t in new[] { "BikeLaser", "BikeLaserBig" })
            {
                GameObject b = Prefab(t, pool, 4);
                b.AddComponent<BoxCollider>();
                BikeBullet bb = b.AddComponent<BikeBullet>();
                // The normal laser does 1 damage and the big laser used during boost does 2, with
                // four pooled copies of each.
                bb.speed = 20f; bb.Damage = t == "BikeLaser" ? 1f : 2f; bb.typeOfDamage = "Normal";
                bb.impactTag = "BikeImpact";
            }
            Prefab("BikeImpact", pool, 4).AddComponent<SelfDeactivate>().timerOff = 0.3f;
            GameObject g = Prefab("BikeGrenade", pool, 2);
            g.AddComponent<BoxCollider>();
            BikeGrenade bg = g.AddComponent<BikeGrenade>();
            // A grenade does 5 damage, which is enough to destroy a mine in one hit in the grenade
            // test.
            bg.speed = 6f; bg.Damage = 5f; bg.typeOfDamage = "SmallExplotion"; bg.rotationSpeed = 360f;
            bg.timerToFollow = 0.1f; bg.impactTag = "BikeImpact"; bg.timerExplode = 3f;
            // Six trail positions at heights 0 to 5. With up held at launch, the grenade test
            // expects the left trail at position 2.
            bg.trailsPositions = Enumerable.Range(0, 6).Select(i => new Vector3(0f, i, 0f)).ToList();
            Fill(bg, true);
            GameObject floor = Obj("Road");
            // The road is centred at y = -0.5 and is 1 unit thick, so its top is at y = 0. The
            // tests expect grounded bikes within 0.01 of that.
            floor.tag = "Floor"; floor.layer = GroundLayer; floor.transform.position = new Vector3(0f, -0.5f, 0f);
            floor.AddComponent<BoxCollider>().size = new Vector3(400f, 1f, 40f);
            // Respawn markers are placed by name, and the wall test compares the respawned bike's
            // position with RespawnP1.
            Obj("RespawnP1").transform.position = new Vector3(0f, 0f, 0f);
            Obj("RespawnP2").transform.position = new Vector3(0f, 0f, 2f);
            Obj("RespawnInitialPos").transform.position = new Vector3(-10f, 3f, 0f);
            Obj("RespawnInitialPosP2").transform.position = new Vector3(-10f, 3f, 2f);
            st.Counter = Fill(Add<MinesCounter>("MinesCounter"), true);
            // The counter's text and its extra-life item start hidden. A camera sensor later shows
            // the text, and the extra life stays hidden.
            Off(st.Counter.minesCounterText.gameObject, st.Counter.extraLifeItem);
            st.Sensor = Add<BikeBigSensor>("EnemySensor");
            st.Sensor.gameObject.AddComponent<BoxCollider>();
            for (int id = 0; id < players; id++)
            {
                st.Canvases.Add(PlayerCanvas(id));
                // The boost canvas for this id already exists because PlayerCanvas ran on the line
                // above, so finding it by tag works here.
                GameObject.FindGameObjectWithTag(id == 0 ? "BoostCanvasSlider" : "BoostCanvasSliderP2").GetComponent<CanvasBikeBoostInfo>().sensorScript = st.Sensor;
                st.Bikes.Add(Bike(id));
            }
            for (int i = 0; i < 2; i++)
            {
                // The mines sit at (8, 1, 1) and (12, 1, -1), so Mines[0] is the nearer one to a
                // bike starting at the origin.
                st.Mines.Add(Mine("Mine" + i, new Vector3(8f + 4f * i, 1f, 1f - 2f * i), st.Counter, st.Bikes[0].gameObject));
            }
            more?.Invoke(st);
        });
        return st;
    }

    static MineExplosive Mine(string name, Vector3 at, MinesCounter counter, GameObject owner)
    {
        GameObject go = Obj(name);
        go.tag = "Enemy"; go.transform.position = at;
        BoxCollider bc = go.AddComponent<BoxCollider>();
        Health h = Fill(go.AddComponent<Health>(), true);
        // 3 hit points as built. With two riders the test expects 2 after the first frame.
        h.typeOfCharacter = "Mine"; h.bodyType = "Metal"; h.CurrentHp = 3f;
        MineExplosive m = go.AddComponent<MineExplosive>();
        m.bc = bc; m.Damage = 1f; m.typeOfDamage = "Normal"; m.impactTag = "BikeImpact";
        m.impactTagDestroyed = "BikeImpact"; m.mineCounter = counter; m.hitboxOwner = owner;
        return Fill(m, true);
    }

    static PlayerMoveBike Bike(int id)
    {
        GameObject go = Obj("BikePlayer" + (id + 1));
        // Player 2's bike starts at z = 2, in a separate lane from player 1.
        go.transform.position = new Vector3(0f, 0f, 2f * id);
        CharacterController cc = go.AddComponent<CharacterController>();
        // The controller's bottom is at center.y - height/2 = 0.5 - 0.5 = 0, so the bike's origin
        // rests on the road's top.
        cc.height = 1f; cc.radius = 0.4f; cc.center = new Vector3(0f, 0.5f, 0f);
        PlayerMoveBike mv = go.AddComponent<PlayerMoveBike>();
        BikePlayerDeath dth = go.AddComponent<BikePlayerDeath>();
        PlayerData pd = go.AddComponent<PlayerData>();
        playerBikeBoost boost = go.AddComponent<playerBikeBoost>();
        GameObject bike = Obj("Bike", go.transform);
        GameObject rider = Obj("Rider", bike.transform);
        GameObject hitbox = Obj("Hitbox", go.transform);
        hitbox.tag = "Player";
        BoxCollider hbc = hitbox.AddComponent<BoxCollider>();
        Health hp = hitbox.AddComponent<Health>();
        playerBikeHitbox link = hitbox.AddComponent<playerBikeHitbox>();

        mv.playerId = id; mv.gameplay2D = true; mv.bike = bike; mv.controller = cc; mv.canJump = true;
        mv.canMove = true; mv.jumpAnimSpeed = 1f; mv.timeToLookFrontJump = 0.3f;
        mv.leftRotPlayer = Quaternion.Euler(0f, -20f, 0f); mv.neutralRotPlayer = Quaternion.identity;
        mv.boostScript = boost; mv.leftRot2D = Quaternion.Euler(0f, 0f, 20f);
        mv.rightRot2D = Quaternion.Euler(0f, 0f, -20f); mv.neutralRot2D = Quaternion.identity; mv.rotSpeed2D = 1f;
        // Worked side-view jump: with jumpSpeed 8 and gravity 20, the height after 0.35 s is
        // 8·0.35 - 10·0.35² ≈ 1.58, which is inside the test's 1.2 to 1.7, and the peak is 8²/40 =
        // 1.6.
        mv.moveSpeedX2D = 5f; mv.moveSpeedZ2D = 3f; mv.jumpSpeed2D = 8f; mv.gravity2D = 20f; mv.maxZPos = 3f;
        mv.minZpos = -3f; mv.maxXpos = 30f; mv.minXpos = -30f;
        mv.RaycastOrigin = Obj("GroundRay", go.transform).transform;
        // The ray starts 0.5 above the origin and reaches 0.6, so it ends 0.1 below the road top
        // and finds the floor when the bike is on it.
        mv.RaycastOrigin.localPosition = new Vector3(0f, 0.5f, 0f); mv.RayLength = 0.6f;
        mv.GroundLayer = 1 << GroundLayer;
        mv.YposMin = Obj("HoverLow", go.transform).transform;
        mv.YposMax = Obj("HoverHigh", go.transform).transform;
        mv.YposMax.localPosition = new Vector3(0f, 0.1f, 0f); mv.Yspeed = 0.5f; mv.bulletTag = "BikeLaser";
        // 0.2 s between lasers, so the mine test waits 0.25 s between shots. In the chase view,
        // gravity 40 gives a peak of 8²/80 = 0.8.
        mv.nextBulletTimer = 0.2f; mv.canShoot = true; mv.moveSpeedX3D = 5f; mv.jumpSpeed3D = 8f; mv.gravity3D = 40f;
        mv.maxZPos3D = 6f; mv.minZpos3D = -6f; mv.maxXpos3D = 30f; mv.minXpos3D = -30f; mv.currentBombs = 3;
        // Three grenades and 0.5 s between throws. A second press 0.05 s after a throw is refused.
        mv.bombTag = "BikeGrenade"; mv.nextBombTimer = 0.5f; mv.canShootBombs = true; mv.dataScript = pd;
        
        Fill(mv, true);

        dth.playerId = id; dth.hpScript = hp; dth.theBike = bike; dth.Rider = rider; dth.moveScript = mv;
        // The death ray is cast from the rider, 0.3 long, to find out when the thrown rider has
        // landed on the road.
        dth.fallSpeedY = 4f; dth.fallXvalue = 1f; dth.RaycastOrigin = rider.transform; dth.RayLength = 0.3f;
        dth.GroundLayer = 1 << GroundLayer; dth.leftRot2D = mv.leftRot2D; dth.rightRot2D = mv.rightRot2D;
        dth.rotSpeed2D = 2f; dth.ridePushSpeed = 3f; dth.riderBackSpeed = 8f;
        // Five intact parts and five broken pieces. The wall test expects every broken piece to be
        // shown after the crash.
        dth.bikePartsOriginal = Objs("Part", 5, bike.transform, true);
        dth.bikeParts = Objs("Broken", 5, go.transform);
        dth.bikeParts[0].AddComponent<MeshRenderer>();
        dth.bikePartsSpeed = 3f; dth.explotionTime = 0.5f; dth.respawnSpeed = 20f; dth.playerHitbox = hbc;
        dth.bikeOrigPos = Obj("BikeSeat", go.transform).transform;
        dth.riderBikePos = Obj("RiderSeat", go.transform).transform;
        dth.eyes = Objs("Eye", 2, rider.transform, true);
        dth.LightFire = Obj("FireLight", go.transform, false);
        Fill(dth, true);

        RiderData(pd, id);                       // the rider's hand guns are off on the bike
        // The rider's weapon script holds the same bomb count as the bike.
        pd.isBikeLevel = true; pd.playerWeaponScript.currentBombs = mv.currentBombs;

        // Must match the tag PlayerCanvas gave this player's boost canvas.
        boost.boostTag = id == 0 ? "BoostCanvasSlider" : "BoostCanvasSliderP2";
        // One hit adds 25. After the 1 s combo the meter drains at 10 per second, so the test
        // reads about 24 at 1.1 s and 0 or less three seconds later.
        boost.minAlpha = 0.3f; boost.increaseBoost = 25f; boost.decreaseBoost = 10f; boost.timeCombo = 1f;
        boost.fullSpriteA = Color.red; boost.fullSpriteB = Color.yellow; boost.lerpTime = 5f;
        boost.decreaseAmmount = 20f; boost.moveScript = mv; boost.normalTag = "BikeLaser";
        boost.BoostTagBigBullet = "BikeLaserBig"; boost.timerOff = 1f;
        Fill(boost, true);

        hp.isPlayer = true; hp.playerId = id; hp.typeOfCharacter = "BikePlayer"; hp.bodyType = "Flesh";
        // One hit point, so any unshielded hit kills the rider.
        hp.CurrentHp = 1f; hp.dataScript = pd;
        Fill(hp, true);
        // Links the hitbox's scripts to the bike's movement, death and data scripts and its parts,
        // so a hit on the hitbox reaches them.
        link.playerId = id; link.moveScript = mv; link.deathScript = dth; link.bc = hbc; link.rider = rider;
        link.bike = bike; link.dataScript = pd; link.master = go;
        Fill(link, true);
        return mv;
    }

    [Fact]
    public void BikeStageTwoRidersRideJumpShootAndCountTheMines()
    {
        BikeStageSpawnWave textSensor = null;
        BikeStage st = BuildBikeStage(2, s =>
        {
            textSensor = Add<BikeStageSpawnWave>("MinesTextSensor");
            // Set as the sensor that shows the mine text, and fed the counter whose text it
            // displays.
            textSensor.sensorForTextMines = true;
            textSensor.minesCounterScript = s.Counter;
            Fill(textSensor, true);
        });
        PlayerMoveBike p1 = st.Bikes[0], p2 = st.Bikes[1];
        // 0.2 s lets both bikes settle onto the road.
        RunSeconds(0.2f);
        Assert.True(p1.ControllerGrounded && p2.ControllerGrounded);
        Assert.Equal("02", st.Canvases[0].LifeText.text);
        Assert.Equal(2f, st.Mines[0].GetComponent<Health>().CurrentHp);   // two riders: mines go down in two hits

        Push(0, "MoveHorizontal", 1f, 0.5f);
        // Worked: 0.5 s at moveSpeedX2D 5 is 2.5, inside 2.2 to 2.8. Player 2 stays at x = 0.
        Assert.InRange(p1.transform.position.x, 2.2f, 2.8f);
        Assert.Equal(0f, p2.transform.position.x);
        SetAxis(1, "MoveVertical", 1f);
        RunSeconds(0.3f);
        Assert.True(p2.bike.transform.rotation.z > 0f);   // leans into the turn
        SetAxis(1, "MoveVertical", 0f);
        Step();
        // Player 2 started at z = 2. Holding up moved it past 2.5 and tilted the bike while it
        // turned.
        Assert.True(p2.transform.position.z > 2.5f);

        Press(0, "Jump");
        RunSeconds(0.35f);
        Release(0, "Jump");
        Assert.True(p1.onJump);
        Assert.InRange(p1.transform.position.y, 1.2f, 1.7f);
        Hold(0, "Jump", 0.05f);                        // in the air: no second jump
        Assert.True(p1.transform.position.y < 1.7f);
        Assert.True(RunUntil(() => p1.ControllerGrounded && !p1.onJump, 1f));
        // Landed back on the road top within 0.01.
        Assert.InRange(p1.transform.position.y, -0.01f, 0.01f);

        Press(0, "Shoot");
        Step();
        Release(0, "Shoot");
        Assert.Equal(1, Active("BikeLaser"));
        BikeBullet laser = FirstActive("BikeLaser").GetComponent<BikeBullet>();
        // The laser records the shooter's boost script and bike, so hits can count toward the
        // right player's combo.
        Assert.Same(p1.boostScript, laser.bikerScript);
        Assert.Same(p1.gameObject, laser.hitboxOwner);
        foreach (MineExplosive mine in st.Mines)
        {
            // Two 1-damage lasers empty a mine's 2 health. Each Hold waits 0.25 s so the 0.2 s
            // shot timer has passed and a fresh laser is in flight.
            for (int i = 0; i < 2; i++)
            {
                Hold(0, "Shoot", 0.25f);
                Hit(FirstActive("BikeLaser").GetComponent<BikeBullet>(), mine);
            }
            // A destroyed mine hides its model and turns off its collider.
            Assert.False(mine.model3d.activeSelf);
            Assert.False(mine.bc.enabled);
        }
        Assert.Equal(2, st.Counter.minesDestroyed);
        // Four laser hits give a combo of four.
        Assert.Equal("4x", p1.boostScript.hitCounter.text);
        st.Mines[0].GetComponent<Health>().ReceiveDamage("Normal", 1f, p1.gameObject);   // a dead mine counts once
        Assert.Equal(2, st.Counter.minesDestroyed);

        GameObject camSensor = Obj("CamSensor");
        camSensor.tag = "SensorCam";
        Hit(textSensor, camSensor.AddComponent<BoxCollider>());
        // Shows mines destroyed, padded to two digits, out of a total of 52.
        Assert.Equal("02/52", st.Counter.minesCounterText.text);
        Assert.True(st.Counter.minesCounterText.gameObject.activeSelf);
        Assert.False(st.Counter.extraLifeItem.activeSelf);       // the extra life waits for all 52
        // 2.1 s later both the mine text and the sensor that showed it are switched off.
        RunSeconds(2.1f);
        Assert.False(st.Counter.minesCounterText.gameObject.activeSelf);
        Assert.False(textSensor.gameObject.activeSelf);
        Assert.Empty(Errors);
    }

    [Fact]
    public void BikeBoostMeterDoublesTheShotAndHomingGrenadesSeekTheNearestEnemy()
    {
        BikeStage st = BuildBikeStage(1);
        PlayerMoveBike p1 = st.Bikes[0];
        playerBikeBoost boost = p1.boostScript;
        RunSeconds(0.2f);
        // The bike's three grenades show on the HUD as "03".
        Assert.Equal("03", st.Canvases[0].bombText.text);

        boost.IncreasingBoostDamage();                  // a laser's hit, as BikeBullet reports it
        Assert.True(boost.hitCounterObj.activeSelf);
        RunSeconds(1.1f);                    // the combo runs out: counter hidden, meter drains
        Assert.False(boost.hit);
        Assert.False(boost.hitCounterObj.activeSelf);
        Assert.InRange(boost.CurrentBoostAmmount, 20f, 24.9f);
        RunSeconds(3f);
        Assert.True(boost.CurrentBoostAmmount <= 0f);
        // Five hits 0.1 s apart fill the meter far enough to start boost.
        for (int i = 0; i < 5; i++)
        {
            boost.IncreasingBoostDamage();
            RunSeconds(0.1f);
        }
        Assert.True(boost.onBoost);
        Assert.Equal("BikeLaserBig", p1.bulletTag);
        Assert.Equal("DAMAGE X2", boost.damageBoostTxt.text);
        // While boosting, a single shot uses the big laser and no normal laser.
        Hold(0, "Shoot", 0.05f);
        Assert.Equal(1, Active("BikeLaserBig"));
        Assert.Equal(0, Active("BikeLaser"));
        // After the 1 s boost the gun returns to the normal laser and the meter is empty.
        RunSeconds(1f);
        Assert.False(boost.onBoost);
        Assert.Equal("BikeLaser", p1.bulletTag);
        Assert.Equal(0f, boost.CurrentBoostAmmount);

        foreach (MineExplosive m in st.Mines)
        {
            Hit(st.Sensor, m);                          // both mines come on screen
        }
        // Up is held while Bomb is pressed, and the grenade records it as upPress.
        SetAxis(0, "MoveVertical", 1f);
        Press(0, "Bomb");
        Step();
        Release(0, "Bomb");
        SetAxis(0, "MoveVertical", 0f);
        Step();
        Assert.Equal(2, p1.currentBombs);
        Assert.Equal("02", st.Canvases[0].bombText.text);
        BikeGrenade grenade = FirstActive("BikeGrenade").GetComponent<BikeGrenade>();
        Assert.Same(st.Mines[0].transform, grenade.enemyTarget);   // the nearer of the two
        Assert.True(grenade.upPress);
        Assert.Equal(grenade.trailsPositions[2], grenade.leftTrail.transform.localPosition);
        Hold(0, "Bomb", 0.05f);                          // the launcher is still reloading
        Assert.Equal(2, p1.currentBombs);
        // Half a second is enough for the grenade to turn within 5 degrees of its target.
        RunSeconds(0.5f);
        Vector3 toTarget = st.Mines[0].transform.position - grenade.transform.position;
        Assert.True(Vector3.Angle(grenade.transform.forward, toTarget) < 5f);   // turned onto the mine
        // The grenade's 5 damage destroys the mine. The grenade then switches off and drops its
        // target.
        Hit(grenade, st.Mines[0]);
        Assert.False(grenade.gameObject.activeSelf);
        Assert.Null(grenade.enemyTarget);
        Assert.Equal(1, st.Counter.minesDestroyed);      // five damage: the mine is gone
        Assert.Empty(Errors);
    }

    [Fact]
    public void BikeChaseViewJumpFallsWithItsOwnGravity()
    {
        BikeStage st = BuildBikeStage(1);
        PlayerMoveBike p1 = st.Bikes[0];
        RunSeconds(0.2f);
        p1.GetComponentInChildren<playerBikeHitbox>().SendMessage("BikerReceiveInfo2");   // the boss turns the camera
        Step();
        Assert.False(p1.gameplay2D);
        Push(0, "MoveHorizontal", 1f, 0.5f);
        Assert.InRange(p1.transform.position.z, 2.2f, 2.8f);   // in the chase view, sideways is world z
        // Keeps the highest y seen over 40 frames with Jump held.
        float top = 0f;
        Press(0, "Jump");
        for (int i = 0; i < 40; i++)
        {
            Step();
            top = Mathf.Max(top, p1.transform.position.y);
        }
        Release(0, "Jump");
        Assert.InRange(top, 0.6f, 0.9f);                 // 8 up against gravity 40: 0.8, not the side view's 1.6
        Assert.True(RunUntil(() => p1.ControllerGrounded && !p1.onJump, 1f));
        // This message returns the bike to side-view play.
        p1.GetComponentInChildren<playerBikeHitbox>().SendMessage("bikerReceiveInformation3");
        Step();
        Assert.True(p1.gameplay2D);
        Assert.Empty(Errors);
    }

    [Fact]
    public void BikeWallCrashKillsTheRiderWhoRespawnsThenTheLastLifeEndsInGameOver()
    {
        WallBikeLevel wall = null;
        BikeStage st = BuildBikeStage(1, s =>
        {
            // Two lives and no continues, so the second death should end in game over.
            s.Settings.player1Lives = 2; s.Settings.p1Continues = 0;
            wall = Add<WallBikeLevel>("Wall");
            // The wall starts at x = 3. leftDistance and difference shape how it drags a crashed
            // rider along and when it lets go.
            wall.transform.position = new Vector3(3f, 0f, 0f); wall.mainCamera = s.Cam; wall.Damage = 1f;
            wall.typeOfDamage = "Normal"; wall.impactTag = "BikeImpact"; wall.leftDistance = 15f;
            wall.difference = 1f; wall.ridePushSpeed = 5f; wall.riderSpeedback = 6f;
            wall.gameObject.AddComponent<BoxCollider>();
            Fill(wall, true);
        });
        PlayerMoveBike p1 = st.Bikes[0];
        BikePlayerDeath death = p1.GetComponent<BikePlayerDeath>();
        playerBikeHitbox hitbox = p1.GetComponentInChildren<playerBikeHitbox>();
        Health hp = hitbox.GetComponent<Health>();
        RunSeconds(0.2f);
        // Two lives show as "01".
        Assert.Equal("01", st.Canvases[0].LifeText.text);

        // The wall hit kills the 1-hit-point rider. A life is lost, the collider goes off and the
        // bike breaks apart.
        Hit(wall, hitbox);
        Assert.Equal(1, st.Settings.player1Lives);
        Assert.Equal("00", st.Canvases[0].LifeText.text);
        Assert.True(death.isDead && p1.isDead);
        Assert.False(hitbox.bc.enabled);
        Assert.Equal(2, wall.players.Count);              // rider and bike are dragged along
        Assert.True(death.bikeParts.All(o => o.activeSelf));
        Hit(wall, hitbox);                                // dead: no second life lost
        Assert.Equal(1, st.Settings.player1Lives);
        RunSeconds(0.3f);
        Assert.True(death.riderGrounded);                 // the rider fell onto the road
        // Moving the wall to x = 5 drags the rider to 5 - difference 1 = 4.
        wall.transform.position = new Vector3(5f, 0f, 0f);
        Step();
        Assert.Equal(4f, death.Rider.transform.position.x, 3);
        RunSeconds(0.3f);
        // After 0.3 s more the bike explodes, and the respawn follows within 3.5 s.
        Assert.True(death.bikeExplode);
        Assert.True(RunUntil(() => death.onRespawn, 3.5f));
        Assert.Equal(1f, hp.CurrentHp);
        Assert.True(hp.shieldOn);
        // On respawn health is back to 1, the shield is on and the bomb count is set to 10.
        Assert.Equal(10, p1.currentBombs);
        Assert.Equal("10", st.Canvases[0].bombText.text);
        Assert.True(RunUntil(() => !death.onRespawn, 2f));
        // Once the respawn ends, the bike stands exactly on the RespawnP1 marker with its collider
        // back on.
        Assert.True(p1.transform.position == GameObject.Find("RespawnP1").transform.position);
        Assert.False(p1.isDead);
        Assert.True(hitbox.bc.enabled);
        hp.ReceiveDamage("Normal", 1f, wall.gameObject);  // shielded after the respawn
        Assert.Equal(1, st.Settings.player1Lives);

        // 7.6 s after the respawn the shield is off, so the next hit counts.
        RunSeconds(7.6f);
        Assert.False(hp.shieldOn);
        hp.ReceiveDamage("Normal", 1f, wall.gameObject);
        // The last life is gone. With no continues, game over follows 2.2 s later and the bike is
        // switched off.
        Assert.Equal(0, st.Settings.player1Lives);
        Assert.True(st.Canvases[0].skullImg.activeSelf);
        RunSeconds(2.2f);
        Assert.True(st.Settings.p1GameOver);
        Assert.True(st.Canvases[0].GameOverCanvas.activeSelf);
        Assert.False(p1.gameObject.activeSelf);
        wall.transform.position = new Vector3(-20f, 0f, 0f);   // left behind the camera: it lets go and turns off
        Step();
        Assert.False(wall.gameObject.activeSelf);
        // When the wall switches off, it has also let go of the rider, whose parent is cleared.
        Assert.Null(death.Rider.transform.parent);
        Assert.Empty(Errors);
    }

    // ---------- first-person phases ----------

    sealed class FpsPhase
    {
        public SettingsGamemanagger Settings;
        public List<FpsControllerIxlator> Fps = new List<FpsControllerIxlator>();
        /// <summary>
        /// The 2D players' data scripts, in player order. The tests expect each first-person
        /// controller to pick up the one with its own index.
        /// </summary>
        public List<PlayerData> Data = new List<PlayerData>();
        public List<PlayerHolderDataCanvas> Canvases = new List<PlayerHolderDataCanvas>();
        public Health Enemy;
    }


    // The 2D players stay in the scene, frozen, while their first-person controllers are woken.
    static FpsPhase BuildFps(int players, int[] slotA, int[] slotB, Action<FpsPhase> more = null)
    {
        FpsPhase st = new FpsPhase();
        Build(() =>
        {
            Fill(Add<MasterAudio>("MasterAudio"), true);
            // slotA[i] and slotB[i] give player i's weapon ids for slots A and B. Only player 1
            // gets spread level 1, and player 2 keeps level 0.
            st.Settings = Settings(); st.Settings.player1SlotAId = slotA[0]; st.Settings.player1SlotBId = slotB[0];
            st.Settings.player2SlotAId = slotA[1]; st.Settings.player2SlotBId = slotB[1];
            st.Settings.p1SpreadLevel = 1;
            GameObject cam = Camera();
            // The camera is at (0, 1, -10), and every first-person rig is placed on it.
            cam.transform.position = new Vector3(0f, 1f, -10f);
            ObjectPooler pool = Pool();
            foreach (string t in new[] { "BaseMgBulletFps", "SpreadBulletFps" })
            {
                GameObject b = Prefab(t, pool, 6);
                b.AddComponent<BoxCollider>();
                BulletFps bf = b.AddComponent<BulletFps>();
                bf.bulletSpeed = 30f; bf.Damage = 1f; bf.typeOfDamage = "Normal"; bf.impactTag = "FpsImpact";
                // Shots switch off after 2 s. The weapon test waits 2.1 s and expects no spread
                // shots left.
                bf.selfDeactivate = true; bf.deactivateTime = 2f;
            }
            Prefab("FpsImpact", pool, 4).AddComponent<SelfDeactivate>().timerOff = 0.3f;
            GameObject enemy = Obj("Aracnid");
            enemy.tag = "Enemy";
            enemy.AddComponent<BoxCollider>();
            // 20 health, so one 1-damage shot leaves 19.
            st.Enemy = Fill(enemy.AddComponent<Health>(), true); st.Enemy.bodyType = "Flesh"; st.Enemy.CurrentHp = 20f;
            for (int id = 0; id < players; id++)
            {
                // The canvas has to exist before FpsController, which finds the CanvasPlayer
                // object by name for its lives manager.
                st.Canvases.Add(PlayerCanvas(id));
                st.Data.Add(Player2d(id));
                st.Fps.Add(FpsController(id, cam.GetComponent<Camera>()));
            }
            more?.Invoke(st);
        });
        return st;
    }

    static PlayerData Player2d(int id)
    {
        GameObject go = Obj("Player" + (id + 1));
        go.tag = "Player";
        PlayerMovement mv = go.AddComponent<PlayerMovement>();
        mv.enabled = false;                      // frozen while the phase is in first person
        mv.playerId = id;
        PlayerData pd = go.AddComponent<PlayerData>();
        pd.moveScript = mv;
        return RiderData(pd, id);
    }

    // A player's HUD data, with the 2D guns held off (their Start never runs in these stages).
    static PlayerData RiderData(PlayerData pd, int id)
    {
        pd.playerId = id;
        // Eight weapon names and levels, all at level 0.
        pd.weaponNames = Enumerable.Range(0, 8).Select(i => "Weapon" + i).ToList();
        pd.weaponsLevels = Enumerable.Repeat(0, 8).ToList(); pd.LetterSpritesSlotA = new List<GameObject>();
        pd.LetterSpritesSlotB = new List<GameObject>();
        pd.playerWeaponScript = Add<PlayerWeapon>("Weapons", pd.transform);
        pd.playerWeaponScript.enabled = false; pd.playerWeaponScript.allWeapons = Objs("Gun", 8, pd.transform, true);
        // Four gas limits for the flame weapon.
        pd.playerWeaponScript.FlameShotMaxGas = new List<float> { 100f, 120f, 140f, 160f };
        return pd;
    }

    static FpsControllerIxlator FpsController(int id, Camera cam)
    {
        GameObject rig = Obj("FpsRig" + (id + 1));
        rig.transform.position = cam.transform.position;
        // The controller starts inactive and offset by 0.1 per player inside a rig placed on the
        // camera. The tests switch it on when the phase begins.
        GameObject go = Obj("FpsController" + (id + 1), rig.transform, false);
        go.transform.localPosition = new Vector3(id * 0.1f, 0f, 0f);
        FpsControllerIxlator fc = go.AddComponent<FpsControllerIxlator>();
        FpsControllerSound snd = go.AddComponent<FpsControllerSound>();
        // Nine shot clips. The laser test expects clip 8 to be the beam's loop, and the gun test
        // expects clip 0 for the machine gun.
        snd.bulletsClips = Enumerable.Range(0, 9).Select(i => Clip("Shot" + i)).ToList();
        snd.bulletSound = Sound("ShotSound", go.transform);
        // The hitbox sits on the rig beside the controller and is tagged so that missiles and
        // enemies can find it.
        GameObject hitbox = Obj("FpsHitbox" + (id + 1), rig.transform);
        hitbox.tag = "FpsPlayerCollider";
        hitbox.AddComponent<BoxCollider>();
        FpsDamageController dmg = Fill(hitbox.AddComponent<FpsDamageController>(), true);
        dmg.playerID = id; dmg.fpsController = go;
        Off(dmg.waitCanvas, dmg.continueCanvas, dmg.gameOverCanvas);
        dmg.livesManaggerStoryMode = GameObject.Find(id == 0 ? "CanvasPlayer1" : "CanvasPlayer2").GetComponent<CanvasStoryModeManagger>();
        GameObject model = Obj("Model" + (id + 1), rig.transform);
        fpsControllerChildModel child = model.AddComponent<fpsControllerChildModel>();
        child.masterscript = fc; child.mywpns = Objs("ModelGun", 8, model.transform, true);
        child.myDmgController = dmg; child.myName = id == 0 ? "Ray" : "Asuna";
        Fill(child, true);
        // The model's effect object starts off. The damage test expects the player's fx to come on
        // after a death.
        child.fxObj.SetActive(false);
        fc.playerId = id; fc.cam = cam; fc.soundScript = snd; fc.myDmgController = dmg; fc.minXpos = -0.4f;
        // The aim moves at speed 1 inside x ±0.4 and y ±0.3. The test checks player 1 at about 0.2
        // after 0.2 s and held at 0.4 at the edge.
        fc.maxXpos = 0.4f; fc.minYpos = -0.3f; fc.maxYpos = 0.3f; fc.crosshairSpeed = 1f; fc.Zvalue = 20f;
        // The machine gun fires every 0.1 s and the spread gun every 0.3 s. 0.35 s of held fire
        // gives the three to five shots the test allows.
        fc.CenterScreen = 0.5f; fc.baseMGNextShoot = 0.1f; fc.spreadNextShoot = 0.3f; fc.standartDistance = 2f;
        fc.standartDistance2 = 4f;
        fc.laserrScript = Add<LaserScript>("Laser", go.transform);
        fc.crossHairs = Objs("CrossHair", 4, go.transform);
        Fill(fc, true);
        // endPointLaser is read only after Fill(fc, true) has run and is then given to the laser.
        fc.laserrScript.endPoint = fc.endPointLaser;
        return fc;
    }

    static RobotSt3MisileFps Missile(string name)
    {
        RobotSt3MisileFps m = Add<RobotSt3MisileFps>(name);
        m.gameObject.tag = "MissileBulletFps";
        m.gameObject.AddComponent<BoxCollider>();
        // 2 health: two 1-damage machine-gun shots knock the missile out.
        m.currentHp = 2f; m.impactTag = "FpsImpact";
        return Fill(m, true);
    }

    [Fact]
    public void FirstPersonTwoPlayersAimFireAndSwitchWeaponSlots()
    {
        // Player 1 holds weapon 0 in slot A and 4 in slot B. Player 2 has them the other way
        // round, so the two start with different weapons.
        FpsPhase st = BuildFps(2, new[] { 0, 4 }, new[] { 4, 0 });
        FpsControllerIxlator p1 = st.Fps[0], p2 = st.Fps[1];
        Step();
        p1.gameObject.SetActive(true);                  // the boss fight wakes the players up
        p2.gameObject.SetActive(true);
        Step();
        Assert.True(p1.canPlay && p2.canPlay);
        Assert.Same(st.Data[0], p1.dataScript);
        Assert.Same(st.Data[1], p2.dataScript);
        Assert.Equal(0, p1.currentWpn);
        Assert.Equal(1, p1.wpnNumber2Level);            // player 1's spread level
        // Each weapon has its own crosshair, so weapon 0 shows crosshair 0 and weapon 4 shows
        // crosshair 3.
        Assert.True(p1.crossHairs[0].activeSelf && !p1.crossHairs[3].activeSelf);
        Assert.Equal(4, p2.currentWpn);
        Assert.True(p2.crossHairs[3].activeSelf);

        Vector3 aim = p1.crossHairObj.transform.position;
        Vector3 aim2 = p2.crossHairObj.transform.position;
        Push(0, "MoveHorizontal", 1f, 0.2f);
        // Player 1 started at local x = 0. 0.2 s of full stick at speed 1 gives about 0.2, and
        // player 2's aim does not move.
        Assert.InRange(p1.transform.localPosition.x, 0.18f, 0.22f);
        Assert.True(p1.crossHairObj.transform.position.x > aim.x);
        Assert.True(p2.crossHairObj.transform.position == aim2);
        Push(0, "MoveHorizontal", 1f, 1f);
        Assert.InRange(p1.transform.localPosition.x, 0.4f, 0.42f);   // held at the edge of the screen
        Push(0, "MoveHorizontal", -1f, 0.4f);
        Push(0, "MoveVertical", 1f, 0.1f);

        Press(0, "Shoot");
        RunSeconds(0.35f);
        Release(0, "Shoot");
        Step();
        Assert.InRange(Active("BaseMgBulletFps"), 3, 5);
        Assert.Same(p1.soundScript.bulletsClips[0], p1.soundScript.bulletSound.clip);
        // The machine-gun shot plays clip 0 at volume 0.45, with the model's first shot effect.
        Assert.Equal(0.45f, p1.soundScript.bulletSound.volume);
        Assert.True(p1.myChildModel.shootFxs[0].isPlaying);
        BulletFps shot = FirstActive("BaseMgBulletFps").GetComponent<BulletFps>();
        // The shot flies toward the controller's endPos.
        Assert.True(shot.targetPos == p1.endPos);
        Hit(shot, st.Enemy);
        Assert.Equal(19f, st.Enemy.CurrentHp);
        Assert.False(shot.gameObject.activeSelf);
        Assert.Equal(1, Active("FpsImpact"));
        RobotSt3MisileFps missile = Missile("Missile");
        // Two shots, each taking 1 of the missile's 2 health, knock it out.
        Hit(FirstActive("BaseMgBulletFps").GetComponent<BulletFps>(), missile);
        Hit(FirstActive("BaseMgBulletFps").GetComponent<BulletFps>(), missile);
        Assert.False(missile.gameObject.activeSelf);     // shot down before it reached a player

        Press(0, "Shoot");
        Hold(0, "WeaponB", 0.05f);                       // holding fire: the slot stays
        Release(0, "Shoot");
        Step();
        Assert.Equal(0, p1.currentWpn);
        Hold(0, "WeaponB", 0.05f);
        // Switching to slot B changes the weapon to 4, sets SlotInUse to 1 and swaps the crosshair
        // and model gun.
        Assert.Equal(4, p1.currentWpn);
        Assert.Equal(1, st.Data[0].SlotInUse);
        Assert.True(p1.crossHairs[3].activeSelf && !p1.crossHairs[0].activeSelf);
        Assert.True(p1.myChildModel.mywpns[4].activeSelf);
        int spread = Active("SpreadBulletFps");
        Hold(0, "Shoot", 0.05f);
        Assert.Equal(spread, Active("SpreadBulletFps"));       // the spread timer only runs while it is in hand
        RunSeconds(0.2f);
        Hold(0, "Shoot", 0.05f);
        // 0.2 s later the spread gun fires. Level 1 puts out five shots.
        Assert.Equal(spread + 5, Active("SpreadBulletFps"));   // level 1 adds the wide pair
        Hold(1, "Shoot", 0.05f);
        Assert.Equal(spread + 8, Active("SpreadBulletFps"));   // player 2's level 0 spread: three
        Hold(0, "WeaponA", 0.05f);
        Assert.Equal(0, p1.currentWpn);
        // Slot A brings back weapon 0 and SlotInUse 0.
        Assert.Equal(0, st.Data[0].SlotInUse);
        RunSeconds(2.1f);
        Assert.Equal(0, Active("SpreadBulletFps"));     // unspent shots go back to the pool
        Assert.Empty(Errors);
    }

    [Fact]
    public void FirstPersonLaserAndFlameRunWhileHeldAndATapLeavesNoLoopPlaying()
    {
        // Player 1 holds weapon 1 in slot A and weapon 3 in slot B. The test treats 1 as the laser
        // and 3 as the flame weapon.
        FpsPhase st = BuildFps(1, new[] { 1, 0 }, new[] { 3, 0 });
        FpsControllerIxlator p1 = st.Fps[0];
        FpsControllerSound snd = p1.soundScript;
        Step();
        p1.gameObject.SetActive(true);
        Step();
        Assert.Equal(1, p1.currentWpn);
        Assert.True(p1.crossHairs[1].activeSelf);

        Press(0, "Shoot");
        RunSeconds(0.7f);
        // After 0.7 s held, the beam is on and its looping clip is playing.
        Assert.True(p1.laserrScript.IsLaserOn);
        Assert.Same(snd.bulletsClips[8], snd.bulletSound.clip);   // the beam's loop
        Assert.True(snd.bulletSound.loop && snd.bulletSound.isPlaying);
        Release(0, "Shoot");
        RunSeconds(0.2f);
        // 0.2 s after release, both the beam and its sound have stopped.
        Assert.False(p1.laserrScript.IsLaserOn);
        Assert.False(snd.bulletSound.isPlaying);

        Hold(0, "Shoot", 0.05f);                         // a short tap
        RunSeconds(0.6f);
        Assert.False(snd.bulletSound.loop);
        Assert.False(snd.bulletSound.isPlaying);
        Assert.False(p1.laserrScript.IsLaserOn);

        Hold(0, "WeaponB", 0.05f);
        Assert.Equal(3, p1.currentWpn);
        Press(0, "Shoot");
        RunSeconds(0.3f);
        // The flame shows its effect and hitbox while Shoot is held and plays a looping sound.
        // Releasing Shoot stops all three within one frame.
        Assert.True(p1.fireFx.isPlaying && p1.hitboxFlames.activeSelf);
        Assert.True(snd.bulletSound.loop);
        Release(0, "Shoot");
        Step();
        Assert.False(p1.fireFx.isPlaying || p1.hitboxFlames.activeSelf);
        Assert.False(snd.bulletSound.isPlaying);
        Assert.Empty(Errors);
    }

    [Fact]
    public void FirstPersonHitsCostEachPlayerALifeThenContinueOrGameOver()
    {
        FpsPhase st = BuildFps(2, new[] { 0, 0 }, new[] { 4, 4 }, s =>
        {
            // Player 1 has two lives. Player 2 has one life and no continues, so the two should
            // end differently.
            s.Settings.player1Lives = 2; s.Settings.player2Lives = 1; s.Settings.p2Continues = 0;
        });
        Step();
        st.Fps.ForEach(f => f.gameObject.SetActive(true));
        Step();
        FpsDamageController d1 = st.Fps[0].myDmgController, d2 = st.Fps[1].myDmgController;

        Hit(Missile("Missile1"), d1);                    // a robot missile reaches player 1
        Assert.Equal(1, st.Settings.player1Lives);
        Assert.Equal("00", st.Canvases[0].LifeText.text);
        // A missile hit kills player 1, costing a life and showing the death fx and the first
        // scream.
        Assert.True(d1.isDead && d1.fxObj.activeSelf);
        Assert.Same(d1.deathScreams[0], d1.deathSound.clip);
        Hit(Missile("Missile2"), d1);                    // burning: no second loss
        Assert.Equal(1, st.Settings.player1Lives);
        // 3.1 s later player 1 is alive again with the fx off.
        RunSeconds(3.1f);
        Assert.False(d1.isDead || d1.fxObj.activeSelf);

        Hit(Missile("Missile3"), d2);
        Assert.Equal(0, st.Settings.player2Lives);
        // Player 2's only life is gone with no continue: the controller is off and game over
        // shows, while player 1 plays on.
        Assert.False(st.Fps[1].gameObject.activeSelf);
        Assert.True(d2.gameOverCanvas.activeSelf);
        Assert.False(d2.infoCanvas.activeSelf);
        Assert.True(st.Settings.p2GameOver);
        Assert.Same(d2.deathScreams[4], d2.deathSound.clip);
        Assert.True(st.Fps[0].gameObject.activeSelf);

        Hit(Missile("Missile4"), d1);
        Assert.Equal(0, st.Settings.player1Lives);
        // Player 1's last life is gone, but a continue is left, so the wait canvas shows instead
        // of game over and the 2D player object is switched off.
        Assert.True(d1.waitCanvas.activeSelf);           // a continue is left
        Assert.False(d1.gameOverCanvas.activeSelf);
        Assert.False(st.Settings.p1GameOver);
        Assert.False(st.Data[0].gameObject.activeSelf);
        Assert.Empty(Errors);
    }
}
