/*
 * Hides each player's stage-2 boost object at scene start when the shared settings mark that
 * player as game over.
 */
using UnityEngine;
using rnd = UnityEngine.Random;

public class St2BoostCanvasStart : MonoBehaviour
{
   public GameObject boost1;
   public GameObject boost2;
    // Start is called before the first frame update
    void Start()
    {
        if(SettingsGamemanagger.Instance.p1GameOver)
        {
            boost1.SetActive(false);
        }

        if(SettingsGamemanagger.Instance.p2GameOver)
        {
            boost2.SetActive(false);
        }
    }

    
}
