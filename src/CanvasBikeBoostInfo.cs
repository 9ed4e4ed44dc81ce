/*
 * Holds references for a bike boost display; it has no behaviour, so other code must use these
 * fields.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class CanvasBikeBoostInfo : MonoBehaviour
{
    public TMP_Text textCounter;
    public CanvasGroup canvasGroup;
    public Slider sliderCanvas;
    public GameObject textDamageBoost;
    public TMP_Text textDamageBoosttxt;
    public Image fillImage;
    public BikeBigSensor sensorScript;

    
}
