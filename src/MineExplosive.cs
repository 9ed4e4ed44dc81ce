/*
 * Spinning mine that explodes on contact with a player and damages them. DeadBomb destroys it
 * instead: it shows a separate effect, hides the model and collider, and adds to a MinesCounter.
 */
using static MasterAudio;
using UnityEngine;

public class MineExplosive : MonoBehaviour
{
    public GameObject model3d;
    public float modelRotSpeed;
    public BoxCollider bc;

    public float Damage;
    public string typeOfDamage;
    public string impactTag;
    public bool camHoleDeath;
    public GameObject hitboxOwner;
    public string impactTagDestroyed;
    bool dead;
    public MinesCounter mineCounter;

    void Update()
    {

        model3d.transform.Rotate(0, modelRotSpeed * Time.deltaTime, 0);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            GameObject newGo = ObjectPooler.SharedInstance.GetPooledObject(impactTag);
            // The collider is disabled only when a pooled effect was available; damage applies
            // regardless.
            if (newGo != null)
            {
                newGo.transform.position = transform.position;
                newGo.SetActive(true);

                

                MasterAudio.AudioResources.PlayBigExplotionImpact();
                bc.enabled = false;
            }

            Health healthScript = other.GetComponent<Health>();


            if (healthScript != null)
            {
                healthScript.ReceiveDamage(typeOfDamage, Damage, hitboxOwner);
            }

            // Without camHoleDeath the mine disappears at once; with it, the object stays active.
            if (!camHoleDeath)
            {
                gameObject.SetActive(false);
            }
        }
    }


    public void DeadBomb()
    {
        if (!dead)
        {
            GameObject newGo = ObjectPooler.SharedInstance.GetPooledObject(impactTagDestroyed);
            if (newGo != null)
            {
                newGo.transform.position = transform.position;
                newGo.SetActive(true);


                // Integer Random.Range gives 0 to 99. Values 0 to 32 play the small impact, 33 to
                // 65 the small bomb, and 66 to 99 the big impact.
                float randValue = Random.Range(0, 100);

                if (randValue < 33)
                {
                    MasterAudio.AudioResources.PlaySmallExplotionImpact();
                }
                if (randValue >= 33 && randValue < 66)
                {
                    MasterAudio.AudioResources.PlaySmallBombExplotion();
                }
                if (randValue >= 66)
                {
                    MasterAudio.AudioResources.PlayBigExplotionImpact();
                }


            }


            // The object stays active; dead prevents repeated DeadBomb calls from counting it
            // twice.
            bc.enabled = false;
            model3d.SetActive(false);


            if (mineCounter != null)
            {
                mineCounter.MinesCurrentCounter();

            }

            dead = true;
        }
    }

}
