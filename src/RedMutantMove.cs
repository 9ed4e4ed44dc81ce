/*
 * Walks a boss to its intro position and turns its child model toward one of three stored
 * rotations. During the intro, coming within distanceRotIntro along Z starts a left turn for the
 * red boss or a right turn otherwise. Other code can set rotateLeft, rotateRight or rotateCenter
 * directly, and each flag clears once the model reaches its target. Several flags can be on in the
 * same frame, and their steps are applied in right, left, center order.
 */
using UnityEngine;

public class RedMutantMove : MonoBehaviour {
    [Header("General Settings -----------")]
    public bool isRedBoss;
    public Health hpScript;

    //childRotation
    [Header("Child Settings -----------")]
    public Animator anim;
    public GameObject model3d;
    public Quaternion childRotRight;
    public Quaternion childRotLeft;
    public Quaternion childRotCenter;
    public float rotchildSpeed;

    //intro
    [Header("Intro Settings -----------")]
    public bool OnIntro;
    public float introSpeed;
    public Transform introPos;
    public bool introRotLeft;
    public bool rotateLeft;
    public bool rotateRight;
    public bool rotateCenter;
    public float distanceRotIntro;

    // Update is called once per frame
    void Update()
    {
        if (OnIntro) //intro
        {
            transform.position = Vector3.MoveTowards(transform.position, introPos.position, introSpeed * Time.deltaTime);
            // MoveTowards lands exactly on introPos, so this test succeeds and stops the walk
            // animation.
            if (transform.position == introPos.position)
            {
                OnIntro = false;
                anim.SetBool("walk", false);
            }

            // Only the Z gap counts, so the turn starts at the same depth no matter how far off to
            // the side the boss is.
            float distance = Mathf.Abs(transform.position.z - introPos.position.z);

            if(distance < distanceRotIntro && isRedBoss)
            {
                rotateLeft = true;
            }

            if (distance < distanceRotIntro && !isRedBoss)
            {
                rotateRight = true;
            }
        }

        if (rotateRight)
        {
            // rotchildSpeed is scaled by 100 into degrees per second. For example, 1.5 gives 150°
            // per second, so a 90° turn takes about 0.6 seconds.
            float rotStep = rotchildSpeed * 100 * Time.deltaTime;
            model3d.transform.rotation = Quaternion.RotateTowards(model3d.transform.rotation, childRotRight, rotStep);

            // RotateTowards stops on the target without overshooting, and Unity's quaternion
            // equality allows tiny differences, so the flag clears on arrival.
            if (model3d.transform.rotation == childRotRight)
            {
                rotateRight = false;
            }
        }

        if (rotateLeft)
        {
            float rotStep = rotchildSpeed * 100 * Time.deltaTime;
            model3d.transform.rotation = Quaternion.RotateTowards(model3d.transform.rotation, childRotLeft, rotStep);

            if (model3d.transform.rotation == childRotLeft)
            {
                rotateLeft = false;
            }
        }

        // Center is applied after the other two, so with several flags set it gets the last step
        // each frame.
        if (rotateCenter)
        {
            float rotStep = rotchildSpeed * 100 * Time.deltaTime;
            model3d.transform.rotation = Quaternion.RotateTowards(model3d.transform.rotation, childRotCenter, rotStep);

            if (model3d.transform.rotation == childRotCenter)
            {
                rotateCenter = false;
            }
        }
    }
}
