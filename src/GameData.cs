/*
 * On Start, builds a table of seven stages, each with a tilemap id, a checkpoint and a BGM name.
 * It writes the table as AllStageInfo.json under the project's Resources/Data folder.
 * ReadAllText.AllStageInfom reads that asset back through Resources.Load, so the path written here
 * and the path loaded there must match.
 */
using UnityEngine;

public class GameData : MonoBehaviour
{
    void Start()
    {
        RefreshAllStageInfo();
    }

    void RefreshAllStageInfo()
    {
        int allStageInfoNum = 7;
        AllStageInfo allStageInfo = new AllStageInfo
        {
            stageInfos = new StageInfo[allStageInfoNum]
        };

        // The stage index i selects a case below. Tilemap ids are not in order (stage 2 uses 12,
        // stage 3 uses 8), so they cannot be worked out from i.
        for (int i = 0; i < allStageInfoNum; i++)
        {

            #region AllStageInfo
            // These defaults would be kept if an index had no case; every index from 0 to 6 has
            // one.
            int tilemapId = 0;
            float checkpointX = 0;
            float checkpointY = 0;
            string stageBGM = "";
            #endregion

            switch (i)
            {

                case 0:
                    tilemapId = 0;
                    stageBGM = "stage0";
                    checkpointX = 12.5f;
                    checkpointY = 7;
                    break;

                case 1:
                    tilemapId = 4;
                    stageBGM = "stage1loop";
                    checkpointX = 12.5f;
                    checkpointY = 7;
                    break;

                case 2:
                    tilemapId = 12;
                    stageBGM = "stage2loop";
                    checkpointX = 12.5f;
                    checkpointY = 7;
                    break;

                case 3:
                    tilemapId = 8;
                    stageBGM = "stage3";
                    checkpointX = 12.5f;
                    checkpointY = 7;
                    break;

                case 4:
                    tilemapId = 16;
                    stageBGM = "stage4";
                    checkpointX = 12.5f;
                    checkpointY = 7;
                    break;

                case 5:
                    tilemapId = 20;
                    stageBGM = "none";
                    // Stages 5 and 6 start further left, at x 2.5 instead of 12.5, and carry the
                    // BGM name "none".
                    checkpointX = 2.5f;
                    checkpointY = 7;
                    break;

                case 6:
                    tilemapId = 21;
                    stageBGM = "none";
                    checkpointX = 2.5f;
                    checkpointY = 7;
                    break;
            }

            allStageInfo.stageInfos[i] = new StageInfo(tilemapId, checkpointX, checkpointY, stageBGM);
        }

        // Application.dataPath points into the project folder in the editor, so each Start
        // rewrites the asset there.
        CreateText.CreateDirectory(Application.dataPath + "/Resources/Data");
        string fileName = Application.dataPath + "/Resources/Data/AllStageInfo.json";
        CreateText.WriteText(fileName, JsonUtility.ToJson(allStageInfo));
    }
}
