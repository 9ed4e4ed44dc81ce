/*
 * Holds the campaign option text lists and colors. DifManagger writes difCurrent into the global
 * game difficulty and shows its name in the first value text. 0 shows "Normal" in either language,
 * and 1 is localized.
 */
using System.Collections.Generic;
using UnityEngine;
using Rewired;
using TMPro;

public class CampaignOptions : MonoBehaviour
{

    [Header("Textos Control")]
    public List<TMP_Text> OptionsTexts;
    public List<TMP_Text> OptionsValuesText;

    public Color TextOnColor;
    public Color TextOffColor;

    [Header("Dificultty Control")]

    public int difCurrent = 0;



    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void DifManagger(int currentDif)
    {

        // The stored value comes from the difCurrent field. A difficulty other than 0 or 1 leaves
        // the label unchanged.
        SettingsGamemanagger.Instance.gameDifficulty = difCurrent;

        if(SettingsGamemanagger.Instance.gameDifficulty == 0)
        {
            OptionsValuesText[0].text = "Normal";
        }

        if (SettingsGamemanagger.Instance.gameDifficulty == 1)
        {

            if (SettingsGamemanagger.Instance.lenguage == "english")
            {
                OptionsValuesText[0].text = "Hard";
            }

            if (SettingsGamemanagger.Instance.lenguage == "spanish")
            {
                OptionsValuesText[0].text = "Dificil";
            }

        }

    }

}
