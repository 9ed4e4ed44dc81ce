/*
 * Shrinks a button evenly on all axes at speedCompress per second until its x scale reaches 0.49,
 * then pins all three axes at 0.49.
 */
using UnityEngine;

public class ComprimirButtonHold : MonoBehaviour
{
    public GameObject button;
    public float speedCompress;

    // Update is called once per frame
    void Update()
    {
        if(button.transform.localScale.x > 0.49f)
        {
            button.transform.localScale -= new Vector3(speedCompress * Time.deltaTime, speedCompress * Time.deltaTime, speedCompress * Time.deltaTime);
        }

        if(button.transform.localScale.x <= 0.49f)
        {
            button.transform.localScale = new Vector3(0.49f, 0.49f, 0.49f);
        }
    }
}
