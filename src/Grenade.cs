/*
 * Drives a pooled grenade from launch to explosion: OnEnable sets its launch velocity, Update runs
 * the fuse timer and pulses the material alpha, and Explotion, reached by the fuse or by touching
 * an Enemy, Tank or Zombie, spawns a pooled effect, plays a sound, freezes and hides the bomb and
 * enables a GrenadeZoneDamage hitbox. OnDisable restores the fields so the object can be enabled
 * again.
 */
using UnityEngine;

public class Grenade : MonoBehaviour
{   
    public float Damage;
    public string typeOfDamage;
    public GameObject hitboxOwner;
    public GameObject hitboxDamage;
    public GameObject bombModel;
    /// <summary>
    /// Set by the first qualifying trigger so further contacts do not call Explotion again; cleared
    /// in OnDisable.
    /// </summary>
    bool hit; //no pide explotar por trigger

    [Header("Movement Settings -----------")]
    public float Xvalue;
    public float Yvalue;
    public Vector3 startForce;
    public Rigidbody rb;
    public bool lookLeft;
    public float rotationValue;

    [Header("Explode Settings -----------")]
    public float timeToExplode;
    float elapsedTimeToExplode;
    public string explotionTag;

    [Header("Material Settings -----------")]
    [SerializeField]
    public float alpha = 1.0f;
    public Renderer r;
    
    private bool fadeOut;
    public float speedLerp;
    public float fadeSpeed;
    public bool UseLerp;
    public float TimeToReactivate;

    
    private void OnEnable()
    {
        // The impulse is in local axes and turned into world space: Xvalue 5 on a grenade turned
        // 180 degrees about Y gives a world velocity of -5 on X.
        Vector3 appliedImpulse = new Vector3(Xvalue, Yvalue, 0);
        rb.velocity = transform.TransformDirection(appliedImpulse);
    }

    private void OnDisable()
    {
        elapsedTimeToExplode = 0;
        // Alpha restarts at 0, not the field's initial 1, so a reused grenade fades in.
        alpha = 0;
        fadeOut = false;
        UseLerp = true;
        hit = false;
        rb.constraints = RigidbodyConstraints.None;
        rb.constraints = RigidbodyConstraints.FreezePositionZ;
        bombModel.SetActive(true);
        GetComponent<BoxCollider>().enabled = true;
        hitboxDamage.SetActive(false);
    }
    void Update()
    {
        elapsedTimeToExplode += Time.deltaTime;
        if(elapsedTimeToExplode >= timeToExplode)
        {
            // The modulo keeps the overshoot: with timeToExplode 2 and 2.1 elapsed, the fuse
            // restarts at 0.1 and keeps counting while the object stays active.
            elapsedTimeToExplode = elapsedTimeToExplode % timeToExplode;
            Explotion();
        }

        MaterialLerping();
    }

    //Lerp Color material emission
    void MaterialLerping()
    {
        // Renderer.material gives this renderer its own material instance, so the alpha change
        // only affects this grenade.
        Material m = r.material;
        Color color = m.color;
        color = new Color(color.r, color.g, color.b, alpha);
        m.color = color;

        if(UseLerp)
        {
            if (!fadeOut)
            {
                alpha += speedLerp * Time.deltaTime;

                // At 0.7 the pulse switches to fading out and pauses for TimeToReactivate seconds;
                // the fade-out branch below does the same when alpha reaches 0.
                if (alpha >= 0.7f)
                {
                    fadeOut = true;
                    Invoke("Reactivate", TimeToReactivate);
                    UseLerp = false;
                }
            }

            if (fadeOut)
            {
                alpha -= fadeSpeed * Time.deltaTime;

                if (alpha <= 0)
                {
                    fadeOut = false;
                    alpha = 0;
                    Invoke("Reactivate", TimeToReactivate);
                    UseLerp = false;
                }
            }
        }       
    }

    void Reactivate()
    {
        UseLerp = true;
    }
    //Lerp Color material emission

    void Explotion()
    {
        GameObject afx;
        afx = ObjectPooler.SharedInstance.GetPooledObject(explotionTag);
        if (afx != null)
        {
            afx.transform.position = this.transform.position;
            afx.SetActive(true);
        }  
        MasterAudio.AudioResources.PlaySmallBombExplotion();
        rb.constraints = RigidbodyConstraints.FreezePosition;
        bombModel.SetActive(false);
        GetComponent<BoxCollider>().enabled = false;

        //activate damage hitbox
        hitboxDamage.GetComponent<GrenadeZoneDamage>().hitboxOwner = hitboxOwner;
        // Enabling the hitbox starts its ResetBomb timer, which later deactivates the object held
        // in masterGo.
        hitboxDamage.SetActive(true);
    }

    private void OnTriggerEnter(Collider other)
    {
        if((other.tag == "Enemy" && !hit) || (other.tag == "Tank" && !hit) || (other.tag == "Zombie" && !hit))
        {
            hit = true;
            Explotion();
        }

        if(other.tag == "BulletLimit")
        {
            this.gameObject.SetActive(false);
        }
        
    }
}//EndClass
