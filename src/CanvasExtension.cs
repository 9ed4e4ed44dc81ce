/*
 * Scales canvasToSize in x and y through flags checked in Update, leaving z alone, and compares
 * only the x scale against the limits. Expand and DownScale start a linear grow to maxLocalScale
 * or a shrink to minLocalScale, both skipped while isBlue is set. IdleState starts a pulse between
 * minLocalIdle and maxLocalIdle, which pauses while either resize flag is still set.
 */
using UnityEngine;

public class CanvasExtension : MonoBehaviour
{
    public GameObject canvasToSize;

    public float maxLocalScale;
    public float minLocalScale;

    public float ammountIncrease;

    bool UpSize;
    bool DownSize;

    public bool up;
    bool down;

    public float maxLocalIdle;
    public float minLocalIdle;

    public float speedIdle;

    public bool isBlue;

    public CanvasGroup canvass;

    bool IdleScaling;

    private void Update()
    {
        if (UpSize && isBlue == false)
        {
            // E.g. with ammountIncrease 2 at 0.02 s per frame, this adds 0.04 to x and y each
            // frame until x reaches maxLocalScale.
            canvasToSize.transform.localScale += new Vector3(ammountIncrease * Time.deltaTime, ammountIncrease * Time.deltaTime, 0);
            if (canvasToSize.transform.localScale.x >= maxLocalScale)
            {
                UpSize = false;
            }
        }

        if (DownSize && isBlue == false)
        {
            canvasToSize.transform.localScale -= new Vector3(ammountIncrease * Time.deltaTime, ammountIncrease * Time.deltaTime, 0);
            if (canvasToSize.transform.localScale.x <= minLocalScale)
            {
                DownSize = false;
            }
        }

        // The pulse flips between up and down at each limit; down starts false, so it moves only
        // if up is already true, and IdleStateOff keeps the current direction for the next start.
        if(IdleScaling && !UpSize && !DownSize)
        {
            if (up)
            {               
                    canvasToSize.transform.localScale += new Vector3(speedIdle * Time.deltaTime, speedIdle * Time.deltaTime, 0);
                    if (canvasToSize.transform.localScale.x >= maxLocalIdle)
                    {
                        up = false;
                        down = true;
                    }                
            }
            if (down)
            {                           
                    canvasToSize.transform.localScale -= new Vector3(speedIdle * Time.deltaTime , speedIdle * Time.deltaTime, 0);
                    if (canvasToSize.transform.localScale.x <= minLocalIdle)
                    {
                        down = false;
                        up = true;
                    }
            }
        }
    }

    public void Expand()
    {
        UpSize = true;
    }

    public void DownScale()
    {
        DownSize = true;       
    }

    public void IdleState()
    {
        IdleScaling = true;
    }

    public void IdleStateOff()
    {
        IdleScaling = false;
    }
}
