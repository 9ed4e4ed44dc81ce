/*
 * Forwards a death call by starting the boss script's HeartDeadExecution coroutine by name.
 */
using UnityEngine;

public class HeartBossDeath : MonoBehaviour
{
    public HeartBossSt5 bossScript;

    bool isdead;


    public void HeartDeadExecution()
    {
        isdead = true;
        bossScript.StartCoroutine("HeartDeadExecution");
    }
    
}
