/*
 * Loads the save file and the stage table back into objects.
 */
using System.IO;
using UnityEngine;

public static class ReadAllText
{
    public static PlayerData PlayerData()
    {
        string filePath = Application.persistentDataPath + "/Data/PlayerData.json";
        FileInfo fileInfo = new FileInfo(filePath);

        //先判断文件是否存在
        if (!fileInfo.Exists)
        {
            // A missing save is first written as a new game, so the read below has a file to open.
            CreateText.NewGameData();
        }

        return JsonUtility.FromJson<PlayerData>(File.ReadAllText(filePath));
    }

    public static AllStageInfo AllStageInfom()
    {
        // Resources paths leave out the file extension, so this loads the AllStageInfo.json that
        // GameData writes.
        return JsonUtility.FromJson<AllStageInfo>(Resources.Load<TextAsset>("Data/AllStageInfo").ToString());
    }
}
