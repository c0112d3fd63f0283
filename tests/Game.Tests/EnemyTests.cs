/*
 * Runs enemy AI, guns, bullets and hazards in a freshly reset engine world, and judges each by
 * positions, health, animator trigger lists and the list of played sounds. Most tests call Play so
 * that a player stands at x = -4. They then spawn enemies with the Enemy helper and call Decide to
 * put each AI's animator into its decision state before stepping frames. Fired compares the live
 * bullets before and after an action, so each angle list holds only what that action spawned,
 * sorted ascending.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class EnemyTests : GameTest
{
    [Fact]
    public void EnemyDeathTurnsOffItsBodyAndDamagerAndDropsAnItem()
    {
        Play();
        // Health 4, so the single Damage(4) below takes it to zero; it is spawned at y 0, which is
        // where the drop is expected.
        AI enemy = Enemy<AIKak>(8, 0, 4);
        enemy.itemArray = new[] { Engine.Prefab("Potion") };
        Step(Frame);
        enemy.Damage(4);
        Assert.False(enemy.GetComponent<BoxCollider2D>().enabled);
        Assert.False(enemy.GetComponent<Damager>().able);
        Assert.Equal(new Vector3(8, 0, 0), GameObject.Find("Potion(Clone)").transform.position);
    }

    [Fact]
    public void DamagerHurtsOnlyPlayerLayersOnEveryCheckAndCanIgnoreInvincibility()
    {
        PlayerControl player = Play();
        GameObject crate = StageScene.Node("Crate", null, -4, 0);
        crate.AddComponent<SpriteRenderer>();
        Unit box = crate.AddComponent<Unit>();
        box.MaximumHealth = 5;
        GameObject node = StageScene.Node("Spikes", null, -4, 0);
        // The Damager is added and set up while its node is inactive, so every setting is in place
        // by the time the node is enabled.
        node.SetActive(false);
        Damager spikes = StageScene.Area<Damager>(node, "Player1", 3, 3);
        // Every layer bit is on, yet the crate keeps its 5 health below, so only the player takes
        // the damage.
        spikes.Layers = ~0;
        spikes.ignoreInvincibility = true;
        node.SetActive(true);
        Step(3 * Frame);
        // Each of the three frames lands a hit despite invincibility, leaving 17.
        Assert.Equal(17, player.CurrentHealth);
        Assert.Equal(5, box.CurrentHealth);
    }

    [Fact]
    public void ShootFansMirrorsAimsAndFiresBurstsWithRotationAndSound()
    {
        Play();
        GameObject gunner = Point(0, 5);
        Rigidbody2D bullet = StageScene.Bullet("Bullet", "Player1");
        Gun[] guns = Enumerable.Range(0, 4).Select(i => StageScene.Gun(gunner, bullet, 30, 10)).ToArray();
        guns[0].RaycastAccurate = 3;
        guns[0].AngleDistance = 10;
        guns[1].RaycastAccurate = 4;
        guns[1].AngleDistance = 10;
        guns[1].ShootAngle = 0;
        guns[2].shootAngleType = Gun.ShootAngleType.Target;
        guns[3].NumberOfBullet = 3;
        guns[3].DistanceOfBullet = 0.5f;
        Shoot shoot = gunner.AddComponent<Shoot>();
        shoot.guns = guns;

        // The false flag mirrors the 30° gun to 150°, and three rays 10° apart centre on it: 140,
        // 150, 160.
        Assert.Equal(new[] { 140, 150, 160 }, Fired(() => shoot.StartShoot(0, false)));
        // Four rays 10° apart around angle 0 give -10 to 20, so an even count sits half a step
        // toward positive angles.
        Assert.Equal(new[] { -10, 0, 10, 20 }, Fired(() => shoot.StartShoot(1)));
        // Target aim uses the point, not the gun angle: from (0, 5) to (3, 8) is atan2(3, 3) =
        // 45°.
        Assert.Equal(new[] { 45 }, Fired(() => shoot.StartShoot(2, true, Point(3, 8))));
        // The second live bullet: its rotation applied to the x axis must match its velocity
        // divided by the gun speed 10.
        Rigidbody2D left = Object.FindObjectsOfType<Destroyer>()[1].GetComponent<Rigidbody2D>();
        Vector3 facing = left.transform.rotation * new Vector3(1, 0, 0);
        Assert.Equal(left.velocity.x / 10, facing.x, 3);
        Assert.Equal(left.velocity.y / 10, facing.y, 3);

        // Three bullets 0.5 s apart: one at once, none by 0.45 s, the next by 0.55 s and the last
        // after a further 0.5 s.
        Assert.Single(Fired(() => shoot.StartShoot(3)));
        Assert.Empty(Fired(() => Step(0.45f)));
        Assert.Single(Fired(() => Step(0.1f)));
        Assert.Single(Fired(() => Step(0.5f)));
        // 3 + 4 + 1 + 3 bullets, each counted once as a "shot" sound.
        Assert.Equal(11, AudioSource.played.Count(s => s == "shot"));
    }

    [Fact]
    public void BulletStepReachesBothWaypointsAndGoes()
    {
        GameObject node = new GameObject("Stepper");
        BulletStep step = node.AddComponent<BulletStep>();
        step.vector2s = new[] { new Vector2(2, 0), new Vector2(2, 2) };
        step.moveSpeed = 4;
        step.Action = true;
        // Step rounds 0.55 s to 33 frames, which is 2.2 units at speed 4: 2 units to the first
        // waypoint, then about 0.2 up toward the second.
        Step(0.55f);
        Assert.Equal(2, node.transform.position.x);
        Assert.InRange(node.transform.position.y, 0.01f, 0.3f);
        // 63 frames cover 4.2 units, past the 4-unit path, and by then the node must be gone.
        Step(0.5f);
        Assert.True(node == null);
    }

    [Fact]
    public void DestroyerGoesOnTimeOrOnHitWithItsEffectAndSound()
    {
        PlayerControl player = Play();
        Rigidbody2D prefab = StageScene.Bullet("Bullet", "Player1");
        prefab.GetComponent<Destroyer>().DestroyEffect = Engine.Prefab("Spark");
        Rigidbody2D timed = Object.Instantiate(prefab, new Vector3(20, 1, 0), Quaternion.identity);
        // 2.9 s is 174 frames and 3.1 s is 186, so the timed bullet's lifetime ends between them,
        // and the spark appears where the bullet sat.
        Step(2.9f);
        Assert.True(timed != null);
        Step(0.2f);
        Assert.True(timed == null);
        Assert.Equal(new Vector3(20, 1, 0), GameObject.Find("Spark(Clone)").transform.position);
        Assert.Contains("hit", AudioSource.played);

        // Placed on the player at x = -4, this bullet goes within one frame and costs the player a
        // single point of health.
        Rigidbody2D hit = Object.Instantiate(prefab, new Vector3(-4, 1, 0), Quaternion.identity);
        Step(Frame);
        Assert.True(hit == null);
        Assert.Equal(19, player.CurrentHealth);
    }

    [Fact]
    public void StatesPlayTheirSoundOnEnterAndDestroyOnExit()
    {
        Play();
        Animator effect = new GameObject("Effect").AddComponent<Animator>();
        // Both state callbacks are called directly on the effect's animator; the destroy has taken
        // effect by the next frame.
        new PlaySE { Sfx = new AudioClip("boom") }.OnStateEnter(effect, default, 0);
        Assert.Equal("boom", AudioSource.played[^1]);
        new AutoDestroy().OnStateExit(effect, default, 0);
        Step(Frame);
        Assert.True(effect == null);
    }

    [Theory]
    [InlineData(typeof(AIPatrolLyric))]
    [InlineData(typeof(AIPatrolSpider))]
    [InlineData(typeof(AIPatrolWhirligig))]
    [InlineData(typeof(AIPatrolCyberGabyoall))]
    [InlineData(typeof(AIPatrolFireTelly))]
    [InlineData(typeof(AIPatrolPostBox))]
    [InlineData(typeof(AIPatrolCorsair))]
    [InlineData(typeof(AIPatrolKoukerQ))]
    public void PatrolEnemiesWalkTheirStripOnlyNearTheCameraAndPlayer(Type type)
    {
        Play();
        // StageScene.Enemy is generic, so reflection builds it for the type under test, with
        // arguments in the name, parent, x, y, health order that the Enemy helper uses.
        var make = typeof(StageScene).GetMethod("Enemy").MakeGenericMethod(type);
        AIPatrol near = (AIPatrol)make.Invoke(null, new object[] { "Near", null, 8f, 0f, 10 });
        AIPatrol far = (AIPatrol)make.Invoke(null, new object[] { "Far", null, 16f, 0f, 10 });
        // Both get a 4-unit strip along x; the near one starts 12 units from the player, the far
        // one 20.
        near.PatrolV2 = far.PatrolV2 = new Vector2(4, 0);
        Step(Frame);
        Decide(near);
        Decide(far);
        // After 0.5 s and again after a further 1 s, the near patroller is around x = 10, while
        // the far one stays at 16.
        Step(0.5f);
        Assert.InRange(near.transform.position.x, 9.5f, 10.5f);
        Assert.Equal(16, far.transform.position.x);
        Step(1);
        Assert.InRange(near.transform.position.x, 9.5f, 10.5f);

        // Beyond 25 units of the player it stops, though the camera stays near.
        Stage.levelManager.player.transform.position = new Vector3(-30, 0, 0);
        Decide(near);
        float x = near.transform.position.x;
        Step(0.5f);
        Assert.Equal(x, near.transform.position.x);
    }

    [Fact]
    public void PatrolShootersFireOnTheirTimers()
    {
        Play();
        AIPatrolCorsair corsair = Enemy<AIPatrolCorsair>(8);
        AIPatrolFireTelly telly = Enemy<AIPatrolFireTelly>(4);
        Step(Frame);
        Decide(corsair);
        Decide(telly);
        // One frame after the decisions the pair fire two bullets together; the telly also gets a
        // Shoot trigger, and its Shoot0 message fires one more bullet on its own.
        Assert.Equal(2, Fired(() => Step(Frame)).Length);
        Assert.Equal(new[] { "Shoot" }, Triggers(telly));
        Assert.Single(Fired(() => telly.gameObject.SendMessage("Shoot0")));
        // Nothing for 2.5 s, then two bullets within the next 0.6 s, so both timers' periods fall
        // between those marks.
        Assert.Empty(Fired(() => Step(2.5f)));
        Assert.Equal(2, Fired(() => Step(0.6f)).Length);
    }

    [Fact]
    public void KoukerQFallsOntoThePlayerBelowAndGoes()
    {
        Play();
        AIPatrolKoukerQ faller = Enemy<AIPatrolKoukerQ>(-3.5f, 6);
        faller.Faller = true;
        faller.multSpeed = 4;
        Step(Frame);
        Decide(faller);
        Assert.Equal(new[] { "Attack" }, Triggers(faller));
        Step(1);
        // After a second of falling at multSpeed 4 it is at y = -10, and 0.3 s later it has been
        // destroyed.
        Assert.Equal(-10, faller.transform.position.y, 2);
        Step(0.3f);
        Assert.True(faller == null);
    }

    [Fact]
    public void SasoreenuWalksAtThePlayerWithinItsStripBurrowsAndBurrowsWhenItIsFar()
    {
        PlayerControl player = Play();
        AIPatrolSasoreenu scorpion = Enemy<AIPatrolSasoreenu>(6);
        // Its strip runs from x = 6 to -2, so the walk toward the player at -4 stops at -2, the
        // strip's end.
        scorpion.PatrolV2 = new Vector2(-8, 0);
        Step(Frame);
        Decide(scorpion);
        Step(2.1f);
        Assert.Equal(-2, scorpion.transform.position.x);
        Assert.Equal(new[] { "Move", "Attack" }, Triggers(scorpion));
        // After the attack it is 3 units down, and a new decision brings it back to y = 0; with
        // the player 20 units away it goes down again and stays there.
        Step(2);
        Assert.Equal(-3, scorpion.transform.position.y);
        Decide(scorpion);
        Step(2);
        Assert.Equal(0, scorpion.transform.position.y);

        player.transform.position = new Vector3(20, 0, 0);
        Step(Frame);
        Decide(scorpion);
        Step(2);
        Assert.Equal(new Vector3(-2, -3, 0), scorpion.transform.position);
    }

    [Fact]
    public void BatDivesAtThePlayerBelowThenClimbsOverIt()
    {
        Play();
        AIBat bat = Enemy<AIBat>(-2, 4);
        Step(Frame);
        Decide(bat);
        Assert.Equal(new[] { "Move" }, Triggers(bat));
        Step(0.5f);
        Assert.True(bat.transform.position.y < 4 && bat.transform.position.x < -2);
        Step(1.5f);
        Assert.InRange(bat.transform.position.y, 1, 4);
    }

    [Fact]
    public void TurretFacesThePlayerAndShootsOncePerCooldown()
    {
        Play();
        AITurret turret = Enemy<AITurret>(4);
        Step(Frame);
        Decide(turret);
        // The second decision adds no trigger because the turret is still cooling down; it faces
        // left because the player is at -4.
        Decide(turret);
        Assert.Equal(new[] { "Shoot" }, Triggers(turret));
        Assert.False(turret.isFacingRight);
        Assert.Equal(new[] { 180 }, Fired(() => turret.Shoot0()));
        Step(3.1f);
        Decide(turret);
        Assert.Equal(2, Triggers(turret).Count);
    }

    [Fact]
    public void KakActsOnDecisionAndItsTimersRunDown()
    {
        Play();
        AIKak kak = Enemy<AIKak>(4);
        kak.attackTimer = new[] { 1f, 2f };
        Step(Frame);
        Decide(kak);
        Assert.Equal(Unit.Decision.Action, kak.decision);
        // Timers drop with elapsed time and stop at zero: 1 - 1.1 gives 0, and 2 - 1.1 gives about
        // 0.9.
        Step(1.1f);
        Assert.Equal(0, kak.attackTimer[0]);
        Assert.Equal(0.9f, kak.attackTimer[1], 1);
    }

    [Fact]
    public void Death13CloudDriftsBelowItsSpawnTowardThePlayerThenAttacks()
    {
        Play();
        AIDeath13Cloud cloud = Enemy<AIDeath13Cloud>(-1, 6);
        cloud.decision = Unit.Decision.Action;
        // The decision is set directly rather than through Decide; after 1 s the cloud is at (-3,
        // 3), 3 below its spawn height and 2 toward the player at -4.
        Step(1);
        Assert.Equal(new Vector3(-3, 3, 0), cloud.transform.position);
        Assert.Equal(new[] { "Attack" }, Triggers(cloud));
        Assert.Single(Fired(() => cloud.gameObject.SendMessage("Shoot0")));
    }

    [Fact]
    public void TriggerEnterShootFiresAtAPlayer2Entrant()
    {
        PlayerControl player = Play();
        GameObject node = StageScene.Node("Trap", null, 8, 1);
        StageScene.Box(node, 2, 4, 0, true);
        node.AddComponent<Animator>();
        node.AddComponent<Shoot>().guns = new[] { StageScene.Gun(node, StageScene.Bullet("Dart", "Player2"), 0, 5) };
        node.GetComponent<Shoot>().guns[0].shootAngleType = Gun.ShootAngleType.Target;
        node.AddComponent<TriggerEnterShoot>();
        player.transform.position = new Vector3(8, 0, 0);
        Step(Frame);
        Assert.Empty(Triggers(node.transform));

        AI enemy = Enemy<AIKak>(8, 4);
        Step(Frame);
        enemy.transform.position = new Vector3(8.5f, 1, 0);
        Step(Frame);
        Assert.Equal(new[] { "Shoot" }, Triggers(node.transform));
        // Target aim from the trap at (8, 1) to the enemy at (8.5, 1) is 0°; the player walking in
        // earlier set off nothing.
        Assert.Equal(new[] { 0 }, Fired(() => node.SendMessage("AnimShoot")));
    }
}
