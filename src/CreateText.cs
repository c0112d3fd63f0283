/*
 * Writes JSON to disk. NewGameData builds a fresh PlayerData and saves it as PlayerData.json under
 * persistentDataPath/Data, creating that folder first.
 */
using System.IO;
using UnityEngine;

public static class CreateText
{

    static void PlayerData(PlayerData playerData)
    {

        //創建文件夾
        CreateDirectory(Application.persistentDataPath + "/Data");

        //創建存檔
        string fileName = Application.persistentDataPath + "/Data/PlayerData.json";

        string serializedString = JsonUtility.ToJson(playerData);

        WriteText(fileName, serializedString);
    }

    public static void NewGameData()
    {
        // A new game has zero gold and two stage flags, both false.
        bool[] stageCleared = new bool[2];

        PlayerData(new PlayerData(0, stageCleared));
    }

    public static void CreateDirectory(string path)
    {
        //文件夾存在 返回
        if (Directory.Exists(path))
        {
            return;
        }
        Directory.CreateDirectory(path);
    }

    public static void WriteText(string fileName, string serializedString)
    {
        // File.CreateText replaces an existing file, so each save overwrites the whole previous
        // JSON.
        StreamWriter writer = File.CreateText(fileName);
        writer.Write(serializedString);
        //Close streamWriter
        writer.Dispose();
        writer.Close();
    }
}
