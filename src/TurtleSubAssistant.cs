/*
 * Carries out the turtle boss's attacks through public methods called from outside. Ground hits
 * enable one of three hitboxes and shake the camera, and HitOff disables all three. The acid
 * attack places a collider at startPos, then Update slides it toward goalPos until StopAcid. For
 * the three cannons, ShootCanonnns sets a grow flag. Update grows that cannon, plays its spawn
 * effect and splash sound once it reaches spitSize, fires a pooled bullet at maxXsize, then
 * shrinks it back to normalXsize. TurtleIsDead disables the hitboxes and this component, so Update
 * stops.
 */
using System.Collections.Generic;
using UnityEngine;

public class TurtleSubAssistant : MonoBehaviour
{

    public TurtleSubBoss bossScript;
    public TurtleSound soundScript;
    [Header("Hitground Settings -----------")]
    public List<BoxCollider> groundHitboxes;
    public CamPlataforma camScript;
    public GameObject cameraMain;
    /// <summary>
    /// Set by CenterCamm one second after LastHit; any HitGround call cancels it.
    /// </summary>
    public bool centerCamera;
    public float speedCamera;
    public Vector3 camPosCenter;

    [Header("Acid Settings -----------")]
    public ParticleSystem acidFx;
    public BoxCollider acidCollider;
    public Transform startPos;
    public Transform goalPos;
    public float acidColliderSpeed;
    bool moveRightAC;

    [Header("Three shots Settings -----------")]
    public GameObject LeftCanon;
    public GameObject centerCanon;
    public GameObject RightCanon;
    public bool expandLeft;
    public bool expandCenter;
    public bool expandRight;
    public float expandSpeed;
    public float maxXsize;
    public float normalXsize;
    public float spitSize;
    public List<GameObject> Lbullets;
    public List<GameObject> Cbullets;
    public List<GameObject> Rbullets;
    public List<Transform> Spawners;
    public List<ParticleSystem> spawnFx;
    /// <summary>
    /// These latches make the spawn effect and splash sound fire once per growth; shrinking resets
    /// them.
    /// </summary>
    private bool shootLSpit;
    private bool shootCspit;
    private bool shootRspit;
    /// <summary>
    /// Index of the next pooled bullet in each list, wrapped back to 0 after the last one.
    /// </summary>
    public int currentLshoot;
    public int currentCshoot;
    public int currentRshoot;
    private void Update()
    {
        if (centerCamera == true)
        {
            cameraMain.transform.position = Vector3.MoveTowards(cameraMain.transform.position, camPosCenter, speedCamera * Time.deltaTime);

            // MoveTowards returns the exact target once it is within one step, so this equality
            // ends the move.
            if (cameraMain.transform.position == camPosCenter)
            {
                centerCamera = false;
            }
        }


        if (expandLeft == true)
        {
            // Scale grows evenly on all axes. For example, with expandSpeed 2, normalXsize 1,
            // spitSize 1.5 and maxXsize 2, the effect plays after about 0.25 s, the shot fires
            // after about 0.5 s, and shrinking back takes about 0.5 s.
            LeftCanon.transform.localScale += new Vector3(expandSpeed * Time.deltaTime, expandSpeed * Time.deltaTime, expandSpeed * Time.deltaTime);

            if (LeftCanon.transform.localScale.x >= spitSize)
            {
                if (shootLSpit == false)
                {
                    shootLSpit = true;
                    spawnFx[0].Play();
                    soundScript.SplashLiquidPlay();
                }
            }

            if (LeftCanon.transform.localScale.x >= maxXsize)
            {
                ShootLeft();
                expandLeft = false;
            }
        }

        // Shrinking runs whenever the flag is off and scale is above normal. It can end up to one
        // frame's step below normalXsize. Setting the flag again mid-shrink makes the cannon grow
        // from its current size.
        if(expandLeft == false && LeftCanon.transform.localScale.x > normalXsize)
        {
            LeftCanon.transform.localScale -= new Vector3(expandSpeed * Time.deltaTime, expandSpeed * Time.deltaTime, expandSpeed * Time.deltaTime);
            shootLSpit = false;
        }

        if (expandCenter == true)
        {
            centerCanon.transform.localScale += new Vector3(expandSpeed * Time.deltaTime, expandSpeed * Time.deltaTime, expandSpeed * Time.deltaTime);
            if (centerCanon.transform.localScale.x >= spitSize)
            {
                if (shootCspit == false)
                {
                    shootCspit = true;
                    spawnFx[1].Play();
                    soundScript.SplashLiquidPlay();
                }
                    
            }
            if (centerCanon.transform.localScale.x >= maxXsize)
            {
                ShootCenter();
                expandCenter = false;
            }
        }

        if (expandCenter == false && centerCanon.transform.localScale.x > normalXsize)
        {
            centerCanon.transform.localScale -= new Vector3(expandSpeed * Time.deltaTime, expandSpeed * Time.deltaTime, expandSpeed * Time.deltaTime);
            shootCspit = false;
        }

        if (expandRight == true)
        {
            RightCanon.transform.localScale += new Vector3(expandSpeed * Time.deltaTime, expandSpeed * Time.deltaTime, expandSpeed * Time.deltaTime);
            if (RightCanon.transform.localScale.x >= spitSize)
            {
                if (shootRspit == false)
                {
                    shootRspit = true;
                    spawnFx[2].Play();
                    soundScript.SplashLiquidPlay();
                }
                    
            }
            if (RightCanon.transform.localScale.x >= maxXsize)
            {
                ShootRight();
                expandRight = false;
            }
        }

        if (expandRight == false && RightCanon.transform.localScale.x > normalXsize)
        {
            RightCanon.transform.localScale -= new Vector3(expandSpeed * Time.deltaTime, expandSpeed * Time.deltaTime, expandSpeed * Time.deltaTime);
            shootRspit = false;
        }

        if(moveRightAC)
        {
            // Moves only while moveRightAC is set. AcidHitboxOn resets the position first, so each
            // sweep starts at startPos.
            acidCollider.gameObject.transform.position = Vector3.MoveTowards(acidCollider.gameObject.transform.position, goalPos.position, acidColliderSpeed * Time.deltaTime);
        }
        
    }

    /// <summary>
    /// The hitbox stays enabled until HitOff is called.
    /// </summary>
    public void HitGround()
    {
        centerCamera = false;
        groundHitboxes[0].enabled = true;
        camScript.camBigShake();
    }

    public void HitGround2()
    {
        centerCamera = false;
        groundHitboxes[1].enabled = true;
        camScript.camBigShake();
    }

    public void HitGround3()
    {
        centerCamera = false;
        groundHitboxes[2].enabled = true;
        camScript.camBigShake();
    }

    void CenterCamm()
    {
        centerCamera = true;
    }

    public void HitOff()
    {
        groundHitboxes[0].enabled = false;
        groundHitboxes[1].enabled = false;
        groundHitboxes[2].enabled = false;
    }

    public void LastHit()
    {
        // LastHitGround is started by name on bossScript, so it runs there and not on this
        // component.
        bossScript.StartCoroutine("LastHitGround");
        Invoke("CenterCamm", 1);
    }

    public void PlayAcid()
    {
        acidFx.Play();
    }

    public void StopAcid()
    {
        moveRightAC = false;
        acidCollider.enabled = false;
        acidFx.Stop();
    }

    public void AcidHitboxOn()
    {
        acidCollider.gameObject.transform.position = startPos.position;
        acidCollider.enabled = true;
    }

    public void StartMovingColliderAcid()
    {
        moveRightAC = true;
    }

    /// <summary>
    /// Values other than 0, 1 and 2 do nothing. A repeat call while a cannon is already growing has
    /// no extra effect.
    /// </summary>
    public void ShootCanonnns(int numCanon)
    {
        if(numCanon == 0)
        {
            expandLeft = true;
        }

        if (numCanon == 1)
        {
            expandCenter = true;
        }

        if (numCanon == 2)
        {
            expandRight = true;
        }

    }

    void ShootLeft()
    {

        // With three bullets the index goes 0, 1, 2, then 0 again, so a bullet is moved and reused
        // even if it is still active.
        Lbullets[currentLshoot].transform.position = Spawners[0].position;
        Lbullets[currentLshoot].SetActive(true);

        if (currentLshoot < Lbullets.Count)
        {
            currentLshoot += 1;
        }

        if (currentLshoot >= Lbullets.Count)
        {
            currentLshoot = 0;
        }

    }

    void ShootCenter()
    {

        // Same rotation as ShootLeft, using the center list and Spawners[1].
        Cbullets[currentCshoot].transform.position = Spawners[1].position;
        Cbullets[currentCshoot].SetActive(true);

        if (currentCshoot < Cbullets.Count)
        {
            currentCshoot += 1;
        }

        if (currentCshoot >= Cbullets.Count)
        {
            currentCshoot = 0;
        }

    }

    void ShootRight()
    {

        // Same rotation as ShootLeft, using the right list and Spawners[2].
        Rbullets[currentRshoot].transform.position = Spawners[2].position;
        Rbullets[currentRshoot].SetActive(true);


        if (currentRshoot < Rbullets.Count)
        {
            currentRshoot += 1;
        }

        if (currentRshoot >= Rbullets.Count)
        {
            currentRshoot = 0;
        }

    }

    public void TurtleIsDead()
    {
        HitOff();
        acidCollider.enabled = false;
        // Disabling the component stops Update, so cannons freeze at their current scale and the
        // acid collider stops moving.
        enabled = false;
    }

    public void BigShaking()
    {
        camScript.camBigShake();
    }
}
