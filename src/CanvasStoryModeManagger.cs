/*
 * Shows one player's story-mode rank HUD. At start it reads the shared SettingsGamemanagger
 * instance to hide this canvas for a player who is already out, to swap the bomb icon when the
 * character is "Z", and to hide either the rank or the arcade panel depending on storyMode. After
 * that, playerDeaths is the only counter behind the rank. Newp1Death raises it and moves the rank
 * one letter down. LifeUpRecoverRank lowers it to the floor of the band above and moves one letter
 * up. Both toggle only the adjacent pair in rankLetters, which needs seven entries: index 0 for S
 * through index 6 for F.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class CanvasStoryModeManagger : MonoBehaviour
{

    /// <summary>
    /// A value of 0 reads the p1 fields of the settings and 1 reads the p2 fields; any other value
    /// skips the per-player setup in Start.
    /// </summary>
    public int playerID;

    [Header("Mode settings")]

    public int playerDeaths;

    public GameObject rankObj;

    public CanvasGroup arcadeObj;
    
    public List<GameObject> rankLetters;

    public string myRank;

    public GameObject bombObj;

    public GameObject zBombObj;


    // Start is called before the first frame update
    void Start()
    {
        if (playerID == 0)
        {

            if (SettingsGamemanagger.Instance.p1GameOver == true)
            {

                // SetActive(false) does not end Start, so the storyMode checks below still run for
                // this object.
                gameObject.SetActive(false);

            }

            if (SettingsGamemanagger.Instance.p1GameOver == false)
            {

                if (SettingsGamemanagger.Instance.p1Character == "Z")
                {

                    bombObj.SetActive(false);

                    zBombObj.SetActive(true);

                }

                               
            }

        }

        if (playerID == 1)
        {

            if (SettingsGamemanagger.Instance.p2GameOver == true)
            {

                gameObject.SetActive(false);

            }

            if (SettingsGamemanagger.Instance.p2GameOver == false)
            {

                if (SettingsGamemanagger.Instance.p2Character == "Z")
                {

                    bombObj.SetActive(false);

                    zBombObj.SetActive(true);

                }


            }

        }

        // These storyMode checks apply to both players; in story mode the arcade panel is only
        // made transparent with alpha 0, not deactivated.
        if (SettingsGamemanagger.Instance.storyMode == false)
        {

            rankObj.SetActive(false);

        }

        if (SettingsGamemanagger.Instance.storyMode == true)
        {


            arcadeObj.alpha = 0;

        }

    }

    #region PlayerDeaths-Kills

    public void Newp1Death()
    {

        // The bands are 1 death A, 2-3 B, 4-6 C, 7-9 D, 10-14 E, and 15 or more F. The count rises
        // by one per call, so each band is entered from the one below it and switching off only
        // the previous letter is enough. For example, the 4th death turns off index 2 (B) and
        // turns on index 3 (C).
        playerDeaths += 1;

        if (playerDeaths > 0 && playerDeaths < 2)
        {

            rankLetters[0].SetActive(false);

            rankLetters[1].SetActive(true);

            myRank = "A";

        }

        if (playerDeaths >= 2 && playerDeaths < 4)
        {

            rankLetters[1].SetActive(false);

            rankLetters[2].SetActive(true);

            myRank = "B";

        }

        if (playerDeaths >= 4 && playerDeaths < 7)
        {

            rankLetters[2].SetActive(false);

            rankLetters[3].SetActive(true);

            myRank = "C";

        }

        if (playerDeaths >= 7 && playerDeaths < 10)
        {

            rankLetters[3].SetActive(false);

            rankLetters[4].SetActive(true);

            myRank = "D";

        }

        if (playerDeaths >= 10 && playerDeaths < 15)
        {

            rankLetters[4].SetActive(false);

            rankLetters[5].SetActive(true);

            myRank = "E";

        }

        // From 15 deaths on, this branch repeats on every death and keeps F shown.
        if (playerDeaths >= 15)
        {

            rankLetters[5].SetActive(false);

            rankLetters[6].SetActive(true);

            myRank = "F";

        }

    }

    /// <summary>
    /// Raises the rank one band and sets playerDeaths to the lowest count of the new band. For
    /// example, 8 deaths (D) become 4 (C), so further deaths keep C until the count reaches 7
    /// again.
    /// </summary>
    public void LifeUpRecoverRank()
    {

        // At 0 deaths the rank is already S; this only reasserts S and leaves the count unchanged.
        if (playerDeaths == 0)
        {

            rankLetters[0].SetActive(true);

            rankLetters[1].SetActive(false);

            myRank = "S";

        }

        // The checks run in ascending order so that a count just lowered cannot fall into a later
        // branch. In descending order, 15 would drop to 10, then to 7, and so on within one call.
        if (playerDeaths > 0 && playerDeaths < 2)
        {

            rankLetters[1].SetActive(false);

            rankLetters[0].SetActive(true);

            myRank = "S";

            playerDeaths = 0;


        }

        if (playerDeaths >= 2 && playerDeaths < 4)
        {

            rankLetters[2].SetActive(false);

            rankLetters[1].SetActive(true);

            myRank = "A";

            playerDeaths = 1;

        }

        if (playerDeaths >= 4 && playerDeaths < 7)
        {

            rankLetters[3].SetActive(false);

            rankLetters[2].SetActive(true);

            myRank = "B";

            playerDeaths = 2;

        }

        if (playerDeaths >= 7 && playerDeaths < 10)
        {

            rankLetters[4].SetActive(false);

            rankLetters[3].SetActive(true);

            myRank = "C";

            playerDeaths = 4;

        }

        if (playerDeaths >= 10 && playerDeaths < 15)
        {

            rankLetters[5].SetActive(false);

            rankLetters[4].SetActive(true);

            myRank = "D";

            playerDeaths = 7;

        }

        if (playerDeaths >= 15)
        {

            rankLetters[6].SetActive(false);

            rankLetters[5].SetActive(true);

            myRank = "E";

            playerDeaths = 10;

        }

    }

    #endregion
}
