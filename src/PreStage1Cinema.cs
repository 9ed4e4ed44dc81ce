/*
 * Runs a timed dialog sequence and optional black-screen fades for a cutscene. After
 * timeStartDialogs seconds, StartDialogs picks the language from the shared settings and shows the
 * first line. DialogOnOff then reschedules itself with Invoke once per line, setting the speaker
 * portrait and the text. Separately, BlackScreenLoop sets goBlack at listed times, and Update
 * fades the black screen up, holds it, then fades it back down.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PreStage1Cinema : MonoBehaviour
{
    public Image currentCharacterPicture;
    public List <Sprite> charactersPictures;
    public TMP_Text currentText;
    public int currentDialogNum;
    /// <summary>
    /// These are parallel lists indexed by currentDialogNum. The count of dialogsEng sets the line
    /// total, so dialogsEsp and charTalking need at least that many entries and timeNextDialog
    /// needs at least one fewer.
    /// </summary>
    public List <string> dialogsEsp;
    public List<string> dialogsEng;

    public List<float> timeNextDialog;
    public List<string> charTalking;
    public bool spanish;
    public float timeStartDialogs;

    public AudioSource radioSound;
    public bool endScene;

    public bool usingBlackScreen;
    public CanvasGroup blackScreen;
    public float fadeSpeed;
    public float timeBlackhold;
    public float elapsedHoldTime;
    public bool goBlack;
    public bool resetBlack;
    public List<float> timesCallBlackScreens;

    private void Start()
    {
        Invoke("StartDialogs", timeStartDialogs);
        if(usingBlackScreen == true)
        {
            StartCoroutine("BlackScreenLoop");
        }
    }

    void Update()
    {
        if (usingBlackScreen == true)
        {

            if (goBlack == true)
            {
                if(blackScreen.alpha <1)
                {
                    blackScreen.alpha += fadeSpeed * Time.deltaTime;
                }

                // Hold time is counted once alpha passes 0.9, and after timeBlackhold seconds the
                // fade reverses. The modulo keeps the overshoot: with a 1 s hold and 1.03 s
                // elapsed, 0.03 s carries into the next hold.
                if (blackScreen.alpha > 0.9f)
                {
                    elapsedHoldTime += Time.deltaTime;

                    if (elapsedHoldTime >= timeBlackhold)
                    {
                        elapsedHoldTime = elapsedHoldTime % timeBlackhold;
                        goBlack = false;
                        resetBlack = true;
                    }
                }
            }

            if(resetBlack == true)
            {
                if(blackScreen.alpha >0)
                {
                    blackScreen.alpha -= fadeSpeed * Time.deltaTime;
                }

                if(blackScreen.alpha <=0)
                {
                    resetBlack = false;
                }
            }
        }
      
    }

    /// <summary>
    /// The waits run one after another, so each time is measured from the previous trigger, not
    /// from the start of the scene.
    /// </summary>
    IEnumerator BlackScreenLoop() {
        yield return new WaitForSeconds(timesCallBlackScreens[0]);
        goBlack = true;
        yield return new WaitForSeconds(timesCallBlackScreens[1]);
        goBlack = true;
        yield return new WaitForSeconds(timesCallBlackScreens[2]);
        goBlack = true;
        yield return new WaitForSeconds(timesCallBlackScreens[3]);
        goBlack = true;
        yield return new WaitForSeconds(timesCallBlackScreens[4]);
        goBlack = true;

    }

        void DialogOnOff()
    {
        if(endScene == true)
        {
            if(currentDialogNum == 14 || currentDialogNum == 19)
            {
                radioSound.Play();
            }
        }

        // Speaker names map to portrait indices 0 to 3; any other name keeps the previous
        // portrait.
        if (charTalking[currentDialogNum] == "Ray")
        {
            currentCharacterPicture.sprite = charactersPictures[0];
        }
        if (charTalking[currentDialogNum] == "Asuna")
        {
            currentCharacterPicture.sprite = charactersPictures[1];
        }
        if (charTalking[currentDialogNum] == "Kleng")
        {
            currentCharacterPicture.sprite = charactersPictures[2];
        }
        if (charTalking[currentDialogNum] == "Boss")
        {
            currentCharacterPicture.sprite = charactersPictures[3];
        }

        if (spanish == true)
        {
            currentText.text = dialogsEsp[currentDialogNum];
        }
        else
        {
            currentText.text = dialogsEng[currentDialogNum];
        }
       
        if(currentDialogNum < dialogsEng.Count - 1)
        {
            Invoke("DialogOnOff", timeNextDialog[currentDialogNum]);
            currentDialogNum = currentDialogNum + 1;
        }
    }

    void StartDialogs()
    {
        // Only ever sets Spanish; for any other language, the inspector value of spanish stays.
        if (SettingsGamemanagger.Instance.lenguage == "spanish")
        {
            spanish = true;
        }
        DialogOnOff();
        // The portrait is switched on only after the first line's sprite and text are set.
        currentCharacterPicture.gameObject.SetActive(true);
    }
}
