using UnityEngine;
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
        Step(0.5f);

        AudioSource music = Stage.soundManager.GetComponent<AudioSource>();
        Assert.True(music.isPlaying && music.loop);
        Assert.Equal("stage0", music.clip.name);
        Assert.Equal("Section0(Clone)", Stage.tilemapManager.currTilemap.name);
        Assert.Null(Stage.levelManager.player);

        Step(1f);
        GameObject player = Stage.levelManager.player;
        Assert.Equal("HGreen(Clone)", player.name);
        Assert.Equal(6, player.transform.position.x);
        Assert.Equal(6, Stage.cameraController.transform.position.x);
    }
}
