using System.Collections.Generic;
using UnityEngine;
using TMPro;

/// <summary>
/// Uses fixed indices 0 to 3 for the title, speed, jump and range labels, so the list needs at
/// least four entries.
/// </summary>
public class CanvasSelectionLenguage : MonoBehaviour
{

    public List<TMP_Text> textsCanvas;

    // Start is called before the first frame update
    void Start()
    {

        if(SettingsGamemanagger.Instance.lenguage == "spanish")
        {

            textsCanvas[0].text = "ELEGIR PERSONAJE"; //CHARACTER
            textsCanvas[1].text = "VELOCIDAD"; //SPEED
            textsCanvas[2].text = "SALTO"; //JUMP
            textsCanvas[3].text = "RANGO"; //RANGE

        }

        if (SettingsGamemanagger.Instance.lenguage == "english")
        {

            textsCanvas[0].text = "SELECT CHARACTER"; //CHARACTER
            textsCanvas[1].text = "SPEED"; //SPEED
            textsCanvas[2].text = "JUMP"; //JUMP
            textsCanvas[3].text = "RANGE"; //RANGE

        }

    }

}
