/*
 * Runs an enemy's death once, branching on the typeOfAlien string to flag the matching movement
 * script as dead and on the typeOfDeath string to choose effects, animator parameters and sound.
 * Fire shows fireFx, BigLaser or SmallLaser shows LaserFx, and both play the fire/laser death
 * sound from AlienSounds; any other string plays the plain death sound. An Aracnid death can also
 * be counted on AracnidWaves, and AlienBoss only sets a flag on BossFightManagger.
 */
using UnityEngine;

public class AlienDeath : MonoBehaviour
{
    public Animator anim;
    public string typeOfAlien;
    public RoachMovement roachScript;
    public GameObject fireFx;
    public PSMeshRendererUpdater fireScript;
    public GameObject LaserFx;
    public PSMeshRendererUpdater LaserScript;
    public AlienSounds soundScript;
    /// <summary>
    /// Set at the end of AlienDead; once true, every later call returns at once, so effects, sounds
    /// and wave counts happen at most once per component.
    /// </summary>
    bool played;

    public AracnidMovement aracnidScript;
    public FlyMovement flyScript;
    public ZombieDogMovement zombieDogScript;

    [Header("Stage3 AlienBoss Settings ----")]
    public BossFightManagger fightMscript;

    /// <summary>
    /// When true, each Aracnid death adds one to waveScript.deadAracnids and sets deadByPlayer; the
    /// played guard keeps one enemy from being counted twice.
    /// </summary>
    public bool countingAracnids;
    public AracnidWaves waveScript;
    public bool deadByPlayer;
    /// <summary>
    /// typeOfDeath is compared as an exact, case-sensitive string; anything other than Fire,
    /// BigLaser or SmallLaser, null included, takes the plain branch. A typeOfAlien that matches no
    /// branch changes nothing except setting played.
    /// </summary>
    public void AlienDead(string typeOfDeath)
    {
        if (played) { return; }
        if(typeOfAlien == "Roach")
        {
            // Roach reaches its RoachMovement through GetComponent rather than roachScript; isDead
            // makes RoachMovement skip its attack checks and schedule its fade-out.
            GetComponent<RoachMovement>().isDead = true;
            
            if (typeOfDeath == "Fire")
            {
                fireFx.SetActive(true);
                fireScript.UpdateMeshEffect();
                // NumDeath picks the Roach death animation: 2 for fire, 1 for either laser, 0
                // otherwise; Roach uses the capitalised Dead bool, the other types mostly the
                // lowercase dead.
                anim.SetInteger("NumDeath", 2);
                anim.SetBool("Dead", true);
                soundScript.DeadPlayFireLaser();
            }

            if(typeOfDeath == "BigLaser" || typeOfDeath == "SmallLaser")
            {
                LaserFx.SetActive(true);
                LaserScript.UpdateMeshEffect();
                anim.SetInteger("NumDeath", 1);
                anim.SetBool("Dead", true);
                soundScript.DeadPlayFireLaser();
            }

            if(typeOfDeath != "BigLaser" && typeOfDeath != "SmallLaser" && typeOfDeath != "Fire")
            {
                anim.SetInteger("NumDeath", 0);
                anim.SetBool("Dead", true);
                soundScript.DeadPlay();
            }
        }

        if(typeOfAlien == "Aracnid")
        {
            aracnidScript.isDead = true;
            // Only an Aracnid that dies while its floor flag is false gets deadRotate.
            if(!aracnidScript.floor)
            {
                aracnidScript.deadRotate = true;
            }
            if (typeOfDeath == "Fire")
            {
                fireFx.SetActive(true);
                fireScript.UpdateMeshEffect();
                anim.SetBool("dead", true);
                soundScript.DeadPlayFireLaser();
            }

            if (typeOfDeath == "BigLaser" || typeOfDeath == "SmallLaser")
            {
                LaserFx.SetActive(true);
                LaserScript.UpdateMeshEffect();
                anim.SetBool("dead", true);
                soundScript.DeadPlayFireLaser();
            }

            if (typeOfDeath != "BigLaser" && typeOfDeath != "SmallLaser" && typeOfDeath != "Fire")
            {
                anim.SetBool("dead", true);
                soundScript.DeadPlay();
            }

            if (countingAracnids)
            {
                waveScript.deadAracnids ++;
                deadByPlayer = true;
            }
        }

        if(typeOfAlien == "Fly")
        {
            flyScript.isDead = true;
            // Both fly colliders are switched off so the dead fly stops registering attack and
            // body contacts.
            flyScript.attackBc.enabled = false;
            flyScript.bc.enabled = false;

            if (typeOfDeath == "Fire")
            {
                fireFx.SetActive(true);
                fireScript.UpdateMeshEffect();
                anim.SetBool("dead", true);
                soundScript.DeadPlayFireLaser();
            }

            if (typeOfDeath == "BigLaser" || typeOfDeath == "SmallLaser")
            {
                LaserFx.SetActive(true);
                LaserScript.UpdateMeshEffect();
                anim.SetBool("dead", true);
                soundScript.DeadPlayFireLaser();
            }

            if (typeOfDeath != "BigLaser" && typeOfDeath != "SmallLaser" && typeOfDeath != "Fire")
            {
                anim.SetBool("dead", true);
                soundScript.DeadPlay();
            }
        }

        if(typeOfAlien == "ZombieDog")
        {
            zombieDogScript.isDead = true;
            zombieDogScript.biteBc.enabled = false;
            zombieDogScript.bc.enabled = false;
            // ZombieDog, like Bat below, sets capitalised Dead here and lowercase dead in
            // whichever branch follows, so both animator bools end up true.
            anim.SetBool("Dead", true);
            if (typeOfDeath == "Fire")
            {
                fireFx.SetActive(true);
                fireScript.UpdateMeshEffect();
                anim.SetBool("dead", true);
                soundScript.DeadPlayFireLaser();
            }

            if (typeOfDeath == "BigLaser" || typeOfDeath == "SmallLaser")
            {
                LaserFx.SetActive(true);
                LaserScript.UpdateMeshEffect();
                anim.SetBool("dead", true);
                soundScript.DeadPlayFireLaser();
            }

            if (typeOfDeath != "BigLaser" && typeOfDeath != "SmallLaser" && typeOfDeath != "Fire")
            {
                anim.SetBool("dead", true);
                soundScript.DeadPlay();
            }
        }

        if (typeOfAlien == "Bat")
        {
            GetComponent<BatMovement>().isDead = true;
            anim.SetBool("Dead", true);
            if (typeOfDeath == "Fire")
            {
                fireFx.SetActive(true);
                fireScript.UpdateMeshEffect();
                anim.SetBool("dead", true);
                soundScript.DeadPlayFireLaser();
            }

            if (typeOfDeath == "BigLaser" || typeOfDeath == "SmallLaser")
            {
                LaserFx.SetActive(true);
                LaserScript.UpdateMeshEffect();
                anim.SetBool("dead", true);
                soundScript.DeadPlayFireLaser();
            }

            if (typeOfDeath != "BigLaser" && typeOfDeath != "SmallLaser" && typeOfDeath != "Fire")
            {
                anim.SetBool("dead", true);
                soundScript.DeadPlay();
            }
        }
        // The boss branch plays no effect or sound; it only raises alienIsDead on the fight
        // manager.
        if(typeOfAlien == "AlienBoss")
        {
            fightMscript.alienIsDead = true;
        }

        played = true;
    }
}
