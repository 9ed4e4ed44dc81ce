/*
 * Blinks the renderer's material between color1 and color2 every ChangeColorTime seconds. When
 * linked to a Health whose HP falls below 1, it sets the emission to black, switches to color3 and
 * stops blinking.
 */
using UnityEngine;
using TMPro;

public class ChangeMaterialColors : MonoBehaviour
{
    public Material myMat;

    public Color color1;
    public Color color2;
    public Color color3;

    public float ChangeColorTime;
    bool isColor1;

    public bool useHp;
    public Health hpScript;
    void Start()
    {
        // Reading .material gives this renderer its own material instance, so the blinking does
        // not affect other objects that share the asset.
        myMat = GetComponent<MeshRenderer>().material;
        InvokeRepeating("ChangingColors", ChangeColorTime, ChangeColorTime);
    }

    void ChangingColors()
    {
        isColor1 = !isColor1;
        if(isColor1 == true)
        {
            myMat.color = color1;
        }
        else
        {
            myMat.color = color2;
        }
        // Checked after the toggle, so color3 replaces whichever color this tick just set.
        if(useHp && hpScript.CurrentHp < 1f)
        {
            myMat.SetColor("_EmissionColor", Color.black);
            myMat.color = color3;
            CancelInvoke("ChangingColors");
        }
    }
}
