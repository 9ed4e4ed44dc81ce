/*
 * Drives a cannon that swells as it fires. The public coroutine ShootToPlayer sets open, plays the
 * effect, and detaches and activates the next projectile in the list; after timeClose it switches
 * to close for one second. Meanwhile Update grows or shrinks the local x and z scale toward
 * maxX/maxZ or normalX/normalZ while those flags are set. KillEnemies ends every active
 * projectile.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FleshCanon : MonoBehaviour
{
    public List<GameObject> projectiles;
    public int currentShoot;
    public float maxX;
    public float normalX;
    public float maxZ;
    public float normalZ;
    public bool open;
    public bool close;
    public float openXSpeed;
    public float openZSpeed;

    public float timeClose;

    public ParticleSystem shootFx;
    public AudioSource shootSound;

    private void Update()
    {
        if(open)
        {
            // Each axis stops on its own once past its limit, and can overshoot by up to one
            // frame's step.
            if(transform.localScale.x<maxX)
            {
                transform.localScale += new Vector3(openXSpeed * Time.deltaTime, 0, 0);
            }
            if (transform.localScale.z < maxZ)
            {
                transform.localScale += new Vector3(0, 0, openZSpeed * Time.deltaTime);
            }
        }

        // If close runs for the full second without scale reaching normalX/normalZ, the cannon
        // stays partly swollen until the next shot.
        if (close)
        {
            if (transform.localScale.x > normalX)
            {
                transform.localScale -= new Vector3(openXSpeed * Time.deltaTime, 0, 0);
            }
            if (transform.localScale.z > normalZ)
            {
                transform.localScale -= new Vector3(0, 0, openZSpeed * Time.deltaTime);
            }
        }
    }

    public IEnumerator ShootToPlayer()
    {
        open = true;
        shootFx.Play();
        // Unparenting leaves the projectile in world space, so the cannon's swelling scale no
        // longer affects it.
        projectiles[currentShoot].transform.parent = null;
        projectiles[currentShoot].SetActive(true);
        // currentShoot only ever grows, so each call fires the next list entry and each projectile
        // fires once.
        currentShoot += 1;
        yield return new WaitForSeconds(timeClose);
        open = false;
        close = true;
        yield return new WaitForSeconds(1f);
        close = false;
    }

    public void KillEnemies()
    {
        foreach(GameObject part in projectiles)
        {
            // Inactive entries, such as projectiles not yet fired, are skipped.
            if(part.activeInHierarchy)
            {
                //Si es enemigo
                Aracnid3dMovement enemyScript = part.GetComponent<Aracnid3dMovement>();
                if (enemyScript != null)
                {
                    // autoKill is set before Death, so it is already in place when Death runs with
                    // the Fire type.
                    enemyScript.autoKill = true;
                    enemyScript.Death("Fire");
                }
                FleshBullet bulletScript = part.GetComponent<FleshBullet>();
                if (bulletScript != null)
                {
                    bulletScript.DestroyBall();
                }
            }
        }
    }
}
