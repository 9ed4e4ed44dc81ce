/*
 * Runs a pooled bomb explosion: on enable it plays the explosion sound and, after separate delays,
 * turns the hitbox object bc on and starts growing it. Update widens bc until both axes reach
 * their maximum, then hides it, and OnDisable restores its scale and active state for reuse.
 */
using UnityEngine;

public class PlayerBombShipExplotion : MonoBehaviour
{
    public GameObject bc;
    public float maxX;
    public float maxY;
    public float normalX;
    public float normalY;
    public float expansionSpeed;
    public float expansionSpeedY;
    public bool expand;
    public float timeExpand;
    public float colliderOnTime;

    private void OnEnable()
    {
        Invoke("HitboxOn", colliderOnTime);
        Invoke("Expanding",timeExpand);
        MasterAudio.AudioResources.SpaceNovaExplotion();

    }

    private void Update()
    {
        if (expand)
        {
            Vector3 newSize = bc.transform.localScale;
            newSize.x += expansionSpeed * Time.deltaTime;
            newSize.y += expansionSpeedY * Time.deltaTime;

            bc.transform.localScale = newSize;

            // Example: normal 1, maxX 5 and expansionSpeed 4 take about a second; an axis already
            // past its limit keeps growing until the other catches up.
            if(bc.transform.localScale.x >= maxX && bc.transform.localScale.y >= maxY)
            {
                expand = false;
                bc.SetActive(false);
            }
        }
    }

    void Expanding()
    {
        expand=true;
    }

    void HitboxOn()
    {
        bc.SetActive(true);
    }

    private void OnDisable()
    {
        expand = false;
        bc.SetActive(true);
        bc.transform.localScale = new Vector3(normalX, normalY, 8f);
    }

}
