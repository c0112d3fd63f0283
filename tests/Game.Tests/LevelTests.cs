/*
 * Drives stage-level behaviour through the level manager, tilemap triggers, camera and parallax,
 * plus standalone helpers such as the fader, sand, notice, save data, raycast and tinting. Each
 * test starts from a freshly reset world. Most call Play, which saves a checkpoint, loads the
 * stage and steps 1.1 s so the player is in place; the stage-start test sets the saved data itself
 * so it can watch the spawn happen. Timing checks rely on Step rounding seconds to whole 1/60 s
 * frames, and the menu tests rely on Time.timeScale dropping to 0 while the menu is open.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest
{
    [Fact]
    public void LevelStartPlaysMusicSpawnsSectionThenCharacterAtCheckpoint()
    {
        TempData.SetCheckPoint(0, 6, 0);
        TempData.SetStageBGM("stage0");
        TempData.SetCharacterID(1);
        StageScene.Load();
        // At 0.5 s the looping stage music and the first section are up, but the character has not
        // spawned yet.
        Step(0.5f);

        AudioSource music = Stage.soundManager.GetComponent<AudioSource>();
        Assert.True(music.isPlaying && music.loop);
        Assert.Equal("stage0", music.clip.name);
        Assert.Equal("Section0(Clone)", Stage.tilemapManager.currTilemap.name);
        Assert.Null(Stage.levelManager.player);

        // By 1.5 s the character for ID 1 stands at the saved x = 6, and the camera is centred
        // there.
        Step(1f);
        GameObject player = Stage.levelManager.player;
        Assert.Equal("HGreen(Clone)", player.name);
        Assert.Equal(6, player.transform.position.x);
        Assert.Equal(6, Stage.cameraController.transform.position.x);
    }

    [Fact]
    public void BossDeathWinsTwoScaledSecondsLaterWithThePlayerInvulnerableAtOnce()
    {
        PlayerControl player = Play(0, 2);
        LevelManager level = Stage.levelManager;
        // The boss placed in the stage is killed with 40 damage, and the player is invulnerable by
        // the next frame.
        Object.FindObjectOfType<AIAvdol>().Damage(40);
        Step(Frame);
        Assert.True(player.Invulnerable);
        // The 3 s spent in the menu run at timeScale 0 and must not count toward the two-second
        // delay.
        level.BtnMenu();
        Step(3);
        level.BtnResume();
        // One frame plus 1.9 s is still under 2 scaled seconds; the extra 0.2 s crosses it.
        Step(1.9f);
        Assert.Empty(Triggers(level.animWinUI));
        Step(0.2f);
        Assert.Contains("Victory", Triggers(player));
        Assert.Equal("stageClear", Stage.soundManager.GetComponent<AudioSource>().clip.name);
        Assert.Equal(new[] { "on" }, Triggers(level.animWinUI));
        // The invulnerability from the boss death still holds after the win, so even 30 damage
        // leaves the player alive.
        player.Damage(30);
        Assert.False(player.death);
    }

    [Fact]
    public void DoubleBossWinsOnlyWhenBothHaveDiedAndSetActiveFalseHides()
    {
        PlayerControl player = Play();
        AI[] bosses = { StageScene.Enemy<AIKak>("A", null, 5, 0, 10), StageScene.Enemy<AIKak>("B", null, 8, 0, 10) };
        // Waits for both bosses: killing B alone must not make the player invulnerable, but
        // killing A as well must.
        var both = new GameObject("Both").AddComponent<UnitDeath>();
        both.type = UnitDeath.Type.doubleBoss;
        both.units = bosses;
        // Tied to B only, so the door hides as soon as B dies.
        var hide = new GameObject("Hide").AddComponent<UnitDeath>();
        hide.type = UnitDeath.Type.SetActiveFalse;
        hide.unit = bosses[1];
        hide.goSetActiveFalse = new GameObject("Door");
        Step(Frame);
        bosses[1].Damage(10);
        Step(Frame);
        Assert.False(hide.goSetActiveFalse.activeSelf);
        Assert.False(player.alwaysInvulnerable);
        bosses[0].Damage(10);
        Step(Frame);
        Assert.True(player.alwaysInvulnerable);
    }

    [Fact]
    public void MenuStopsScaledTimeAndResumeStartsItWithTheirSoundsAndButtons()
    {
        Play();
        LevelManager level = Stage.levelManager;
        level.BtnMenu();
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("menu", AudioSource.played[^1]);
        Assert.True(level.bg.activeSelf);
        // All five control animators get an "off" at once, and resuming gives each one an "on".
        Assert.Equal(5, Triggers(level.animControl).FindAll(t => t == "off").Count);
        level.BtnCharacter();
        level.BtnBack();
        // Character swaps the menu for character select and Back swaps them back, which gives on,
        // off, on against on, off.
        Assert.Equal(new[] { "on", "off", "on" }, Triggers(level.animMenu));
        Assert.Equal(new[] { "on", "off" }, Triggers(level.animCharacterSelect));

        level.BtnResume();
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("ok", AudioSource.played[^1]);
        Assert.False(level.bg.activeSelf);
        Assert.Equal(5, Triggers(level.animControl).FindAll(t => t == "on").Count);
    }

    [Fact]
    public void RestartReloadsTheActiveSceneAndMainMenuLoadsStageSelect()
    {
        Play();
        StageScene first = Stage;
        first.levelManager.BtnMenu();
        // Restarting from inside the menu must put timeScale back to 1, and the old level manager
        // is destroyed along with the reloaded scene.
        first.levelManager.BtnRestart();
        Assert.Equal(1, Time.timeScale);
        Assert.True(first.levelManager == null);
        Assert.Equal("Stage", SceneManager.GetActiveScene().name);
        Assert.NotNull(Stage);

        Stage.levelManager.BtnMainMenu();
        Assert.Equal("StageSelect", SceneManager.GetActiveScene().name);
        Assert.Null(GameObject.Find("LevelManager"));
    }

    /// <summary>
    /// Builds a node named after T under parent at (x, 1), gives it the same 2 by 4 box with the
    /// final flag that the trap and notice setups pass, and then adds T.
    /// </summary>
    static T Trigger<T>(GameObject parent, float x) where T : TilemapTrigger, new()
    {
        GameObject node = StageScene.Node(typeof(T).Name, parent, x, 1);
        StageScene.Box(node, 2, 4, 0, true);
        return node.AddComponent<T>();
    }

    [Fact]
    public void TilemapTriggersFireForThePlayerTagOnceOrEverytime()
    {
        PlayerControl player = Play();
        TTSetActive once = Trigger<TTSetActive>(null, 8);
        TTSetActive everytime = Trigger<TTSetActive>(null, 8);
        everytime.triggerType = TilemapTrigger.TriggerType.Everytime;
        GameObject[] doors = { new GameObject("Once"), new GameObject("Everytime") };
        once.go = new[] { doors[0] };
        everytime.go = new[] { doors[1] };
        // Both triggers deactivate their door; the enemy spawned inside the boxes first must not
        // set either one off.
        once.active = everytime.active = false;

        StageScene.Enemy<AIKak>("Enemy", null, 8, 0, 10);
        Step(Frame);
        Assert.True(doors[0].activeSelf && doors[1].activeSelf);
        // Each pass reactivates both doors before the player enters, so after the second pass only
        // a trigger that fired again leaves its door off.
        for (int i = 0; i < 2; i++)
        {
            doors[0].SetActive(true);
            doors[1].SetActive(true);
            player.transform.position = new Vector3(8, 0, 0);
            Step(Frame);
            player.transform.position = new Vector3(-4, 0, 0);
            Step(Frame);
        }
        Assert.True(doors[0].activeSelf);
        Assert.False(doors[1].activeSelf);
    }

    [Fact]
    public void SectionTriggerSpawnsFromItsGrandparentAndUninstallRemovesThePrevious()
    {
        PlayerControl player = Play();
        TilemapManager tilemaps = Stage.tilemapManager;
        // Places section 0 at (40, 5) as the current section, so previous holds that instance.
        Stage.levelManager.SetupTilemap(0, new Vector2(40, 5));
        GameObject previous = tilemaps.currTilemap;
        // Entering it spawns Section1 at (52, 5), 12 units to the right of the section that holds
        // the trigger.
        player.transform.position = new Vector3(42, 5, 0);
        Step(Frame);
        Assert.Equal("Section1(Clone)", tilemaps.currTilemap.name);
        Assert.Equal(new Vector3(52, 5, 0), tilemaps.currTilemap.transform.position);

        // Standing in the uninstall trigger destroys the section that was current before Section1.
        Trigger<TTUninstallTilemap>(null, 46);
        player.transform.position = new Vector3(46, 0, 0);
        Step(Frame);
        Assert.True(previous == null);
    }

    [Fact]
    public void CheckpointIsSavedRelativeToItsSectionOnce()
    {
        PlayerControl player = Play();
        Stage.levelManager.SetupTilemap(0, new Vector2(40, 5));
        // Built under the section at (40, 5), so the saved position is (6, 1), relative to that
        // section rather than the world x of 46 the player stands at.
        TTCheckPoint checkPoint = Trigger<TTCheckPoint>(Stage.tilemapManager.currTilemap, 6);
        checkPoint.ID = 3;
        // It is set to fire every time, yet two entries save once and raise a single Action tip.
        checkPoint.triggerType = TilemapTrigger.TriggerType.Everytime;
        for (int i = 0; i < 2; i++)
        {
            player.transform.position = new Vector3(46, 5, 0);
            Step(Frame);
            player.transform.position = new Vector3(-4, 0, 0);
            Step(Frame);
        }
        Assert.Equal(3, TempData.GetCheckPointID());
        Assert.Equal(6, TempData.GetCheckPointX());
        Assert.Equal(1, TempData.GetCheckPointY());
        Assert.Equal(new[] { "Action" }, Triggers(Stage.levelManager.animTips));
    }

    [Fact]
    public void FlameWallAndShootTriggersFireTheirGuns()
    {
        PlayerControl player = Play();
        TTFlameWall wall = Trigger<TTFlameWall>(null, 8);
        TTShoot balloon = Trigger<TTShoot>(null, 8);
        Rigidbody2D bullet = StageScene.Bullet("Fire", "Player1");
        wall.gameObject.AddComponent<Shoot>().guns = new[] { StageScene.Gun(wall.gameObject, bullet, 90, 5) };
        Gun[] guns = new Gun[4];
        for (int i = 0; i < 4; i++) guns[i] = StageScene.Gun(balloon.gameObject, bullet, 90 * i, 5);
        balloon.gameObject.AddComponent<Shoot>().guns = guns;
        player.transform.position = new Vector3(8, 0, 0);
        Step(Frame);
        // One bullet from the wall's gun and four from the balloon's: 1 + 4 = 5.
        Assert.Equal(5, Object.FindObjectsOfType<Destroyer>().Length);
    }

    [Fact]
    public void CameraLetterboxesWideScreensAndFollowsInsideTheZoneOnASixteenthGrid()
    {
        // Loaded at 2560 by 1080: 16:9 over 2.37:1 leaves 0.75 of the width, with 0.125 on each
        // side, and the rect keeps these values after the screen size changes back.
        Screen.width = 2560;
        Screen.height = 1080;
        PlayerControl player = Play(0, 6.3f);
        Screen.width = 1280;
        Screen.height = 720;
        Rect rect = Stage.cameraController.GetComponent<Camera>().rect;
        Assert.Equal(0.125f, rect.x, 3);
        Assert.Equal(0.75f, rect.width, 3);
        Step(1);
        // Following the player at 6.3 snaps to the nearest sixteenth: 6.3 × 16 = 100.8, which
        // rounds to 101 and gives 6.3125.
        Assert.Equal(new Vector3(6.3125f, 7, -10), Stage.cameraController.transform.position);
        player.transform.position = new Vector3(-8, 0, 0);
        Step(1);
        // With the player at x = -8, the camera stops at 0, the edge of the zone.
        Assert.Equal(new Vector3(0, 7, -10), Stage.cameraController.transform.position);
    }

    [Fact]
    public void CameraFindsTheCurrentSectionsZoneAfterThePreviousIsUninstalled()
    {
        PlayerControl player = Play(0, 2);
        Stage.levelManager.UninstallTilemap();
        Step(Frame);
        player.transform.position = new Vector3(30, 0, 0);
        Step(1.5f);
        // After the first section is uninstalled, the camera follows into the current section's
        // zone and stops at x = 24 with the player at 30.
        Assert.Equal(24, Stage.cameraController.transform.position.x);
    }

    [Fact]
    public void ParallaxLayersFollowTheCameraAcrossTheBox()
    {
        Play(0, 6.25f);
        GameObject box = new GameObject("Parallax");
        box.AddComponent<BoxCollider2D>().size = new Vector2(20, 20);
        var layer = new BackgroundParallax { go = new GameObject("Far"), _xLeft = 0, _xRight = -4 };
        box.AddComponent<FollowCamera>().backgroundParallaxes = new[] { layer };
        Step(1);
        // The camera at 6.25 is 16.25 from the 20-wide box's left edge at -10, a fraction of
        // 0.8125; the layer offset runs from 0 to -4, so it is -3.25, which puts the layer at 3.0.
        Assert.Equal(6.25f + (-4 * 16.25f / 20), layer.go.transform.position.x, 1);
    }

    [Fact]
    public void NoticeShowsItsHintWhileThePlayerStandsInIt()
    {
        PlayerControl player = Play();
        GameObject node = StageScene.Node("Notice", null, 8, 1);
        // The node stays inactive while the Notice and its dialogue are wired up, and is then
        // enabled.
        node.SetActive(false);
        StageScene.Box(node, 2, 4, 0, true);
        Notice notice = node.AddComponent<Notice>();
        notice.NoticeID = 1;
        notice.DialogueBox = new GameObject("Dialogue");
        notice.DialogueText = notice.DialogueBox.AddComponent<Text>();
        notice.DialogueBox.SetActive(false);
        node.SetActive(true);
        player.transform.position = new Vector3(8, 0, 0);
        Step(Frame);
        Assert.True(notice.DialogueBox.activeSelf);
        // NoticeID 1 selects this hint text.
        Assert.Equal("Jump : A", notice.DialogueText.text);
        player.transform.position = new Vector3(-4, 0, 0);
        Step(Frame);
        Assert.False(notice.DialogueBox.activeSelf);
    }

    [Fact]
    public void GameDataWritesTheShippedStageTableAndPlayerDataMakesANewSave()
    {
        string table = Application.dataPath + "/Resources/Data/AllStageInfo.json";
        string shipped = File.ReadAllText(table);
        new GameObject("GameData").AddComponent<GameData>();
        // The table on disk is unchanged after GameData runs, and the copy read back has stage 2
        // on tilemap 12 with the stage2loop music.
        Step(Frame);
        Assert.Equal(shipped, File.ReadAllText(table));
        StageInfo stage2 = ReadAllText.AllStageInfom().stageInfos[2];
        Assert.Equal(12, stage2.TilemapID);
        Assert.Equal("stage2loop", stage2.StageBGM);

        // Removing the persistent folder forces PlayerData to create a fresh save: no gold, two
        // stages uncleared, and the file written to disk.
        if (Directory.Exists(Application.persistentDataPath)) Directory.Delete(Application.persistentDataPath, true);
        PlayerData save = ReadAllText.PlayerData();
        Assert.Equal(0, save.Gold);
        Assert.Equal(new[] { false, false }, save.StageCleared);
        Assert.True(File.Exists(Application.persistentDataPath + "/Data/PlayerData.json"));
    }

    [Fact]
    public void ScreenFaderFadesFromBlackAndEndsHiddenOnItsTarget()
    {
        Image image = new GameObject("Fader").AddComponent<Image>();
        ScreenFader fader = new GameObject("ScreenFader").AddComponent<ScreenFader>();
        fader.Fader = image;
        // Fading from black sets alpha to 1 at once; it then passes through middle values to 0
        // over about a second, and the image ends hidden.
        fader.FaderOn(false, 1);
        Assert.Equal(1, image.color.a);
        Step(0.5f);
        Assert.InRange(image.color.a, 0.1f, 0.9f);
        Step(0.6f);
        Assert.Equal(0, image.color.a);
        Assert.False(image.gameObject.activeSelf);

        // The reverse fade is tracked on the red channel instead, which reaches 1, and the image
        // again ends hidden.
        fader.FaderOn(true, 1);
        Step(0.5f);
        Assert.InRange(image.color.r, 0.1f, 0.9f);
        Step(0.6f);
        Assert.Equal(1, image.color.r);
        Assert.False(image.gameObject.activeSelf);
    }

    [Fact]
    public void SandSinksUnderSomethingAndRisesBackThreeTimesAsFast()
    {
        PlayerControl player = Play();
        GameObject node = StageScene.Node("Sand", null, 8, 0);
        node.SetActive(false);
        Sand sand = StageScene.Area<Sand>(node, "Player1", 2, 1);
        sand.ground = new GameObject("SandGround");
        sand.edgePoint = new[] { StageScene.Node("Top", null, 8, 0).transform, StageScene.Node("Bottom", null, 8, -2).transform };
        sand.moveSpeed = 1;
        sand.ground.transform.position = new Vector3(8, 0, 0);
        node.SetActive(true);
        player.transform.position = new Vector3(8, 0, 0);
        // 0.5 s at moveSpeed 1 sinks the ground by 0.5; once the player leaves it rises at 3 units
        // per second, so 0.1 s brings it to -0.2.
        Step(0.5f);
        Assert.Equal(-0.5f, sand.ground.transform.position.y, 1);
        player.transform.position = new Vector3(-4, 0, 0);
        Step(0.1f);
        Assert.Equal(-0.2f, sand.ground.transform.position.y, 1);
    }

    [Fact]
    public void OpenURLOpensTheWebsiteAddress()
    {
        OpenURL button = new GameObject("Button").AddComponent<OpenURL>();
        button.websiteAddress = "https://example.org/game";
        button.OpenURLOnClick();
        Assert.Equal("https://example.org/game", Application.openedURLs[^1]);
    }

    [Fact]
    public void RaycastCircleReturnsTheFirstBodyOfTheFanMirroredWhenFacingLeft()
    {
        GameObject target = StageScene.Node("Target", null, 3, 3, "Player2");
        target.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        StageScene.Box(target, 1, 1);
        Transform origin = new GameObject("Origin").transform;
        int mask = LayerMask.GetMask("Player2");
        Vector2 offset = new Vector2(1, 0);
        // The target is at (3, 3) and the origin at 0 with a (1, 0) offset; only the 10 versus 3
        // argument changes between the first two calls, and 3 falls short of the box.
        Assert.Same(target, Raycast.RaycastCircle(origin, true, mask, offset, 0, 10, 5, Color.white));
        Assert.Null(Raycast.RaycastCircle(origin, true, mask, offset, 0, 3, 5, Color.white));
        // Facing left misses the target on the right, and once the target is mirrored to (-3, 3)
        // it is hit again.
        Assert.Null(Raycast.RaycastCircle(origin, false, mask, offset, 0, 10, 5, Color.white));
        target.transform.position = new Vector3(-3, 3, 0);
        Assert.Same(target, Raycast.RaycastCircle(origin, false, mask, offset, 0, 10, 5, Color.white));
    }

    [Fact]
    public void SpriteAndTilemapColourTintTheirMaterial()
    {
        GameObject prefab = Engine.Prefab("Tinted");
        prefab.AddComponent<SpriteRenderer>();
        prefab.AddComponent<TilemapRenderer>();
        // Two instances of one prefab; only the first is tinted.
        GameObject tinted = Object.Instantiate(prefab, new Vector3(0, 0, 0), Quaternion.identity);
        GameObject other = Object.Instantiate(prefab, new Vector3(0, 0, 0), Quaternion.identity);
        SpriteFlicker.SpriteColor(tinted.GetComponent<SpriteRenderer>(), new Color32(255, 0, 0, 255));
        SpriteFlicker.TilemapColor(tinted.GetComponent<TilemapRenderer>(), new Color32(0, 0, 255, 128));
        Color sprite = tinted.GetComponent<SpriteRenderer>().material.color;
        Color tilemap = tinted.GetComponent<TilemapRenderer>().material.color;
        // The red sprite and the blue tilemap are checked on the channels that differ, and the
        // tilemap's alpha byte of 128 becomes 128/255.
        Assert.Equal((1f, 0f, 0f, 1f), (tilemap.b, tilemap.r, sprite.b, sprite.r));
        Assert.Equal(128 / 255f, tilemap.a, 3);
        // The other instance and the prefab stay white, so the tint changes only the instance it
        // is given.
        foreach (GameObject untouched in new[] { other, prefab })
        {
            Assert.Equal(Color.white, untouched.GetComponent<SpriteRenderer>().material.color);
            Assert.Equal(Color.white, untouched.GetComponent<TilemapRenderer>().material.color);
        }
    }
}
