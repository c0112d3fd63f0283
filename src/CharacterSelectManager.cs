/*
 * Stores the chosen character in TempData and shows the matching info panel, restoring the last
 * choice on Start.
 */
using UnityEngine;

public class CharacterSelectManager : MonoBehaviour
{
    public SoundManager soundManager;

    public GameObject[] characterInfo;

    public AudioClip[] answer;

    public int characterID;

    void Start()
    {
        characterID = TempData.GetCharacterID();
        SelectCharacter(characterID);
    }

    public void BtnCharacter(int id)
    {
        SelectCharacter(id);
        // answer is indexed by the same id, so it needs an entry for every id that a button
        // passes.
        soundManager.PlaySE(answer[id], transform.position, false);
    }

    /// <summary>
    /// Id 0 shows the first panel and every other id shows the second, so only two characters are
    /// told apart.
    /// </summary>
    public void SelectCharacter(int id)
    {
        characterID = id;
        TempData.SetCharacterID(characterID);

        //ac
        if (id == 0)
        {
            characterInfo[0].SetActive(true);
            characterInfo[1].SetActive(false);

            //cat
        }else
        {
            characterInfo[1].SetActive(true);
            characterInfo[0].SetActive(false);
        }
    }
}
