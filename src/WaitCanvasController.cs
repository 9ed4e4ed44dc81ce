/*
 * While active, waits for SettingsGamemanagger.isFpsPlayMode to turn false, then shows the
 * continue canvas and hides itself.
 */
using UnityEngine;

public class WaitCanvasController : MonoBehaviour
{
    public GameObject continueCanvas;
    // Update is called once per frame
    void Update()
    {
        if(SettingsGamemanagger.Instance.isFpsPlayMode == false)
        {
            continueCanvas.SetActive(true);
            gameObject.SetActive(false);
        }
    }
}
