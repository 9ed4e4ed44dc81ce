/*
 * Moves a projectile toward pos1, then keeps sending it along its local negative x-axis at
 * pos2Speed. When it touches a Player- or Enemy-tagged collider, it places a pooled explosion,
 * plays a sound, applies damage through Health if present and deactivates itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class RobotLaserShoots : MonoBehaviour
{
    public Transform pos1;
    public float pos1Speed;

    public bool goPos2;
    public float pos2Speed;

    public string explotionTag;
    public string typeOfDamage;
    public float Damage;

    public List<ParticleSystem> fxs;

    private void Start()
    {
        // Start runs once per object, so the effects are not restarted on later activations.
        foreach(ParticleSystem ps in fxs)
        {
            ps.Play();
        }
    }

    void Update()
    {
        if(!goPos2)
        {
            transform.position = Vector3.MoveTowards(transform.position, pos1.position, pos1Speed * Time.deltaTime);

            // MoveTowards lands exactly on the target when it is within one step, so this check
            // fires on arrival. Nothing in this class resets goPos2.
            if(transform.position == pos1.position)
            {
                goPos2 = true;
            }
        }

        if (goPos2)
        {
            transform.Translate(-pos2Speed * Time.deltaTime, 0, 0);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" || other.tag == "Enemy")
        {
            GameObject explotion = ObjectPooler.SharedInstance.GetPooledObject(explotionTag);
            // If the pool returns null, only the explosion visual is skipped. The sound and damage
            // still apply.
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
    }
}
