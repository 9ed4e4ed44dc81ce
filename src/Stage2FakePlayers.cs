/*
 * Shows the model matching a player's chosen character and colour, once at Start. playerID selects
 * the player 1 or player 2 settings from SettingsGamemanagger.Instance, the character string picks
 * a group, and the colour string picks one index in fakeModels. Models are only switched on here,
 * never off, so every other model keeps its active state from the scene.
 */
using System.Collections.Generic;
using UnityEngine;

public class Stage2FakePlayers : MonoBehaviour
{
    /// <summary>
    /// 0 reads the p1 settings and 1 reads the p2 settings; any other value activates nothing.
    /// </summary>
    public int playerID;

    /// <summary>
    /// Indexed by fixed positions: 0 RayGreen, 1 RayRed, 2 AsunaRed, 3 AsunaBlue, 4 Zorig, 5 Zalt,
    /// so at least six entries are needed for every choice to work.
    /// </summary>
    public List<GameObject> fakeModels;

    private void Start()
    {
        //Player1
        if (playerID == 0)
        {
            // Strings are compared exactly and case-sensitively; a colour that does not belong to
            // the character, such as "Ray" with "AsunaRed", or any unknown name activates no
            // model.
            if (SettingsGamemanagger.Instance.p1Character == "Ray")
            {
                if (SettingsGamemanagger.Instance.p1CharacterColor == "RayGreen")
                {
                    fakeModels[0].SetActive(true);
                }
                if (SettingsGamemanagger.Instance.p1CharacterColor == "RayRed")
                {
                    fakeModels[1].SetActive(true);
                }
            }
            if (SettingsGamemanagger.Instance.p1Character == "Asuna")
            {
				
                if (SettingsGamemanagger.Instance.p1CharacterColor == "AsunaRed")
                {
                    fakeModels[2].SetActive(true);
                }
                if (SettingsGamemanagger.Instance.p1CharacterColor == "AsunaBlue")
                {
                    fakeModels[3].SetActive(true);
                }
            }
            if (SettingsGamemanagger.Instance.p1Character == "Z")
            {
                if (SettingsGamemanagger.Instance.p1CharacterColor == "Zorig")
                {
                    fakeModels[4].SetActive(true);
                }
                if (SettingsGamemanagger.Instance.p1CharacterColor == "Zalt")
                {
                    fakeModels[5].SetActive(true);
                }
            }
        }
        //Player2
        if (playerID == 1)
        {
            // Same mapping as player 1, reading p2Character and p2CharacterColor instead.
            if (SettingsGamemanagger.Instance.p2Character == "Ray")
            {
                if (SettingsGamemanagger.Instance.p2CharacterColor == "RayGreen")
                {
                    fakeModels[0].SetActive(true);
                }
                if (SettingsGamemanagger.Instance.p2CharacterColor == "RayRed")
                {
                    fakeModels[1].SetActive(true);
                }
            }
            if (SettingsGamemanagger.Instance.p2Character == "Asuna")
            {

                if (SettingsGamemanagger.Instance.p2CharacterColor == "AsunaRed")
                {
                    fakeModels[2].SetActive(true);
                }
                if (SettingsGamemanagger.Instance.p2CharacterColor == "AsunaBlue")
                {
                    fakeModels[3].SetActive(true);
                }
            }
            if (SettingsGamemanagger.Instance.p2Character == "Z")
            {
                if (SettingsGamemanagger.Instance.p2CharacterColor == "Zorig")
                {
                    fakeModels[4].SetActive(true);
                }
                if (SettingsGamemanagger.Instance.p2CharacterColor == "Zalt")
                {
                    fakeModels[5].SetActive(true);
                }
            }
        }
    }
}
