/*
 * Activates player2 on the frame the M key goes down.
 */
using UnityEngine;

public class PlayerOn : MonoBehaviour
{
    public GameObject player2;
    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.M))
        {
            player2.SetActive(true);
        }
    }
}
