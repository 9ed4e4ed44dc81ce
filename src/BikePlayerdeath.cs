/*
 * Drives a bike player's death and respawn. Death makes the bike shake and burn while the rider
 * falls until a ground raycast lands them. Explotionnn, after explotionTime, blows the bike parts
 * apart, and AllOff, 1.5 s later, hides them and either starts CheckLife while lives remain or
 * calls PlayerRespawnContinue for the continue or game-over screen. CheckLife rebuilds bike and
 * rider, moves the player to offScreenPos and sets onRespawn, after which Update glides the player
 * to the respawn point and restores control. Update acts on flags these steps set: riderFall,
 * riderGrounded, shakeBike, bikeExplode, onRespawn and reagroupBiker.
 */
using static MasterAudio;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BikePlayerDeath : MonoBehaviour
{
    public int playerId;
    public Health hpScript;
    public Animator anim;
    public GameObject theBike;
    public GameObject Rider;
    public PlayerMoveBike moveScript;

    /// <summary>
    /// The z component of the bike's rotation quaternion, refreshed each frame; only its sign is
    /// used, to choose the lean animation and the fall direction in Death.
    /// </summary>
    public float bikeZrotation;
    public bool isDead;

    public bool isAsuna;
    public List<GameObject> asunaObjects;

    public bool isZ;

    [Header("Rider Settings -------")]

    public float riderBackSpeed;
    public bool riderFall;
    public bool riderGrounded;
    public float fallSpeedY;
    public float fallXvalue;
    /// <summary>
    /// Signed copy of fallXvalue, chosen in Death from the lean sign.
    /// </summary>
    float fallSpeedX;
    public bool fallRight;

    public List<AudioClip> playerVoices;
    public AudioSource playerDeadVoice;

    public List<GameObject> eyes;

    public GameObject LightFire;

    [Header("Raycast Settings -----------")]

    public Transform RaycastOrigin;
    public float RayLength;
    public LayerMask GroundLayer;

    [Header("Bike Settings -------")]

    public bool shakeLeft;
    public Quaternion leftRot2D;
    public Quaternion rightRot2D;
    public float rotSpeed2D;
    public bool shakeBike;
    public ParticleSystem fireFx;
    public ParticleSystem sparks;

    public float ridePushSpeed;

    public bool bikeExplode;
    /// <summary>
    /// Makes the explosion effect play and bikeParts[0] hide on the first exploding frame only;
    /// AllOff resets it for the next death.
    /// </summary>
    bool callOnce;
    public ParticleSystem explotionFx;
    /// <summary>
    /// Both lists are indexed up to 4 in CheckLife and ReagruopFix, so each needs at least five
    /// entries in matching order: bikeParts[i] is the broken piece that is reset to
    /// bikePartsOriginal[i]'s pose.
    /// </summary>
    public List<GameObject> bikePartsOriginal;
    public List<GameObject> bikeParts;
    public float bikePartsSpeed;

    public float explotionTime;

    public GameObject thurst;

    public AudioSource explotionSound, fireSound, sparksSound;

    public GameObject bombSpawner;

    [Header("Respawn Settings -------")]

    public Transform p1RespawnPos;
    public Transform offScreenPos;
    public Transform bikeOrigPos;
    public Transform riderBikePos;
    public SkinnedMeshRenderer bikerRenderer;
    public bool onRespawn;
    public float respawnSpeed;

    public BoxCollider playerHitbox;
    public GameObject canvas2dPlayer, canvas3dPlayer, canvas3dChild;

    public bool reagroupBiker;

    void Awake()
    {
        // Each player finds its own respawn and off-screen markers by scene object name; a
        // playerId other than 0 or 1 leaves them unset.
        if (playerId == 0)
        {
            p1RespawnPos = GameObject.Find("RespawnP1").transform;
            offScreenPos = GameObject.Find("RespawnInitialPos").transform;
        }

        if (playerId == 1)
        {
            p1RespawnPos = GameObject.Find("RespawnP2").transform;
            offScreenPos = GameObject.Find("RespawnInitialPosP2").transform;
        }
          
        // Starts true so the player also glides in to the respawn point when the scene begins.
        onRespawn = true;
    }

    void Update()
    {

        // Reattaches the bike under this object at a fixed local offset and facing; ReagruopFix
        // then restores the rest and clears the flag, so this runs for a single frame.
        if (reagroupBiker)
        {
            theBike.transform.parent = transform;
            theBike.transform.localPosition = new Vector3(-0.1366667f, -0.74f, 0f);
            theBike.transform.localRotation = Quaternion.Euler(new Vector3(0f, 90f, 0f));
            ReagruopFix();
        }

        if (onRespawn)
        {
            // MoveTowards never overshoots: respawnSpeed 10 at 60 fps moves about 0.17 units per
            // frame and lands exactly on the target once it is within one step.
            transform.position = Vector3.MoveTowards(transform.position, p1RespawnPos.position, respawnSpeed * Time.deltaTime);

            // On arrival the bike is queued for reattaching if it is no longer parented here, and
            // the movement, health and hitbox flags are handed back to gameplay.
            if (transform.position == p1RespawnPos.position)
            {
                if (theBike.transform.parent != transform)
                {
                    reagroupBiker = true;
                }
                   

                print("REVIVIDDDDD");
                moveScript.returnposition = false;
                onRespawn = false;
                // Turned back on at arrival; CheckLife disables it before the glide, while Update
                // moves the transform directly.
                GetComponent<CharacterController>().enabled = true;
                moveScript.isDead = false;
                hpScript.dead = false;
                playerHitbox.enabled = true;
            }
        }


        bikeZrotation = theBike.transform.rotation.z;

        if (bikeZrotation > 0f)
        {
            anim.SetBool("BikeRotLeft", true);
        }

        if (bikeZrotation <= 0f)
        {
            anim.SetBool("BikeRotLeft", false);
        }

        // The ground check runs every falling frame; on landing it clears riderFall, so the fall
        // translation stops from the next frame.
        if (riderFall)
        {
            RaycastCheckGround();
            // The x drift side comes from the lean direction; the rider drops at fallSpeedY units
            // per second in its own local space.
            Rider.transform.Translate(fallSpeedX * Time.deltaTime, -fallSpeedY * Time.deltaTime, 0f);
        }

        // A landed rider slides backwards in local space, along z for most riders and along x when
        // isZ is set.
        if (riderGrounded)
        {
            if (!isZ)
            {
                Rider.transform.Translate(0f, 0f, -riderBackSpeed * Time.deltaTime);
            }
            if(isZ)
            {
                Rider.transform.Translate(-riderBackSpeed * Time.deltaTime, 0f, 0f);
            }
            
        }

        // While burning, the bike swings between leftRot2D and rightRot2D, reversing each time a
        // target is reached. Once the rider is grounded, the bike is also pushed backwards.
        if (shakeBike)
        {
            if (riderGrounded)
            {
                theBike.transform.Translate(0f, 0f, -ridePushSpeed * Time.deltaTime);
            }

            if (shakeLeft)
            {
                
                // The turn rate is rotSpeed2D times 100 degrees per second; e.g. 2 gives 200
                // degrees per second, about 3.3 degrees per frame at 60 fps.
                float aSpeed2d = rotSpeed2D * 100f * Time.deltaTime;
                theBike.transform.rotation = Quaternion.RotateTowards(theBike.transform.rotation, leftRot2D, aSpeed2d);

                if (theBike.transform.rotation == leftRot2D)
                {
                    shakeLeft = false;
                }
            }

            if (!shakeLeft)
            {
                float aSpeed2d = rotSpeed2D * 100f * Time.deltaTime;
                theBike.transform.rotation = Quaternion.RotateTowards(theBike.transform.rotation, rightRot2D, aSpeed2d);

                if(theBike.transform.rotation == rightRot2D)
                {
                    shakeLeft = true;
                }
            }
        }

        if (bikeExplode)
        {
            if (!callOnce)
            {
                callOnce = true;
                explotionFx.Play();
                bikeParts[0].GetComponent<MeshRenderer>().enabled = false;
            }

            // Pieces fly apart along their own local axes: piece 1 goes straight up, 2 up and
            // right, 3 up and left and 4 right, each at bikePartsSpeed per axis.
            bikeParts[1].transform.Translate(0f, bikePartsSpeed * Time.deltaTime, 0f);
            bikeParts[2].transform.Translate(bikePartsSpeed * Time.deltaTime, bikePartsSpeed * Time.deltaTime, 0f);
            bikeParts[3].transform.Translate(-bikePartsSpeed * Time.deltaTime, bikePartsSpeed * Time.deltaTime, 0f);
            bikeParts[4].transform.Translate(bikePartsSpeed * Time.deltaTime, 0f, 0f);

        }



    }

    public void Death(string typeOfDeath)
    {
        if (isZ)
        {
            Rider.transform.eulerAngles = new Vector3(0f, 0f, 0f);
        }

        // In story mode every death resets both the Health lives and this player's stored lives to
        // 3 before the rest of the sequence runs.
        if (SettingsGamemanagger.Instance.storyMode)
        {
            hpScript.myCanvasDeathsManagger.Newp1Death();
            hpScript.Lives = 3;
            if (playerId == 0)
            {
                SettingsGamemanagger.Instance.player1Lives = 3;
            }
            if (playerId == 1)
            {
                SettingsGamemanagger.Instance.player2Lives = 3;
            }

        }

        isDead = true;
        playerHitbox.enabled = false;
        if (moveScript.gameplay2D)
        {
            bombSpawner.SetActive(false);
        }
        

        // Swaps the intact bike meshes for the breakable pieces that Update later scatters.
        foreach (var part in bikeParts)
        {
            part.SetActive(true);
        }

        foreach (var part2 in bikePartsOriginal)
        {
            part2.SetActive(false);
        }
        

        // The rider is moved under riderBikePos so it no longer moves with the bike, which is
        // about to shake and explode.
        Rider.transform.parent = riderBikePos;

        moveScript.isDead = true;
        anim.SetBool("Dead", true);
        

        // The lean sign picks both the rider's fall side and the first shake target: a positive z
        // sends the rider toward negative x and starts the shake toward rightRot2D.
        if (bikeZrotation > 0f)
        {
            fallSpeedX = -fallXvalue;
            shakeLeft = false;
        }

        if (bikeZrotation <= 0f)
        {
            fallSpeedX = +fallXvalue;
            shakeLeft = true;
        }

        riderFall = true;
        shakeBike = true;
        sparks.Play();
        fireFx.Play();
        // The int overload of Random.Range excludes the upper bound, so any index in the list can
        // be chosen; playerVoices must not be empty.
        int dyingVoice = Random.Range(0, playerVoices.Count);
        playerDeadVoice.clip = playerVoices[dyingVoice];
        playerDeadVoice.Play();
        fireSound.Play();
        sparksSound.Play();
        // Schedules the second stage; explotionTime is the number of seconds the bike burns and
        // shakes before blowing apart.
        Invoke("Explotionnn", explotionTime);


        

        foreach (GameObject eye in eyes)
        {
            eye.SetActive(false);
        }
        LightFire.SetActive(true);


        
    }

    void Explotionnn()
    {
        shakeBike = false;
        bikeExplode = true;
        fireFx.Stop();
        sparks.Stop();
        thurst.SetActive(false);
        fireSound.Stop();
        sparksSound.Stop();
        explotionSound.Play();

        // Gives the flying pieces 1.5 s before they are hidden and the outcome is decided.
        Invoke("AllOff", 1.5f);
    }

    void AllOff()
    {
        foreach (var part in bikeParts)
        {
            part.SetActive(false);
        }

        if (isAsuna)
        {
            foreach (var obj in asunaObjects)
            {
                obj.SetActive(false);
            }
        }
        

        // Clearing these stops the per-frame piece, rider and ground-check movement in Update.
        bikeExplode = false;
        callOnce = false;
        riderGrounded = false;
        riderFall = false;

        LightFire.SetActive(false);

        // Remaining lives choose between an automatic respawn and the continue or game-over path.
        if (hpScript.Lives > 0)
        {
            StartCoroutine("CheckLife");
        }
        if (hpScript.Lives <= 0)
        {
            PlayerRespawnContinue();
        }
        
    }

    void RaycastCheckGround()
    {
        // Casts straight down relative to this object's orientation, not the world's.
        Vector3 directionRay = gameObject.transform.TransformDirection(-Vector3.up);
        Debug.DrawRay(RaycastOrigin.position, directionRay * RayLength, Color.red);
        RaycastHit hit;
        // Only colliders on GroundLayer within RayLength count. A hit must also be tagged Floor to
        // land the rider; any other hit leaves the state unchanged.
        if (Physics.Raycast(RaycastOrigin.position, directionRay, out hit, RayLength, GroundLayer))
        {
            if (hit.transform.tag == "Floor")
            {
                print("toque el suelo");
                riderGrounded = true;
                riderFall = false;
                anim.SetBool("Grounded", true);
            }

        }
        else
        {
            // A miss clears riderGrounded, which stops the rider's backward slide in Update.
            riderGrounded = false;
        }

    }

    IEnumerator CheckLife()
    {
        print("player checkLife");
        anim.SetBool("Dead", false);

        
        // Waits 1 s after clearing the Dead animation before the bike and rider are rebuilt.
        yield return new WaitForSeconds(1f);

        // Puts each broken piece back at its intact counterpart's pose so the next explosion
        // starts from the assembled bike.
        bikeParts[1].transform.position = bikePartsOriginal[1].transform.position;
        bikeParts[1].transform.rotation = bikePartsOriginal[1].transform.rotation;
        bikeParts[2].transform.position = bikePartsOriginal[2].transform.position;
        bikeParts[2].transform.rotation = bikePartsOriginal[2].transform.rotation;
        bikeParts[3].transform.position = bikePartsOriginal[3].transform.position;
        bikeParts[3].transform.rotation = bikePartsOriginal[3].transform.rotation;
        bikeParts[4].transform.position = bikePartsOriginal[4].transform.position;
        bikeParts[4].transform.rotation = bikePartsOriginal[4].transform.rotation;

        anim.SetBool("Dead", false);
        anim.SetBool("Grounded", false);

        theBike.transform.position = bikeOrigPos.position;

        Rider.transform.parent = theBike.transform;

        Rider.transform.position = riderBikePos.position;
        // Sets the per-rider scale and seat offset; when both isAsuna and isZ are set, the isZ
        // values are written last and win.
        if (!isAsuna && !isZ)
        {
            Rider.transform.localScale = new Vector3(1f, 0.7068636f, 1.033584f);
        }
        if (isAsuna)
        {
            Rider.transform.localScale = new Vector3(1f, 0.8f, 1.033584f);
            Rider.transform.localPosition = new Vector3(0f, -0.159f, 0.171f);
        }
        if (isZ)
        {
            Rider.transform.localScale = new Vector3(1f, 1f, 1f);
            Rider.transform.localPosition = new Vector3(-0.04f, -0.78f, -0.33f);
        }
        


        theBike.transform.eulerAngles = new Vector3(0f, 0f, 0f);
        if (!isZ)
        {
            Rider.transform.eulerAngles = new Vector3(0f, 0f, 0f);
        }
        
        if (isZ)
        {
            Rider.transform.eulerAngles = new Vector3(14.56f, 0f, 0f);
        }
        

        // Sets the movement script's return flag, which the arrival step in Update clears again.
        moveScript.returnposition = true;

        // Waits a further 0.5 s before the intact bike is shown and the player is placed off
        // screen.
        yield return new WaitForSeconds(0.5f);

        foreach (var part2 in bikePartsOriginal)
        {
            part2.SetActive(true);
        }

        if (isAsuna)
        {
            foreach (var obj in asunaObjects)
            {
                obj.SetActive(true);
            }
        }

        bikeParts[0].GetComponent<MeshRenderer>().enabled = true;
        bikeParts[0].SetActive(true);
        bikerRenderer.enabled = true;
        // The glide starts from offScreenPos; Update moves the player to the respawn point once
        // onRespawn is set below.
        transform.position = offScreenPos.position;
        transform.eulerAngles = new Vector3(0f, 0f, 0.1f);

        thurst.SetActive(true);

        foreach (GameObject eye in eyes)
        {
            eye.SetActive(true);
        }

        // If this player is already flagged game over, the bike is rebuilt but the respawn glide
        // and control never start.
        if (playerId == 0 && SettingsGamemanagger.Instance.p1GameOver)
        {
            yield break;
        }

        if (playerId == 1 && SettingsGamemanagger.Instance.p2GameOver)
        {
            yield break;
        }

        isDead = false;


        onRespawn = true;

        if (theBike.transform.parent != transform)
        {
            reagroupBiker = true;
        }

        hpScript.StartCoroutine("shieldOnControlItem");
        // The player comes back with CurrentHp 1 and the shield routine started on its Health
        // component.
        hpScript.CurrentHp = 1f;

        GetComponent<CharacterController>().enabled = false;
        playerHitbox.enabled = true;
        // Resets the rider slide and bike push speeds to fixed values of 8 and 3 for the next
        // death.
        riderBackSpeed = 8f;
        ridePushSpeed = 3f;

        if (moveScript.gameplay2D)
        {
            canvas2dPlayer.SetActive(true);
        }
        if (!moveScript.gameplay2D)
        {
            if (!moveScript.invertedAxis3d)
            {
                // In non-inverted 3D mode the child canvas is turned to a fixed facing before the
                // 3D canvas is shown.
                canvas3dChild.transform.eulerAngles = new Vector3(0f, 270f, 90f);
            }
            canvas3dPlayer.SetActive(true);
        }
        
        bombSpawner.SetActive(true);
        // Refills the bomb stock to 10 both on the movement script and in the displayed data.
        moveScript.currentBombs = 10;
        moveScript.dataScript.UpdateBombs(10);



    }

    /// <summary>
    /// Both branches end by deactivating this player object, so Update stops until something
    /// reactivates it. With no continues left, the game-over flag is set before the global
    /// game-over check runs.
    /// </summary>
    void PlayerRespawnContinue()
    {
        if (playerId == 0)
        {
            if (SettingsGamemanagger.Instance.p1Continues > 0)
            {
                GetComponent<PlayerData>().myContinueCanvas.SetActive(true);
                gameObject.SetActive(false);
            }
            if (SettingsGamemanagger.Instance.p1Continues <= 0)
            {
                GetComponent<PlayerData>().myDataCanvas.SetActive(false);
                GetComponent<PlayerData>().myGameOverCanvas.SetActive(true);
                SettingsGamemanagger.Instance.p1GameOver = true;
                SettingsGamemanagger.Instance.CheckGameOver();
                gameObject.SetActive(false);
            }
        }

        if (playerId == 1)
        {
            if (SettingsGamemanagger.Instance.p2Continues > 0)
            {
                GetComponent<PlayerData>().myContinueCanvas.SetActive(true);
                gameObject.SetActive(false);
            }
            if (SettingsGamemanagger.Instance.p2Continues <= 0)
            {
                GetComponent<PlayerData>().myDataCanvas.SetActive(false);
                GetComponent<PlayerData>().myGameOverCanvas.SetActive(true);
                SettingsGamemanagger.Instance.p2GameOver = true;
                SettingsGamemanagger.Instance.CheckGameOver();
                gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Restores the assembled bike and rider like CheckLife, but without delays or moving the
    /// player, and clears reagroupBiker so it runs once per request. Here isAsuna alone decides the
    /// first scale, and isZ then overrides both scale and offset.
    /// </summary>
    void ReagruopFix()
    {
        anim.SetBool("Dead", false);

        bikeParts[1].transform.position = bikePartsOriginal[1].transform.position;
        bikeParts[1].transform.rotation = bikePartsOriginal[1].transform.rotation;
        bikeParts[2].transform.position = bikePartsOriginal[2].transform.position;
        bikeParts[2].transform.rotation = bikePartsOriginal[2].transform.rotation;
        bikeParts[3].transform.position = bikePartsOriginal[3].transform.position;
        bikeParts[3].transform.rotation = bikePartsOriginal[3].transform.rotation;
        bikeParts[4].transform.position = bikePartsOriginal[4].transform.position;
        bikeParts[4].transform.rotation = bikePartsOriginal[4].transform.rotation;

        anim.SetBool("Dead", false);
        anim.SetBool("Grounded", false);

        theBike.transform.position = bikeOrigPos.position;

        Rider.transform.parent = theBike.transform;

        Rider.transform.position = riderBikePos.position;

        if (!isAsuna)
        {
            Rider.transform.localScale = new Vector3(1f, 0.7068636f, 1.033584f);
        }
        if (isAsuna)
        {
            Rider.transform.localScale = new Vector3(1f, 0.8f, 1.033584f);
            Rider.transform.localPosition = new Vector3(0f, -0.159f, 0.171f);
        }
        if (isZ)
        {
            Rider.transform.localScale = new Vector3(1f, 1f, 1f);
            Rider.transform.localPosition = new Vector3(-0.04f, -0.78f, -0.33f);
        }
        theBike.transform.eulerAngles = new Vector3(0f, 0f, 0f);
        if (!isZ)
        {
            Rider.transform.eulerAngles = new Vector3(0f, 0f, 0f);
        }

        if (isZ)
        {
            Rider.transform.eulerAngles = new Vector3(14.56f, 0f, 0f);
        }
        

        foreach (var part2 in bikePartsOriginal)
        {
            part2.SetActive(true);
        }

        bikeParts[0].GetComponent<MeshRenderer>().enabled = true;
        bikeParts[0].SetActive(true);
        bikerRenderer.enabled = true;
        transform.eulerAngles = new Vector3(0f, 0f, 0.1f);

        thurst.SetActive(true);

        foreach (GameObject eye in eyes)
        {
            eye.SetActive(true);
        }
        reagroupBiker = false;
        print("EVITADO EL BUG DE MOTO");
    }
}
