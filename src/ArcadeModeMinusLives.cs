/*
 * In arcade mode, when a scene starts, any player whose lives have dropped to zero or below but
 * who is not flagged as game over is put back to one life, so they keep playing.
 */
using UnityEngine;

public class ArcadeModeMinusLives : MonoBehaviour
{
    void Start()
    { 
        if(SettingsGamemanagger.Instance.arcadeMode == true)
        {
            if(SettingsGamemanagger.Instance.player1Lives <=0 && SettingsGamemanagger.Instance.p1GameOver == false)
            {
                SettingsGamemanagger.Instance.player1Lives = 1;
            }
            if (SettingsGamemanagger.Instance.player2Lives <= 0 && SettingsGamemanagger.Instance.p2GameOver == false)
            {
                SettingsGamemanagger.Instance.player2Lives = 1;
            }
        }
    }

}
