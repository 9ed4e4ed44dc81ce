/*
 * Groups inspector-assigned references to one player's HUD pieces: weapon letter lists, bomb and
 * life texts, fire sliders with their fills and dimming overlays, and the data, continue and
 * game-over canvases. It has no methods and only holds these references.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PlayerHolderDataCanvas : MonoBehaviour
{
    public List<GameObject> canvasLettersA;

    public List<GameObject> canvasLettersB;

    public TMP_Text bombText;

    public TMP_Text LifeText;

    public GameObject skullImg;

    public GameObject hearthImg;

    public Slider fireSlider;

    public Slider fireSliderBSlot;

    public GameObject myDataCanvas;

    public GameObject myContinueCanvas;

    public GameObject GameOverCanvas;

    public GameObject wpnAbackground;

    public GameObject wpnBbackground;

    public GameObject fillSliderA;

    public GameObject fillSliderB;

    public GameObject OpacarAFill;

    public GameObject OpacarBFill;
}
