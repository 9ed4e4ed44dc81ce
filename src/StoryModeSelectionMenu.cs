/*
 * Drives the story-mode stage picker. The horizontal axis steps currentOption between 0 and
 * maxOptions, and DataManagger redraws the arrows, stage number, lock status and best-rank image.
 * Submit goes to CheckSelectedLevel, which refuses stages above levelsCompleted and otherwise
 * turns off input and the menu objects. It then starts ChangeSceneee directly for the first stage
 * or activates the weapon-select object for later ones. ChangeSceneee sets goBlack, which Update
 * turns into a music and screen fade before the level loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using com.ootii.Messages;
using Rewired;
using UnityEngine.SceneManagement;

public class StoryModeSelectionMenu : MonoBehaviour
{
    public int playerId; // The Rewired player id of this character
    private Player player; // The Rewired Player

    public bool canPlay;
    /// <summary>
    /// Highest selectable index, inclusive: maxOptions 7 gives eight stages, 0 to 7.
    /// </summary>
    public int maxOptions;
    /// <summary>
    /// Highest unlocked index, copied from the shared settings once in Start. Stages up to and
    /// including it can be played.
    /// </summary>
    public int levelsCompleted;
    public int currentOption;
    /// <summary>
    /// Latch so one push moves one stage. It is cleared when the axis reads exactly zero.
    /// </summary>
    public bool pressingHorizontalAxis;

    [Header("Menu Settings -----------")]
    public Image rankImg;
    public Image statusImg;
    public TMP_Text levelValueText;
    public TMP_Text flechaLeftValueText;
    public TMP_Text flechaRightValueText;

    [Header("Assets Settings -----------")]
    public List<Sprite> rankSprites;
    public List<Sprite> statusSprites;
    public Color flechaOnColor;
    public Color flechaOffColor;

    [Header("Levels Settings -----------")]
    public List<string> levelToLoad;
    public CanvasGroup blackScreen;
    public float fadeSpeed;
    public bool goBlack;
    public AudioSource music;
    public float musicFadeSpeed;

    public AudioSource selectedSound;
    public AudioSource noSound;

    /// <summary>
    /// Hidden once a playable stage is chosen.
    /// </summary>
    public List<GameObject> objectsOff;

    /// <summary>
    /// Weapon-select object activated for every stage except the first.
    /// </summary>
    public GameObject wpnSelectManaggerObj;

    public AudioSource nextMenuSound;

    // Start is called before the first frame update
    void Start()
    {
        // Get the Rewired Player object for this player.
        player = ReInput.players.GetPlayer(playerId);
        levelsCompleted = SettingsGamemanagger.Instance.levelsCompleted;

        DataManagger(currentOption);
    }

    // Update is called once per frame
    void Update()
    {
       if(canPlay)
       {
           if(player.GetAxisRaw("MoveHorizontal")==0)
           {
               pressingHorizontalAxis = false;
           }


           // Only a full reading of exactly 1 or -1 counts, so a partly tilted analog stick does
           // not change stage.
           if(player.GetAxisRaw("MoveHorizontal")==1 && currentOption<maxOptions && !pressingHorizontalAxis)
           {
               pressingHorizontalAxis = true;
               currentOption++;
               DataManagger(currentOption);
           }

            if(player.GetAxisRaw("MoveHorizontal")==-1 && currentOption>0 && !pressingHorizontalAxis)
           {
               pressingHorizontalAxis = true;
               currentOption--;
               DataManagger(currentOption);
           }

           // Pressing UISubmit or Jump this frame confirms. canPlay stays true on a locked stage,
           // so the player can keep browsing.
           if(player.GetButtonDown("UISubmit") || (!player.GetButtonDown("UISubmit") && player.GetButtonDown("Jump")))
           {
               CheckSelectedLevel(currentOption);
           }
       }

        // Runs even with canPlay false, because ChangeSceneee sets goBlack after input has been
        // turned off.
        if(goBlack)
        {
            if(music.volume>0)
            {
                // Both fades are per second: with musicFadeSpeed 0.5, full volume reaches zero in
                // 2 seconds.
                music.volume -= musicFadeSpeed * Time.deltaTime;
            }

            if(blackScreen.alpha<1)
            {
                blackScreen.alpha+= fadeSpeed * Time.deltaTime;
            }
        }

    }

    /// <summary>
    /// Redraws the panel for one stage index. The arrows dim at the ends: at 0 the left arrow uses
    /// flechaOffColor, and at maxOptions the right one does. The number shown is one-based, so
    /// index 0 displays 1.
    /// </summary>
    void DataManagger(int stageValue)
    {
        int showStageValuePlusOne = stageValue+1;
        if(stageValue<1)
        {
            flechaLeftValueText.color = flechaOffColor;
        }

        if(stageValue>=1)
        {
            flechaLeftValueText.color = flechaOnColor;
        }

        if(stageValue<maxOptions)
        {
            flechaRightValueText.color = flechaOnColor;
        }

        if(stageValue>=maxOptions)
        {
            flechaRightValueText.color = flechaOffColor;
        }

        
        //Images
        levelValueText.text = showStageValuePlusOne.ToString();

        // An unlocked stage gets statusSprites[0] and rank sprite 6 as a default, which the rank
        // section below replaces when a best rank is stored. A locked stage changes only the
        // status sprite here.
        if(stageValue<=levelsCompleted)
        {
            statusImg.sprite = statusSprites[0];
            rankImg.sprite = rankSprites[6];
        }

        if(stageValue>levelsCompleted)
        {
            statusImg.sprite = statusSprites[1];
        }

        // Ranks

        if(stageValue==0)
        {
            // Index 0 reads BestRankStage1, and so on up to BestRankStage8 for index 7. Grades map
            // to sprites as S 0, A 1, B 2, C 3, D 4, E 5 and F 6. Any other string keeps the
            // sprite set above, and indexes past 7 have no rank lookup.
            if(SettingsGamemanagger.Instance.BestRankStage1=="S")
            {
                rankImg.sprite = rankSprites[0];
            }

            if(SettingsGamemanagger.Instance.BestRankStage1=="A")
            {
                rankImg.sprite = rankSprites[1];
            }

            if(SettingsGamemanagger.Instance.BestRankStage1=="B")
            {
                rankImg.sprite = rankSprites[2];
            }

            if(SettingsGamemanagger.Instance.BestRankStage1=="C")
            {
                rankImg.sprite = rankSprites[3];
            }

            if(SettingsGamemanagger.Instance.BestRankStage1=="D")
            {
                rankImg.sprite = rankSprites[4];
            }

            if(SettingsGamemanagger.Instance.BestRankStage1=="E")
            {
                rankImg.sprite = rankSprites[5];
            }

            if(SettingsGamemanagger.Instance.BestRankStage1=="F")
            {
                rankImg.sprite = rankSprites[6];
            }
        }

        if(stageValue==1)
        {
            if(SettingsGamemanagger.Instance.BestRankStage2=="S")
            {
                rankImg.sprite = rankSprites[0];
            }

            if(SettingsGamemanagger.Instance.BestRankStage2=="A")
            {
                rankImg.sprite = rankSprites[1];
            }

            if(SettingsGamemanagger.Instance.BestRankStage2=="B")
            {
                rankImg.sprite = rankSprites[2];
            }

            if(SettingsGamemanagger.Instance.BestRankStage2=="C")
            {
                rankImg.sprite = rankSprites[3];
            }

            if(SettingsGamemanagger.Instance.BestRankStage2=="D")
            {
                rankImg.sprite = rankSprites[4];
            }
            if(SettingsGamemanagger.Instance.BestRankStage2=="E")
            {
                rankImg.sprite = rankSprites[5];
            }

            if(SettingsGamemanagger.Instance.BestRankStage2=="F")
            {
                rankImg.sprite = rankSprites[6];
            }
        }

        if(stageValue==2)
        {
            if(SettingsGamemanagger.Instance.BestRankStage3=="S")
            {
                rankImg.sprite = rankSprites[0];
            }

            if(SettingsGamemanagger.Instance.BestRankStage3=="A")
            {
                rankImg.sprite = rankSprites[1];
            }

            if(SettingsGamemanagger.Instance.BestRankStage3=="B")
            {
                rankImg.sprite = rankSprites[2];
            }

            if(SettingsGamemanagger.Instance.BestRankStage3=="C")
            {
                rankImg.sprite = rankSprites[3];
            }

            if(SettingsGamemanagger.Instance.BestRankStage3=="D")
            {
                rankImg.sprite = rankSprites[4];
            }

            if(SettingsGamemanagger.Instance.BestRankStage3=="E")
            {
                rankImg.sprite = rankSprites[5];
            }

            if(SettingsGamemanagger.Instance.BestRankStage3=="F")
            {
                rankImg.sprite = rankSprites[6];
            }
        }

        if(stageValue==3)
        {
            if(SettingsGamemanagger.Instance.BestRankStage4=="S")
            {
                rankImg.sprite = rankSprites[0];
            }

            if(SettingsGamemanagger.Instance.BestRankStage4=="A")
            {
                rankImg.sprite = rankSprites[1];
            }

            if(SettingsGamemanagger.Instance.BestRankStage4=="B")
            {
                rankImg.sprite = rankSprites[2];
            }

            if(SettingsGamemanagger.Instance.BestRankStage4=="C")
            {
                rankImg.sprite = rankSprites[3];
            }

            if(SettingsGamemanagger.Instance.BestRankStage4=="D")
            {
                rankImg.sprite = rankSprites[4];
            }

            if(SettingsGamemanagger.Instance.BestRankStage4=="E")
            {
                rankImg.sprite = rankSprites[5];
            }

            if(SettingsGamemanagger.Instance.BestRankStage4=="F")
            {
                rankImg.sprite = rankSprites[6];
            }
        }

        if(stageValue==4)
        {
            if(SettingsGamemanagger.Instance.BestRankStage5=="S")
            {
                rankImg.sprite = rankSprites[0];
            }

            if(SettingsGamemanagger.Instance.BestRankStage5=="A")
            {
                rankImg.sprite = rankSprites[1];
            }

            if(SettingsGamemanagger.Instance.BestRankStage5=="B")
            {
                rankImg.sprite = rankSprites[2];
            }

            if(SettingsGamemanagger.Instance.BestRankStage5=="C")
            {
                rankImg.sprite = rankSprites[3];
            }

            if(SettingsGamemanagger.Instance.BestRankStage5=="D")
            {
                rankImg.sprite = rankSprites[4];
            }

            if(SettingsGamemanagger.Instance.BestRankStage5=="E")
            {
                rankImg.sprite = rankSprites[5];
            }

            if(SettingsGamemanagger.Instance.BestRankStage5=="F")
            {
                rankImg.sprite = rankSprites[6];
            }
        }

        if(stageValue==5)
        {
            if(SettingsGamemanagger.Instance.BestRankStage6=="S")
            {
                rankImg.sprite = rankSprites[0];
            }

            if(SettingsGamemanagger.Instance.BestRankStage6=="A")
            {
                rankImg.sprite = rankSprites[1];
            }

            if(SettingsGamemanagger.Instance.BestRankStage6=="B")
            {
                rankImg.sprite = rankSprites[2];
            }

            if(SettingsGamemanagger.Instance.BestRankStage6=="C")
            {
                rankImg.sprite = rankSprites[3];
            }

            if(SettingsGamemanagger.Instance.BestRankStage6=="D")
            {
                rankImg.sprite = rankSprites[4];
            }

            if(SettingsGamemanagger.Instance.BestRankStage6=="E")
            {
                rankImg.sprite = rankSprites[5];
            }

            if(SettingsGamemanagger.Instance.BestRankStage6=="F")
            {
                rankImg.sprite = rankSprites[6];
            }
        }

        if(stageValue==6)
        {
            if(SettingsGamemanagger.Instance.BestRankStage7=="S")
            {
                rankImg.sprite = rankSprites[0];
            }

            if(SettingsGamemanagger.Instance.BestRankStage7=="A")
            {
                rankImg.sprite = rankSprites[1];
            }

            if(SettingsGamemanagger.Instance.BestRankStage7=="B")
            {
                rankImg.sprite = rankSprites[2];
            }

            if(SettingsGamemanagger.Instance.BestRankStage7=="C")
            {
                rankImg.sprite = rankSprites[3];
            }

            if(SettingsGamemanagger.Instance.BestRankStage7=="D")
            {
                rankImg.sprite = rankSprites[4];
            }

            if(SettingsGamemanagger.Instance.BestRankStage7=="E")
            {
                rankImg.sprite = rankSprites[5];
            }

            if(SettingsGamemanagger.Instance.BestRankStage7=="F")
            {
                rankImg.sprite = rankSprites[6];
            }

        }

        // Index 7 is the last stage with a rank lookup.
        if(stageValue==7)
        {
            if(SettingsGamemanagger.Instance.BestRankStage8=="S")
            {
                rankImg.sprite = rankSprites[0];
            }

            if(SettingsGamemanagger.Instance.BestRankStage8=="A")
            {
                rankImg.sprite = rankSprites[1];
            }

            if(SettingsGamemanagger.Instance.BestRankStage8=="B")
            {
                rankImg.sprite = rankSprites[2];
            }

            if(SettingsGamemanagger.Instance.BestRankStage8=="C")
            {
                rankImg.sprite = rankSprites[3];
            }

            if(SettingsGamemanagger.Instance.BestRankStage8=="D")
            {
                rankImg.sprite = rankSprites[4];
            }

            if(SettingsGamemanagger.Instance.BestRankStage8=="E")
            {
                rankImg.sprite = rankSprites[5];
            }

            if(SettingsGamemanagger.Instance.BestRankStage8=="F")
            {
                rankImg.sprite = rankSprites[6];
            }
        }
    }

    /// <summary>
    /// Accepts a stage only when its index is at most levelsCompleted. With levelsCompleted 2,
    /// indexes 0 to 2 (shown as 1 to 3) are playable, while index 3 plays noSound.
    /// </summary>
    void CheckSelectedLevel(int stageValue)
    {
        if(stageValue<=levelsCompleted)
        {
            // Input stops first, so a second press cannot select again while the transition runs.
            canPlay = false;

            foreach(GameObject objOff in objectsOff)
            {
                objOff.SetActive(false);
            }

            // The first stage loads directly. Later stages go through weapon selection, which
            // starts ChangeSceneee itself once the players are ready.
            if(currentOption==0)
            {
                StartCoroutine("ChangeSceneee");
                selectedSound.Play();
            }

            if(currentOption>0)
            {
                wpnSelectManaggerObj.SetActive(true);
                nextMenuSound.Play();
            }

            
        }

        if(stageValue>levelsCompleted)
        {
            noSound.Play();
        }
    }

    /// <summary>
    /// Public so the weapon-select script can start it. Waits 2 seconds, starts the fades, and
    /// loads the scene 3 seconds later, 5 seconds after it began.
    /// </summary>
    public IEnumerator ChangeSceneee()
    {
        yield return new WaitForSeconds(2);
        goBlack = true;

        yield return new WaitForSeconds(3);
          
        // currentOption is read at load time; canPlay has been false since the selection, so it
        // still matches the chosen stage.
        SceneManager.LoadScene(levelToLoad[currentOption]);
    }
}
