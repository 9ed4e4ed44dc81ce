/*
 * Runs the end-of-stage sequence. When the scene starts, it turns each surviving player's rank
 * into points, records story or arcade progress on SettingsGamemanagger.Instance and saves it. It
 * then plays a timed victory presentation: Start schedules StageCompleted, which plays the song,
 * shows the letters canvas and starts RankCoroutine. That coroutine shows the rank canvas in story
 * mode and, after timeToFade, ScreenOff sets fadeScreen. Update darkens blackScreen and, once it
 * is opaque, schedules ChangeLevel to load LevelToLoad. Ranks must be copied from the two
 * CanvasStoryModeManagger components before any point or best-rank code reads them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StageComplete : MonoBehaviour
{
    /// <summary>
    /// Played once by StageCompleted when the presentation begins.
    /// </summary>
    public AudioSource victorySong;

    /// <summary>
    /// Shown by StageCompleted and hidden again by RankCoroutine three seconds later.
    /// </summary>
    public GameObject CanvasLetters;
    /// <summary>
    /// Overlay whose alpha Update raises toward 1; reaching 1 is what schedules the scene change.
    /// </summary>
    public CanvasGroup blackScreen;

    /// <summary>
    /// Alpha added per second while fadeScreen is set; for example, 0.5 takes a fully clear screen
    /// to opaque in about two seconds.
    /// </summary>
    public float screenBlackammount;

    /// <summary>
    /// Set by ScreenOff; while true, Update keeps darkening blackScreen.
    /// </summary>
    public bool fadeScreen;

    /// <summary>
    /// Delay in seconds between the end of RankCoroutine's waits and ScreenOff.
    /// </summary>
    public float timeToFade;

    /// <summary>
    /// Latches on the first frame blackScreen is opaque, so ChangeLevel is scheduled only once
    /// rather than every frame.
    /// </summary>
    bool goToNextStage;

    /// <summary>
    /// Scene name passed to SceneManager.LoadScene by ChangeLevel, timeToChangeLevel seconds after
    /// the screen turns opaque.
    /// </summary>
    public string LevelToLoad;
    public float timeToChangeLevel;

    /// <summary>
    /// Sources of each player's rank letter; myRank is read in Start, and only for players whose
    /// game-over flag is clear.
    /// </summary>
    public CanvasStoryModeManagger p1CanvasM;
    public CanvasStoryModeManagger p2CanvasM;

    /// <summary>
    /// Rank display enabled by RankCoroutine in story mode only.
    /// </summary>
    public GameObject myCanvasRank;

    /// <summary>
    /// Selects which BestRankStage field is compared (1 to 8 are handled) and is the value raised
    /// into levelsCompleted; 8 also marks story or arcade mode completed.
    /// </summary>
    public int stageNumber;

    /// <summary>
    /// Scratch values for SetInfoToGameManagger: the stored best rank and the players' rank on the
    /// same 1 (F) to 7 (S) scale, so they can be compared as numbers.
    /// </summary>
    public int dataPoints;
    public int playerPoints;
    public int player2Points;

    /// <summary>
    /// Seconds Start waits before StageCompleted begins the presentation.
    /// </summary>
    public float stageCompletedInvoke = 5f;

    // Start is called before the first frame update
    void Start()
    {
        // Invoke finds the method by name, so renaming StageCompleted silently stops the sequence.
        // With the default 5 seconds, the letters appear at 5 s, hide at 8 s, the rank canvas
        // appears at 9 s and ScreenOff is scheduled at 12 s plus timeToFade.
        Invoke("StageCompleted", stageCompletedInvoke);

        // A player who is game over gets no rank copied and no points, so their settings rank from
        // an earlier stage stays as it was.
        if (!SettingsGamemanagger.Instance.p1GameOver)
        {
            // The rank is copied into the shared settings first because PointsForPlayer1 and
            // SetInfoToGameManagger read it from there, not from the canvas.
            SettingsGamemanagger.Instance.p1Rank = p1CanvasM.myRank;

            PointsForPlayer1();
        }

        if (!SettingsGamemanagger.Instance.p2GameOver)
        {
            SettingsGamemanagger.Instance.p2Rank = p2CanvasM.myRank;

            PointsForPlayer2();
        }

        // Each mode branch ends in Save; if neither mode flag is set, nothing here saves the
        // points added above.
        if(SettingsGamemanagger.Instance.storyMode)
        {
            SetInfoToGameManagger(stageNumber);
        }

        // Arcade runs skip the per-stage best ranks entirely.
        if (SettingsGamemanagger.Instance.arcadeMode)
        {
            FinishArcadeMode();
        }
    }

    /// <summary>
    /// Converts the surviving players' rank to the 1–7 scale and compares it with the stored best
    /// rank for stageNum on the same scale. It writes back a letter only when the new score is
    /// strictly higher, then raises levelsCompleted if needed and saves. Stage numbers outside 1 to
    /// 8 touch no BestRankStage field but still update levelsCompleted and save.
    /// </summary>
    void SetInfoToGameManagger(int stageNum)
    {
        // Only player 1 survived, so their rank alone sets playerPoints; the three branches are
        // exclusive on the two game-over flags.
        if(!SettingsGamemanagger.Instance.p1GameOver && SettingsGamemanagger.Instance.p2GameOver) 
        {
            #region RankP1
            if (SettingsGamemanagger.Instance.p1Rank == "S")
            {
                playerPoints = 7;
            }

            if (SettingsGamemanagger.Instance.p1Rank == "A")
            {
                playerPoints = 6;
            }

            if (SettingsGamemanagger.Instance.p1Rank == "B")
            {
                playerPoints = 5;
            }

            if (SettingsGamemanagger.Instance.p1Rank == "C")
            {
                playerPoints = 4;
            }

            if (SettingsGamemanagger.Instance.p1Rank == "D")
            {
                playerPoints = 3;
            }

            if (SettingsGamemanagger.Instance.p1Rank == "E")
            {
                playerPoints = 2;
            }

            if (SettingsGamemanagger.Instance.p1Rank == "F")
            {
                playerPoints = 1;
            }
            #endregion
        }

        // Only player 2 survived; their rank is still written to playerPoints, because the stage
        // comparison below reads only playerPoints.
        if (SettingsGamemanagger.Instance.p1GameOver && !SettingsGamemanagger.Instance.p2GameOver)
        {
            #region RankP2
            if (SettingsGamemanagger.Instance.p2Rank == "S")
            {
                playerPoints = 7;
            }

            if (SettingsGamemanagger.Instance.p2Rank == "A")
            {
                playerPoints = 6;
            }

            if (SettingsGamemanagger.Instance.p2Rank == "B")
            {
                playerPoints = 5;
            }

            if (SettingsGamemanagger.Instance.p2Rank == "C")
            {
                playerPoints = 4;
            }

            if (SettingsGamemanagger.Instance.p2Rank == "D")
            {
                playerPoints = 3;
            }

            if (SettingsGamemanagger.Instance.p2Rank == "E")
            {
                playerPoints = 2;
            }

            if (SettingsGamemanagger.Instance.p2Rank == "F")
            {
                playerPoints = 1;
            }
            #endregion
        }

        // Both survived: each rank is scored separately and the higher one is kept. For example,
        // P1 "C" gives 4 and P2 "A" gives 6, so playerPoints becomes 6.
        if (!SettingsGamemanagger.Instance.p1GameOver && !SettingsGamemanagger.Instance.p2GameOver)
        {
            #region RankP1
            if (SettingsGamemanagger.Instance.p1Rank == "S")
            {
                playerPoints = 7;
            }

            if (SettingsGamemanagger.Instance.p1Rank == "A")
            {
                playerPoints = 6;
            }

            if (SettingsGamemanagger.Instance.p1Rank == "B")
            {
                playerPoints = 5;
            }

            if (SettingsGamemanagger.Instance.p1Rank == "C")
            {
                playerPoints = 4;
            }

            if (SettingsGamemanagger.Instance.p1Rank == "D")
            {
                playerPoints = 3;
            }

            if (SettingsGamemanagger.Instance.p1Rank == "E")
            {
                playerPoints = 2;
            }

            if (SettingsGamemanagger.Instance.p1Rank == "F")
            {
                playerPoints = 1;
            }
            #endregion

            #region RankP2
            if (SettingsGamemanagger.Instance.p2Rank == "S")
            {
                player2Points = 7;
            }

            if (SettingsGamemanagger.Instance.p2Rank == "A")
            {
                player2Points = 6;
            }

            if (SettingsGamemanagger.Instance.p2Rank == "B")
            {
                player2Points = 5;
            }

            if (SettingsGamemanagger.Instance.p2Rank == "C")
            {
                player2Points = 4;
            }

            if (SettingsGamemanagger.Instance.p2Rank == "D")
            {
                player2Points = 3;
            }

            if (SettingsGamemanagger.Instance.p2Rank == "E")
            {
                player2Points = 2;
            }

            if (SettingsGamemanagger.Instance.p2Rank == "F")
            {
                player2Points = 1;
            }

            // Keeps the better of the two results, so a stage's best rank in co-op reflects the
            // stronger player.
            if (player2Points > playerPoints)
            {
                playerPoints = player2Points;
            }
            #endregion
        }

        // Stored best ranks use the same scale. An empty string counts as F, so any result above F
        // replaces it.
        if (stageNum == 1)
        {
            #region RankBestRankStage1 to datapoint
            // The letters are distinct, so each chain sets at most one value; a stored string
            // matching none of them leaves dataPoints at whatever it held before.
            if (SettingsGamemanagger.Instance.BestRankStage1 == "F" || SettingsGamemanagger.Instance.BestRankStage1 == "")
            {
                dataPoints = 1;
            }

            if (SettingsGamemanagger.Instance.BestRankStage1 == "E")
            {
                dataPoints = 2;
            }

            if (SettingsGamemanagger.Instance.BestRankStage1 == "D")
            {
                dataPoints = 3;
            }

            if (SettingsGamemanagger.Instance.BestRankStage1 == "C")
            {
                dataPoints = 4;
            }

            if (SettingsGamemanagger.Instance.BestRankStage1 == "B")
            {
                dataPoints = 5;
            }

            if (SettingsGamemanagger.Instance.BestRankStage1 == "A")
            {
                dataPoints = 6;
            }

            if (SettingsGamemanagger.Instance.BestRankStage1 == "S")
            {
                dataPoints = 7;
            }
            #endregion

            // The test is strictly greater, so an equal result leaves the stored letter unchanged.
            // Continuing the example, a stored "B" gives 5, and playerPoints 6 writes "A". There
            // is no branch for 1, so an F result never writes a letter.
            if (playerPoints > dataPoints)
            {
                #region datapoint to bestRankStage1
                // Converts the score back to a letter, mirroring the mapping used above.
                if (playerPoints == 7)
                {
                    SettingsGamemanagger.Instance.BestRankStage1 = "S";
                }

                if (playerPoints == 6)
                {
                    SettingsGamemanagger.Instance.BestRankStage1 = "A";
                }

                if (playerPoints == 5)
                {
                    SettingsGamemanagger.Instance.BestRankStage1 = "B";
                }

                if (playerPoints == 4)
                {
                    SettingsGamemanagger.Instance.BestRankStage1 = "C";
                }

                if (playerPoints == 3)
                {
                    SettingsGamemanagger.Instance.BestRankStage1 = "D";
                }

                if (playerPoints == 2)
                {
                    SettingsGamemanagger.Instance.BestRankStage1 = "E";
                }
                #endregion
            }
        }

        // Stages 2 to 8 repeat the stage-1 logic against their own BestRankStage field.
        if (stageNum == 2)
        {
            #region RankBestRankStage2 to datapoint
            if (SettingsGamemanagger.Instance.BestRankStage2 == "F" || SettingsGamemanagger.Instance.BestRankStage2 == "")
            {
                dataPoints = 1;
            }

            if (SettingsGamemanagger.Instance.BestRankStage2 == "E")
            {
                dataPoints = 2;
            }

            if (SettingsGamemanagger.Instance.BestRankStage2 == "D")
            {
                dataPoints = 3;
            }

            if (SettingsGamemanagger.Instance.BestRankStage2 == "C")
            {
                dataPoints = 4;
            }

            if (SettingsGamemanagger.Instance.BestRankStage2 == "B")
            {
                dataPoints = 5;
            }

            if (SettingsGamemanagger.Instance.BestRankStage2 == "A")
            {
                dataPoints = 6;
            }

            if (SettingsGamemanagger.Instance.BestRankStage2 == "S")
            {
                dataPoints = 7;
            }
            #endregion

            if (playerPoints > dataPoints)
            {
                #region datapoint to bestRankStage2
                if (playerPoints == 7)
                {
                    SettingsGamemanagger.Instance.BestRankStage2 = "S";
                }

                if (playerPoints == 6)
                {
                    SettingsGamemanagger.Instance.BestRankStage2 = "A";
                }

                if (playerPoints == 5)
                {
                    SettingsGamemanagger.Instance.BestRankStage2 = "B";
                }

                if (playerPoints == 4)
                {
                    SettingsGamemanagger.Instance.BestRankStage2 = "C";
                }

                if (playerPoints == 3)
                {
                    SettingsGamemanagger.Instance.BestRankStage2 = "D";
                }

                if (playerPoints == 2)
                {
                    SettingsGamemanagger.Instance.BestRankStage2 = "E";
                }
                #endregion
            }
        }

        if (stageNum == 3)
        {
            #region RankBestRankStage3 to datapoint
            if (SettingsGamemanagger.Instance.BestRankStage3 == "F" || SettingsGamemanagger.Instance.BestRankStage3 == "")
            {
                dataPoints = 1;
            }

            if (SettingsGamemanagger.Instance.BestRankStage3 == "E")
            {
                dataPoints = 2;
            }

            if (SettingsGamemanagger.Instance.BestRankStage3 == "D")
            {
                dataPoints = 3;
            }

            if (SettingsGamemanagger.Instance.BestRankStage3 == "C")
            {
                dataPoints = 4;
            }

            if (SettingsGamemanagger.Instance.BestRankStage3 == "B")
            {
                dataPoints = 5;
            }

            if (SettingsGamemanagger.Instance.BestRankStage3 == "A")
            {
                dataPoints = 6;
            }

            if (SettingsGamemanagger.Instance.BestRankStage3 == "S")
            {
                dataPoints = 7;
            }
            #endregion

            if (playerPoints > dataPoints)
            {
                #region datapoint to bestRankStage3
                if (playerPoints == 7)
                {
                    SettingsGamemanagger.Instance.BestRankStage3 = "S";
                }

                if (playerPoints == 6)
                {
                    SettingsGamemanagger.Instance.BestRankStage3 = "A";
                }

                if (playerPoints == 5)
                {
                    SettingsGamemanagger.Instance.BestRankStage3 = "B";
                }

                if (playerPoints == 4)
                {
                    SettingsGamemanagger.Instance.BestRankStage3 = "C";
                }

                if (playerPoints == 3)
                {
                    SettingsGamemanagger.Instance.BestRankStage3 = "D";
                }

                if (playerPoints == 2)
                {
                    SettingsGamemanagger.Instance.BestRankStage3 = "E";
                }
                #endregion
            }
        }

        if (stageNum == 4)
        {
            #region RankBestRankStage4 to datapoint
            if (SettingsGamemanagger.Instance.BestRankStage4 == "F" || SettingsGamemanagger.Instance.BestRankStage4 == "")
            {
                dataPoints = 1;
            }

            if (SettingsGamemanagger.Instance.BestRankStage4 == "E")
            {
                dataPoints = 2;
            }

            if (SettingsGamemanagger.Instance.BestRankStage4 == "D")
            {
                dataPoints = 3;
            }

            if (SettingsGamemanagger.Instance.BestRankStage4 == "C")
            {
                dataPoints = 4;
            }

            if (SettingsGamemanagger.Instance.BestRankStage4 == "B")
            {
                dataPoints = 5;
            }

            if (SettingsGamemanagger.Instance.BestRankStage4 == "A")
            {
                dataPoints = 6;
            }

            if (SettingsGamemanagger.Instance.BestRankStage4 == "S")
            {
                dataPoints = 7;
            }
            #endregion

            if (playerPoints > dataPoints)
            {
                #region datapoint to bestRankStage4
                if (playerPoints == 7)
                {
                    SettingsGamemanagger.Instance.BestRankStage4 = "S";
                }

                if (playerPoints == 6)
                {
                    SettingsGamemanagger.Instance.BestRankStage4 = "A";
                }

                if (playerPoints == 5)
                {
                    SettingsGamemanagger.Instance.BestRankStage4 = "B";
                }

                if (playerPoints == 4)
                {
                    SettingsGamemanagger.Instance.BestRankStage4 = "C";
                }

                if (playerPoints == 3)
                {
                    SettingsGamemanagger.Instance.BestRankStage4 = "D";
                }

                if (playerPoints == 2)
                {
                    SettingsGamemanagger.Instance.BestRankStage4 = "E";
                }
                #endregion
            }
        }

        if (stageNum == 5)
        {
            #region RankBestRankStage5 to datapoint
            if (SettingsGamemanagger.Instance.BestRankStage5 == "F" || SettingsGamemanagger.Instance.BestRankStage5 == "")
            {
                dataPoints = 1;
            }

            if (SettingsGamemanagger.Instance.BestRankStage5 == "E")
            {
                dataPoints = 2;
            }

            if (SettingsGamemanagger.Instance.BestRankStage5 == "D")
            {
                dataPoints = 3;
            }

            if (SettingsGamemanagger.Instance.BestRankStage5 == "C")
            {
                dataPoints = 4;
            }

            if (SettingsGamemanagger.Instance.BestRankStage5 == "B")
            {
                dataPoints = 5;
            }

            if (SettingsGamemanagger.Instance.BestRankStage5 == "A")
            {
                dataPoints = 6;
            }

            if (SettingsGamemanagger.Instance.BestRankStage5 == "S")
            {
                dataPoints = 7;
            }
            #endregion

            if (playerPoints > dataPoints)
            {
                #region datapoint to bestRankStage5
                if (playerPoints == 7)
                {
                    SettingsGamemanagger.Instance.BestRankStage5 = "S";
                }

                if (playerPoints == 6)
                {
                    SettingsGamemanagger.Instance.BestRankStage5 = "A";
                }

                if (playerPoints == 5)
                {
                    SettingsGamemanagger.Instance.BestRankStage5 = "B";
                }

                if (playerPoints == 4)
                {
                    SettingsGamemanagger.Instance.BestRankStage5 = "C";
                }

                if (playerPoints == 3)
                {
                    SettingsGamemanagger.Instance.BestRankStage5 = "D";
                }

                if (playerPoints == 2)
                {
                    SettingsGamemanagger.Instance.BestRankStage5 = "E";
                }
                #endregion
            }
        }

        if (stageNum == 6)
        {
            #region RankBestRankStage6 to datapoint
            if (SettingsGamemanagger.Instance.BestRankStage6 == "F" || SettingsGamemanagger.Instance.BestRankStage6 == "")
            {
                dataPoints = 1;
            }

            if (SettingsGamemanagger.Instance.BestRankStage6 == "E")
            {
                dataPoints = 2;
            }

            if (SettingsGamemanagger.Instance.BestRankStage6 == "D")
            {
                dataPoints = 3;
            }

            if (SettingsGamemanagger.Instance.BestRankStage6 == "C")
            {
                dataPoints = 4;
            }

            if (SettingsGamemanagger.Instance.BestRankStage6 == "B")
            {
                dataPoints = 5;
            }

            if (SettingsGamemanagger.Instance.BestRankStage6 == "A")
            {
                dataPoints = 6;
            }

            if (SettingsGamemanagger.Instance.BestRankStage6 == "S")
            {
                dataPoints = 7;
            }
            #endregion

            if (playerPoints > dataPoints)
            {
                #region datapoint to bestRankStage6
                if (playerPoints == 7)
                {
                    SettingsGamemanagger.Instance.BestRankStage6 = "S";
                }

                if (playerPoints == 6)
                {
                    SettingsGamemanagger.Instance.BestRankStage6 = "A";
                }

                if (playerPoints == 5)
                {
                    SettingsGamemanagger.Instance.BestRankStage6 = "B";
                }

                if (playerPoints == 4)
                {
                    SettingsGamemanagger.Instance.BestRankStage6 = "C";
                }

                if (playerPoints == 3)
                {
                    SettingsGamemanagger.Instance.BestRankStage6 = "D";
                }

                if (playerPoints == 2)
                {
                    SettingsGamemanagger.Instance.BestRankStage6 = "E";
                }
                #endregion
            }
        }

        if (stageNum == 7)
        {
            #region RankBestRankStage7 to datapoint
            if (SettingsGamemanagger.Instance.BestRankStage7 == "F" || SettingsGamemanagger.Instance.BestRankStage7 == "")
            {
                dataPoints = 1;
            }

            if (SettingsGamemanagger.Instance.BestRankStage7 == "E")
            {
                dataPoints = 2;
            }

            if (SettingsGamemanagger.Instance.BestRankStage7 == "D")
            {
                dataPoints = 3;
            }

            if (SettingsGamemanagger.Instance.BestRankStage7 == "C")
            {
                dataPoints = 4;
            }

            if (SettingsGamemanagger.Instance.BestRankStage7 == "B")
            {
                dataPoints = 5;
            }

            if (SettingsGamemanagger.Instance.BestRankStage7 == "A")
            {
                dataPoints = 6;
            }

            if (SettingsGamemanagger.Instance.BestRankStage7 == "S")
            {
                dataPoints = 7;
            }
            #endregion

            if (playerPoints > dataPoints)
            {
                #region datapoint to bestRankStage7
                if (playerPoints == 7)
                {
                    SettingsGamemanagger.Instance.BestRankStage7 = "S";
                }

                if (playerPoints == 6)
                {
                    SettingsGamemanagger.Instance.BestRankStage7 = "A";
                }

                if (playerPoints == 5)
                {
                    SettingsGamemanagger.Instance.BestRankStage7 = "B";
                }

                if (playerPoints == 4)
                {
                    SettingsGamemanagger.Instance.BestRankStage7 = "C";
                }

                if (playerPoints == 3)
                {
                    SettingsGamemanagger.Instance.BestRankStage7 = "D";
                }

                if (playerPoints == 2)
                {
                    SettingsGamemanagger.Instance.BestRankStage7 = "E";
                }
                #endregion
            }
        }

        if (stageNum == 8)
        {
            #region RankBestRankStage8 to datapoint
            if (SettingsGamemanagger.Instance.BestRankStage8 == "F" || SettingsGamemanagger.Instance.BestRankStage8 == "")
            {
                dataPoints = 1;
            }

            if (SettingsGamemanagger.Instance.BestRankStage8 == "E")
            {
                dataPoints = 2;
            }

            if (SettingsGamemanagger.Instance.BestRankStage8 == "D")
            {
                dataPoints = 3;
            }

            if (SettingsGamemanagger.Instance.BestRankStage8 == "C")
            {
                dataPoints = 4;
            }

            if (SettingsGamemanagger.Instance.BestRankStage8 == "B")
            {
                dataPoints = 5;
            }

            if (SettingsGamemanagger.Instance.BestRankStage8 == "A")
            {
                dataPoints = 6;
            }

            if (SettingsGamemanagger.Instance.BestRankStage8 == "S")
            {
                dataPoints = 7;
            }
            #endregion

            if (playerPoints > dataPoints)
            {
                #region datapoint to bestRankStage8
                if (playerPoints == 7)
                {
                    SettingsGamemanagger.Instance.BestRankStage8 = "S";
                }

                if (playerPoints == 6)
                {
                    SettingsGamemanagger.Instance.BestRankStage8 = "A";
                }

                if (playerPoints == 5)
                {
                    SettingsGamemanagger.Instance.BestRankStage8 = "B";
                }

                if (playerPoints == 4)
                {
                    SettingsGamemanagger.Instance.BestRankStage8 = "C";
                }

                if (playerPoints == 3)
                {
                    SettingsGamemanagger.Instance.BestRankStage8 = "D";
                }

                if (playerPoints == 2)
                {
                    SettingsGamemanagger.Instance.BestRankStage8 = "E";
                }
                #endregion
            }

            // Clearing stage 8 in story mode sets storyModeCompleted, which StartArcadeMode checks
            // before allowing Turbo speed.
            if (SettingsGamemanagger.Instance.storyMode)
            {
                SettingsGamemanagger.Instance.storyModeCompleted = true;
            }
        }

        // levelsCompleted only grows, so replaying an earlier stage never lowers it; stageNumber
        // equals stageNum as Start passes it.
        if(SettingsGamemanagger.Instance.levelsCompleted < stageNumber)
        {
            SettingsGamemanagger.Instance.levelsCompleted = stageNumber;
        }

        // Persists the best ranks, the progress and the rank points added in Start.
        SettingsGamemanagger.Instance.Save();
    }

    /// <summary>
    /// Arcade mode keeps no per-stage ranks; it marks completion only when stage 8 ends, then
    /// saves, which also persists the rank points.
    /// </summary>
    void FinishArcadeMode()
    {
        if(stageNumber == 8)
        {
            SettingsGamemanagger.Instance.arcadeModeCompleted = true;
        }

        SettingsGamemanagger.Instance.Save();
    }

    /// <summary>
    /// Adds to player 1's running total on the settings object, so points accumulate across stages:
    /// S 10, A 8, B 6, C 4, D 3, E 2, F 1. The comparison is exact, so a rank matching none of
    /// these letters adds nothing.
    /// </summary>
    void PointsForPlayer1()
    {
        if (SettingsGamemanagger.Instance.p1Rank == "S")
        {
            SettingsGamemanagger.Instance.p1RankPoints += 10;
        }

        if (SettingsGamemanagger.Instance.p1Rank == "A")
        {
            SettingsGamemanagger.Instance.p1RankPoints += 8;
        }

        if (SettingsGamemanagger.Instance.p1Rank == "B")
        {
            SettingsGamemanagger.Instance.p1RankPoints += 6;
        }

        if (SettingsGamemanagger.Instance.p1Rank == "C")
        {
            SettingsGamemanagger.Instance.p1RankPoints += 4;
        }

        if (SettingsGamemanagger.Instance.p1Rank == "D")
        {
            SettingsGamemanagger.Instance.p1RankPoints += 3;
        }

        if (SettingsGamemanagger.Instance.p1Rank == "E")
        {
            SettingsGamemanagger.Instance.p1RankPoints += 2;
        }

        if (SettingsGamemanagger.Instance.p1Rank == "F")
        {
            SettingsGamemanagger.Instance.p1RankPoints++;
        }
    }

    /// <summary>
    /// Same scale as PointsForPlayer1, applied to p2RankPoints.
    /// </summary>
    void PointsForPlayer2()
    {
        if (SettingsGamemanagger.Instance.p2Rank == "S")
        {
            SettingsGamemanagger.Instance.p2RankPoints += 10;
        }

        if (SettingsGamemanagger.Instance.p2Rank == "A")
        {
            SettingsGamemanagger.Instance.p2RankPoints += 8;
        }

        if (SettingsGamemanagger.Instance.p2Rank == "B")
        {
            SettingsGamemanagger.Instance.p2RankPoints += 6;
        }

        if (SettingsGamemanagger.Instance.p2Rank == "C")
        {
            SettingsGamemanagger.Instance.p2RankPoints += 4;
        }

        if (SettingsGamemanagger.Instance.p2Rank == "D")
        {
            SettingsGamemanagger.Instance.p2RankPoints += 3;
        }

        if (SettingsGamemanagger.Instance.p2Rank == "E")
        {
            SettingsGamemanagger.Instance.p2RankPoints += 2;
        }

        if (SettingsGamemanagger.Instance.p2Rank == "F")
        {
            SettingsGamemanagger.Instance.p2RankPoints++;
        }
    }

    // Update is called once per frame
    void Update()
    {      

        // The step is scaled by frame time, so the fade takes about the same number of seconds at
        // any frame rate.
        if(fadeScreen)
        {
            if (blackScreen.alpha < 1)
            {
                blackScreen.alpha += screenBlackammount * Time.deltaTime;
            }
        }

        // This test does not depend on fadeScreen, so however the overlay becomes opaque, the
        // level change is scheduled on that frame.
        if (blackScreen.alpha >= 1 && !goToNextStage)
        {
            goToNextStage = true;
            
            // Invoked by name; after timeToChangeLevel seconds the next scene loads.
            Invoke("ChangeLevel", timeToChangeLevel);
        }
    }

    /// <summary>
    /// Start of the presentation, reached only through the by-name Invoke in Start.
    /// </summary>
    void StageCompleted()
    {
        victorySong.Play();

        CanvasLetters.SetActive(true);

        // Started by name, so the coroutine method must keep the name RankCoroutine.
        StartCoroutine("RankCoroutine");
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so these pauses stretch or stop if Time.timeScale changes.
    /// </summary>
    IEnumerator RankCoroutine()
    {
        yield return new WaitForSeconds(3f);

        CanvasLetters.SetActive(false);

        yield return new WaitForSeconds(1f);

        // In arcade mode nothing new is shown in this step, but the same timing still runs before
        // the fade.
        if(SettingsGamemanagger.Instance.storyMode)
        {
            myCanvasRank.SetActive(true);
        }

        yield return new WaitForSeconds(3f);

        // The fade starts only timeToFade seconds after the final three-second wait.
        Invoke("ScreenOff", timeToFade);
    }

    /// <summary>
    /// Only sets the flag; the darkening itself happens frame by frame in Update.
    /// </summary>
    void ScreenOff()
    {
        fadeScreen = true;
    }

    /// <summary>
    /// Reached once, guarded by goToNextStage, and loads LevelToLoad in place of the current scene.
    /// </summary>
    void ChangeLevel()
    {
        SceneManager.LoadScene(LevelToLoad);
    }
}
