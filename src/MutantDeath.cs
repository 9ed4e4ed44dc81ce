/*
 * Runs one-time death handling for a mutant enemy. DeadMutant switches on mutantType to stop that
 * kind's movement script, turn off its hitboxes and body BoxCollider, and set the animator's dead
 * flag. The death cause adds a fire or laser effect on the mesh held by the effect script, and a
 * crazy-doctor mutant also makes the doctor Angry. Every branch except Brain schedules Offf two
 * seconds later, and Offf starts the fade-out. The done flag makes later calls do nothing.
 */
using UnityEngine;

public class MutantDeath : MonoBehaviour
{
    public Animator anim;
    /// <summary>
    /// Set only inside a matching mutantType branch, so an unrecognised type leaves it false and
    /// the call can run again.
    /// </summary>
    public bool done;
    public string mutantType;

    [Header("Doctor Settings -----------")]
    public bool isCrazyDoctorMutant;
    public CrazyDoctorWatch doctorScript;

    [Header("General Settings -----------")]
    public GameObject fxObj;
    public PSMeshRendererUpdater fireFxScript;

    /// <summary>
    /// Laser effect object, activated when typeDeath is SmallLaser or BigLaser.
    /// </summary>
    public GameObject fxObjL;
    public PSMeshRendererUpdater laserFxScript;

    [Header("Fat Settings -----------")]
    public MutantFatMovement moveScript;
    public AudioSource deadSound;

    [Header("Gun and Sword Settings -----------")]
    public CyberMonsterMove moveScriptGunSwo;

    [Header("headLess Settings -----------")]
    public MutantBodyMove moveScriptBody;

    [Header("head Settings -----------")]
    public MutantHeadMove moveScriptHead;
    public MutantHeadAssistant assistantHead;

    [Header("Low mutant Settings -----------")]
    public MutantLowMovement moveScriptLow;
    public GameObject attackHitBox;
    public GameObject biteHitbox;
    public GameObject master;

    /// <summary>
    /// Only read by Offf, to decide whether sdScript is enabled as well as the fade-out.
    /// </summary>
    public bool isLow;

    public GameObject droppedItem;
    public GameObject startItemPos;
    /// <summary>
    /// Read only in the LowMutant branch, to place and show droppedItem.
    /// </summary>
    public bool drop;
    public SelfDeactivate sdScript;

    /// <summary>
    /// typeDeath is matched as an exact string. Fire and the two laser names each add an effect,
    /// and any other value kills the mutant with no effect. The mutantType tests are separate ifs
    /// on one string, so at most one branch runs per call.
    /// </summary>
    public void DeadMutant(string typeDeath)
    {
        if (!done)
        {
            if (mutantType == "Fat")
            {
                moveScript.isDead = true;
                anim.SetBool("dead", true);
                moveScript.onfight = false;
                moveScript.rotateLeft = false;
                moveScript.rotateRight = false;
                moveScript.bcAttack.SetActive(false);
                // With the body collider off, the dying mutant no longer takes collisions while
                // its death animation plays.
                GetComponent<BoxCollider>().enabled = false;
                done = true;
                // Invoke calls by name, so renaming Offf silently breaks this delayed call. The 2
                // seconds give the dead animation time before the fade-out.
                Invoke("Offf", 2f);
                deadSound.Play();
                if(typeDeath == "Fire")
                {
                    fxObj.SetActive(true);
                    // The script's own MeshObject is passed back into UpdateMeshEffect, so the
                    // fire effect is applied to that mesh.
                    GameObject modelMesh = fireFxScript.MeshObject;               
                    fireFxScript.UpdateMeshEffect(modelMesh);
                }
                if (typeDeath == "SmallLaser" || typeDeath == "BigLaser")
                {
                    fxObjL.SetActive(true);
                    GameObject modelMesh = laserFxScript.MeshObject;
                    laserFxScript.UpdateMeshEffect(modelMesh);
                }
                if (isCrazyDoctorMutant)
                {
                    doctorScript.Angry();
                }
            }
            if (mutantType == "GunAndSword")
            {
                moveScriptGunSwo.isDead = true;
                // Stops every coroutine running on the gun-and-sword movement script, so none of
                // them keeps acting after death.
                moveScriptGunSwo.StopAllCoroutines();
                anim.SetBool("dead", true);
                moveScriptGunSwo.onfight = false;
                moveScriptGunSwo.rotateLeft = false;
                moveScriptGunSwo.rotateRight = false;
                moveScriptGunSwo.triggerSensorFront.enabled = false;
                // Both the front and the back attack hitboxes are switched off.
                moveScriptGunSwo.assistantScript.hitboxAttack.SetActive(false);
                moveScriptGunSwo.assistantScript.hitboxAttackBack.SetActive(false);
                GetComponent<BoxCollider>().enabled = false;
                done = true;
                Invoke("Offf", 2f);
                deadSound.Play();
                if (typeDeath == "Fire")
                {
                    fxObj.SetActive(true);
                    GameObject modelMesh = fireFxScript.MeshObject;                    
                    fireFxScript.UpdateMeshEffect(modelMesh);

                }
                if (typeDeath == "SmallLaser" || typeDeath == "BigLaser")
                {
                    fxObjL.SetActive(true);
                    GameObject modelMesh = laserFxScript.MeshObject;
                    laserFxScript.UpdateMeshEffect(modelMesh);
                }
                if (isCrazyDoctorMutant)
                {
                    doctorScript.Angry();
                }
            }
            if (mutantType == "HeadLess")
            {
                moveScriptBody.isDead = true;
                anim.SetBool("dead", true);
                moveScriptBody.onfight = false;
                moveScriptBody.rotateLeft = false;
                moveScriptBody.rotateRight = false;
                // This kind's front sensor is a GameObject and is deactivated, while the
                // gun-and-sword sensor is a component and is disabled.
                moveScriptBody.triggerSensorFront.SetActive(false);
                moveScriptBody.bcAttack.SetActive(false);
                GetComponent<BoxCollider>().enabled = false;
                done = true;
                Invoke("Offf", 2f);
                deadSound.Play();
                if (typeDeath == "Fire")
                {
                    fxObj.SetActive(true);
                    GameObject modelMesh = fireFxScript.MeshObject;

                    fireFxScript.UpdateMeshEffect(modelMesh);
                }
                if (typeDeath == "SmallLaser" || typeDeath == "BigLaser")
                {
                    fxObjL.SetActive(true);
                    GameObject modelMesh = laserFxScript.MeshObject;
                    laserFxScript.UpdateMeshEffect(modelMesh);
                }
                if (isCrazyDoctorMutant)
                {
                    doctorScript.Angry();
                }
            }
            // This branch neither plays deadSound nor schedules Offf. DeathHead plays the death
            // sound itself, and the isDead flag makes MutantHeadMove drop the head to floorLevel.
            if (mutantType == "Brain")
            {
                moveScriptHead.isDead = true;
                moveScriptHead.DeathHead();
                anim.SetBool("dead", true);
                // Clearing idle and OnLoop stops the head's patrol and attack loop in
                // MutantHeadMove.Update, leaving only the fall.
                moveScriptHead.idle = false;
                moveScriptHead.OnLoop = false;
                assistantHead.attackHitbox.SetActive(false);
                GetComponent<BoxCollider>().enabled = false;
                done = true;
                if (typeDeath == "Fire")
                {
                    fxObj.SetActive(true);
                    GameObject modelMesh = fireFxScript.MeshObject;
                    fireFxScript.UpdateMeshEffect(modelMesh);
                }
                if (typeDeath == "SmallLaser" || typeDeath == "BigLaser")
                {
                    fxObjL.SetActive(true);
                    GameObject modelMesh = laserFxScript.MeshObject;
                    laserFxScript.UpdateMeshEffect(modelMesh);
                }
                if (isCrazyDoctorMutant)
                {
                    doctorScript.Angry();
                }
            }
            if (mutantType == "LowMutant")
            {
                moveScriptLow.isDead = true;
                anim.SetBool("dead", true);
                GetComponent<BoxCollider>().enabled = false;
                // Each hitbox has its collider, its FuegoStageDamage and its GameObject all turned
                // off.
                attackHitBox.GetComponent<BoxCollider>().enabled = false;
                attackHitBox.GetComponent<FuegoStageDamage>().enabled = false;
                attackHitBox.SetActive(false);
                biteHitbox.GetComponent<BoxCollider>().enabled = false;
                biteHitbox.GetComponent<FuegoStageDamage>().enabled = false;
                biteHitbox.SetActive(false);
                deadSound.Play();
                done = true;
                if (typeDeath == "Fire")
                {
                    fxObj.SetActive(true);
                    GameObject modelMesh = fireFxScript.MeshObject;
                    fireFxScript.UpdateMeshEffect(modelMesh);
                }
                if (typeDeath == "SmallLaser" || typeDeath == "BigLaser")
                {
                    fxObjL.SetActive(true);
                    GameObject modelMesh = laserFxScript.MeshObject;
                    laserFxScript.UpdateMeshEffect(modelMesh);
                }
                if (isCrazyDoctorMutant)
                {
                    doctorScript.Angry();
                }
                if (drop)
                {
                    // The item marker goes to the mutant's x and z at a fixed height of 0.5 before
                    // the item appears.
                    startItemPos.transform.position = new Vector3(transform.position.x, 0.5f, transform.position.z);
                    droppedItem.SetActive(true);
                }
                // In this branch Offf is scheduled last, after the optional drop.
                Invoke("Offf", 2f);
             }
        }       
    }
    /// <summary>
    /// Reached only through the delayed Invoke. It needs an EnemySoldierFadeOut on this object, or
    /// GetComponent returns null and the enable throws.
    /// </summary>
    void Offf()
    {
        if (isLow)
        {
            sdScript.enabled = true;
        }
        GetComponent<EnemySoldierFadeOut>().enabled = true;
    }

}
