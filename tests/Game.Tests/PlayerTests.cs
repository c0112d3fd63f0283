/*
 * Exercises the player end to end through a scene built by the shared test base. Each test starts
 * from Play, which returns the spawned player, and then drives it with Hold (timed key presses)
 * and Step (time passing with no input). The tests read back the physics, animator triggers,
 * played audio and UI bar sizes. Movement, jumping, attacks and spells, energy, damage and death,
 * item pickups and character selection are checked in turn.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : GameTest
{
    [Fact]
    public void ArrowsWalkAndTurnAJumpsLettingGoCutsTheRiseAndLandingSounds()
    {
        PlayerControl player = Play();
        Rigidbody2D body = player.GetComponent<Rigidbody2D>();
        Hold(0.5f, KeyCode.LeftArrow);
        Assert.True(player.transform.position.x < -6.5f && !player.isFacingRight);
        // Facing left is done by rotation: the turned transform maps the +x axis to -1.
        Assert.Equal(-1, (player.transform.rotation * new Vector3(1, 0, 0)).x, 3);
        Hold(0.5f, KeyCode.RightArrow);
        Assert.True(player.transform.position.x > -4.5f && player.isFacingRight);

        AudioSource.played.Clear();
        Hold(0.1f, KeyCode.Z);
        // Z is still held here, so the body is still rising.
        Assert.True(body.velocity.y > 0 && player.transform.position.y > 0.5f);
        Hold(Frame);
        // Letting go of Z while rising sets vertical velocity straight to zero instead of letting
        // gravity slow it.
        Assert.Equal(0, body.velocity.y);
        Step(1);
        Assert.Equal(0, player.transform.position.y, 3);
        Assert.Contains("land", AudioSource.played);
    }

    [Fact]
    public void AJumpsFromTheGroundOnlyWithinGraceFramesThenOnceInTheAir()
    {
        PlayerControl player = Play();
        Rigidbody2D body = player.GetComponent<Rigidbody2D>();
        // Dropping from height 20 leaves the player in the air long enough for the ground grace
        // window to have passed.
        player.transform.position = new Vector3(-4, 20, 0);
        Step(0.5f);
        Hold(Frame, KeyCode.Z);
        // Because the grace time has run out, Z gives the air jump rather than the ground jump,
        // and the stand gets the JumpJump trigger.
        Assert.Equal(player.airJumpVelocity, body.velocity.y);
        Assert.Equal(8, player.playerWeapon.value);
        Assert.Contains("JumpJump", Triggers(player.playerWeapon.playerStand));

        Hold(3);
        player.transform.position = new Vector3(-4, 20, 0);
        // Only 0.2 s after leaving the ground, so Z still counts as a ground jump.
        Step(0.2f);
        Hold(Frame, KeyCode.Z);
        Assert.Equal(player.jumpVelocity, body.velocity.y);
        Hold(Frame);
        Hold(Frame, KeyCode.Z);
        Assert.Equal(player.airJumpVelocity, body.velocity.y);
        Hold(Frame);
        Hold(Frame, KeyCode.Z);
        // A third press finds no air jump left, so the fall continues and velocity stays negative.
        Assert.True(body.velocity.y < 0);
        // Only the air jump fires JumpJump; the ground jump does not add one.
        Assert.Equal(2, Triggers(player).FindAll(t => t == "JumpJump").Count);
    }

    [Fact]
    public void BAttacksByMoveCCastsEachSpendsEnergyAndTheBarFollows()
    {
        PlayerControl player = Play();
        PlayerWeapon weapon = player.playerWeapon;
        var stand = Triggers(weapon.playerStand);
        Hold(Frame, KeyCode.X);
        Assert.Equal(new[] { "Attack" }, stand);
        Assert.Equal(9, weapon.value);
        // The bar is 2 units tall per energy point: 9 energy gives a height of 18.
        Assert.Equal(18, weapon.mpSlider.fill.sizeDelta.y);

        Hold(0.4f, KeyCode.RightArrow);
        Hold(Frame, KeyCode.RightArrow, KeyCode.X);
        Assert.Equal("MoveAttack", stand[^1]);
        Hold(0.4f);
        Hold(0.2f, KeyCode.Z);
        Hold(Frame, KeyCode.X);
        Assert.Equal("JumpAttack", stand[^1]);
        Hold(1.5f);
        // Refills to 10 so the spell has enough energy; 10 - 5 = 5 shows it costs 5.
        weapon.value = 10;
        Hold(Frame, KeyCode.C);
        Assert.Equal("Spell", stand[^1]);
        Assert.Equal(5, weapon.value);
    }

    [Fact]
    public void CooldownOrTooLittleEnergyRefusesAndEnergyComesBackOnePerManaRegen()
    {
        PlayerControl player = Play();
        PlayerWeapon weapon = player.playerWeapon;
        Hold(Frame, KeyCode.X);
        Hold(Frame);
        Hold(Frame, KeyCode.X);
        // The second X comes one frame after the first, inside the cooldown, so the stand still
        // holds only one trigger.
        Assert.Single(Triggers(weapon.playerStand));

        Hold(0.5f);
        weapon.value = 4;
        Hold(Frame, KeyCode.C);
        // 4 is below the spell cost of 5, so C is refused and no energy is spent.
        Assert.Single(Triggers(weapon.playerStand));
        Assert.Equal(4, weapon.value);
        Step(1.05f);
        // Two regen ticks pass in 1.05 s, taking 4 up to 6.
        Assert.Equal(6, weapon.value);
    }

    [Fact]
    public void SpellLocksControlThenInvulnerabilityOutlastsItByATenth()
    {
        PlayerControl player = Play();
        Hold(Frame, KeyCode.C);
        Assert.True(player.Invulnerable);
        Hold(0.5f, KeyCode.RightArrow);
        // Position is still the start x of -4, showing that the spell blocked movement input.
        Assert.Equal(-4, player.transform.position.x);
        Hold(0.15f, KeyCode.RightArrow);
        // By 0.65 s the lock is over and the player moves, yet invulnerability still holds.
        Assert.True(player.transform.position.x > -4 && player.Invulnerable);
        Step(0.1f);
        Assert.False(player.Invulnerable);
    }

    [Fact]
    public void StarPSwingsHitEachEnemyOnceAndItsSpellFires()
    {
        PlayerControl player = Play();
        // Play with no argument gives the StarP stand.
        var starP = (StandStarP)player.playerWeapon.playerStand;
        AI near = StageScene.Enemy<AIPatrolLyric>("Near", null, -2.5f, 0, 10);
        AI later = StageScene.Enemy<AIPatrolLyric>("Later", null, 6, 0, 10);
        Step(Frame);

        Hold(Frame, KeyCode.X);
        starP.gameObject.SendMessage("AnimAttack0");
        Step(Frame);
        // A second unit coming into the same swing is hurt too (Damager went on past a hit one).
        later.transform.position = new Vector3(-2, 0, 0);
        Step(0.2f);
        // Both enemies lost the same 4 health over 0.2 s of overlap, so each took exactly one hit.
        Assert.Equal(6, near.CurrentHealth);
        Assert.Equal(6, later.CurrentHealth);
        starP.gameObject.SendMessage("AnimAttack1");
        // AnimAttack1 ends the swing by switching off the attack damager.
        Assert.False(starP.damagerAttack.gameObject.activeSelf);

        Hold(0.5f, KeyCode.C);
        starP.gameObject.SendMessage("AnimSpell0");
        Rigidbody2D star = GameObject.Find("Star(Clone)").GetComponent<Rigidbody2D>();
        Assert.Equal(12, star.velocity.x, 3);
    }

    [Fact]
    public void HGreenFiresGunsAndCastsItsSpellAtTheCamera()
    {
        // Character 1 spawns the HGreen stand.
        PlayerControl player = Play(1);
        GameObject stand = player.playerWeapon.playerStand.gameObject;
        Hold(Frame, KeyCode.X);
        stand.SendMessage("AnimAttack0");
        Assert.Equal(12, GameObject.Find("Emerald(Clone)").GetComponent<Rigidbody2D>().velocity.x, 3);
        Assert.Contains("shot", AudioSource.played);

        stand.SendMessage("AnimSpell");
        Vector3 camera = Stage.cameraController.transform.position;
        // The web appears at the camera's x and y with z flattened to 0; the second effect sits 9
        // units to the right of it.
        Assert.Equal(new Vector3(camera.x, camera.y, 0), GameObject.Find("HGreenSpellWeb(Clone)").transform.position);
        Assert.Equal(new Vector3(camera.x + 9, camera.y, 0), GameObject.Find("HGreenSpellArtistic(Clone)").transform.position);
    }

    [Fact]
    public void HitLowersHealthAndBarFlickersLocksControlAndGivesInvulnerability()
    {
        PlayerControl player = Play();
        player.invulnerableSfx = new AudioClip("tink");
        player.Damage(5);
        // Max health is 20, so a 5-point hit leaves 15, drawn as a 30-tall bar at 2 per point.
        Assert.Equal(15, player.CurrentHealth);
        Assert.Equal(30, player.hpSlider.fill.sizeDelta.y);
        Assert.Contains("damage", AudioSource.played);
        // The White material is the hit flicker; it returns to Default once invulnerability ends.
        Assert.Equal("White", player.GetComponent<SpriteRenderer>().material.name);
        Hold(0.45f, KeyCode.RightArrow);
        // The hit also locks control, so holding right does not move the player off -4.
        Assert.Equal(-4, player.transform.position.x);

        player.Damage(5);
        // A hit during invulnerability does nothing and plays the invulnerable clip instead of the
        // damage sound.
        Assert.Equal(15, player.CurrentHealth);
        Assert.Contains("tink", AudioSource.played);
        Step(1.1f);
        Assert.False(player.Invulnerable);
        Assert.Equal("Default", player.GetComponent<SpriteRenderer>().material.name);
        player.Heal(50);
        // Healing is capped at the max of 20.
        Assert.Equal(20, player.CurrentHealth);
    }

    [Fact]
    public void LethalHitKillsThePlayerAndLosesTheLevelOnce()
    {
        PlayerControl player = Play();
        // A nonzero velocity is set first so the test can show that death stops the body.
        player.GetComponent<Rigidbody2D>().velocity = new Vector2(3, 3);
        player.Damage(25);
        Assert.True(player.death);
        Assert.Equal(0, player.CurrentHealth);
        Assert.Contains("Death", Triggers(player));
        Assert.Equal(Vector2.zero, player.GetComponent<Rigidbody2D>().velocity);
        Assert.Equal("lose", Stage.soundManager.GetComponent<AudioSource>().clip.name);
        // The lose UI gets exactly one "on" trigger.
        Assert.Equal(new[] { "on" }, Triggers(Stage.levelManager.animLoseUI));
        Assert.True(Stage.levelManager.bg.activeSelf);

        // A victory after death must not show the win UI, so the level ends only once.
        Stage.levelManager.Victory();
        Step(2.5f);
        Assert.Empty(Triggers(Stage.levelManager.animWinUI));
    }

    /// <summary>
    /// Builds a one-unit trigger box at height 1 carrying an Items component. Type 0 is health, 1
    /// is energy and 2 is both, and data1 is the amount.
    /// </summary>
    static Items Item(int type, float x)
    {
        GameObject node = StageScene.Node("Item", null, x, 1);
        StageScene.Box(node, 1, 1, 0, true);
        Items item = node.AddComponent<Items>();
        item.types = type;
        item.data1 = 3;
        item.collect = new AudioClip("collect");
        return item;
    }

    [Fact]
    public void ItemsHealHealthEnergyOrBothForThePlayerOnly()
    {
        PlayerControl player = Play();
        player.CurrentHealth = 10;
        player.playerWeapon.value = 2;
        Items health = Item(0, -4);
        Items energy = Item(1, -4);
        Step(Frame);
        // 10 + 3 and 2 + 3: each item adds its data1 amount, and both items are destroyed when
        // collected.
        Assert.Equal(13, player.CurrentHealth);
        Assert.Equal(5, player.playerWeapon.value);
        Assert.True(health == null && energy == null);
        Assert.Equal(2, AudioSource.played.FindAll(s => s == "collect").Count);

        Item(2, -4);
        Step(Frame);
        // The combined item adds 3 to both: 13 becomes 16 and 5 becomes 8.
        Assert.Equal(16, player.CurrentHealth);
        Assert.Equal(8, player.playerWeapon.value);
        Assert.Contains("item", AudioSource.played);

        StageScene.Enemy<AIPatrolLyric>("Enemy", null, 8, 0, 10);
        Items left = Item(0, 8);
        Step(Frame);
        // An item touched only by an enemy stays in place, so only the player can collect items.
        Assert.True(left != null);
    }

    [Fact]
    public void CharacterSelectRestoresTheChoiceAndAButtonSwapsItForTheNextSpawn()
    {
        Play();
        TempData.SetCharacterID(1);
        var select = new GameObject("CharacterSelect").AddComponent<CharacterSelectManager>();
        select.soundManager = Stage.soundManager;
        select.characterInfo = new[] { new GameObject("AC"), new GameObject("Cat") };
        select.answer = new[] { new AudioClip("ac"), new AudioClip("cat") };
        Step(Frame);
        // On start the manager shows the info for the stored character ID 1.
        Assert.True(select.characterInfo[1].activeSelf && !select.characterInfo[0].activeSelf);

        select.BtnCharacter(0);
        Assert.True(select.characterInfo[0].activeSelf && !select.characterInfo[1].activeSelf);
        Assert.Equal("ac", AudioSource.played[^1]);
        Stage.levelManager.MakePlayer(new Vector2(0, 0));
        // Choosing 0 changes which character is spawned next: MakePlayer now builds StarP.
        Assert.Equal("StarP(Clone)", Stage.levelManager.player.name);
    }
}
