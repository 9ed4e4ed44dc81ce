/*
 * Moves the wall along its own x axis at WallSpeed units per second, and deactivates it five
 * seconds after Start.
 */
using UnityEngine;

public class LaserWallAttack : MonoBehaviour
{
    public float WallSpeed;

    private void Start()
    {
        Invoke("Off", 5f);
    }
    // Update is called once per frame
    void Update()
    {
        transform.Translate(WallSpeed * Time.deltaTime, 0, 0);
    }

    void Off()
    {
        gameObject.SetActive(false);
    }
}
