/*
 * Credits points to the SettingsGamemanagger singleton's player 1 or player 2 total by playerID;
 * other IDs add nothing.
 */
using UnityEngine;

public class KilledEnemy : MonoBehaviour
{
    public int playerID;
    public void PointsForPlayer(float points)
    {
        if (playerID == 0)
        {
            SettingsGamemanagger.Instance.player1Points += points;
        }
        if (playerID == 1)
        {
            SettingsGamemanagger.Instance.player2Points += points;
        }
    }
}
