/*
 * Switches the two assigned player objects off and on from the keyboard: M and N deactivate and
 * activate player1, and L and K do the same for player2. A deactivated player drops out of the
 * Player tag search that CamPlataforma uses.
 */
using UnityEngine;

public class playersOnOff : MonoBehaviour
{
    public GameObject player1,player2;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.M))
        {
            player1.SetActive(false);
        }
        if (Input.GetKeyDown(KeyCode.N))
        {
            player1.SetActive(true  );
        }


        if (Input.GetKeyDown(KeyCode.L))
        {
            player2.SetActive(false);
        }
        if (Input.GetKeyDown(KeyCode.K))
        {
            player2.SetActive(true);
        }

    }
}
