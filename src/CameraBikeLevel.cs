/*
 * While decrease is set, lowers stageOst volume by ammountdecreaseVol per second of frame time.
 */
using UnityEngine;

public class CameraBikeLevel : MonoBehaviour
{
    public AudioSource stageOst;
    public float ammountdecreaseVol;
    public bool decrease;

    void Update()
    {
        if(decrease == true)
        {
            stageOst.volume -= ammountdecreaseVol * Time.deltaTime;
        }
    }
}
