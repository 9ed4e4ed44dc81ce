/*
 * Shows the end-of-stage rank screen. Awake switches both panels to their Spanish sprites when
 * that language is set. Start shows the panel of each player who is not game over and turns on the
 * letter object that matches that player's rank in the global settings. For player one, it also
 * checks for a stage achievement.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CanvasRank : MonoBehaviour
{

    public GameObject p1Canvas;
    public GameObject p2Canvas;

    /// <summary>
    /// Letter objects are indexed by rank in the order S, A, B, C, D, E, F, so both lists need at
    /// least seven entries.
    /// </summary>
    public List<GameObject> myLetters;
    public List<GameObject> myLettersp2;

    public string p1Rank;
    public string p2Rank;

    public Sprite lenguajeCanvas;
    public Sprite lenguajeCanvasp2;

    /// <summary>
    /// Selects which of the eight stage achievements CheckAchievement can unlock. Values outside
    /// 1..8 unlock none.
    /// </summary>
    public int stageNum;

    void Awake()
    {

        // Only Spanish changes the sprites. Any other language keeps what the Image components
        // already show.
        if(SettingsGamemanagger.Instance.lenguage == "spanish")
        {
            p1Canvas.GetComponent<Image>().sprite = lenguajeCanvas;
            p2Canvas.GetComponent<Image>().sprite = lenguajeCanvasp2;
        }

    }

    void Start()
    {

        if (!SettingsGamemanagger.Instance.p1GameOver)
        {
            p1Canvas.SetActive(true);

            // All player-one letters are hidden first, so only the one GetImg turns on stays
            // visible.
            foreach(GameObject x in myLetters)
            {
                x.SetActive(false);
            }

            GetImg();
            CheckAchievement();
        }

        if (!SettingsGamemanagger.Instance.p2GameOver)
        {
            p2Canvas.SetActive(true);
            GetImg2();
        }

    }

    /// <summary>
    /// For example, a rank of "B" activates myLetters[2]. A rank outside S to F leaves every letter
    /// hidden.
    /// </summary>
    private void GetImg()
    {

        if (SettingsGamemanagger.Instance.p1Rank == "S")
        {
            myLetters[0].SetActive(true);
        }

        if (SettingsGamemanagger.Instance.p1Rank == "A")
        {
            myLetters[1].SetActive(true);
        }

        if (SettingsGamemanagger.Instance.p1Rank == "B")
        {
            myLetters[2].SetActive(true);
        }

        if (SettingsGamemanagger.Instance.p1Rank == "C")
        {
            myLetters[3].SetActive(true);
        }

        if (SettingsGamemanagger.Instance.p1Rank == "D")
        {
            myLetters[4].SetActive(true);
        }

        if (SettingsGamemanagger.Instance.p1Rank == "E")
        {
            myLetters[5].SetActive(true);
        }

        if (SettingsGamemanagger.Instance.p1Rank == "F")
        {
            myLetters[6].SetActive(true);
        }

    }

    private void GetImg2()
    {
        if (SettingsGamemanagger.Instance.p2Rank == "S")
        {
            myLettersp2[0].SetActive(true);
        }

        if (SettingsGamemanagger.Instance.p2Rank == "A")
        {
            myLettersp2[1].SetActive(true);
        }

        if (SettingsGamemanagger.Instance.p2Rank == "B")
        {
            myLettersp2[2].SetActive(true);
        }

        if (SettingsGamemanagger.Instance.p2Rank == "C")
        {
            myLettersp2[3].SetActive(true);
        }

        if (SettingsGamemanagger.Instance.p2Rank == "D")
        {
            myLettersp2[4].SetActive(true);
        }

        if (SettingsGamemanagger.Instance.p2Rank == "E")
        {
            myLettersp2[5].SetActive(true);
        }

        if (SettingsGamemanagger.Instance.p2Rank == "F")
        {
            myLettersp2[6].SetActive(true);
        }

    }

    private void CheckAchievement()
    {

        // The achievement is set only when all of these hold: player two is game over, coop is
        // off, player one's character is not "Z", Steam is initialized, and player one has an S
        // rank.
        if (SettingsGamemanagger.Instance.p2GameOver && !SettingsGamemanagger.Instance.coopMode && SettingsGamemanagger.Instance.p1Character != "Z" && SteamManager.Initialized && SettingsGamemanagger.Instance.p1Rank == "S")
        {
            if (stageNum == 1)
            {
                // StoreStats follows each SetAchievement so the unlock is sent to Steam.
                Steamworks.SteamUserStats.SetAchievement("ST1S");
                Steamworks.SteamUserStats.StoreStats();
            }

            if (stageNum == 2)
            {
                Steamworks.SteamUserStats.SetAchievement("ST2S");
                Steamworks.SteamUserStats.StoreStats();
            }

            if (stageNum == 3)
            {
                Steamworks.SteamUserStats.SetAchievement("ST3S");
                Steamworks.SteamUserStats.StoreStats();
            }

            if (stageNum == 4)
            {
                Steamworks.SteamUserStats.SetAchievement("ST4S");
                Steamworks.SteamUserStats.StoreStats();
            }

            if (stageNum == 5)
            {
                Steamworks.SteamUserStats.SetAchievement("ST5S");
                Steamworks.SteamUserStats.StoreStats();
            }

            if (stageNum == 6)
            {
                Steamworks.SteamUserStats.SetAchievement("ST6S");
                Steamworks.SteamUserStats.StoreStats();
            }

            if (stageNum == 7)
            {
                Steamworks.SteamUserStats.SetAchievement("ST7S");
                Steamworks.SteamUserStats.StoreStats();
            }

            if (stageNum == 8)
            {
                Steamworks.SteamUserStats.SetAchievement("ST8S");
                Steamworks.SteamUserStats.StoreStats();
            }

        }

    }

}
