/*
 * Handles a turret soldier's death once: it stops attacking, plays the back-death animation, shows
 * effects and plays a voice chosen by the kind of death. After two seconds it starts a fade-out.
 * DeadExplotion is a lighter path that only plays the default voice.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoldierTorreta : MonoBehaviour
{
    public TorretaDamage damageScript;
    public TorretaFront attackScript;
    public Animator anim;
    public BoxCollider bc;
    public List<GameObject> Fxs;
    public List<PSMeshRendererUpdater> fxsScripts;

    bool isDead;

    public List<AudioClip> deadVoices;
    public AudioSource deadSound;
    bool playedSound;



    /// <summary>
    /// Only the first call has any effect. "Fire" uses effects 0 and 1 with voice 1, "SmallLaser"
    /// or "BigLaser" use effects 2 and 3 with voice 2, and any other string uses voice 0. The lists
    /// need at least four effects and three voices.
    /// </summary>
    public void Death(string typeOfDeath)
    {
        if(!isDead)
        {
          
            attackScript.isDead = true;

            anim.SetBool("BackDead", true);
            bc.enabled = false;
            attackScript.enabled = false;
            Invoke("Off", 2f);

            if (typeOfDeath == "Fire" )
            {
                Fxs[0].SetActive(true);
                Fxs[1].SetActive(true);
                GameObject ExplosionFx1 = fxsScripts[0].MeshObject;
                fxsScripts[0].UpdateMeshEffect(ExplosionFx1);
                GameObject ExplosionFx = fxsScripts[1].MeshObject;
                fxsScripts[1].UpdateMeshEffect(ExplosionFx);
                deadSound.clip = deadVoices[1];
                playedSound = true;


            }


            if (typeOfDeath == "SmallLaser" || typeOfDeath == "BigLaser")
            {
                Fxs[2].SetActive(true);
                Fxs[3].SetActive(true);
                GameObject ExplosionFx1 = fxsScripts[2].MeshObject;
                fxsScripts[2].UpdateMeshEffect(ExplosionFx1);
                GameObject ExplosionFx = fxsScripts[3].MeshObject;
                fxsScripts[3].UpdateMeshEffect(ExplosionFx);
                deadSound.clip = deadVoices[2];
                playedSound = true;

            }


            if(!playedSound)
            {
                deadSound.clip = deadVoices[0];
            }


            deadSound.Play();
            isDead = true;
        
        }
    }

    /// <summary>
    /// Called by Invoke two seconds after Death. It enables the fade-out component.
    /// </summary>
    void Off()
    {
        GetComponent<EnemySoldierFadeOut>().enabled = true;
  
    }

    /// <summary>
    /// Marks the soldier dead with voice 0 only, with no animation or collider change. Any later
    /// Death call then does nothing.
    /// </summary>
    public void DeadExplotion()
    {
        if(!isDead)
        {
            deadSound.clip = deadVoices[0];
            deadSound.Play();
            isDead = true;
        }
    }

}
