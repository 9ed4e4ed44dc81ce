/*
 * CanonShoot fires one shot whose kind is chosen by comparing typeBullet against four fixed
 * strings; any other value does nothing. The pooled modes take an object from the ObjectPooler
 * shared instance, place it at the spawner, set it up and then activate it. The two non-pooled
 * modes move objects this class already holds. Muzzle particles, a sound from the Robotst3Sound
 * reference and, for the fps mode, a small camera shake follow.
 */
using System.Collections.Generic;
using UnityEngine;

public class RobotSt3Canon : MonoBehaviour
{
    public Robotst3Sound soundScript;
    public string typeBullet;
    public Transform spawner;

    public string bulletTagPlasmaBullet;
    public ParticleSystem fireFx;

    public GameObject plasmaBigBullet;

    public string fpsTag;
    public Transform target;
    public CamPlataforma camScript;
    public bool isLastBullet;

    public List<GameObject> plasmaBulletsCycle5;
    public int numPlasmaCycle5;


    public void CanonShoot()
    {
        if(typeBullet=="PlasmaShoot")
        {
            GameObject plasmaBulletShootObj = ObjectPooler.SharedInstance.GetPooledObject(bulletTagPlasmaBullet);

            // The pool can return null when it has nothing to give; the shot is then skipped with
            // no effect and no sound.
            if(plasmaBulletShootObj!=null)
            {
                plasmaBulletShootObj.transform.position=spawner.transform.position;
                plasmaBulletShootObj.transform.rotation=spawner.transform.rotation;
                plasmaBulletShootObj.SetActive(true);
                plasmaBulletShootObj.GetComponent<BaseMgBullet>().hitboxOwner=gameObject;

                fireFx.Play();
                soundScript.PlasmaBulletShoot();
            }

        }

        if(typeBullet=="BigPlasmaShoot")
        {
            // One object is reused for every big shot, so firing again while it is still active
            // pulls it back to the spawner.
            plasmaBigBullet.transform.position=spawner.transform.position;
            plasmaBigBullet.transform.rotation=spawner.transform.rotation;
            plasmaBigBullet.SetActive(true);
            soundScript.BigPlasmaShoot();
        }

        if(typeBullet=="PlasmaFps")
        {
            GameObject plasmaBulletFpsObj = ObjectPooler.SharedInstance.GetPooledObject(fpsTag);

            if(plasmaBulletFpsObj!=null)
            {
                plasmaBulletFpsObj.transform.position=spawner.transform.position;
                plasmaBulletFpsObj.transform.rotation=spawner.transform.rotation;

                RobotSt3FpsBullet plasmaBulletFps = plasmaBulletFpsObj.GetComponent<RobotSt3FpsBullet>();

                // The flag is only ever set to true here, never cleared.
                if(isLastBullet)
                {
                    plasmaBulletFps.lastBulletFps=true;
                }

                if(target!=null)
                {
                    plasmaBulletFps.target=target;
                }
                
                // Activation comes after target and flag are set; the bullet's OnEnable runs here
                // and, unless it is a last bullet, may replace target with a random poison shot.
                plasmaBulletFpsObj.SetActive(true);
                fireFx.Play();
                soundScript.BigPlasmaShoot();
                camScript.camMinShake();
            }

        }

        if(typeBullet=="Cycle5Plasma")
        {
                // Position only; unlike the other modes, the rotation is not copied from the
                // spawner.
                plasmaBulletsCycle5[numPlasmaCycle5].transform.position=spawner.transform.position;
                plasmaBulletsCycle5[numPlasmaCycle5].SetActive(true);
                // numPlasmaCycle5 is never reset in this class, so the list needs one entry for
                // each call. With three bullets, a fourth call indexes 3 and throws
                // ArgumentOutOfRangeException.
                numPlasmaCycle5++;

                fireFx.Play();
                soundScript.BigPlasmaShoot();
        }
    }


}
