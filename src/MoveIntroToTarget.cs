/*
 * Slides an intro element toward a target each frame and, on arrival, fires the camera shake and
 * intro sounds chosen by its flags, then disables itself so they fire only once.
 */
using TMPro;
using UnityEngine;

public class MoveIntroToTarget : MonoBehaviour
{
    public Transform target;
    public float speed;
    public CamShakeMainMenu camScript;
    public bool imBackGroundText;
    public bool firstLetter;
    public IntroMainMenu introScript;
    public bool completeTitle;
    

    private void Update()
    {
        // Speed is scaled by 100, so speed 2 moves 200 units per second.
        transform.position = Vector3.MoveTowards(transform.position, target.position, speed*100* Time.deltaTime);
        if (transform.position == target.position)
        {
            if (imBackGroundText)
            {
                camScript.camNormalShake();
                introScript.PlayBig();
            }
            if (firstLetter)
            {
                introScript.PlaySmall();
            }
            if(completeTitle)
            {
                introScript.PlayBig();
            }
            enabled = false;
        }
    }


}
