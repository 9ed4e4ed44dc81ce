/*
 * While active, a timer grows by ammountIncrease per second. When the timer reaches timeCheck, the
 * component clears the Health shield, dead and coroutine flags, resets the mesh renderer updater
 * and disables its own object; disabling zeroes the timer for the next activation.
 */
using UnityEngine;
/// <summary>
/// if stats gameobje is not reset, activate him for reset the player!
/// </summary>
public class PlayerMaterialCheckStats : MonoBehaviour
{
    public PSMeshRendererUpdater rendScript;
    public float timeCheck;
    public float elapsedCheck;
    public float ammountIncrease;
    public Health hpScript;
    void Update()
    {
        // Example: with ammountIncrease 2 and timeCheck 1, the reset fires after about half a
        // second.
        elapsedCheck += ammountIncrease * Time.deltaTime;
        if (elapsedCheck >= timeCheck)
        {
            Checking();
        }
    }
    void Checking()
    {
        hpScript.shieldOn = false;
        hpScript.dead = false;
        hpScript.shieldCoroutineRunnig = false;
        rendScript.ResetMeshGoe();
        gameObject.SetActive(false);
    }
    void OnDisable()
    {
        elapsedCheck = 0;
    }
}
