/*
 * Builds the end-of-game rank screen from scores held in the SettingsGamemanagger singleton. Start
 * grades each player not marked game over: one of seven letter objects is enabled in both that
 * player's English and Spanish lists, and that player's canvas is shown. It then runs
 * GetLettersInfo, which turns the eight best stage ranks, stored as the letters S and A to F, into
 * sprites for both language rows and into points (S 10, A 8, B 6, C 4, D 3, E 2, F 1). The points
 * total, at most 80, is graded on the same bands as the player scores and sets the shared average
 * images.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FInalCanvasRank : MonoBehaviour
{
    /// <summary>
    /// Switched on only for a player graded in Start; otherwise left as the scene has it.
    /// </summary>
    public GameObject p1Canvas;
    public GameObject p2Canvas;
    /// <summary>
    /// Seven letter objects per list, ordered from the best grade at index 0 to the worst at index
    /// 6; a player's English and Spanish lists are enabled at the same index.
    /// </summary>
    public List<GameObject> myLetters;
    public List<GameObject> myLettersEsp;
    public List<GameObject> myLettersp2;
    public List<GameObject> myLettersp2Esp;

    public string p1RankPromedio;   
    public string p2RankPromedio;
    public List<GameObject> titulos;
    public GameObject canvas1;

    /// <summary>
    /// One image per stage, eight in each list; index n shows the best rank of stage n+1.
    /// </summary>
    public List<Image> LettersEsp;
    public List<Image> LettersEng;
    /// <summary>
    /// Seven sprites ordered S, A, B, C, D, E, F, so index 0 is S and index 6 is F.
    /// </summary>
    public List<Sprite> LettersSprites;

    /// <summary>
    /// Both images get the same sprite, chosen from the grade of playerPointsAverage.
    /// </summary>
    public Image averageImg;
    public Image promedioImg;

    /// <summary>
    /// Running total built in GetLettersInfo; it adds onto whatever the field already holds, so it
    /// must start at 0 for the 80-point top grade to line up.
    /// </summary>
    public int playerPointsAverage;

    void Start()
    {

        // A player marked as game over gets no grade and their canvas is not switched on here.
        if (SettingsGamemanagger.Instance.p1GameOver == false)
        {
            PromedioP1();
        }
        if (SettingsGamemanagger.Instance.p2GameOver == false)
        {
            PromedioP2();
        }

        // Runs whether or not either player was graded, since it reads only the shared stage
        // ranks.
        GetLettersInfo();
    }

    /// <summary>
    /// Grades p1RankPoints into seven bands: exactly 80, 64–79, 48–63, 32–47, 24–31, 16–23 and
    /// below 16, mapped to indices 0 to 6. For example 50 falls in 48–63 and enables index 2 in
    /// both lists.
    /// </summary>
    void PromedioP1()
    {
        
        // Only an exact 80 reaches index 0; a value above 80 matches no band, so no letter is
        // enabled while the canvas is still shown.
        if (SettingsGamemanagger.Instance.p1RankPoints == 80)
        {
            myLetters[0].SetActive(true);
            myLettersEsp[0].SetActive(true);

        }

        // The bands do not overlap, so at most one letter per list is enabled; lower bounds are
        // inclusive, so 64 gives index 1 and 63 gives index 2.
        if (SettingsGamemanagger.Instance.p1RankPoints < 80 && SettingsGamemanagger.Instance.p1RankPoints >= 64)
        {
            myLetters[1].SetActive(true);
            myLettersEsp[1].SetActive(true);
        }

        if (SettingsGamemanagger.Instance.p1RankPoints < 64 && SettingsGamemanagger.Instance.p1RankPoints >= 48)
        {
            myLetters[2].SetActive(true);
            myLettersEsp[2].SetActive(true);
        }

        if (SettingsGamemanagger.Instance.p1RankPoints < 48 && SettingsGamemanagger.Instance.p1RankPoints >= 32)
        {
            myLetters[3].SetActive(true);
            myLettersEsp[3].SetActive(true);
        }

        // This band and the next are 8 points wide while those above are 16 wide, so 30 gives
        // index 4 and 20 gives index 5.
        if (SettingsGamemanagger.Instance.p1RankPoints < 32 && SettingsGamemanagger.Instance.p1RankPoints >= 24)
        {
            myLetters[4].SetActive(true);
            myLettersEsp[4].SetActive(true);
        }

        if (SettingsGamemanagger.Instance.p1RankPoints < 24 && SettingsGamemanagger.Instance.p1RankPoints >= 16)
        {
            myLetters[5].SetActive(true);
            myLettersEsp[5].SetActive(true);
        }

        // Any value below 16, negatives included, lands on index 6.
        if (SettingsGamemanagger.Instance.p1RankPoints < 16)
        {
            myLetters[6].SetActive(true);
            myLettersEsp[6].SetActive(true);
        }

        // The canvas is shown after the band checks, whichever band matched.
        p1Canvas.SetActive(true);



    }

    /// <summary>
    /// Same bands as PromedioP1, applied to p2RankPoints and the player-two letter lists; for
    /// example 70 enables index 1 in both.
    /// </summary>
    void PromedioP2()
    {
        // As for player one, only exactly 80 reaches index 0, and a score above 80 enables no
        // letter.
        if (SettingsGamemanagger.Instance.p2RankPoints == 80)
        {
            myLettersp2[0].SetActive(true);
            myLettersp2Esp[0].SetActive(true);
        }

        if (SettingsGamemanagger.Instance.p2RankPoints < 80 && SettingsGamemanagger.Instance.p2RankPoints >= 64)
        {
            myLettersp2[1].SetActive(true);
            myLettersp2Esp[1].SetActive(true);
        }

        if (SettingsGamemanagger.Instance.p2RankPoints < 64 && SettingsGamemanagger.Instance.p2RankPoints >= 48)
        {
            myLettersp2[2].SetActive(true);
            myLettersp2Esp[2].SetActive(true);
        }

        if (SettingsGamemanagger.Instance.p2RankPoints < 48 && SettingsGamemanagger.Instance.p2RankPoints >= 32)
        {
            myLettersp2[3].SetActive(true);
            myLettersp2Esp[3].SetActive(true);
        }

        // 24–31 maps to index 4, the first of the two 8-point bands.
        if (SettingsGamemanagger.Instance.p2RankPoints < 32 && SettingsGamemanagger.Instance.p2RankPoints >= 24)
        {
            myLettersp2[4].SetActive(true);
            myLettersp2Esp[4].SetActive(true);
        }

        if (SettingsGamemanagger.Instance.p2RankPoints < 24 && SettingsGamemanagger.Instance.p2RankPoints >= 16)
        {
            myLettersp2[5].SetActive(true);
            myLettersp2Esp[5].SetActive(true);
        }

        // Any score under 16 enables index 6.
        if (SettingsGamemanagger.Instance.p2RankPoints < 16)
        {
            myLettersp2[6].SetActive(true);
            myLettersp2Esp[6].SetActive(true);
        }
        // Reached only when Start found player two not game over.
        p2Canvas.SetActive(true);
    }
    /// <summary>
    /// Makes two passes over the eight stage ranks. The first sets each stage's English and Spanish
    /// image to the sprite for its letter. The second converts the same letters to points and sums
    /// them into playerPointsAverage, which then picks the shared average sprite.
    /// </summary>
    void GetLettersInfo()
    {
        // Stage 1 fills index 0 of both image lists; letters map S to sprite 0 through F to sprite
        // 6. A rank that is none of the seven letters leaves both images with their previous
        // sprite.
        if (SettingsGamemanagger.Instance.BestRankStage1 == "S")
        {
            LettersEsp[0].sprite = LettersSprites[0];
            LettersEng[0].sprite = LettersSprites[0];

        }
        if (SettingsGamemanagger.Instance.BestRankStage1 == "A")
        {
            LettersEsp[0].sprite = LettersSprites[1];
            LettersEng[0].sprite = LettersSprites[1];
        }
        if (SettingsGamemanagger.Instance.BestRankStage1 == "B")
        {
            LettersEsp[0].sprite = LettersSprites[2];
            LettersEng[0].sprite = LettersSprites[2];
        }
        if (SettingsGamemanagger.Instance.BestRankStage1 == "C")
        {
            LettersEsp[0].sprite = LettersSprites[3];
            LettersEng[0].sprite = LettersSprites[3];
        }
        if (SettingsGamemanagger.Instance.BestRankStage1 == "D")
        {
            LettersEsp[0].sprite = LettersSprites[4];
            LettersEng[0].sprite = LettersSprites[4];
        }
        if (SettingsGamemanagger.Instance.BestRankStage1 == "E")
        {
            LettersEsp[0].sprite = LettersSprites[5];
            LettersEng[0].sprite = LettersSprites[5];
        }
        if (SettingsGamemanagger.Instance.BestRankStage1 == "F")
        {
            // F uses the last sprite, index 6, so LettersSprites needs seven entries.
            LettersEsp[0].sprite = LettersSprites[6];
            LettersEng[0].sprite = LettersSprites[6];
        }



        // Stage 2 fills index 1; each later stage block moves one index further.
        if (SettingsGamemanagger.Instance.BestRankStage2 == "S")
        {
            LettersEsp[1].sprite = LettersSprites[0];
            LettersEng[1].sprite = LettersSprites[0];

        }
        if (SettingsGamemanagger.Instance.BestRankStage2 == "A")
        {
            LettersEsp[1].sprite = LettersSprites[1];
            LettersEng[1].sprite = LettersSprites[1];
        }
        if (SettingsGamemanagger.Instance.BestRankStage2 == "B")
        {
            LettersEsp[1].sprite = LettersSprites[2];
            LettersEng[1].sprite = LettersSprites[2];
        }
        if (SettingsGamemanagger.Instance.BestRankStage2 == "C")
        {
            LettersEsp[1].sprite = LettersSprites[3];
            LettersEng[1].sprite = LettersSprites[3];
        }
        if (SettingsGamemanagger.Instance.BestRankStage2 == "D")
        {
            LettersEsp[1].sprite = LettersSprites[4];
            LettersEng[1].sprite = LettersSprites[4];
        }
        if (SettingsGamemanagger.Instance.BestRankStage2 == "E")
        {
            LettersEsp[1].sprite = LettersSprites[5];
            LettersEng[1].sprite = LettersSprites[5];
        }
        if (SettingsGamemanagger.Instance.BestRankStage2 == "F")
        {
            LettersEsp[1].sprite = LettersSprites[6];
            LettersEng[1].sprite = LettersSprites[6];
        }


        // Stage 3 writes index 2 of both image lists, with the same letter-to-sprite order.
        if (SettingsGamemanagger.Instance.BestRankStage3 == "S")
        {
            LettersEsp[2].sprite = LettersSprites[0];
            LettersEng[2].sprite = LettersSprites[0];
        }
        if (SettingsGamemanagger.Instance.BestRankStage3 == "A")
        {
            LettersEsp[2].sprite = LettersSprites[1];
            LettersEng[2].sprite = LettersSprites[1];
        }
        if (SettingsGamemanagger.Instance.BestRankStage3 == "B")
        {
            LettersEsp[2].sprite = LettersSprites[2];
            LettersEng[2].sprite = LettersSprites[2];
        }
        if (SettingsGamemanagger.Instance.BestRankStage3 == "C")
        {
            LettersEsp[2].sprite = LettersSprites[3];
            LettersEng[2].sprite = LettersSprites[3];
        }
        if (SettingsGamemanagger.Instance.BestRankStage3 == "D")
        {
            LettersEsp[2].sprite = LettersSprites[4];
            LettersEng[2].sprite = LettersSprites[4];
        }
        if (SettingsGamemanagger.Instance.BestRankStage3 == "E")
        {
            LettersEsp[2].sprite = LettersSprites[5];
            LettersEng[2].sprite = LettersSprites[5];
        }
        if (SettingsGamemanagger.Instance.BestRankStage3 == "F")
        {
            LettersEsp[2].sprite = LettersSprites[6];
            LettersEng[2].sprite = LettersSprites[6];
        }

        // Stage 4 writes index 3.
        if (SettingsGamemanagger.Instance.BestRankStage4 == "S")
        {
            LettersEsp[3].sprite = LettersSprites[0];
            LettersEng[3].sprite = LettersSprites[0];
        }
        if (SettingsGamemanagger.Instance.BestRankStage4 == "A")
        {
            LettersEsp[3].sprite = LettersSprites[1];
            LettersEng[3].sprite = LettersSprites[1];
        }
        if (SettingsGamemanagger.Instance.BestRankStage4 == "B")
        {
            LettersEsp[3].sprite = LettersSprites[2];
            LettersEng[3].sprite = LettersSprites[2];
        }
        if (SettingsGamemanagger.Instance.BestRankStage4 == "C")
        {
            LettersEsp[3].sprite = LettersSprites[3];
            LettersEng[3].sprite = LettersSprites[3];
        }
        if (SettingsGamemanagger.Instance.BestRankStage4 == "D")
        {
            LettersEsp[3].sprite = LettersSprites[4];
            LettersEng[3].sprite = LettersSprites[4];
        }
        if (SettingsGamemanagger.Instance.BestRankStage4 == "E")
        {
            LettersEsp[3].sprite = LettersSprites[5];
            LettersEng[3].sprite = LettersSprites[5];
        }
        if (SettingsGamemanagger.Instance.BestRankStage4 == "F")
        {
            LettersEsp[3].sprite = LettersSprites[6];
            LettersEng[3].sprite = LettersSprites[6];
        }

        // Stage 5 writes index 4.
        if (SettingsGamemanagger.Instance.BestRankStage5 == "S")
        {
            LettersEsp[4].sprite = LettersSprites[0];
            LettersEng[4].sprite = LettersSprites[0];
        }
        if (SettingsGamemanagger.Instance.BestRankStage5 == "A")
        {
            LettersEsp[4].sprite = LettersSprites[1];
            LettersEng[4].sprite = LettersSprites[1];
        }
        if (SettingsGamemanagger.Instance.BestRankStage5 == "B")
        {
            LettersEsp[4].sprite = LettersSprites[2];
            LettersEng[4].sprite = LettersSprites[2];
        }
        if (SettingsGamemanagger.Instance.BestRankStage5 == "C")
        {
            LettersEsp[4].sprite = LettersSprites[3];
            LettersEng[4].sprite = LettersSprites[3];
        }
        if (SettingsGamemanagger.Instance.BestRankStage5 == "D")
        {
            LettersEsp[4].sprite = LettersSprites[4];
            LettersEng[4].sprite = LettersSprites[4];
        }
        if (SettingsGamemanagger.Instance.BestRankStage5 == "E")
        {
            LettersEsp[4].sprite = LettersSprites[5];
            LettersEng[4].sprite = LettersSprites[5];
        }
        if (SettingsGamemanagger.Instance.BestRankStage5 == "F")
        {
            LettersEsp[4].sprite = LettersSprites[6];
            LettersEng[4].sprite = LettersSprites[6];
        }

        // Stage 6 writes index 5.
        if (SettingsGamemanagger.Instance.BestRankStage6 == "S")
        {
            LettersEsp[5].sprite = LettersSprites[0];
            LettersEng[5].sprite = LettersSprites[0];
        }
        if (SettingsGamemanagger.Instance.BestRankStage6 == "A")
        {
            LettersEsp[5].sprite = LettersSprites[1];
            LettersEng[5].sprite = LettersSprites[1];
        }
        if (SettingsGamemanagger.Instance.BestRankStage6 == "B")
        {
            LettersEsp[5].sprite = LettersSprites[2];
            LettersEng[5].sprite = LettersSprites[2];
        }
        if (SettingsGamemanagger.Instance.BestRankStage6 == "C")
        {
            LettersEsp[5].sprite = LettersSprites[3];
            LettersEng[5].sprite = LettersSprites[3];
        }
        if (SettingsGamemanagger.Instance.BestRankStage6 == "D")
        {
            LettersEsp[5].sprite = LettersSprites[4];
            LettersEng[5].sprite = LettersSprites[4];
        }
        if (SettingsGamemanagger.Instance.BestRankStage6 == "E")
        {
            LettersEsp[5].sprite = LettersSprites[5];
            LettersEng[5].sprite = LettersSprites[5];
        }
        if (SettingsGamemanagger.Instance.BestRankStage6 == "F")
        {
            LettersEsp[5].sprite = LettersSprites[6];
            LettersEng[5].sprite = LettersSprites[6];
        }

        // Stage 7 writes index 6.
        if (SettingsGamemanagger.Instance.BestRankStage7 == "S")
        {
            LettersEsp[6].sprite = LettersSprites[0];
            LettersEng[6].sprite = LettersSprites[0];
        }
        if (SettingsGamemanagger.Instance.BestRankStage7 == "A")
        {
            LettersEsp[6].sprite = LettersSprites[1];
            LettersEng[6].sprite = LettersSprites[1];
        }
        if (SettingsGamemanagger.Instance.BestRankStage7 == "B")
        {
            LettersEsp[6].sprite = LettersSprites[2];
            LettersEng[6].sprite = LettersSprites[2];
        }
        if (SettingsGamemanagger.Instance.BestRankStage7 == "C")
        {
            LettersEsp[6].sprite = LettersSprites[3];
            LettersEng[6].sprite = LettersSprites[3];
        }
        if (SettingsGamemanagger.Instance.BestRankStage7 == "D")
        {
            LettersEsp[6].sprite = LettersSprites[4];
            LettersEng[6].sprite = LettersSprites[4];
        }
        if (SettingsGamemanagger.Instance.BestRankStage7 == "E")
        {
            LettersEsp[6].sprite = LettersSprites[5];
            LettersEng[6].sprite = LettersSprites[5];
        }
        if (SettingsGamemanagger.Instance.BestRankStage7 == "F")
        {
            LettersEsp[6].sprite = LettersSprites[6];
            LettersEng[6].sprite = LettersSprites[6];
        }

        // Stage 8 fills index 7, the last one, so both image lists need eight entries.
        if (SettingsGamemanagger.Instance.BestRankStage8 == "S")
        {
            LettersEsp[7].sprite = LettersSprites[0];
            LettersEng[7].sprite = LettersSprites[0];
        }
        if (SettingsGamemanagger.Instance.BestRankStage8 == "A")
        {
            LettersEsp[7].sprite = LettersSprites[1];
            LettersEng[7].sprite = LettersSprites[1];
        }
        if (SettingsGamemanagger.Instance.BestRankStage8 == "B")
        {
            LettersEsp[7].sprite = LettersSprites[2];
            LettersEng[7].sprite = LettersSprites[2];
        }
        if (SettingsGamemanagger.Instance.BestRankStage8 == "C")
        {
            LettersEsp[7].sprite = LettersSprites[3];
            LettersEng[7].sprite = LettersSprites[3];
        }
        if (SettingsGamemanagger.Instance.BestRankStage8 == "D")
        {
            LettersEsp[7].sprite = LettersSprites[4];
            LettersEng[7].sprite = LettersSprites[4];
        }
        if (SettingsGamemanagger.Instance.BestRankStage8 == "E")
        {
            LettersEsp[7].sprite = LettersSprites[5];
            LettersEng[7].sprite = LettersSprites[5];
        }
        if (SettingsGamemanagger.Instance.BestRankStage8 == "F")
        {
            LettersEsp[7].sprite = LettersSprites[6];
            LettersEng[7].sprite = LettersSprites[6];
        }



        // Each stage adds at most one value, since its letter can match only one branch; a rank
        // that is none of the seven letters adds nothing.
        if (SettingsGamemanagger.Instance.BestRankStage1 == "S")
        {
            playerPointsAverage += 10;
        }
        if (SettingsGamemanagger.Instance.BestRankStage1 == "A")
        {
            playerPointsAverage += 8;
        }
        if (SettingsGamemanagger.Instance.BestRankStage1 == "B")
        {
            playerPointsAverage += 6;
        }
        if (SettingsGamemanagger.Instance.BestRankStage1 == "C")
        {
            playerPointsAverage += 4;
        }
        if (SettingsGamemanagger.Instance.BestRankStage1 == "D")
        {
            playerPointsAverage += 3;
        }
        if (SettingsGamemanagger.Instance.BestRankStage1 == "E")
        {
            playerPointsAverage += 2;
        }
        if (SettingsGamemanagger.Instance.BestRankStage1 == "F")
        {
            playerPointsAverage += 1;
        }

        // Stage 2 uses the same scale; the eight stages together reach 80 only if every rank is S.
        if (SettingsGamemanagger.Instance.BestRankStage2 == "S")
        {
            playerPointsAverage += 10;
        }
        if (SettingsGamemanagger.Instance.BestRankStage2 == "A")
        {
            playerPointsAverage += 8;
        }
        if (SettingsGamemanagger.Instance.BestRankStage2 == "B")
        {
            playerPointsAverage += 6;
        }
        if (SettingsGamemanagger.Instance.BestRankStage2 == "C")
        {
            playerPointsAverage += 4;
        }
        if (SettingsGamemanagger.Instance.BestRankStage2 == "D")
        {
            playerPointsAverage += 3;
        }
        if (SettingsGamemanagger.Instance.BestRankStage2 == "E")
        {
            playerPointsAverage += 2;
        }
        if (SettingsGamemanagger.Instance.BestRankStage2 == "F")
        {
            playerPointsAverage += 1;
        }


        if (SettingsGamemanagger.Instance.BestRankStage3 == "S")
        {
            playerPointsAverage += 10;
        }
        if (SettingsGamemanagger.Instance.BestRankStage3 == "A")
        {
            playerPointsAverage += 8;
        }
        if (SettingsGamemanagger.Instance.BestRankStage3 == "B")
        {
            playerPointsAverage += 6;
        }
        if (SettingsGamemanagger.Instance.BestRankStage3 == "C")
        {
            playerPointsAverage += 4;
        }
        if (SettingsGamemanagger.Instance.BestRankStage3 == "D")
        {
            playerPointsAverage += 3;
        }
        if (SettingsGamemanagger.Instance.BestRankStage3 == "E")
        {
            playerPointsAverage += 2;
        }
        if (SettingsGamemanagger.Instance.BestRankStage3 == "F")
        {
            playerPointsAverage += 1;
        }

        if (SettingsGamemanagger.Instance.BestRankStage4 == "S")
        {
            playerPointsAverage += 10;
        }
        if (SettingsGamemanagger.Instance.BestRankStage4 == "A")
        {
            playerPointsAverage += 8;
        }
        if (SettingsGamemanagger.Instance.BestRankStage4 == "B")
        {
            playerPointsAverage += 6;
        }
        if (SettingsGamemanagger.Instance.BestRankStage4 == "C")
        {
            playerPointsAverage += 4;
        }
        if (SettingsGamemanagger.Instance.BestRankStage4 == "D")
        {
            playerPointsAverage += 3;
        }
        if (SettingsGamemanagger.Instance.BestRankStage4 == "E")
        {
            playerPointsAverage += 2;
        }
        if (SettingsGamemanagger.Instance.BestRankStage4 == "F")
        {
            playerPointsAverage += 1;
        }

        if (SettingsGamemanagger.Instance.BestRankStage5 == "S")
        {
            playerPointsAverage += 10;
        }
        if (SettingsGamemanagger.Instance.BestRankStage5 == "A")
        {
            playerPointsAverage += 8;
        }
        if (SettingsGamemanagger.Instance.BestRankStage5 == "B")
        {
            playerPointsAverage += 6;
        }
        if (SettingsGamemanagger.Instance.BestRankStage5 == "C")
        {
            playerPointsAverage += 4;
        }
        if (SettingsGamemanagger.Instance.BestRankStage5 == "D")
        {
            playerPointsAverage += 3;
        }
        if (SettingsGamemanagger.Instance.BestRankStage5 == "E")
        {
            playerPointsAverage += 2;
        }
        if (SettingsGamemanagger.Instance.BestRankStage5 == "F")
        {
            playerPointsAverage += 1;
        }

        if (SettingsGamemanagger.Instance.BestRankStage6 == "S")
        {
            playerPointsAverage += 10;
        }
        if (SettingsGamemanagger.Instance.BestRankStage6 == "A")
        {
            playerPointsAverage += 8;
        }
        if (SettingsGamemanagger.Instance.BestRankStage6 == "B")
        {
            playerPointsAverage += 6;
        }
        if (SettingsGamemanagger.Instance.BestRankStage6 == "C")
        {
            playerPointsAverage += 4;
        }
        if (SettingsGamemanagger.Instance.BestRankStage6 == "D")
        {
            playerPointsAverage += 3;
        }
        if (SettingsGamemanagger.Instance.BestRankStage6 == "E")
        {
            playerPointsAverage += 2;
        }
        if (SettingsGamemanagger.Instance.BestRankStage6 == "F")
        {
            playerPointsAverage += 1;
        }

        if (SettingsGamemanagger.Instance.BestRankStage7 == "S")
        {
            playerPointsAverage += 10;
        }
        if (SettingsGamemanagger.Instance.BestRankStage7 == "A")
        {
            playerPointsAverage += 8;
        }
        if (SettingsGamemanagger.Instance.BestRankStage7 == "B")
        {
            playerPointsAverage += 6;
        }
        if (SettingsGamemanagger.Instance.BestRankStage7 == "C")
        {
            playerPointsAverage += 4;
        }
        if (SettingsGamemanagger.Instance.BestRankStage7 == "D")
        {
            playerPointsAverage += 3;
        }
        if (SettingsGamemanagger.Instance.BestRankStage7 == "E")
        {
            playerPointsAverage += 2;
        }
        if (SettingsGamemanagger.Instance.BestRankStage7 == "F")
        {
            playerPointsAverage += 1;
        }

        // Last stage; for example ranks S, A, A, B, C, D, S, A sum to 10+8+8+6+4+3+10+8 = 57.
        if (SettingsGamemanagger.Instance.BestRankStage8 == "S")
        {
            playerPointsAverage += 10;
        }
        if (SettingsGamemanagger.Instance.BestRankStage8 == "A")
        {
            playerPointsAverage += 8;
        }
        if (SettingsGamemanagger.Instance.BestRankStage8 == "B")
        {
            playerPointsAverage += 6;
        }
        if (SettingsGamemanagger.Instance.BestRankStage8 == "C")
        {
            playerPointsAverage += 4;
        }
        if (SettingsGamemanagger.Instance.BestRankStage8 == "D")
        {
            playerPointsAverage += 3;
        }
        if (SettingsGamemanagger.Instance.BestRankStage8 == "E")
        {
            playerPointsAverage += 2;
        }
        if (SettingsGamemanagger.Instance.BestRankStage8 == "F")
        {
            playerPointsAverage += 1;
        }


        //imagen promedio ingles 
        if (playerPointsAverage == 80)
        {
            // Reached only when all eight stages are ranked S.
            averageImg.sprite = LettersSprites[0];
            promedioImg.sprite = LettersSprites[0];
        }

        // These are the bands used for the player grades; the 57 from the example above lands in
        // 48–63 and sets sprite index 2, which is B.
        if (playerPointsAverage < 80 && playerPointsAverage >= 64)
        {
            averageImg.sprite = LettersSprites[1];
            promedioImg.sprite = LettersSprites[1];
        }

        if (playerPointsAverage < 64 && playerPointsAverage >= 48)
        {
            averageImg.sprite = LettersSprites[2];
            promedioImg.sprite = LettersSprites[2];
        }

        if (playerPointsAverage < 48 && playerPointsAverage >= 32)
        {
            averageImg.sprite = LettersSprites[3];
            promedioImg.sprite = LettersSprites[3];
        }

        // Narrower bands here: 24–31 gives D and 16–23 gives E.
        if (playerPointsAverage < 32 && playerPointsAverage >= 24)
        {
            averageImg.sprite = LettersSprites[4];
            promedioImg.sprite = LettersSprites[4];
        }

        if (playerPointsAverage < 24 && playerPointsAverage >= 16)
        {
            averageImg.sprite = LettersSprites[5];
            promedioImg.sprite = LettersSprites[5];
        }

        // Below 16 gives F; eight F ranks total 8 and land here, as does a total of 0 when no rank
        // letter matched.
        if (playerPointsAverage < 16)
        {
            averageImg.sprite = LettersSprites[6];
            promedioImg.sprite = LettersSprites[6];
        }

    }
}
