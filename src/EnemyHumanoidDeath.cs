/*
 * Plays a humanoid enemy's death according to the damage type that killed it. EnemyDead maps the
 * type string to a coroutine. That coroutine may switch on effect objects, refreshes their mesh
 * effects and sets the animator's deathNumber and Death parameters. After 1.5 seconds it enables
 * the EnemySoldierFadeOut component on the same object. Only enemies whose TypeOfEnemy is Soldier
 * react at all.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyHumanoidDeath : MonoBehaviour
{

    public string TypeOfEnemy;
    public Animator anim;
    public GameObject enemyModel;
    public List<GameObject> FireFx;
    public List<PSMeshRendererUpdater> fireFxScript;
    public List<GameObject> ElectricityFx;
    public List<PSMeshRendererUpdater> laserFxScript;
    public GameObject BloodFx;
    int selected;
    public SoldierSounds soundScript;
    public List<GameObject> PoisonFx;
    public List<PSMeshRendererUpdater> poisonFxScript;

    public void EnemyDead(string typeOfDeath, bool isdead)
    {
        // Callers pass whether the enemy was already dead, so a second lethal hit does not restart
        // the death.
        if(isdead)
        {
            return;
        }

        if(TypeOfEnemy == "Soldier")
        {

            if (typeOfDeath == "Fire")
            {

                StartCoroutine(FireDeath());
            }
            // Normal and explosion types share NormalDeath. An unknown type starts no coroutine
            // but still reaches DeathScream.
            if (typeOfDeath == "Normal" || typeOfDeath == "SmallExplotion" || typeOfDeath == "PlasmaExplotion" )
            {

                StartCoroutine(NormalDeath());
            }
            if (typeOfDeath == "BigExplotion" || typeOfDeath == "PlasmaExplotionBig")
            {
                StartCoroutine(NormalDeath());
            }
            if (typeOfDeath == "SmallLaser" || typeOfDeath == "BigLaser")
            {
                StartCoroutine(LaserDeath());
            }
            if(typeOfDeath == "Poison")
            {
                StartCoroutine(PoisonDeath());
            }

            // The scream is chosen by the damage type and plays for every type, matched or not.
            soundScript.DeathScream(typeOfDeath);
        }

    }

    IEnumerator FireDeath()
    {
        
        foreach (GameObject obj in FireFx)
        {
            obj.SetActive(true);
        }

        foreach(PSMeshRendererUpdater script in fireFxScript)
        {
            GameObject mesh = script.MeshObject;
            script.UpdateMeshEffect(mesh);
        }

        // Random.Range(0, 13) yields 0 to 12. Values 8 to 12 (5 of 13) pick death animation 10,
        // and values 0 to 7 (8 of 13) pick 13.
        int randValue = Random.Range(0, 13);

        if(randValue > 7)
        {
            selected = 10;
        }
        if (randValue <= 7)
        {
            selected = 13;
        }

        anim.SetInteger("deathNumber",  selected );
        anim.SetBool("Death", true);

        yield return new WaitForSeconds(1.5f);
        // The fade-out component is looked up on this same GameObject, so it must be attached
        // there.
        GetComponent<EnemySoldierFadeOut>().enabled = true;
        
    }

    IEnumerator NormalDeath()
    {

        // Any death animation from 0 to 13 can play, because the integer maximum is excluded.
        int randValue = Random.Range(0, 14);
        anim.SetInteger("deathNumber", randValue);
        anim.SetBool("Death", true);
        
        yield return new WaitForSeconds(1.5f);
        GetComponent<EnemySoldierFadeOut>().enabled = true;
    }

    IEnumerator LaserDeath()
    {
        
        foreach (GameObject obj in ElectricityFx)
        {
            obj.SetActive(true);
        }

        foreach (PSMeshRendererUpdater script in laserFxScript)
        {
            GameObject mesh = script.MeshObject;
            script.UpdateMeshEffect(mesh);
        }

        int randValue = Random.Range(0, 13);

        if (randValue > 7)
        {
            selected = 10;
        }
        if (randValue <= 7)
        {
            selected = 13;
        }

        anim.SetInteger("deathNumber", selected);
        anim.SetBool("Death", true);

        yield return new WaitForSeconds(1.5f);
        GetComponent<EnemySoldierFadeOut>().enabled = true;

    }

    IEnumerator ExplotionDeath()
    {
        enemyModel.SetActive(false);
        // Puts the blood effect at the enemy's position and hides the model instead of animating a
        // death.
        BloodFx.transform.position = transform.position;
        BloodFx.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        GetComponent<EnemySoldierFadeOut>().enabled = true;

    }

    IEnumerator PoisonDeath()
    {

        foreach (GameObject obj in PoisonFx)
        {
            obj.SetActive(true);
        }

        foreach (PSMeshRendererUpdater script in poisonFxScript)
        {
            GameObject mesh = script.MeshObject;
            script.UpdateMeshEffect(mesh);
        }

        int randValue = Random.Range(0, 13);

        if (randValue > 7)
        {
            selected = 10;
        }
        if (randValue <= 7)
        {
            selected = 13;
        }

        anim.SetInteger("deathNumber", selected);
        anim.SetBool("Death", true);

        yield return new WaitForSeconds(1.5f);
        GetComponent<EnemySoldierFadeOut>().enabled = true;
    }
}
