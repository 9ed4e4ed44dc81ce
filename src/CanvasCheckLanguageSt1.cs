/*
 * Each time it is enabled, sets the crouch hint to the Spanish text when the language setting is
 * "spanish"; other languages keep the existing text.
 */
using UnityEngine;
using TMPro;

public class CanvasCheckLanguageSt1 : MonoBehaviour
{
    public TMP_Text textCrouch;

    private void OnEnable()
    {
        if (SettingsGamemanagger.Instance.lenguage == "spanish")
        {
            textCrouch.text = "Abajo!";
        }
    }
}
