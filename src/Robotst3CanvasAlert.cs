/*
 * Pulses an alert canvas. Its x and y scale grow by ammountIncrease per second until x reaches
 * maxLocalScale, then snap back to minLocalScale and the alert sound plays. With min 1, max 2 and
 * amount 4, each pulse lasts about 0.25 s.
 */
using UnityEngine;

public class Robotst3CanvasAlert : MonoBehaviour
{
    public GameObject canvasToSize;
    public float maxLocalScale;
    public float minLocalScale;
    public float ammountIncrease;

    public bool UpSize;

    public AudioSource alertSound;



    void Start()
    {
        UpSize=true;
    }

    // Update is called once per frame
    void Update()
    {
        if(UpSize)
        {
            canvasToSize.transform.localScale +=new Vector3(ammountIncrease*Time.deltaTime,ammountIncrease*Time.deltaTime,0);
            if(canvasToSize.transform.localScale.x>=maxLocalScale)
            {
                // The reset also sets z to the minimum, although growth never changes z.
                canvasToSize.transform.localScale=new Vector3(minLocalScale,minLocalScale,minLocalScale);
                alertSound.Play();
            }
        }
    }
}
