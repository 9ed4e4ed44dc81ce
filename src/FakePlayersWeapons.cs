/*
 * When it starts, a fake player model shows the one weapon matching the real player's. The index
 * comes from EndingManagger, or from StageEnd5 when fakeSt5 is set. playerID 0 reads currentp1Wpn
 * and 1 reads currentp2Wpn, and any other id shows nothing. The index must be recorded before this
 * object is activated.
 */
using System.Collections.Generic;
using UnityEngine;

public class FakePlayersWeapons : MonoBehaviour
{
    public int playerID;
    public int myWpnId;
    public List<GameObject> myWpns;
    public EndingManagger endScript;
    public bool fakeSt5;
    public StageEnd5 endSt5Script;
    void Start()
    {
        if (!fakeSt5)
        {
            if (playerID == 0)
            {
                myWpnId = endScript.currentp1Wpn;              
                myWpns[myWpnId].SetActive(true);
            }
            if (playerID == 1)
            {
                myWpnId = endScript.currentp2Wpn;                
                myWpns[myWpnId].SetActive(true);
            }
        }
        if (fakeSt5)
        {
            if (playerID == 0)
            {
                myWpnId = endSt5Script.currentp1Wpn;
                myWpns[myWpnId].SetActive(true);
            }
            if (playerID == 1)
            {
                myWpnId = endSt5Script.currentp2Wpn;
                myWpns[myWpnId].SetActive(true);
            }
        }
    }
}
