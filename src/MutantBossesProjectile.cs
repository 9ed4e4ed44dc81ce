/*
 * Moves a pooled projectile each frame along whichever direction flags are set. On touching the
 * floor or a player, it spawns a pooled impact effect and deactivates itself. Players with a
 * Health component also take its configured damage. On disable it snaps back to startPos, so each
 * reuse starts from the same place.
 */
using UnityEngine;

public class MutantBossesProjectile : MonoBehaviour {
     public float speedY;
     public float speedX;
     public bool moveUp;
     public bool moveDown;
     public bool moveLeft;
     public bool moveRight;
     public string impactTag;
     public float Damage;
     public string typeOfDamage;
     public Vector3 startPos;
     public bool fix;
    public bool isCrazyDoctorMutant;
    public CrazyDoctorWatch doctorScript;

    void OnEnable() {
        // Horizontal movers without fix get a new random speed between 0.5 and 1.3 each time they
        // are enabled, so reused projectiles drift at different rates.
        if(moveLeft && fix == false || moveRight && fix == false)
        {
            speedX = Random.Range(0.5f, 1.3f);
        }
	}
	
	// Update is called once per frame
	void Update () {
		// Translate moves along the projectile's own axes. The flags add up, so moveDown plus
		// moveRight gives a diagonal, while opposite pairs cancel out.
		if(moveUp)
        {
            transform.Translate(0, speedY * Time.deltaTime, 0);
        }
        if(moveDown)
        {
            transform.Translate(0, -speedY * Time.deltaTime, 0);
        }
        if(moveRight)
        {
            transform.Translate(speedX * Time.deltaTime, 0, 0);
        }
        if(moveLeft)
        {
            transform.Translate(-speedX * Time.deltaTime, 0, 0);
        }
	}

    void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Floor")
        {
            GameObject impactFx = ObjectPooler.SharedInstance.GetPooledObject(impactTag);
            if (impactFx != null)
            {
                impactFx.transform.position = this.transform.position;
                impactFx.SetActive(true);
            }
            this.gameObject.SetActive(false);
        }

        if(other.tag == "Player")
        {
            GameObject impactFx = ObjectPooler.SharedInstance.GetPooledObject(impactTag);
            if (impactFx != null)
            {
                impactFx.transform.position = this.transform.position;
                impactFx.SetActive(true);
            }

            Health hp = other.GetComponent<Health>();
            if(hp != null)
            {
                hp.ReceiveDamage(typeOfDamage, Damage, this.gameObject);
            }
            // Only projectiles flagged for the doctor trigger the laugh, and these need
            // doctorScript assigned.
            if(isCrazyDoctorMutant && other.tag == "Player")
            {
                doctorScript.Laugh();
            }
            this.gameObject.SetActive(false);
        }
    }

    void OnDisable()
    {
        transform.position = startPos;
    }
}
