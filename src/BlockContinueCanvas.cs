/*
 * Keeps both continue canvases switched off and blocked. Whenever either becomes active, Update
 * sets its auto-select timer to 10000 seconds and sets continueBlocked, which makes
 * ContinueCanvas.Update return at once. It then deactivates that canvas.
 */
using UnityEngine;
using Rewired;

public class BlockContinueCanvas: MonoBehaviour
{

    public ContinueCanvas continueCanvas1;
    public ContinueCanvas continueCanvas2;

    // Start is called before the first frame update
    void Start()
    {
        continueCanvas1.timerAutoSelection = 10000f;
        continueCanvas2.timerAutoSelection = 10000f;

        continueCanvas1.continueBlocked = true;
        continueCanvas2.continueBlocked = true;

        continueCanvas1.gameObject.SetActive(false);
        continueCanvas2.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

        // This is checked every frame because a canvas can be activated again after Start has
        // hidden it.
        if (continueCanvas1.gameObject.activeInHierarchy)
        {
            continueCanvas1.timerAutoSelection = 10000f;
            continueCanvas1.continueBlocked = true;
            continueCanvas1.gameObject.SetActive(false);
        }

        if (continueCanvas2.gameObject.activeInHierarchy)
        {
            continueCanvas2.timerAutoSelection = 10000f;
            continueCanvas2.continueBlocked = true;
            continueCanvas2.gameObject.SetActive(false);
        }

    }

}
