/*
 * After a 0.5-second delay from enabling, checks each frame whether the projectile sits exactly on
 * targetPos; when it does, it turns on the fire object and deactivates itself.
 */
using UnityEngine;

public class LevFireProj : MonoBehaviour {
    public Transform targetPos;
    public bool checkPos;

    public GameObject fireObject;

    void OnEnable()
    {
        // The delay keeps the check from firing at once if the projectile is already at the target
        // when enabled.
        Invoke("GoCheck", 0.5f);
    } 

    void Update()
    {
        if(checkPos && transform.position == targetPos.position)
        {
            checkPos = false;
            fireObject.SetActive(true);
            gameObject.SetActive(false);
        }
    }

    void GoCheck()
    {
        checkPos = true;
    }

    void OnDisable()
    {
        // Clearing the flag makes each new activation wait the 0.5 seconds again.
        checkPos = false;
    }
}
