/*
 * Pulses a UI object's scale between a minimum and a maximum. It always grows first, then either
 * shrinks back at the same rate or, when isHold is set, snaps straight to the minimum. The UpSize
 * and DownSize flags select the current phase.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasPushStage1 : MonoBehaviour
{
    public GameObject canvasToSize;
    public float maxLocalScale;
    public float minLocalScale;
    public float ammountIncrease;
    /// <summary>
    /// Growing phase. Start sets it, so the cycle begins by enlarging.
    /// </summary>
    bool UpSize;
    bool DownSize;
    public Image ButtonImg;
    public Sprite xboxSprite;
    public bool fixedSprite;
    public bool isHold;
    // Start is called before the first frame update
    void Start()
    {

        // Uses the Xbox sprite only when the settings name "xbox" and the sprite is not fixed.
        if(fixedSprite == false && SettingsGamemanagger.Instance.typeOfControlImages == "xbox")
        {
            ButtonImg.sprite = xboxSprite;
        }

        UpSize = true;
    }

    // Update is called once per frame
    void Update()
    {
        // Only x is tested against the limits, and y changes by the same amount. For example,
        // ammountIncrease 2 at 60 fps adds about 0.033 per frame.
        if (UpSize == true)
        {
            canvasToSize.transform.localScale += new Vector3(ammountIncrease * Time.deltaTime, ammountIncrease * Time.deltaTime, 0f);

            if (canvasToSize.transform.localScale.x >= maxLocalScale)
            {
                UpSize = false;
                DownSize = true;
            }
        }

        if(DownSize == true)
        {
            if (isHold == false)
            {
                canvasToSize.transform.localScale -= new Vector3(ammountIncrease * Time.deltaTime, ammountIncrease * Time.deltaTime, 0f);

                if (canvasToSize.transform.localScale.x <= minLocalScale)
                {
                    UpSize = true;
                    DownSize = false;
                }
            }

            // With isHold the shrink is skipped and the scale jumps to minLocalScale with z set to
            // 0, so growth resumes on the next frame.
            if(isHold == true)
            {
                canvasToSize.transform.localScale = new Vector3(minLocalScale, minLocalScale, 0f);
                UpSize = true;
                DownSize = false;
            }
        }
    }
}
