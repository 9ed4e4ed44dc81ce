/*
 * After startTime seconds, sets backCamLevel on the player's PlayerMovement and then activates the
 * player object.
 */
using UnityEngine;

public class SetLayerAnimator : MonoBehaviour
{
    public GameObject player;
    public float startTime;

    void Start()
    {
        Invoke("StartPlayerAuto", startTime);
    }

    void StartPlayerAuto()
    {
        player.GetComponent<PlayerMovement>().backCamLevel = true;
        player.SetActive(true);
    }
}
