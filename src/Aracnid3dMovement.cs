/*
 * Walks the 3D arachnid straight toward endPos every frame, halts it for an attack when its sensor
 * asks, and runs its death sequence. Animation events switch the attack hitbox on and off and
 * restore the walking speed once the attack ends. On death it stops moving, disables its collider,
 * hitbox and sensor, starts the fire or laser mesh effect that matches the damage type, and plays
 * a death sound. It then places pooled infestor and explosion objects, hands them to
 * EnemySoldierFadeOut and enables that component, which Start has already given the mesh and both
 * effect objects.
 */
using UnityEngine;


//Script to manage the movement of the arachnid
//And the movement is one forward, attack and death animation of the 3d arachid enemy.
public class Aracnid3dMovement : MonoBehaviour
{
    public float speed;
    public float walkspeed;
    public Transform endPos;    

    public BoxCollider bc;
    public Health hpScript;
    public Animator anim;
    public bool dead;
    public bool attack;

    public GameObject attackHitbox;

    public GameObject sensorFront;

    //effects of death
    public GameObject fxObj;
    public PSMeshRendererUpdater fireFxScript;

    public GameObject fxLaser;
    public PSMeshRendererUpdater laserFxScript;
    public AudioSource attackSound;

    public bool autoKill;

    public Aracnid3dDeathSound deadSoundScript;

    public GameObject myRender;

    public string infestorPrefab;
    public string explotionInfestor;

    private void Start()
    {
        // Transform.Find with a plain name searches only direct children, so the model needs a
        // child named exactly Low_mesh or reading gameObject fails.
        myRender = this.transform.Find("Low_mesh").gameObject;

        this.GetComponent<EnemySoldierFadeOut>().SkinnedObjects.Add(myRender);
        this.GetComponent<EnemySoldierFadeOut>().SkinnedObjects.Add(fxObj);
        this.GetComponent<EnemySoldierFadeOut>().SkinnedObjects.Add(fxLaser);
    }

    private void Update()
    {       
        if (dead == false)
        {
            // Only death stops this movement; during an attack speed is 0, so the enemy stays in
            // place without any extra check.
            this.transform.position = Vector3.MoveTowards(this.transform.position, endPos.position, speed * Time.deltaTime);
        }

        // MoveTowards lands exactly on the target once the remaining distance is under one step,
        // so this exact comparison does become true on arrival.
        if (this.transform.position == endPos.position)
        {
            this.gameObject.SetActive(false);
        }
    }

    //called from the script EnemyWeakness
    public void Death(string typeOfDeath)
    {
        dead = true;
        bc.enabled = false;
        anim.SetBool("dead", true);
        attackHitbox.SetActive(false);
        sensorFront.SetActive(false);

        // The type is matched as an exact string; any other value gets no mesh effect but still
        // gets the sound, the pooled objects and the fade-out.
        if (typeOfDeath == "Fire")
        {
            fxObj.SetActive(true);
            GameObject myMesh = fireFxScript.MeshObject;
            fireFxScript.UpdateMeshEffect(myMesh);
        }

        if (typeOfDeath == "SmallLaser" || typeOfDeath == "BigLaser")
        {
            fxLaser.SetActive(true);
            GameObject myMesh = laserFxScript.MeshObject;
            laserFxScript.UpdateMeshEffect(myMesh);
        }

        deadSoundScript.DeadPlay();

        Offf();
    }

    //called from Aracnid3dsensor script
    public void Attack()
    {
        anim.SetBool("attack", true);
        // Speed stays at 0 until the ResetAttack animation event restores walkspeed.
        speed = 0f;
    }

    // called from animation
    public void ResetAttack()
    {
        anim.SetBool("attack", false);
        speed = walkspeed;
    }

    //called from animation
    public void AttackHitboxOn()
    {
        attackHitbox.SetActive(true);
        attackSound.Play();
    }

    //called from animation
    public void AttackHitboxOff()
    {
        attackHitbox.SetActive(false);
    }

    private void Offf()
    {
        // The pool can return null, in which case that reference on EnemySoldierFadeOut keeps
        // whatever value it already had.
        GameObject myInfestor = ObjectPooler.SharedInstance.GetPooledObject(infestorPrefab);
        if (myInfestor != null)
        {
            myInfestor.transform.position = this.transform.position;
            myInfestor.transform.localScale = new Vector3(2f, 2f, 2f);
            this.GetComponent<EnemySoldierFadeOut>().infestorPrefab = myInfestor;
        }

        GameObject myExplotion = ObjectPooler.SharedInstance.GetPooledObject(explotionInfestor);
        if (myExplotion != null)
        {
            myExplotion.transform.position = this.transform.position;
            myExplotion.transform.localScale = new Vector3(1f, 1f, 1f);
            this.GetComponent<EnemySoldierFadeOut>().explotionInfestor = myExplotion;
        }

        // The fade-out component is enabled last, after any pooled objects have been assigned to
        // it.
        this.GetComponent<EnemySoldierFadeOut>().enabled = true;
    }
}
