/*
 * A falling missile that is reused from a pool. Each frame it drops along its local down axis at
 * speed, with z pinned to 0.35. It explodes when its Health reaches zero, when it hits the floor
 * or when it hits a player; each case spawns a pooled impact effect and deactivates the missile.
 */
using UnityEngine;

public class RestartMissileSt8 : MonoBehaviour
{
    public float speed;
    public float Damage;
    public string typeOfDamage;
    public string impactTag;
    public bool callSound;
    public CamPlataforma camScript;
    public Health hpScript;
    public bool callOnce;
    public float startHp;

    /// <summary>
    /// On deactivation it moves back up to y 10 at the same x and gets its health back, so the next
    /// activation falls from the top again.
    /// </summary>
    private void OnDisable()
    {
        transform.position = new Vector3(transform.position.x, 10f, 0.35f);
        callOnce = false;
        hpScript.CurrentHp = startHp;
    }

    void Update()
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, 0.35f);
        transform.Translate(0f, -speed * Time.deltaTime, 0f);

        // callOnce keeps Explode from running again on later frames while health stays at zero;
        // OnDisable clears it.
        if (hpScript.CurrentHp <= 0f && !callOnce)
        {
            callOnce = true;
            Explode();
        }
    }

    void Explode()
    {
        GameObject newExplotion = ObjectPooler.SharedInstance.GetPooledObject(impactTag);
        if (newExplotion != null)
        {
            newExplotion.transform.position = transform.position;
            newExplotion.SetActive(true);
        }
        // Here the impact sound always plays and only the camera shake depends on callSound,
        // unlike the floor case.
        MasterAudio.AudioResources.PlayBigExplotionImpact();
        if (callSound)
        {
            camScript.camNormalShake();
        }

        gameObject.SetActive(false);
    }


    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Floor")
        {
            GameObject newExplotion = ObjectPooler.SharedInstance.GetPooledObject(impactTag);
            if (newExplotion != null)
            {
                newExplotion.transform.position = transform.position;
                newExplotion.SetActive(true);
            }
            if (callSound)
            {
                MasterAudio.AudioResources.PlayBigExplotionImpact();
                camScript.camNormalShake();
            }

            gameObject.SetActive(false);
        }
        if (other.tag == "Player")
        {
            GameObject newExplotion = ObjectPooler.SharedInstance.GetPooledObject(impactTag);
            if (newExplotion != null)
            {
                newExplotion.transform.position = transform.position;
                newExplotion.SetActive(true);
            }
            // This local hpScript is the player's Health, not the missile's field. Damage and the
            // impact sound apply only when the player has one.
            Health hpScript = other.GetComponent<Health>();
            if (hpScript != null)
            {
                hpScript.ReceiveDamage(typeOfDamage, Damage, gameObject);
                MasterAudio.AudioResources.PlayBigExplotionImpact();
            }
            if (callSound)
            {
                camScript.camNormalShake();
            }

            gameObject.SetActive(false);
        }

    }
}
