// Stand-in for the Hovl laser effect (nothing is drawn): only the list of hit players the game's scripts clear.
using System.Collections.Generic;
using UnityEngine;

public class Hovl_Laser : MonoBehaviour
{
    public List<GameObject> playersHitted = new List<GameObject>();
}
