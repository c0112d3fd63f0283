/*
 * Data shapes for the JSON files: PlayerData for the save, and AllStageInfo holding one StageInfo
 * per stage. JsonUtility reads and writes only their public fields, so field names are the JSON
 * keys and renaming one breaks files already written.
 */
using System;

//為了方便JsonUtility要設定為Serializable才能取用
#region PlayerData
[Serializable]
public class PlayerData
{
    public int Gold;
    /// <summary>
    /// One flag per stage; NewGameData creates two.
    /// </summary>
    public bool[] StageCleared;

    public PlayerData(int gold, bool[] stageCleared)
    {
        Gold = gold;
        StageCleared = stageCleared;
    }
}
#endregion

#region AllStageInfo
[Serializable]
public class StageInfo
{
    public int TilemapID;
    public float CheckPointX;
    public float CheckPointY;
    public string StageBGM;

    public StageInfo(int tilemapID, float checkPointX, float checkPointY,string stageBgm)
    {
        TilemapID = tilemapID;
        CheckPointX = checkPointX;
        CheckPointY = checkPointY;
        StageBGM = stageBgm;
    }
}

[Serializable]
public class AllStageInfo
{
    public StageInfo[] stageInfos;
}
#endregion
