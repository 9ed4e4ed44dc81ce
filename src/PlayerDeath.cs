/*
 * Runs a player's death and return to play. PlayerIsDeath freezes movement and shooting, flags
 * PlayerData and the camera, and starts a coroutine chosen by the death type string. Each
 * coroutine plays an animation, scream or mesh effect and, unless isdead is set, calls
 * PlayerRespawn after a fixed delay. PlayerRespawn enables PlayerFadeRespawn and either asks it
 * for a spawn point or marks the player for removal, adding game over when no continues remain.
 * PlayerPlayAgain, started from outside, restores position, control, weapons, effects, health and
 * camera state in half-second stages.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Rewired;
public class PlayerDeath : MonoBehaviour {
    /// <summary>
    /// Selects the settings fields for continues and game over. Audio and camera flags use
    /// PlayerMovement's playerId instead.
    /// </summary>
    public int playerID;
    public Animator anim;
    PlayerMovement plM;
    PlayerWeapon playerWeaponScript;
    PlayerData plData;
    Health plHealthScript;
    PlayerSounds plSoundsScript;
    public PlayerFadeRespawn playerResDataScript;

    public GameObject fxObj;

    public PSMeshRendererUpdater fireFxScript;
    public GameObject[] bloodFxObjects;
    public SkinnedMeshRenderer soldierRender;
    public GameObject WeaponsMaster;
    public Transform fxsPos;
    public Transform SkullPos;
    public Transform bodyPos;

    public GameObject fxLaser;
    public PSMeshRendererUpdater laserFxScript;
    CamPlataforma mainCameraScript;

    public GameObject fxPoison;
    public PSMeshRendererUpdater poisonFxScript;
    public GameObject canvas2dPlayer;


    /// <summary>
    /// When set, PlayerPlayAgain skips ResetMeshGoe on the three mesh effects but still hides their
    /// objects.
    /// </summary>
    public bool isZ;


    void Start ()
    {

        // Detaches the blood effects so the positions DeathExplode gives them are world positions
        // that don't follow the player's transform.
        foreach (GameObject obj in bloodFxObjects)
        {
            obj.transform.parent = null;
           
        }

        // All of these components must sit on the same GameObject; the camera is found by the
        // MainCamera tag.
        plM = GetComponent<PlayerMovement>();
        playerWeaponScript = GetComponent<PlayerWeapon>();
        plData = GetComponent<PlayerData>();
        plHealthScript = GetComponent<Health>();
        plSoundsScript = GetComponent<PlayerSounds>();
        mainCameraScript = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CamPlataforma>();

    }
	
    /// <summary>
    /// Entry point on death, and typeDeath must match one of the exact strings below. An unmatched
    /// type starts no coroutine, but the player is still frozen and the camera still told.
    /// isGrounded picks the animation variant, and isdead, when true, makes the coroutines skip
    /// their animation and their respawn call.
    /// </summary>
    public void PlayerIsDeath (string typeDeath, bool isGrounded, bool isdead)
    {

        plM.canMove = false;       
        playerWeaponScript.canShoot = false;
        playerWeaponScript.OnResetState = true;
        plData.playerDeath = true;

        if(typeDeath == "Fire")
        {
            StartCoroutine(DeathByFire(isGrounded, isdead));
        }

        if (typeDeath ==  "Normal")
        {
            StartCoroutine(DeathNormal(isGrounded, isdead));
        }

        if (typeDeath == "SmallExplotion" || typeDeath == "PlasmaExplotion")
        {
            StartCoroutine(DeathBigHit(isGrounded, isdead));
        }

        if (typeDeath == "BigExplotion" || typeDeath == "PlasmaExplotionBig")
        {
            StartCoroutine(DeathExplode(isGrounded, isdead));
        }

        if (typeDeath == "SmallLaser" || typeDeath == "BigLaser")
        {
            StartCoroutine(DeathByLaser(isGrounded, isdead));
        }
        if (typeDeath == "Poison")
        {
            StartCoroutine(DeathPoison(isGrounded, isdead));
        }

        // The camera keeps a death flag per player and CheckHoldPosition reacts to it;
        // PlayerPlayAgain clears the flag again.
        if (plM.playerId == 0)
        {
            mainCameraScript.p1isDead = true;
        }
        if (plM.playerId == 1)
        {
            mainCameraScript.p2isDead = true;
        }

        mainCameraScript.CheckHoldPosition();
    }

    /// <summary>
    /// Grounded deaths use animNumber 0 and airborne deaths 1. The burning mesh effect plays even
    /// when isdead is set. Only without isdead does the player respawn after 3 s, with the effect
    /// and this player's fire-damage audio flag cleared 1 s later.
    /// </summary>
    IEnumerator DeathByFire (bool isGrounded, bool isdead)
    {
        
        if (isdead == false)
        {
            if (isGrounded == true)
            {
                anim.SetInteger("animNumber", 0);
            }
            if (isGrounded == false)
            {
                anim.SetInteger("animNumber", 1);
            }

            anim.SetTrigger("GroundedFireDeath");
            plSoundsScript.FireDeathScream();
        }

        fxObj.SetActive(true);
        GameObject myMesh = fireFxScript.MeshObject;
        fireFxScript.UpdateMeshEffect(myMesh);

        if (isdead == false)
        { 
            yield return new WaitForSeconds(3);        
            PlayerRespawn();
            yield return new WaitForSeconds(1);
            fireFxScript.ResetMeshGoe();
            fxObj.SetActive(false);

            MasterAudio.AudioResources.FireDamaging[plM.playerId] = false;

            MasterAudio.AudioResources.StopFireDamage();



        }
    }

    /// <summary>
    /// Random.Range with ints excludes the upper bound, so grounded deaths pick animNumber 0 to 3
    /// and airborne deaths 0 or 1. With isdead set this coroutine does nothing.
    /// </summary>
    IEnumerator DeathNormal(bool isGrounded, bool isdead)
    {
        if(isdead == false)
        { 

        if (isGrounded == true)
        {
            int randomAnimation = Random.Range(0, 4);
            anim.SetInteger("animNumber", randomAnimation);
        }
        if (isGrounded == false)
        {
            int randomAnimation = Random.Range(0, 2);
            anim.SetInteger("animNumber", randomAnimation);
        }

        anim.SetTrigger("NormalDeath");
        plSoundsScript.NormalDeathScream();
        yield return new WaitForSeconds(2.5f);

        PlayerRespawn();
        }
    }

    /// <summary>
    /// Reuses the laser death trigger and lightning scream, paired with the poison mesh effect. The
    /// effect is left on here and hidden by PlayerPlayAgain.
    /// </summary>
    IEnumerator DeathPoison(bool isGrounded, bool isdead)
    {

        if (isdead == false)
        {

            if (isGrounded == true)
            {
                anim.SetInteger("animNumber", 0);
            }
            if (isGrounded == false)
            {
                anim.SetInteger("animNumber", 1);
            }

            anim.SetTrigger("LaserDeath");
            plSoundsScript.LightningDeathScream();

            fxPoison.SetActive(true);
            GameObject myMesh = poisonFxScript.MeshObject;
            poisonFxScript.UpdateMeshEffect(myMesh);


            yield return new WaitForSeconds(2.5f);
            PlayerRespawn();
        }
    }

    /// <summary>
    /// Grounded deaths pick animNumber 0 to 2 and airborne deaths use 0; respawn follows after 3 s.
    /// </summary>
    IEnumerator DeathBigHit(bool isGrounded, bool isdead)
    {
        if (isdead == false)
        {

            if (isGrounded == true)
            {
                int randomAnimation = Random.Range(0, 3);
                anim.SetInteger("animNumber", randomAnimation);
            }
            if (isGrounded == false)
            {
                anim.SetInteger("animNumber", 0);
            }

            anim.SetTrigger("BigHitDeath");
            plSoundsScript.NormalDeathScream();
            yield return new WaitForSeconds(3);

            PlayerRespawn();
        }
    }


    /// <summary>
    /// Needs at least three blood effects: index 0 goes to fxsPos, 1 to SkullPos and 2 to bodyPos.
    /// Body and weapons are hidden on every call. Only without isdead does PlayerRespawn run, one
    /// second after the explosion, and the body and weapons come back one second after that.
    /// </summary>
    IEnumerator DeathExplode(bool isGrounded, bool isdead)
    {        
        soldierRender.enabled = false;        
        bloodFxObjects[0].transform.position = fxsPos.position;
        bloodFxObjects[1].transform.position = SkullPos.position;
        bloodFxObjects[2].transform.position = bodyPos.position;

        foreach (GameObject obj in bloodFxObjects)
        {
            obj.SetActive(true);
        }

        WeaponsMaster.SetActive(false);
        yield return new WaitForSeconds(1);

        if (isdead == false)
        { 
            PlayerRespawn();
            yield return new WaitForSeconds(1);
            soldierRender.enabled = true;

            foreach (GameObject obj in bloodFxObjects)
            {
                obj.SetActive(false);
            }

            WeaponsMaster.SetActive(true);
        }
    }

    /// <summary>
    /// The laser effect runs for 5 s. The laser audio flag and sound are then stopped before
    /// PlayerRespawn is called.
    /// </summary>
    IEnumerator DeathByLaser(bool isGrounded, bool isdead)
    {

        if (isdead == false)
        {
            if (isGrounded == true)
            {
                anim.SetInteger("animNumber", 0);
            }
            if (isGrounded == false)
            {
                anim.SetInteger("animNumber", 1);
            }

            anim.SetTrigger("LaserDeath");
            plSoundsScript.LightningDeathScream();


        }

        fxLaser.SetActive(true);
        GameObject myMesh = laserFxScript.MeshObject;
        laserFxScript.UpdateMeshEffect(myMesh);
            yield return new WaitForSeconds(5);

        if (isdead == false)
        { 

            laserFxScript.ResetMeshGoe();
            fxLaser.SetActive(false);


            MasterAudio.AudioResources.LaserDamaging[plM.playerId] = false;

            MasterAudio.AudioResources.StopBigLaserSound();

            PlayerRespawn();
        }
    }

    /// <summary>
    /// Hands the next step to PlayerFadeRespawn. With lives left it only requests a spawn point.
    /// With none, damage sounds stop and DestroyThePlayer is set whether or not continues remain;
    /// isGameOver is added only when that player's continues are 0 or fewer. Example: Lives 0 with
    /// p1Continues 2 sets DestroyThePlayer without game over.
    /// </summary>
    public void PlayerRespawn ()
    {
        playerResDataScript.enabled = true;
        if (plHealthScript.Lives > 0)
        { 
            playerResDataScript.searchSpawnpoint = true;
          
        }


        if (plHealthScript.Lives <= 0)
        {
            if(playerID == 0)
            {
                MasterAudio.AudioResources.LaserDamaging[plM.playerId] = false;
                MasterAudio.AudioResources.StopBigLaserSound();

                MasterAudio.AudioResources.FireDamaging[plM.playerId] = false;
                MasterAudio.AudioResources.StopFireDamage();

                if (SettingsGamemanagger.Instance.p1Continues > 0)
                {
                    playerResDataScript.DestroyThePlayer = true;                    
                }
                
                if (SettingsGamemanagger.Instance.p1Continues <= 0)
                {
                    playerResDataScript.DestroyThePlayer = true;
                    playerResDataScript.isGameOver = true;                    
                }
            }

            if (playerID == 1)
            {
                MasterAudio.AudioResources.LaserDamaging[plM.playerId] = false;
                MasterAudio.AudioResources.StopBigLaserSound();

                MasterAudio.AudioResources.FireDamaging[plM.playerId] = false;
                MasterAudio.AudioResources.StopFireDamage();

                if (SettingsGamemanagger.Instance.p2Continues > 0)
                {
                    playerResDataScript.DestroyThePlayer = true;                    
                }
               
                if (SettingsGamemanagger.Instance.p2Continues <= 0)
                {
                    playerResDataScript.DestroyThePlayer = true;
                    playerResDataScript.isGameOver = true;                    
                }
            }
        }
    }


    /// <summary>
    /// Runs in three half-second stages. First it snaps z to the camera's stored depth for this
    /// player and waits. Next it resets momentum, turns movement and weapon scripts back on and
    /// triggers the respawn animation. Last it restores control, effects and health, and after a
    /// final wait clears the camera's death flag.
    /// </summary>
    public IEnumerator PlayerPlayAgain ()
    {

        if (playerID == 0)
        {
           float p1tempZposition = mainCameraScript.p1Zposition;
            transform.position =  new Vector3 ( transform.position.x, transform.position.y, p1tempZposition);
        }

        if (playerID == 1)
        {
            float p2tempZposition = mainCameraScript.p2Zposition;
            transform.position = new Vector3(transform.position.x, transform.position.y, p2tempZposition);
        }


        yield return new WaitForSeconds(0.5f);

        // Zeroing air speed and the neutral forces keeps leftover momentum from carrying over;
        // airMoveSpeed is set back to 4.25 at the end.
        plM.airMoveSpeed = 0;
        plM.AmmountNeutralForce = 0;
        plM.neutralForceHorizontal = 0;
        plM.enabled = true;        
        playerWeaponScript.enabled = true;
        anim.SetTrigger("PlayerRespawn");

        yield return new WaitForSeconds(0.5f);

      
        
        plM.canMove = true;
        plData.playerDeath = false;
        playerWeaponScript.throwGrenade = false;
        playerWeaponScript.canShoot = true;
       
        playerWeaponScript.OnResetState = false;
        playerWeaponScript.resetLaserOnce = false;
        playerWeaponScript.ResetWeaponTimers();
        plM.onGrenadeAnimation = false;

        // Bombs are refilled to 10 on every respawn, which the HUD shows as "10".
        playerWeaponScript.currentBombs = 10;
        plData.UpdateBombs(10);


        if (isZ == false)
        {
            laserFxScript.ResetMeshGoe();
        }
        fxLaser.SetActive(false);
        soldierRender.enabled = true;

        foreach (GameObject obj in bloodFxObjects)
        {
            obj.SetActive(false);
        }

        WeaponsMaster.SetActive(true);

        if (isZ == false)
        {
            fireFxScript.ResetMeshGoe();
        }
        fxObj.SetActive(false);

        if (isZ == false)
        {
            poisonFxScript.ResetMeshGoe();
        }
        fxPoison.SetActive(false);

        MasterAudio.AudioResources.FireDamaging[plM.playerId] = false;

        MasterAudio.AudioResources.StopFireDamage();

        // Starts the Health shield coroutine by name, then revives the player with 1 HP.
        plHealthScript.StartCoroutine("shieldOnControl");
        plHealthScript.dead = false;

        plHealthScript.CurrentHp = 1;


        yield return new WaitForSeconds(0.5f);

        if (plM.playerId == 0)
        {
            mainCameraScript.p1isDead = false;
        }
        if (plM.playerId == 1)
        {
            mainCameraScript.p2isDead = false;
        }
        mainCameraScript.CheckStopHoldPosition();

        // The player's 2D canvas only comes back if the settings mark that player as not game
        // over.
        if (playerID == 0 && SettingsGamemanagger.Instance.p1GameOver == false)
        {
            canvas2dPlayer.SetActive(true);
        }

        if (playerID == 1 && SettingsGamemanagger.Instance.p2GameOver == false)
        {
            canvas2dPlayer.SetActive(true);
        }
        print("ya revivi");
      

        // A bio mutant's runSpeed becomes 4.4, and if startSuper is on, ResetBioBomb clears it 5 s
        // later. moveSpeed then takes runSpeed either way.
        if (playerWeaponScript.playerBioMutant == true)
        {
            plM.runSpeed = 4.4f;

            if (playerWeaponScript.startSuper == true)
            {
                Invoke("ResetBioBomb", 5);
            }

            if (playerWeaponScript.startSuper == false)
            {
                playerWeaponScript.startSuper = false;
            }
           
        }
        plM.moveSpeed = plM.runSpeed;
        plM.airMoveSpeed = 4.25f;
    }

    void ResetBioBomb ()
    {
        playerWeaponScript.startSuper = false;
           

    

    }


}
