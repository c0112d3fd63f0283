/*
 * Holds the current checkpoint, the stage music name and the chosen character in PlayerPrefs, so
 * they survive scene changes and also later sessions.
 */
using UnityEngine;

public static class TempData
{
    public static void SetCheckPoint(int id, float x, float y)
    {
        //StageID is 0=Grass, 1=Fire, 2=Ice, 3=Cloud, 4=Machine
        PlayerPrefs.SetInt("checkPointID", id);

        //x,y point
        PlayerPrefs.SetFloat("checkPointX", x);
        PlayerPrefs.SetFloat("checkPointY", y);
    }

    /// <summary>
    /// Returns 0 if no checkpoint was ever set.
    /// </summary>
    public static int GetCheckPointID()
    {
        return PlayerPrefs.GetInt("checkPointID");
    }

    public static float GetCheckPointX()
    {
        return PlayerPrefs.GetFloat("checkPointX");
    }

    public static float GetCheckPointY()
    {
        return PlayerPrefs.GetFloat("checkPointY");
    }

    public static void SetStageBGM(string str)
    {
        PlayerPrefs.SetString("stageBGM", str);
    }

    public static string GetStageBGM()
    {
        return PlayerPrefs.GetString("stageBGM");
    }

    public static void SetCharacterID(int id)
    {
        PlayerPrefs.SetInt("characterID", id);
    }

    /// <summary>
    /// Returns 0 until a character is chosen, so CharacterSelectManager shows the first character
    /// at first.
    /// </summary>
    public static int GetCharacterID()
    {
        return PlayerPrefs.GetInt("characterID");
    }

}
