/*
 * Runs each boss AI through its attack phases on the stub engine and checks the animator triggers
 * it sets, where it ends up, and what it fires or spawns. Each test starts a stage with Play and
 * places the boss. The scene parts the boss needs, such as edge points, gunners, mirrors and
 * prefabs, are built here and put in its public fields before time moves on. The test then
 * alternates Decide with Step, and sends by hand with SendMessage the animation events an animator
 * would raise. Damage carries the boss below the health marks the test names give (64 and 32), and
 * the next phase is checked from there.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class BossTests : GameTest
{
    /// <summary>
    /// A stand-alone object with a Shoot script and one gun whose bullet comes from
    /// StageScene.Bullet; the Emperor and Death13 tests give arrays of these to the boss as extra
    /// shooters.
    /// </summary>
    static Shoot Gunner(float x, float y)
    {
        Shoot shoot = Point(x, y).AddComponent<Shoot>();
        shoot.guns = new[] { StageScene.Gun(shoot.gameObject, StageScene.Bullet("Bullet", "Player1"), 0, 5) };
        return shoot;
    }

    [Fact]
    public void AvdolCyclesShootAttackJumpThenBelow32RunsThreeFireRingPasses()
    {
        Play(0, 2);
        AIAvdol avdol = Object.FindObjectOfType<AIAvdol>();
        Decide(avdol);
        Step(Frame);
        // Fired yields one entry here, equal to 180. The stub's SendMessage throws
        // MissingMethodException when no script on the boss has the method, so each such call also
        // proves the event handler exists.
        Assert.Equal(new[] { 180 }, Fired(() => avdol.gameObject.SendMessage("Shoot0")));
        Decide(avdol);
        Step(1);
        Assert.Equal(24, avdol.transform.position.x);
        Decide(avdol);
        Step(3.5f);
        // Vector3 equality in the stub is approximate, so small float drift from stepping still
        // passes.
        Assert.Equal(new Vector3(14, 0, 0), avdol.transform.position);
        Assert.Equal(new[] { "Shoot", "Attack", "Jump", "JumpAttack", "Idle" }, Triggers(avdol));

        avdol.Damage(9);
        Decide(avdol);
        Assert.Equal("Spell2", Triggers(avdol)[^1]);
        // The fire-ring phase is driven by hand: StartFireRing, then one FireRingCount0 event per
        // pass, and after the third pass the last trigger is Idle.
        avdol.gameObject.SendMessage("StartFireRing");
        Step(5);
        Assert.Equal(34, avdol.transform.position.x);
        Assert.Equal("Shoot2", Triggers(avdol)[^1]);
        avdol.gameObject.SendMessage("FireRingCount0");
        Step(5);
        Assert.Equal(14, avdol.transform.position.x);
        avdol.gameObject.SendMessage("FireRingCount0");
        avdol.gameObject.SendMessage("FireRingCount0");
        Assert.Equal("Idle", Triggers(avdol)[^1]);
    }

    [Fact]
    public void PolnareffDashesPastThePlayerAttacksNearAndCastsBelow32()
    {
        Play();
        AIPolnareff polnareff = Enemy<AIPolnareff>(6);
        // Two edge points at the sides and one above at (0, 5), the place MoveToOut later takes
        // the boss to.
        polnareff.EdgePoint = new[] { Point(-10), Point(10), Point(0, 5) };
        polnareff.DashEffect = Engine.Prefab("Dash");
        Step(Frame);
        Decide(polnareff);
        polnareff.gameObject.SendMessage("MoveStart");
        // Instantiate appends "(Clone)" to the name, which is how Find picks up the dash effect
        // spawned by MoveStart.
        Assert.Equal(new Vector3(6, -0.5f, 0), GameObject.Find("Dash(Clone)").transform.position);
        Step(3.5f);
        Assert.Equal(-7, polnareff.transform.position.x);
        Decide(polnareff);
        polnareff.Damage(9);
        Decide(polnareff);
        Assert.Equal(new[] { "Move", "Idle", "Attack", "Spell" }, Triggers(polnareff));
        polnareff.gameObject.SendMessage("MoveToOut");
        Step(3);
        Assert.Equal(new Vector3(0, 5, 0), polnareff.transform.position);
        Assert.Equal("Shoot", Triggers(polnareff)[^1]);
    }

    [Fact]
    public void DioWalksStrikesAndCastsBelow64ThenDivesBelow32()
    {
        Play();
        AIDio dio = Enemy<AIDio>(10, 0, 100);
        dio.Spell2Effect = Engine.Prefab("Crash");
        Step(Frame);
        Decide(dio);
        Step(4);
        Assert.Equal(-4, dio.transform.position.x);
        Decide(dio);
        dio.Damage(40);
        Decide(dio);
        dio.Damage(30);
        Decide(dio);
        Step(3);
        Assert.InRange(dio.transform.position.y, 11.5f, 12);
        Step(3);
        Assert.Equal(0, dio.transform.position.y);
        Assert.Equal(new[] { "Move", "Idle", "Attack", "Spell", "Spell2", "Shoot2", "Idle" }, Triggers(dio));
        Assert.NotNull(GameObject.Find("Crash(Clone)"));
    }

    [Fact]
    public void DioTheWorldFreezesThePlayerAndGivesControlBackAfterFiveSeconds()
    {
        PlayerControl player = Play();
        AIDio dio = Enemy<AIDio>(10);
        // Tagged TheWorld and given a SpriteRenderer, so that the material name checked below
        // shows the freeze reached it.
        GameObject backdrop = new GameObject("Backdrop") { tag = "TheWorld" };
        backdrop.AddComponent<SpriteRenderer>();
        Step(Frame);
        dio.gameObject.SendMessage("DioTheWorld");
        Assert.Equal("White", backdrop.GetComponent<SpriteRenderer>().material.name);
        Assert.Equal(RigidbodyType2D.Kinematic, player.GetComponent<Rigidbody2D>().bodyType);
        Assert.Equal(0, player.GetComponent<Animator>().speed);
        // 4.9 s is still inside the five-second freeze, so holding right leaves the player at x
        // -4. Another 0.2 s makes 5.1 s, past the end, and the player moves with its body Dynamic
        // again.
        Hold(4.9f, KeyCode.RightArrow);
        Assert.Equal(-4, player.transform.position.x);
        Hold(0.2f, KeyCode.RightArrow);
        Assert.True(player.transform.position.x > -4);
        Assert.Equal(RigidbodyType2D.Dynamic, player.GetComponent<Rigidbody2D>().bodyType);
    }

    [Fact]
    public void KakyoinOpensWithTheWebJumpsToShootAndBelow32FliesToItsEdge()
    {
        Play();
        AIKakyoin kakyoin = Enemy<AIKakyoin>(8);
        kakyoin.EdgePoint = new[] { Point(12, 4), Point(0, 0), Point(-10), Point(10) };
        // The web starts inactive, so that Spell turning it on, and the final Damage turning it
        // off, both show in activeSelf.
        kakyoin.EmeraldWeb = new GameObject("Web");
        kakyoin.EmeraldWeb.SetActive(false);
        Step(Frame);
        Decide(kakyoin);
        kakyoin.gameObject.SendMessage("Spell");
        Assert.True(kakyoin.EmeraldWeb.activeSelf);
        Decide(kakyoin);
        Step(4);
        Assert.InRange(kakyoin.transform.position.x, -9, -7);
        Assert.Equal(1, kakyoin.transform.position.y);
        kakyoin.Damage(9);
        Decide(kakyoin);
        Step(4);
        Assert.Equal(new Vector3(12, 4, 0), kakyoin.transform.position);
        Assert.Equal(new[] { "Spell", "Jump", "Shoot", "Jump", "Shoot2" }, Triggers(kakyoin));
        kakyoin.Damage(31);
        Assert.False(kakyoin.EmeraldWeb.activeSelf);
    }

    [Fact]
    public void EmperorPausesToShootAtPointZeroThenWalksAndTeleportsPastPointTwo()
    {
        Play();
        AIEmperor emperor = Enemy<AIEmperor>(8);
        // Coordinates come in x, y pairs: ten points on y 0 from (8, 0) to (32, 0). There is a gap
        // between (12, 0) at index 2 and (20, 0) at index 3, and the jump crosses it.
        emperor.state1Points = Points(8, 0, 10, 0, 12, 0, 20, 0, 22, 0, 24, 0, 26, 0, 28, 0, 30, 0, 32, 0);
        emperor.emperor13Gunner = new[] { Gunner(0, 5), Gunner(4, 5), Gunner(8, 5) };
        Step(Frame);
        Decide(emperor);
        Step(1);
        Assert.Equal(8, emperor.transform.position.x);
        Assert.Equal(new[] { "Shoot" }, Triggers(emperor));
        for (int i = 0; i < 3; i++) Assert.Single(Fired(() => emperor.gameObject.SendMessage("AnimShoot0")));
        Assert.Equal(4, Fired(() => emperor.gameObject.SendMessage("AnimShoot0")).Length);

        emperor.gameObject.SendMessage("AnimJump");
        Step(1.1f);
        Assert.InRange(emperor.transform.position.x, 20, 21);
    }

    [Fact]
    public void FirebirdShootsAtItsCentreThenCrossesSweepsAndReturns()
    {
        Play();
        AIFirebird firebird = Enemy<AIFirebird>(8, 6);
        firebird.EdgePoint = new[] { Point(-2, 6), Point(10, 6), Point(-10, 6), Point(-2, 6), Point(0, 2) };
        firebird.GetComponent<Shoot>().guns[0].shootAngleType = Gun.ShootAngleType.Target;
        Step(Frame);
        Decide(firebird);
        Step(2.6f);
        Decide(firebird);
        Assert.Equal(new[] { "Shoot" }, Triggers(firebird));
        Assert.Equal(new[] { -63 }, Fired(() => firebird.gameObject.SendMessage("Shoot")));

        firebird.gameObject.SendMessage("ShootEnd");
        Step(2.1f);
        Assert.Equal(-10, firebird.transform.position.x);
        firebird.gameObject.SendMessage("MoveTrue");
        Step(2.5f);
        // Compared after rounding to three decimal places rather than exactly.
        Assert.Equal(10, firebird.transform.position.x, 3);
        Step(3.1f);
        Assert.Equal(-2, firebird.transform.position.x);
        Decide(firebird);
        Assert.Equal(new[] { "Shoot", "Move", "Idle", "Shoot" }, Triggers(firebird));
    }

    /// <summary>
    /// The area is added while its node is inactive, and the stub's AddComponent wakes a script
    /// only on a live object. So mirrorTransform, at the same x and y 8, is already set when
    /// SetActive(true) wakes the area.
    /// </summary>
    static AIHangedManMirrorArea Mirror(float x)
    {
        GameObject node = StageScene.Node("Mirror", null, x, 0);
        node.SetActive(false);
        AIHangedManMirrorArea area = StageScene.Area<AIHangedManMirrorArea>(node, "Player1", 4, 4, 1);
        area.mirrorTransform = Point(x, 8).transform;
        node.SetActive(true);
        return area;
    }

    [Fact]
    public void HangedManGoesToThePlayersMirrorAndStrikesOnlyThere()
    {
        PlayerControl player = Play();
        AIHangedMan hangedMan = Enemy<AIHangedMan>(0, 8);
        hangedMan.aIHangedManMirrorAreas = new[] { Mirror(-4), Mirror(8) };
        // Same inactive-node order as Mirror, so able is already false when the sword's script
        // wakes.
        GameObject sword = StageScene.Node("Sword", null);
        sword.SetActive(false);
        hangedMan.sword = StageScene.Area<Damager>(sword, "Player1", 2, 2, 1);
        hangedMan.sword.able = false;
        sword.SetActive(true);
        Step(Frame);
        Decide(hangedMan);
        Step(1.1f);
        Assert.Equal(new Vector3(-4, 8, 0), hangedMan.transform.position);
        Decide(hangedMan);
        Assert.Equal(new[] { "Move", "Idle", "Attack" }, Triggers(hangedMan));

        hangedMan.gameObject.SendMessage("AnimAttack0");
        Step(Frame);
        Assert.Equal(new Vector3(-4, 0, 0), sword.transform.position);
        Assert.Equal(19, player.CurrentHealth);
        hangedMan.gameObject.SendMessage("AnimAttack1");
        Assert.False(hangedMan.sword.able);

        // x 8 lies in the other mirror's area, and the boss then goes to that mirror's point, (8,
        // 8).
        player.transform.position = new Vector3(8, 0, 0);
        Step(Frame);
        Decide(hangedMan);
        Step(3.1f);
        Assert.Equal(new Vector3(8, 8, 0), hangedMan.transform.position);
    }

    [Fact]
    public void Death13CirclesAbove64ShuttlesWithItsBulletToThirtyTwoThenAddsClouds()
    {
        Play();
        AIDeath13 death13 = Enemy<AIDeath13>(0, 6, 100);
        // Death13 needs all of these first: two point lists (the last two phases share one array),
        // a bullet prefab whose BulletStep holds two zero vectors, four gunners at x -6 and 10,
        // and a cloud prefab with two shoot points.
        death13.attackSpeed = new[] { 1f, 2f };
        death13.parts = new[] { new GameObject("Sickle").AddComponent<Animator>(), new GameObject("Body").AddComponent<Animator>() };
        death13.sickle = death13.parts[0].gameObject;
        death13.cloudBoss = new GameObject("CloudBoss").AddComponent<Animator>();
        death13.state1Points = Points(0, 6, 4, 6, 4, 10, 0, 10);
        death13.state2Points = death13.state3Points = Points(2, 6, -6, 6, -6, 8, -6, 10, 10, 6, 10, 8, 10, 10);
        death13.bullet0 = Engine.Prefab("Bullet0");
        death13.bullet0.AddComponent<BulletStep>().vector2s = new Vector2[2];
        death13.death13Gunner = new[] { Gunner(-6, 9), Gunner(-6, 7), Gunner(10, 9), Gunner(10, 7) };
        death13.death13Cloud = Engine.Prefab("Cloud");
        death13.cloudShootPoint = Points(-5, 12, 5, 12);
        Assert.Single(Fired(() => Step(Frame)));
        Decide(death13);
        Step(1.1f);
        Assert.Equal(4, death13.transform.position.x);

        death13.Damage(40);
        Decide(death13);
        Assert.False(death13.sickle.activeSelf);
        Step(2);
        Assert.Equal(10, death13.transform.position.x);
        Assert.True(GameObject.Find("Bullet0(Clone)").GetComponent<BulletStep>().Action);

        death13.Damage(30);
        Decide(death13);
        // Destroy in the stub only adds the object to Engine.pendingDestroy, so the check that the
        // bullet is gone comes after this Step.
        Step(Frame);
        Assert.Null(GameObject.Find("Bullet0(Clone)"));
        Assert.Equal(new[] { "Death" }, Triggers(death13.parts[1]));
        Assert.Equal(new[] { "Action" }, Triggers(death13.cloudBoss));
        Assert.Equal(new Vector3(-5, 12, 0), GameObject.Find("Cloud(Clone)").transform.position);

        // The cloud is removed by hand, so the final Find shows that three more seconds neither
        // fire anything nor spawn a new cloud.
        Object.Destroy(GameObject.Find("Cloud(Clone)"));
        death13.Damage(40);
        Assert.Empty(Fired(() => Step(3)));
        Assert.Null(GameObject.Find("Cloud(Clone)"));
    }
}
