/*
 * Plays the watcher's death burst each time the object is enabled: it gathers the flesh parts at
 * this object's position, shows them, plays the explosion particles and, when fireDeath or
 * laserDeath is set, turns on and refreshes the matching mesh effects. Update moves the first
 * three flesh parts toward their matching final positions. After timeOff seconds Offf resets and
 * hides any mesh effects, deactivates this object and clears both death flags.
 */
using System.Collections.Generic;
using UnityEngine;

//Script to manage the explotion of the WatcherEnemy model when dies.
public class FleshExplode : MonoBehaviour
{
    public List<GameObject> fleshParts;
    public List<Transform> fleshFinalPos;
    public float speed;
    public ParticleSystem explotionFx;
    public float timeOff;
    public bool explode2d;

    public bool fireDeath;
    public bool laserDeath;

    public List<GameObject> fxObj;
    public List<PSMeshRendererUpdater> fireFxScript;


    public List<GameObject> fxLaser;
    public List<PSMeshRendererUpdater> laserFxScript;

    private void OnEnable()
    {
        // Parts are moved back to the center on every enable, so a reused object bursts from its
        // current spot instead of from the previous final positions.
        foreach (GameObject part in fleshParts)
        {
            part.transform.position = this.transform.position;
            part.SetActive(true);
        }

        explotionFx.Play();

        if (fireDeath)
        {
            foreach (GameObject ob in fxObj)
            {
                ob.SetActive(true);
            }

            // Each effect is refreshed against its own MeshObject; fxObj and fireFxScript are
            // walked separately, so their counts need not match.
            for (int i = 0; i < fireFxScript.Count; i++)
            {
                GameObject myMesh = fireFxScript[i].MeshObject;
                fireFxScript[i].UpdateMeshEffect(myMesh);
            }
        }

        if (laserDeath)
        {
            foreach (GameObject ob in fxLaser)
            {
                ob.SetActive(true);
            }

            for (int i = 0; i < laserFxScript.Count; i++)
            {
                GameObject myMesh = laserFxScript[i].MeshObject;
                laserFxScript[i].UpdateMeshEffect(myMesh);
            }
        }


        // Offf is scheduled by name; timeOff is the burst's full lifetime in seconds.
        Invoke("Offf", timeOff);
    }

    private void Update()
    {
        // Only indices 0 to 2 are moved, so both lists need at least three entries, and parts past
        // the third stay where OnEnable put them.
        fleshParts[0].transform.position = Vector3.MoveTowards(fleshParts[0].transform.position, fleshFinalPos[0].position, speed * Time.deltaTime);
        fleshParts[1].transform.position = Vector3.MoveTowards(fleshParts[1].transform.position, fleshFinalPos[1].position, speed * Time.deltaTime);
        fleshParts[2].transform.position = Vector3.MoveTowards(fleshParts[2].transform.position, fleshFinalPos[2].position, speed * Time.deltaTime);
    }

    private void Offf()
    {
        // With neither flag set there are no mesh effects to reset, so the object is simply
        // deactivated.
        if (!fireDeath && !laserDeath)
            this.gameObject.SetActive(false);

        if (fireDeath)
        {
            for (int i = 0; i < fireFxScript.Count; i++)
            {
                fireFxScript[i].ResetMeshGoe();
            }

            foreach (GameObject ob in fxObj)
            {
                ob.SetActive(false);
            }

            this.gameObject.SetActive(false);
        }

        if (laserDeath)
        {
            for (int i = 0; i < laserFxScript.Count; i++)
            {
                laserFxScript[i].ResetMeshGoe();
            }

            foreach (GameObject ob in fxLaser)
            {
                ob.SetActive(false);
            }

            this.gameObject.SetActive(false);
        }

        // Cleared for the pool: the next burst shows fire or laser only if its spawner sets it again.
        fireDeath = false;
        laserDeath = false;
    }
}
