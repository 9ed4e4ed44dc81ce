/*
 * Boom hides the mesh and plays the effect, enables the hitbox after startHitboxTime for
 * offTimeHitbox seconds, then deactivates the object three seconds later; OnDisable shows the mesh
 * again, so a reused bomb is visible.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BombBoom : MonoBehaviour
{
    public ParticleSystem fx;
    public GameObject hitbox;
    public float startHitboxTime;
    public float offTimeHitbox;
    public MeshRenderer mr;

    private void Start()
    {
        mr = GetComponent<MeshRenderer>();
    }

    public IEnumerator Boom()
    {
        mr.enabled = false;
        fx.Play();
        yield return new WaitForSeconds(startHitboxTime);
        hitbox.SetActive(true);
        yield return new WaitForSeconds(offTimeHitbox);
        hitbox.SetActive(false);
        yield return new WaitForSeconds(3f);
        gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        mr.enabled = true;
    }
}
