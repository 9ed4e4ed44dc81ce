/*
 * On start, swaps the prompt image to the Xbox sprite when the global settings ask for "xbox"
 * control images; otherwise the image keeps its assigned sprite.
 */
using UnityEngine;
using UnityEngine.UI;


public class CanvasCheckButtonsStyle : MonoBehaviour
{
    
    public Image canvasPush;
    public Sprite xboxtype;
    private void Start()
    {
        if (SettingsGamemanagger.Instance.typeOfControlImages == "xbox")
        {
            canvasPush.sprite = xboxtype;
        }
    }

}
