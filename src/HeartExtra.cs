/*
 * Watches a Health component. On the first frame its HP is zero or below, it runs the same
 * fire-and-dissolve sequence on the heart, its nests and its vines. It then activates the bombs
 * object and finally disables itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeartExtra : MonoBehaviour
{
    public List<DissolveSphere> dissolveWallScripts;

    public GameObject hearth;
    public List<GameObject> bottomNests;
    public List<GameObject> heartVines;

    public float timerOff;
    public List<ParticleSystem> fireFx;
    public AudioSource fireSound;
    public Health hpScript;
    public bool once;

    public float myHp;

    public GameObject bombsObj;

    private void Update()
    {
        myHp = hpScript.CurrentHp;
        if(hpScript.CurrentHp <= 0 && !once )
        {
            // Set before the coroutine starts, so later frames with HP still at or below zero do
            // not start it again.
            once = true;
            DestroyedWall();
        }
    }
        

  


    public void DestroyedWall()
    {
        StartCoroutine("DestroyTheWall");
    }
    IEnumerator DestroyTheWall()
    {
        foreach (var item in fireFx)
        {
            item.Play();
        }
        fireSound.Play();

        yield return new WaitForSeconds(1f);

        foreach (var item in dissolveWallScripts)
        {
            item.enabled = true;
            item.StartMatDissolve();
        }
        // Everything listed is hidden timerOff seconds after the dissolve starts, which is one
        // second after death.
        yield return new WaitForSeconds(timerOff);
        hearth.SetActive(false);


        foreach (var item in bottomNests)
        {
            item.SetActive(false);
        }
        foreach (var item in heartVines)
        {
            item.SetActive(false);
        }

        yield return new WaitForSeconds(.5f);

        foreach (var item in fireFx)
        {
            item.Stop();
        }
        fireSound.Stop();

        yield return new WaitForSeconds(2f);

        // Bombs appear 3.5 + timerOff seconds after death. Two seconds later this component turns
        // off, which stops Update from polling HP.
        bombsObj.SetActive(true);
        print("PRICE SPAWN");
        yield return new WaitForSeconds(2f);
        this.enabled = false;
    }
}
