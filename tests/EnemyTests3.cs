// Enemies beyond EnemyTests.cs and EnemyTests2.cs: the fat and the headless mutants, and the jet squadron.
using System.Collections.Generic;
using StandIn;
using UnityEngine;
using Xunit;
using static SceneRig;

public class BigMutantTests : EnemyRig
{
    /// <summary>
    /// Builds a trigger child under parent with a FuegoStageDamage that deals 30 "Normal" damage,
    /// and creates its burnedPlayers list empty before any contact. Both mutant kinds use it as
    /// their attack hitbox. The tests expect it to show only between the HitboxOn and HitboxOff
    /// animation events.
    /// </summary>
    static GameObject Blade(string name, Transform parent)
    {
        GameObject h = SceneKit.Obj(name, parent, false);
        h.AddComponent<BoxCollider>().isTrigger = true;
        FuegoStageDamage f = h.AddComponent<FuegoStageDamage>();
        f.burnedPlayers = new List<GameObject>();
        f.Damage = 30;
        f.typeOfDamage = "Normal";
        return h;
    }

    /// <summary>
    /// Shared body for both mutant kinds: a trigger box, shielded "Flesh"/"Mutant" health of hp,
    /// and a MutantDeath holding a fire and a laser effect child, each with its own
    /// PSMeshRendererUpdater. The death checks expect only the child that matches the killing
    /// damage to show: "Fire" lights fxObj, while "BigLaser" and "SmallLaser" light fxObjL.
    /// </summary>
    static MutantDeath Body(string name, string type, float x, float hp)
    {
        GameObject go = SceneKit.Obj(name);
        // The body spawns at z = 2 and its intro point sits at z = 0, so the fat test can check
        // that the walk-in brings the body onto that plane.
        go.transform.position = new Vector3(x, 0, 2);
        go.AddComponent<BoxCollider>().isTrigger = true;
        // The shield is up from the start, and the tests expect the intro to lower it, so hits
        // before then leave health untouched.
        EnemyHp(go, hp, "Flesh", "Mutant").shieldOn = true;
        MutantDeath d = Fill(go.AddComponent<MutantDeath>());
        d.mutantType = type;
        d.fxObj = SceneKit.Obj("Fire", go.transform, false);
        d.fxObjL = SceneKit.Obj("Laser", go.transform, false);
        d.fireFxScript = d.fxObj.AddComponent<PSMeshRendererUpdater>();
        d.laserFxScript = d.fxObjL.AddComponent<PSMeshRendererUpdater>();
        Fade(go, 0.2f);
        return d;
    }

    /// <summary>
    /// Fat mutant with 60 body health placed at x, pacing between the left and right limit points;
    /// turnLeft picks which way it heads when its intro ends. Its front sensor starts disabled, and
    /// the walker shares the hand hitbox with the model's MutantAssistant, which receives the
    /// animation events.
    /// </summary>
    static MutantFatMovement Fat(string name, float x, float left, float right, bool turnLeft)
    {
        MutantDeath d = Body(name, "Fat", x, 60);
        GameObject go = d.gameObject;
        // MutantDeath also holds the walker, and the fire death check expects the dead body to
        // stay put and its model to keep its turn.
        MutantFatMovement m = d.moveScript = go.AddComponent<MutantFatMovement>();
        m.hpScript = go.GetComponent<Health>();
        m.anim = d.anim;
        m.speed = 2;
        m.OnIntro = true;
        m.introRotLeft = turnLeft;
        // The intro point shares the spawn x, so the walk-in leaves x where it was, and the test
        // finds z at 0 once onfight is set.
        m.introPos = At(name + "Intro", x, 0);
        m.distanceRotIntro = 1;
        m.leftMinPos = At(name + "Left", left, 0);
        m.rightMaxPos = At(name + "Right", right, 0);
        m.model3d = SceneKit.Obj("Model", go.transform);
        m.childRotRight = Quaternion.Euler(0, 90, 0);
        m.childRotLeft = Quaternion.Euler(0, 270, 0);
        m.rotchildSpeed = 3;
        m.canAttack = true;
        m.timeResetAttack = 1;
        // The front sensor stays a disabled trigger until the intro ends. The fat test expects it
        // enabled, with the shield off, once onfight is set.
        m.triggerSensorFront = SceneKit.Add<BoxCollider>("Sensor", go.transform);
        m.triggerSensorFront.isTrigger = true;
        m.triggerSensorFront.enabled = false;
        m.triggerSensorFront.gameObject.AddComponent<MutantSensor>().moveScript = m;
        m.bcAttack = Blade("Hand", go.transform);
        // The assistant sits on the model, where the animation events arrive. It is given the
        // walker, the animator and the same hand hitbox so it can switch the hand on and off.
        MutantAssistant a = m.model3d.AddComponent<MutantAssistant>();
        a.moveScript = m;
        a.anim = m.anim;
        a.hitboxDmg = m.bcAttack;
        // Fill runs only after the links above are set. The test later reads attackSound from this
        // assistant without setting it here.
        Fill(a);
        return m;
    }

    [Fact]
    public void FatMutantsWalkInPaceSwingAndDieByFireAndLaser()
    {
        // The locals start as null so the build lambda can assign them for the assertions that
        // follow.
        Health p1 = null, p2 = null;
        MutantFatMovement a = null, b = null;
        EngineHost.Build(() =>
        {
            World();
            p1 = Player("P1", 0, 0);
            p2 = Player("P2", 1, 1);
            // FatA spawns at x = -2, paces in -4..3 and heads right after its intro. FatB spawns
            // at 8, paces in 5..10 and heads left.
            a = Fat("FatA", -2, -4, 3, false);
            b = Fat("FatB", 8, 5, 10, true);
        });
        // One frame lets every component start before the first check.
        EngineHost.Step();
        // Two players make it half as tough again; shielded and blind while it walks in.
        Assert.Equal(90, a.hpScript.CurrentHp);
        Hit(Shot(p1, "Normal", 10), a);
        // While the intro runs, a player inside the front sensor must not start an attack.
        a.triggerSensorFront.SendMessage("OnTriggerStay", p1.GetComponent<Collider>());
        Assert.Equal(90, a.hpScript.CurrentHp);
        Assert.True(a.canAttack && !a.anim.GetBool("attack"));
        // Both mutants must finish the intro within 3 s. Only then are the sensor enabled and the
        // shield lowered.
        Assert.True(EngineHost.RunUntil(() => a.onfight && b.onfight, 3f));
        Assert.True(a.triggerSensorFront.enabled && !a.hpScript.shieldOn);
        // The z check uses a precision of three decimal places.
        Assert.Equal(0, a.transform.position.z, 3);

        // It paces to its right limit, turns its model and walks back; the other one starts leftwards.
        Assert.True(EngineHost.RunUntil(() => a.rotateLeft, 4f));
        // FatA is within 0.1 of its right limit at 3, while FatB has already left 8 going left.
        Assert.True(a.transform.position.x > 2.9f && b.transform.position.x < 8);
        // At speed 2, 0.8 s covers at most 1.6 units. Dropping from about 3 to under 2.5 needs
        // more than half a unit, so the walk back must start promptly.
        EngineHost.RunSeconds(0.8f);
        Assert.True(a.transform.position.x < 2.5f);
        // After 0.8 s at rotchildSpeed 3, the model child is within one degree of childRotLeft.
        Assert.True(Quaternion.Angle(a.model3d.transform.rotation, a.childRotLeft) < 1f);

        // The sensor only answers players, once a window; the animation events swing the hand.
        a.triggerSensorFront.SendMessage("OnTriggerStay", b.GetComponent<Collider>());
        Assert.True(a.canAttack);
        a.triggerSensorFront.SendMessage("OnTriggerStay", p1.GetComponent<Collider>());
        // A player closes the window, setting canAttack false, and raises the attack animation
        // flag at once.
        Assert.True(!a.canAttack && a.anim.GetBool("attack"));
        MutantAssistant events = a.model3d.GetComponent<MutantAssistant>();
        events.SendMessage("HitboxOn");
        Assert.True(a.bcAttack.activeSelf && events.attackSound.isPlaying);
        // Two stays during one swing cost p1 a single 30-point hit, which leaves the expected
        // 4970.
        a.bcAttack.SendMessage("OnTriggerStay", p1.GetComponent<Collider>());
        a.bcAttack.SendMessage("OnTriggerStay", p1.GetComponent<Collider>());
        Assert.Equal(4970, p1.CurrentHp);
        // HitboxOff hides the hand and also clears the attack flag.
        events.SendMessage("HitboxOff");
        Assert.False(a.bcAttack.activeSelf || a.anim.GetBool("attack"));
        // timeResetAttack is 1 s, so the window is open again after 1.1 s.
        EngineHost.RunSeconds(1.1f);
        Assert.True(a.canAttack);

        // Fire kills the first: it stops where it is and burns; a late swing event hurts no one.
        Hit(Shot(p2, "Normal", 40), a);
        Assert.Equal(50, a.hpScript.CurrentHp);
        // 60 Fire damage on the remaining 50 kills it.
        Hit(Shot(p2, "Fire", 60), a);
        MutantDeath da = a.GetComponent<MutantDeath>();
        Assert.True(a.isDead && a.anim.GetBool("dead") && da.deadSound.isPlaying);
        // A fire death lights only fxObj and disables the body's box collider.
        Assert.True(da.fxObj.activeSelf && !da.fxObjL.activeSelf && !a.GetComponent<BoxCollider>().enabled);
        events.SendMessage("HitboxOn");
        Assert.False(a.bcAttack.activeSelf);
        Quaternion turn = a.model3d.transform.rotation;
        float x = a.transform.position.x;
        // FatB still has its 90 health, so a 100-point BigLaser kills it and lights the laser
        // effect instead.
        Hit(Shot(p1, "BigLaser", 100), b);
        Assert.True(b.isDead && b.GetComponent<MutantDeath>().fxObjL.activeSelf);
        // FatA stays active and frozen for 1.5 s after death. By 2.5 s both bodies are switched
        // off.
        EngineHost.RunSeconds(1.5f);
        Assert.True(a.transform.position.x == x && turn == a.model3d.transform.rotation);
        Assert.True(a.gameObject.activeSelf);
        EngineHost.RunSeconds(1f);
        Assert.False(a.gameObject.activeSelf || b.gameObject.activeSelf);
        // The engine's error list must stay empty across the whole run.
        Assert.Empty(EngineHost.Errors);
    }

    /// <summary>
    /// Headless mutant with 40 body health at x, carrying its head as a shielded 20-health child 2
    /// units above the body. Unlike the fat mutant, its front sensor is a GameObject checked
    /// through activeSelf, and Fill runs on the walker before its fields are set.
    /// </summary>
    static MutantBodyMove Headless(string name, float x)
    {
        MutantDeath d = Body(name, "HeadLess", x, 40);
        GameObject go = d.gameObject;
        MutantBodyMove m = d.moveScriptBody = go.AddComponent<MutantBodyMove>();
        m.anim = d.anim;
        Fill(m);
        m.hpScript = go.GetComponent<Health>();
        m.speed = 2;
        m.OnIntro = true;
        m.introPos = At(name + "Intro", x, 0);
        m.distanceRotIntro = 3;
        m.model3d = SceneKit.Obj("Model", go.transform);
        m.childRotRight = Quaternion.Euler(0, 90, 0);
        m.childRotLeft = Quaternion.Euler(0, 270, 0);
        m.rotchildSpeed = 5;
        // With timeResetAttack at 0.5 s, the headless test expects the walk to resume within 0.6 s
        // of HitboxOff.
        m.timeResetAttack = 0.5f;
        m.triggerSensorFront = SceneKit.Obj("Sensor", go.transform, false);
        m.triggerSensorFront.AddComponent<BoxCollider>().isTrigger = true;
        m.triggerSensorFront.AddComponent<MutantSensorrrr>().moveScript = m;
        m.bcAttack = Blade("Blade", go.transform);
        MutantBodyAssistant a = m.model3d.AddComponent<MutantBodyAssistant>();
        a.moveScript = m;
        a.hitbox = m.bcAttack;
        Fill(a);
        // The head rides on the neck until the body lets it go, then flies in on its own.
        m.headObj = SceneKit.Obj("Head", go.transform);
        m.headObj.transform.localPosition = new Vector3(0, 2, 0);
        m.headObj.AddComponent<BoxCollider>().isTrigger = true;
        EnemyHp(m.headObj, 20, "Flesh", "Mutant").shieldOn = true;
        MutantHeadMove head = Fill(m.headObj.AddComponent<MutantHeadMove>());
        // The head's mover stays off until the body releases it. The test expects it enabled once
        // the head has no parent.
        head.enabled = false;
        head.intro = true;
        head.startPos = At("HeadStart", -3, 5);
        head.headRot = Quaternion.identity;
        head.rotchildSpeed = 1;
        head.speed = 4;
        // The idle circuit holds only the start point at (-3, 5), and a timeAttack of 100 lasts
        // far longer than the test runs.
        head.circuitIdlePoints = new List<Transform> { head.startPos };
        head.timeAttack = 100;
        return m;
    }

    [Fact]
    public void HeadlessMutantSendsItsHeadOffAttacksAndDiesMidSwing()
    {
        Health p1 = null, p2 = null;
        MutantBodyMove m = null;
        EngineHost.Build(() =>
        {
            World();
            p1 = Player("P1", 6, 0);
            p2 = Player("P2", 7, 1);
            // Both players, at x = 6 and 7, stand to the right of the spawn at 0.
            m = Headless("Headless", 0);
        });
        GameObject head = m.headObj;
        // 40 body health times 1.5 for two players gives the 60 checked next, and the shield is
        // already down by then.
        Assert.True(EngineHost.RunUntil(() => m.onfight, 1f));
        Assert.Equal(60, m.hpScript.CurrentHp);
        Assert.False(m.hpScript.shieldOn);
        // It walks on facing right for 1.5 s, stops, bleeds, then lets the head go.
        EngineHost.RunSeconds(1.6f);
        Assert.False(m.onfight || m.anim.GetBool("walk"));
        Assert.InRange(m.transform.position.x, 2.8f, 3.1f);
        // At 3.7 s in, bloodFx and brainOffSound are playing while the head is still a child of
        // the body.
        EngineHost.RunSeconds(2.1f);
        Assert.True(m.bloodFx.isPlaying && m.brainOffSound.isPlaying);
        Assert.Same(m.transform, head.transform.parent);
        // By 6.2 s the head has no parent and its mover is on. It reaches idle within 2 s with its
        // shield down, and the body has not moved in the meantime.
        EngineHost.RunSeconds(2.5f);
        Assert.True(head.transform.parent == null && head.GetComponent<MutantHeadMove>().enabled);
        Assert.True(EngineHost.RunUntil(() => head.GetComponent<MutantHeadMove>().idle, 2f));
        Assert.False(head.GetComponent<Health>().shieldOn);
        Assert.InRange(m.transform.position.x, 2.8f, 3.1f);
        // The walk resumes when the sensor reappears, within 3 s.
        Assert.True(EngineHost.RunUntil(() => m.triggerSensorFront.activeSelf, 3f));
        Assert.True(m.onfight && m.anim.GetBool("walk"));

        // Its sensor ignores what is not a player; a player stops it and it swings a second later.
        m.triggerSensorFront.SendMessage("OnTriggerStay", head.GetComponent<Collider>());
        Assert.True(m.triggerSensorFront.activeSelf && m.onfight);
        m.triggerSensorFront.SendMessage("OnTriggerStay", p1.GetComponent<Collider>());
        Assert.False(m.triggerSensorFront.activeSelf || m.onfight);
        float x = m.transform.position.x;
        // The swing flag rises within 1.1 s, and the body keeps the same x throughout.
        Assert.True(EngineHost.RunUntil(() => m.anim.GetBool("attack"), 1.1f));
        Assert.Equal(x, m.transform.position.x);
        MutantBodyAssistant events = m.model3d.GetComponent<MutantBodyAssistant>();
        // The events are sent in the order the animation would send them. One stay on p2 costs the
        // Blade's 30, leaving 4970, and plays attackSound.
        events.SendMessage("AttackPlay");
        events.SendMessage("HitboxOn");
        m.bcAttack.SendMessage("OnTriggerStay", p2.GetComponent<Collider>());
        Assert.True(p2.CurrentHp == 4970 && events.attackSound.isPlaying);
        events.SendMessage("HitboxOff");
        Assert.False(m.bcAttack.activeSelf);
        // After HitboxOff the walk resumes within 0.6 s and the attack flag is down.
        Assert.True(EngineHost.RunUntil(() => m.onfight, 0.6f));
        Assert.False(m.anim.GetBool("attack"));
        // Past x = 7 it turns round in place, then walks back.
        float top = 0;
        // top keeps the furthest x seen until the sensor returns. The check after it then shows
        // the body passed 7, faces left and has walked back more than half a unit.
        Assert.True(EngineHost.RunUntil(() => { top = Mathf.Max(top, m.transform.position.x); return m.triggerSensorFront.activeSelf; }, 2.1f));
        Assert.True(top > 7 && m.rotateLeft && m.transform.position.x < top - 0.5f);

        // Killed in the middle of its next attack: the pending attack never brings the sensor back.
        m.triggerSensorFront.SendMessage("OnTriggerStay", p1.GetComponent<Collider>());
        EngineHost.RunSeconds(1.1f);
        events.SendMessage("HitboxOn");
        // 60 SmallLaser on 60 body health kills it at once: laser effect on, blade hidden, body
        // collider disabled.
        Hit(Shot(p1, "SmallLaser", 60), m);
        MutantDeath d = m.GetComponent<MutantDeath>();
        Assert.True(m.isDead && m.anim.GetBool("dead") && d.fxObjL.activeSelf && d.deadSound.isPlaying);
        Assert.False(m.bcAttack.activeSelf || m.GetComponent<BoxCollider>().enabled);
        // By 1.9 s the walker is disabled and its sensor, walk flag and onfight are all off. The
        // body goes inactive between 1.9 and 2.5 s.
        EngineHost.RunSeconds(1.9f);
        Assert.False(m.enabled || m.triggerSensorFront.activeSelf || m.onfight || m.anim.GetBool("walk"));
        Assert.True(m.gameObject.activeSelf);
        EngineHost.RunSeconds(0.6f);
        Assert.False(m.gameObject.activeSelf);
        // The released head is not switched off along with the body.
        Assert.True(head.activeSelf);
        Assert.Empty(EngineHost.Errors);
    }
}

public class JetSquadronTests : EnemyRig
{
    /// <summary>
    /// One jet under the squadron's transform: a trigger box, 50 "Metal"/"Tank" health, and a
    /// RobotDeath of type "ShootingJetGroup" with four part children. It also gets a
    /// ShootJetPathFollow whose two gun points sit at the jet's own position.
    /// </summary>
    static ShootJetPathFollow Ship(string name, ShootingMassiveController master)
    {
        GameObject go = SceneKit.Obj(name, master.transform);
        BoxCollider bc = go.AddComponent<BoxCollider>();
        bc.isTrigger = true;
        Health h = EnemyHp(go, 50, "Metal", "Tank");
        RobotDeath rd = Fill(go.AddComponent<RobotDeath>());
        rd.typeOfRobot = "ShootingJetGroup";
        rd.bc = bc;
        rd.master = master.transform;
        rd.jetParts = new List<GameObject>();
        for (int i = 0; i < 4; i++)
        {
            rd.jetParts.Add(SceneKit.Obj("Part" + i, go.transform));
        }
        rd.speedPart = 2;
        rd.timeOff = 1;
        ShootJetPathFollow s = Fill(go.AddComponent<ShootJetPathFollow>());
        s.master = master;
        s.hpScript = h;
        // The path starts empty. After the first frame each ship is expected to hold three points,
        // the same count as Path1.
        s.PathToFollow = new List<Transform>();
        s.Speed = 10;
        s.leftSpawn = At("LeftGun", 0, 0, go.transform);
        s.rightSpawn = At("RightGun", 0, 0, go.transform);
        s.bulletTag = "JetBullet";
        // With minTime and maxTime both 0.5 s, the normal shot clock is fixed. The hard test
        // expects these values rerolled.
        s.minTime = 0.5f;
        s.maxTime = 0.5f;
        // Only the leader's list gets filled, by Squadron, with the health of the other four
        // ships.
        s.hpMembers = new List<Health>();
        // Chain step between team members: the leader test expects ships[1] down 0.35 s after the
        // leader but ships[3] still alive.
        s.timeChainExplode = 0.3f;
        return s;
    }

    /// <summary>
    /// Path1 gets three points on the camera, at x = -6, 0 and 6 with y of 5, 6 and 5. Ship i
    /// starts at x = -14 - i, y = 6, so the fifth waits at -18. The first ship leads the team and
    /// holds the health of the other four.
    /// </summary>
    ShootingMassiveController Squadron(List<ShootJetPathFollow> ships)
    {
        CamAirPatternsData paths = Cam.gameObject.AddComponent<CamAirPatternsData>();
        paths.Path1 = new List<GameObject>();
        for (int i = 0; i < 3; i++)
        {
            paths.Path1.Add(At("Path" + i, -6 + 6 * i, 5 + i % 2).gameObject);
        }
        ShootingMassiveController squad = SceneKit.Add<ShootingMassiveController>("Squadron");
        squad.theShips = new List<GameObject>();
        squad.ShipsStartPosition = new List<Transform>();
        for (int i = 0; i < 5; i++)
        {
            ships.Add(Ship(i == 0 ? "Leader" : "Wing" + i, squad));
            squad.theShips.Add(ships[i].gameObject);
            squad.ShipsStartPosition.Add(At("Start" + i, -14 - i, 6));
        }
        ships[0].hpScript.teamLeader = true;
        for (int i = 1; i < 5; i++)
        {
            ships[0].hpMembers.Add(ships[i].hpScript);
        }
        return squad;
    }

    [Fact]
    public void SquadronFliesThePathShootsFromThePoolAndTheLeaderTakesItsTeamDown()
    {
        Health p1 = null, p2 = null;
        ShootingMassiveController squad = null;
        List<ShootJetPathFollow> ships = new List<ShootJetPathFollow>();
        EngineHost.Build(() =>
        {
            // The pool holds four JetBullet shots and must not grow, so any reuse shows in the
            // count.
            World((JetShot("JetBullet"), 4));
            Pool.itemsToPool[0].shouldExpand = false;
            p1 = Player("P1", 0, 0);
            p2 = Player("P2", 1, 1);
            squad = Squadron(ships);
        });
        EngineHost.Step();
        // After one frame every ship sits on its start point, the last at (-18, 6, 0).
        Assert.True(Vector3.Distance(new Vector3(-18, 6, 0), ships[4].transform.position) < 0.2f);
        Assert.True(ships.TrueForAll(s => s.startPatrol && s.PathToFollow.Count == 3));
        Assert.Equal(5, squad.activeShips);

        // Past the second point they fire two pooled shots a ship; the pool of four is all there is.
        Assert.True(EngineHost.RunUntil(() => Pooled("JetBullet").Exists(o => o.activeSelf), 4f));
        Assert.True(ships.Exists(s => s.currentPath == 2));
        EngineHost.Step();
        Assert.Equal(4, Pooled("JetBullet").Count);
        GameObject shot = Pooled("JetBullet").Find(o => o.activeSelf);
        BulletJetMovement move = shot.GetComponent<BulletJetMovement>();
        // The shot records which ship fired it.
        Assert.Contains(move.hitboxOwner.GetComponent<ShootJetPathFollow>(), ships);
        Assert.True(ships.Exists(s => s.ShootSound.isPlaying && s.animLeft.GetBool("shoot")));
        // A hit on p1 costs 25, leaving 4975, and puts away both the shot and its child hitbox.
        move.hitboxScript.SendMessage("OnTriggerEnter", p1.GetComponent<Collider>());
        Assert.Equal(4975, p1.CurrentHp);
        Assert.False(shot.activeSelf || move.childHitbox.activeSelf);
        // The freed shot is fired again within 1 s, with its hitbox back on at the shot's own
        // position.
        Assert.True(EngineHost.RunUntil(() => shot.activeSelf, 1f));
        Assert.True(move.childHitbox.activeSelf);
        Assert.Equal(shot.transform.position, move.childHitbox.transform.position);

        // A wing smokes at half health and falls apart when killed; a shot at the wreck counts nothing.
        ShootJetPathFollow wing = ships[2];
        RobotDeath wreck = wing.GetComponent<RobotDeath>();
        // 25 "SmallExplotion" leaves the 50-health wing at half, which starts the smoke after one
        // frame.
        Hit(Shot(p1, "SmallExplotion", 25), wing.hpScript);
        EngineHost.Step();
        Assert.True(wing.halfDamageSmoke.isPlaying);
        // The second 25 kills it: patrol stops, the box collider goes off, the explosion plays and
        // the smoke ends.
        Hit(Shot(p1, "Normal", 25), wing.hpScript);
        Assert.True(wing.hpScript.dead && !wing.startPatrol && !wreck.bc.enabled);
        Assert.True(wreck.explotionFx.isPlaying && !wing.halfDamageSmoke.isPlaying);
        // After death the parts are expected under the squadron's transform, where they fall while
        // the wreck stays put.
        Assert.Same(squad.transform, wreck.jetParts[1].transform.parent);
        // The kill gives p1 100 points and drops the active count from 5 to 4. A further hit on
        // the wreck changes neither.
        Assert.Equal(100, Settings.player1Points);
        Assert.Equal(4, squad.activeShips);
        Hit(Shot(p1, "Normal", 25), wing.hpScript);
        Assert.True(Settings.player1Points == 100 && squad.activeShips == 4);
        // Over 0.5 s the wreck holds its place while part 0 drops. After 1.1 s, past a timeOff of
        // 1, all four parts are off.
        Vector3 at = wing.transform.position, part = wreck.jetParts[0].transform.position;
        EngineHost.RunSeconds(0.5f);
        Assert.Equal(at, wing.transform.position);
        Assert.True(wreck.jetParts[0].transform.position.y < part.y);
        EngineHost.RunSeconds(0.6f);
        Assert.True(wreck.jetParts.TrueForAll(o => !o.activeSelf));

        // The leader's death takes the rest down one by one, each credited to the leader's killer.
        Hit(Shot(p2, "BigLaser", 60), ships[0].hpScript);
        Assert.True(ships[0].hpScript.dead && squad.activeShips == 3 && ships[1].startPatrol);
        // Chain step of 0.3 s: at 0.35 s ships[1] is down but ships[3] is not. One second later
        // all five are dead.
        EngineHost.RunSeconds(0.35f);
        Assert.True(ships[1].hpScript.dead && !ships[3].hpScript.dead);
        EngineHost.RunSeconds(1f);
        Assert.True(ships.TrueForAll(s => s.hpScript.dead && !s.startPatrol));
        // p2 gets 100 for each of the leader, ships[1], ships[3] and ships[4], for 400; the 100
        // for ships[2] stays with p1.
        Assert.Equal(400, Settings.player2Points);
        Assert.Equal(0, squad.activeShips);
        // The squadron object is still active 4.85 s after the leader's death and is off by 5.45
        // s.
        EngineHost.RunSeconds(3.5f);
        Assert.True(squad.gameObject.activeSelf);
        EngineHost.RunSeconds(0.6f);
        Assert.False(squad.gameObject.activeSelf);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void HardSquadronRerollsItsShotClockAndItsEndStopsTheStageDrops()
    {
        Health p1 = null;
        ShootingMassiveController squad = null;
        DropOneByOne drops = null;
        List<ShootJetPathFollow> ships = new List<ShootJetPathFollow>();
        EngineHost.Build(() =>
        {
            // Ten shots go in the pool, and difficulty 1 is set before the squadron and the drops
            // are built.
            World((JetShot("JetBullet"), 10));
            Settings.gameDifficulty = 1;
            p1 = Player("P1", 0, 0);
            squad = Squadron(ships);
            // The stage's drop list holds two inactive 10-health "HighCanonSubBoss" robots. It is
            // tied to the squadron through jetPatrolScript under the boss name "JetPatrol".
            drops = SceneKit.Add<DropOneByOne>("Drops");
            drops.bossName = "JetPatrol";
            drops.jetPatrolScript = squad;
            drops.enemiesDropByOne = new List<GameObject>();
            for (int i = 0; i < 2; i++)
            {
                GameObject e = SceneKit.Obj("Drop" + i, drops.transform, false);
                e.AddComponent<BoxCollider>().isTrigger = true;
                EnemyHp(e, 10, "Metal", "Tank");
                RobotDeath rd = Fill(e.AddComponent<RobotDeath>());
                rd.typeOfRobot = "HighCanonSubBoss";
                rd.bc = e.GetComponent<BoxCollider>();
                drops.enemiesDropByOne.Add(e);
            }
        });
        EngineHost.Step();
        // Hard: each ship rolls its own bounds (1.5-3.3 and 3.5-5 s), so no shot comes in the first 1.5 s of fire.
        Assert.True(ships.TrueForAll(s => s.minTime >= 1.5f && s.minTime <= 3.3f && s.maxTime >= 3.5f && s.maxTime <= 5f));
        // After one frame the first drop is out and the second is still waiting.
        Assert.True(drops.enemiesDropByOne[0].activeSelf && !drops.enemiesDropByOne[1].activeSelf);
        // The 1.4 s silence is timed from the moment the leader reaches path index 2.
        Assert.True(EngineHost.RunUntil(() => ships[0].currentPath == 2, 3f));
        EngineHost.RunSeconds(1.4f);
        Assert.DoesNotContain(Pooled("JetBullet"), o => o.activeSelf);
        Assert.True(EngineHost.RunUntil(() => Pooled("JetBullet").Exists(o => o.activeSelf), 4f));
        // The first ship heard firing has its next shot timed within its own bounds, at a pitch
        // between 0.8 and 1.1.
        ShootJetPathFollow first = ships.Find(s => s.ShootSound.isPlaying);
        Assert.InRange(first.timeToNextShoot, first.minTime, first.maxTime);
        Assert.InRange(first.ShootSound.pitch, 0.8f, 1.1f);

        // The leader's fall ends the squadron, and with it the stage's drops: the next enemy never comes.
        Hit(Shot(p1, "Fire", 60), ships[0].hpScript);
        EngineHost.RunSeconds(1.3f);
        Assert.Equal(0, squad.activeShips);
        Assert.Equal(500, Settings.player1Points);
        // The squadron's end disables the drop script by the next frame.
        EngineHost.Step();
        Assert.False(drops.enabled);
        // The first drop still pays out: its 10 health gives 100 more, for 600. Two frames later
        // the second drop has still not come.
        Hit(Shot(p1, "Normal", 10), drops.enemiesDropByOne[0].GetComponent<Health>());
        Assert.Equal(600, Settings.player1Points);
        EngineHost.Step(2);
        Assert.False(drops.enemiesDropByOne[1].activeSelf);
        Assert.Empty(EngineHost.Errors);
    }
}
