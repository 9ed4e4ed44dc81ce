/*
 * Only holds a public, inspector-editable list of GameObjects named Path1.
 */
using System.Collections.Generic;
using UnityEngine;

public class CamAirPatternsData : MonoBehaviour
{
    public List<GameObject> Path1;

}
