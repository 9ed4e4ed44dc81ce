/*
 * Caps Time.timeScale every frame, using the shared settings instance's turbo flag and this
 * object's bike-stage flag to pick the cap. It only lowers a scale that is above the cap and never
 * raises one that is below it.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DebugMode : MonoBehaviour
{
    public SettingsGamemanagger myManagger;
    [Header("Canvas settings")]
    public bool showCanvas1;
    public GameObject canvas1Obj;
    public List <TMP_Text> canvas1Texts;
    public bool showCanvas2;
    public GameObject canvas2Obj;
    public List<TMP_Text> canvas2Texts;
    public bool showCanvas3;
    public GameObject canvas3Obj;
    public List<TMP_Text> canvas3Texts;
    public GameObject background;
    public bool isBikeStage;
    /// <summary>
    /// Caps are 1.0 normally, 1.2 on a bike stage, 1.2 in turbo and 1.35 in turbo on a bike stage.
    /// Example: with turbo on and a bike stage, a scale of 1.5 is cut to 1.35 each frame, while a
    /// scale of 0.5 is left alone.
    /// </summary>
    void Update()
    {
        if (SettingsGamemanagger.Instance.turboMode == false)
        {
            if (isBikeStage == true)
            {
                if (Time.timeScale >1.2f)
                {
                    Time.timeScale = 1.2f;
                }

            }

            if (isBikeStage == false)
            {
                if (Time.timeScale > 1f)
                {
                    Time.timeScale = 1f;
                }

            }
        }

        if (SettingsGamemanagger.Instance.turboMode == true)
        {
            if (isBikeStage == true)
            {
                if (Time.timeScale > 1.35f)
                {
                    Time.timeScale = 1.35f;
                }

            }

            if (isBikeStage == false)
            {
                if (Time.timeScale > 1.2f)
                {
                    Time.timeScale = 1.2f;
                }

            }

        }
    }


}
