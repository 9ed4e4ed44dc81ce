/*
 * Reactivates a set of walls and clears each barrier's alert flag, so the walls and their warnings
 * can play again.
 */
using System.Collections.Generic;
using UnityEngine;

public class MyWallsReset : MonoBehaviour
{
    public List<GameObject> myWalls;
    public List<WallBikeLevel> myWallsScript;

    public void ResetTheWalls()
    {

        foreach (GameObject wall in myWalls)
        {
            wall.SetActive(true);
        }

        foreach(WallBikeLevel scripting in myWallsScript)
        {
            scripting.ResetWall();
        }
    }
}
