/*
 * While go is set, the object moves toward targetPoint. When it arrives, and if useSoundAndFx is
 * set, it hides the alert canvas, plays the explosion, shakes the camera, knocks the alien off the
 * roof and enables the explosion hitbox. It then clears go and deactivates itself.
 */
using UnityEngine;

public class RobotSt3RedBullet : MonoBehaviour
{
    public Transform targetPoint;
    public float speed;

    public bool go;

    public bool useSoundAndFx;

    public ParticleSystem explotion;
    public CamPlataforma camScript;
    public GameObject canvasAlert;

    public Robotst3Sound soundScript;
    public AlienSt3 alienScript;
    public GameObject explotionHitbox;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(go)
        {
            // No rotation is applied, so the object keeps its orientation while it travels.
            transform.position=Vector3.MoveTowards(transform.position,targetPoint.position,speed*Time.deltaTime);
            
            if(transform.position==targetPoint.position)
            {
                if(useSoundAndFx)
                {
                    canvasAlert.SetActive(false);
                    explotion.Play();
                    camScript.camBigShake();
                    soundScript.BigExplotionPlay();
                    alienScript.KnockedFromRoof();
                    explotionHitbox.SetActive(true);
                }
                // Clearing go means a re-enabled object stays still until something sets go again.
                go=false;
                gameObject.SetActive(false);
            }
        }
    }

}
