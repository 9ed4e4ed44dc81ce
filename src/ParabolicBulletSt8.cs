/*
 * Drives one of several boss projectiles, chosen by its flags. Every enable launches an arc from
 * startPoint to endPoint over duration seconds, moving either this object or thirdCharacter. On
 * arrival the flags pick the next phase. A gold single flies straight to finalTarget, and a gold
 * big pulses and fires three waves of child bullets. A white magnetic bullet orbits
 * rotationCenter, and a white big pulses, shrinks over three waves, bounces sideways, then
 * explodes with its two orbiting bullets. A white single walks a list of waypoints. OnDisable
 * resets the big variants so the object can be pooled and launched again.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParabolicBulletSt8 : MonoBehaviour
{
    public float maxHeight = 5f;
    public float duration = 2f;

    [Header("go Settings -----------")]

    public Vector3 startPoint;
    public Vector3 endPoint;
    private float startTime;
    public bool go;
    private float timeSinceStart;
    public bool takeOnce;
    public bool useThirdCharacter;
    public GameObject thirdCharacter;

    [Header("Gold Bullet Single Settings -----------")]

    public bool goldSingleBullet;
    public Vector3 finalTarget;
    public float speed;
    public bool moveGoldSingle;
    public bool imBigGoldBullet;
    public string goldTag;

    [Header("Gold Bullet Big Settings -----------")]

    public bool goldBigBullet;
    public List<GameObject> myBullets;
    public bool sizeUp;
    public float maxSize;
    public float minSize;
    public bool bigBulletAction;
    private float elapsedShoot;
    public float nextShot;
    public int currentShot;
    public GameObject sphereChild;
    public float sizespeed;
    public AudioSource bigShootSound;

    [Header("White Bullet Single Settings -----------")]

    public bool magneticBulletWhite;
    public bool rotateAround;
    public Transform rotationCenter;
    public float rotationRadius;
    public float angularSpeed;
    public float posx,posY,angle;
    private float elapsedIdle;
    public float maxTimeIdle;
    public float rotSpeed;

    [Header("White Bullet Big Settings -----------")]

    public bool sizeUpW;
    public float maxSizeW;
    public float minSizeW;
    public bool bigBulletActionW;
    private float elapsedShootW;
    public float nextShotW;
    public int currentShotW;
    public GameObject sphereChildW;
    public float sizespeedW;
    public bool bigWhiteBulletCenter;
    private bool scaleBigWhite;
    public bool moveRightBW;
    public float speedRBW;
    private bool readyToMoveBW;
    public float timeToMoveBW;
    public List<GameObject> BwBullets;
    public string explotionTagBW;

    [Header("White Bullet Singlesss Settings -----------")]

    public bool singleWhite;
    public bool moveWhiteSingle;
    public float speedSingleWhite;
    public List<Vector3> targetList;
    public int currentTargetList;

    /// <summary>
    /// Clearing takeOnce makes the next Update take a fresh start time, so a re-enabled bullet
    /// replays its arc from the beginning.
    /// </summary>
    private void OnEnable()
    {
        takeOnce = false;
        go = true;
    }

    private void Update()
    {
        if (go)
        {

            if (!takeOnce)
            {
                startTime = Time.time;
                takeOnce = true;
            }

            if (takeOnce)
            {
                timeSinceStart = Time.time - startTime;
                // t is the elapsed time divided by duration, held to the range 0 to 1. With
                // duration 2, one second in gives t 0.5: the point halfway between the two ends,
                // lifted by maxHeight.
                float percentageComplete = Mathf.Clamp01(timeSinceStart / duration);


                Vector3 currentPosition = CalculateParabolicPosition(startPoint, endPoint, percentageComplete, maxHeight);
                if (!useThirdCharacter)
                {
                    transform.position = currentPosition;
                }
                if (useThirdCharacter)
                {
                    // When a third character is moved instead, the arrival test below reads its
                    // position.
                    thirdCharacter.transform.position = currentPosition;
                }
            }
            // At t 1 the arc returns endPoint plus a tiny sine remainder, which Vector3's
            // approximate equality still treats as equal.
            if ((useThirdCharacter ? thirdCharacter.transform.position : transform.position) == endPoint)
            {
                go = false;
                takeOnce = false;
                if (goldSingleBullet)
                {
                    moveGoldSingle = true;
                }
                if (goldBigBullet)
                {
                    bigBulletAction = true;
                }
                if (magneticBulletWhite)
                {
                    rotateAround = true;
                }
                if (bigWhiteBulletCenter)
                {
                    scaleBigWhite = true;
                    Invoke("StartTheBWMove", timeToMoveBW);
                }
                if (singleWhite)
                {
                    moveWhiteSingle = true;
                }
            }
            // The gold big sphere already pulses during the flight; after arrival, GoldBigManagger
            // keeps it pulsing.
            if (goldBigBullet)
            {
                GoldBigAnimation();
            }
        }




        if (moveGoldSingle)
        {
            GoldSingleManagger();
        }
        if (bigBulletAction)
        {
            GoldBigManagger();
        }
        if (rotateAround)
        {
            RotateMagnetic();
        }
        // Runs every frame for the white big variant, in flight as well, but the waves and the
        // sideways motion wait for scaleBigWhite, which is set on arrival.
        if (bigWhiteBulletCenter)
        {
            SizeBigWhite();
        }
        if (moveWhiteSingle)
        {
            WhiteSingleMovement();
        }
    }

    /// <summary>
    /// The lift is sin(pi times t) times height along world up (y): zero at both ends and full
    /// height at t 0.5.
    /// </summary>
    private Vector3 CalculateParabolicPosition(Vector3 start, Vector3 end, float t, float height)
    {
        // Calculate a parabolic height factor based on t using a sine function
        float zOffset = Mathf.Sin(t * Mathf.PI);

        // Calculate the current position by blending between the start and end points
        return Vector3.Lerp(start, end, t) + Vector3.up * zOffset * height;
    }

    /// <summary>
    /// Moves toward the current waypoint at speedSingleWhite per second and advances on exact
    /// arrival. Past the last waypoint, the index goes back to 0 and the object deactivates.
    /// targetList must hold at least one point.
    /// </summary>
    void WhiteSingleMovement()
    {
        transform.position = Vector3.MoveTowards(transform.position, targetList[currentTargetList], speedSingleWhite * Time.deltaTime);
        if (transform.position == targetList[currentTargetList])
        {
            if (currentTargetList < targetList.Count)
            {
                currentTargetList++;
            }
            if (currentTargetList >= targetList.Count)
            {
                currentTargetList = 0;
                gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Places the object on a circle of rotationRadius around rotationCenter in x and y, keeping
    /// its own z. Cos and Sin take angle in radians, so angularSpeed 3.14 gives about half a turn
    /// per second.
    /// </summary>
    void RotateMagnetic()
    {
        posx = rotationCenter.position.x + Mathf.Cos(angle) * rotationRadius;
        posY = rotationCenter.position.y + Mathf.Sin(angle) * rotationRadius;
        transform.position = new Vector3(posx, posY, transform.position.z);

        angle += Time.deltaTime * angularSpeed;

        if (angle >= 360f)
        {
            angle = 0f;
        }
    }

    /// <summary>
    /// Bounces the white sphere's scale between minSizeW and maxSizeW at sizespeedW per second.
    /// Both checks run on the same frame, so a turn-around frame also takes one step the other way.
    /// </summary>
    void SizeBigWhite()
    {
        if (sizeUpW)
        {
            sphereChildW.transform.localScale = sphereChildW.transform.localScale + new Vector3(sizespeedW * Time.deltaTime, sizespeedW * Time.deltaTime, sizespeedW * Time.deltaTime);

            if (sphereChildW.transform.localScale.x >= maxSizeW)
            {
                sizeUpW = false;
            }
        }
        if (!sizeUpW)
        {
            sphereChildW.transform.localScale = sphereChildW.transform.localScale - new Vector3(sizespeedW * Time.deltaTime, sizespeedW * Time.deltaTime, sizespeedW * Time.deltaTime);

            if (sphereChildW.transform.localScale.x <= minSizeW)
            {
                sizeUpW = true;
            }
        }

        // Fires the three size waves, one every nextShotW seconds. The modulo keeps the overshoot:
        // with nextShotW 1 and a frame ending at 1.02 s, the next count starts at 0.02. The
        // sideways motion sits inside this block, so it stops too once three waves are done.
        if (currentShotW < 3 && scaleBigWhite)
        {
            elapsedShootW += Time.deltaTime;
            if (elapsedShootW >= nextShotW)
            {
                NewSizeWhiteBig(currentShotW);
                currentShotW++;
                elapsedShootW %= nextShotW;
            }

            // Starts timeToMoveBW seconds after arrival. The object moves along its local x but
            // turns around at world x of -5.75 and 5.75.
            if (readyToMoveBW)
            {
                if (moveRightBW)
                {
                    transform.Translate(speedRBW * Time.deltaTime, 0, 0);
                    if (transform.position.x >= 5.75f)
                    {
                        moveRightBW = false;
                    }
                }
                if (!moveRightBW)
                {
                    transform.Translate(-speedRBW * Time.deltaTime, 0, 0);
                    if (transform.position.x <= -5.75f)
                    {
                        moveRightBW = true;
                    }
                }
            }
        }
    }

    void StartTheBWMove()
    {
        readyToMoveBW = true;
    }

    /// <summary>
    /// Each wave narrows the pulse range: 0.55 to 0.4, then 0.4 to 0.25, then 0.25 to 0.1. The last
    /// wave hides the sphere and calls OffBW one second later.
    /// </summary>
    void NewSizeWhiteBig(int wave)
    {
        if (wave == 0)
        {
            maxSizeW = 0.55f;
            minSizeW = 0.4f;
        }
        if (wave == 1)
        {
            maxSizeW = 0.4f;
            minSizeW = 0.25f;
        }
        if (wave == 2)
        {
            maxSizeW = 0.25f;
            minSizeW = 0.1f;
            sphereChildW.SetActive(false);
            Invoke("OffBW", 1f);
        }
    }

    /// <summary>
    /// Takes up to three explosions from the pool: one at the sphere and one at each of the first
    /// two BwBullets, so that list needs at least two entries. A null from the pool just skips that
    /// explosion. Deactivating this object afterwards triggers OnDisable's reset.
    /// </summary>
    void OffBW()
    {
        GameObject newExplotion = ObjectPooler.SharedInstance.GetPooledObject(explotionTagBW);
        if (newExplotion != null)
        {
            newExplotion.transform.position = sphereChildW.transform.position;
            newExplotion.SetActive(true);
        }
        GameObject newExplotion2 = ObjectPooler.SharedInstance.GetPooledObject(explotionTagBW);
        if (newExplotion2 != null)
        {
            newExplotion2.transform.position = BwBullets[0].transform.position;
            newExplotion2.SetActive(true);
        }
        GameObject newExplotion3 = ObjectPooler.SharedInstance.GetPooledObject(explotionTagBW);
        if (newExplotion3 != null)
        {
            newExplotion3.transform.position = BwBullets[1].transform.position;
            newExplotion3.SetActive(true);
        }
        sphereChildW.SetActive(false);
        foreach (GameObject wBulltets in BwBullets)
        {
            wBulltets.SetActive(false);
        }
        gameObject.SetActive(false);
    }

    /// <summary>
    /// A straight flight to finalTarget. On arrival the object deactivates and moves back to
    /// startPoint; the big variant first spawns a pooled explosion tagged goldTag.
    /// </summary>
    void GoldSingleManagger()
    {

        transform.position = Vector3.MoveTowards(transform.position, finalTarget, speed * Time.deltaTime);

        if (transform.position == finalTarget)
        {
            moveGoldSingle = false;
            
            if (!imBigGoldBullet)
            {
                gameObject.SetActive(false);
                transform.position = startPoint;
            }
            
            if (imBigGoldBullet)
            {
                GameObject newExplotion = ObjectPooler.SharedInstance.GetPooledObject(goldTag);
                if (newExplotion != null)
                {
                    newExplotion.transform.position = transform.position;
                    newExplotion.SetActive(true);
                }
                gameObject.SetActive(false);
                transform.position = startPoint;
            }
        }
    }

    /// <summary>
    /// Same timing as the white waves: one wave every nextShot seconds, up to three waves, carrying
    /// the leftover time forward.
    /// </summary>
    void GoldBigManagger()
    {
        GoldBigAnimation();
        if (currentShot < 3)
        {
            elapsedShoot += Time.deltaTime;
            if (elapsedShoot >= nextShot)
            {
                ExplotionGold(currentShot);
                currentShot++;
                elapsedShoot %= nextShot;
            }
        }
    }

    void GoldBigAnimation()
    {
        if (sizeUp)
        {
            sphereChild.transform.localScale = sphereChild.transform.localScale + new Vector3(sizespeed * Time.deltaTime, sizespeed * Time.deltaTime, sizespeed * Time.deltaTime);

            if (sphereChild.transform.localScale.x >= maxSize)
            {
                sizeUp = false;
            }
        }
        if (!sizeUp)
        {
            sphereChild.transform.localScale = sphereChild.transform.localScale - new Vector3(sizespeed * Time.deltaTime, sizespeed * Time.deltaTime, sizespeed * Time.deltaTime);

            if (sphereChild.transform.localScale.x <= minSize)
            {
                sizeUp = true;
            }
        }
    }

    /// <summary>
    /// Each wave activates five child bullets in order, so myBullets needs fifteen entries; each
    /// wave also shrinks the pulse range and plays the shot sound. The third wave hides the sphere
    /// and deactivates this object one second later.
    /// </summary>
    void ExplotionGold(int wave)
    {
        if(wave == 0)
        {
            myBullets[0].SetActive(true);
            myBullets[1].SetActive(true);
            myBullets[2].SetActive(true);
            myBullets[3].SetActive(true);
            myBullets[4].SetActive(true);
            maxSize = 0.55f;
            minSize = 0.4f;
            bigShootSound.Play();
        }
        if (wave == 1)
        {
            myBullets[5].SetActive(true);
            myBullets[6].SetActive(true);
            myBullets[7].SetActive(true);
            myBullets[8].SetActive(true);
            myBullets[9].SetActive(true);
            maxSize = 0.4f;
            minSize = 0.25f;
            bigShootSound.Play();
        }
        if (wave == 2)
        {
            myBullets[10].SetActive(true);
            myBullets[11].SetActive(true);
            myBullets[12].SetActive(true);
            myBullets[13].SetActive(true);
            myBullets[14].SetActive(true);
            maxSize = 0.25f;
            minSize = 0.1f;
            bigShootSound.Play();
            sphereChild.SetActive(false);
            Invoke("Off",1f);
        }
    }

    void Off()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Only the two big variants are reset here. Their sizes, timers and wave counters go back so
    /// the next enable replays from wave 0, and go is cleared until OnEnable sets it again. For the
    /// white big, the two orbiting bullets lose their orbit state, so they restart from angle 0 on
    /// their next arrival.
    /// </summary>
    private void OnDisable()
    {
        if (goldBigBullet)
        {
            sphereChild.SetActive(true);
            maxSize = 0.7f;
            minSize = 0.5f;
            bigBulletAction = false;
            elapsedShoot = 0f;
            sphereChild.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
            currentShot = 0;
            takeOnce = false;
            go = false;
            transform.position = startPoint;
        }
        if (bigWhiteBulletCenter)
        {
            sphereChildW.SetActive(true);
            maxSizeW = 0.7f;
            minSizeW = 0.5f;
            bigBulletActionW = false;
            elapsedShootW = 0f;
            sphereChildW.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
            currentShotW = 0;
            scaleBigWhite = false;
            takeOnce = false;
            go = false;
            transform.position = startPoint;

            BwBullets[0].GetComponent<ParabolicBulletSt8>().rotateAround = false;
            BwBullets[0].GetComponent<ParabolicBulletSt8>().posx = 0;
            BwBullets[0].GetComponent<ParabolicBulletSt8>().posY = 0;
            BwBullets[0].GetComponent<ParabolicBulletSt8>().angle = 0;
            BwBullets[1].GetComponent<ParabolicBulletSt8>().rotateAround = false;
            BwBullets[1].GetComponent<ParabolicBulletSt8>().posx = 0;
            BwBullets[1].GetComponent<ParabolicBulletSt8>().posY = 0;
            BwBullets[1].GetComponent<ParabolicBulletSt8>().angle = 0;
            readyToMoveBW = false;
        }

    }
}
