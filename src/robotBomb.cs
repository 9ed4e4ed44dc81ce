/*
 * Reacts to trigger contact with Player- or Enemy-tagged colliders. It places a pooled explosion,
 * plays a sound, applies damage through any Health component and then deactivates the bomb. Hits
 * on an Enemy also start AlienSt3's BombHit coroutine by name when that component is present.
 */
using UnityEngine;

public class robotBomb : MonoBehaviour
{
    [Header("Movement Settings -----------")]
    public float Xvalue;
    public float Yvalue;

    public Rigidbody rb;

    public string explotionTag;

    public float Damage;
    public string typeOfDamage;

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {

            GameObject explotion = ObjectPooler.SharedInstance.GetPooledObject(explotionTag);
            // A null pooled object only skips the explosion visual. The sound and damage still
            // happen.
            if (explotion != null)
            {
                explotion.transform.position = transform.position;
                explotion.SetActive(true);
            }

            MasterAudio.AudioResources.PlaySmallBombExplotion();

            Health hp = other.GetComponent<Health>();
            if (hp != null)
            {
                hp.ReceiveDamage(typeOfDamage, Damage, this.gameObject);
            }
            
            this.gameObject.SetActive(false);
        }

        // A collider has a single tag, so at most one of these two branches runs per contact.
        if (other.tag == "Enemy")
        {
            GameObject explotion = ObjectPooler.SharedInstance.GetPooledObject(explotionTag);
            if (explotion != null)
            {
                explotion.transform.position = transform.position;
                explotion.SetActive(true);
            }

            MasterAudio.AudioResources.PlaySmallBombExplotion();

            Health hp = other.GetComponent<Health>();
            if (hp != null)
            {
                hp.ReceiveDamage(typeOfDamage, Damage, this.gameObject);
            }

            if(other.GetComponent<AlienSt3>() != null)
            {
                // The coroutine is started on the alien's component, so it is not tied to this
                // bomb being deactivated just below. The string must match the method name
                // exactly.
                other.GetComponent<AlienSt3>().StartCoroutine("BombHit");
            }

            this.gameObject.SetActive(false);
        }
    }
}
