using UnityEngine;

//This script used only to activate the attack of the 3d arachnid enemy, is a trigger
//that detect the target only by this child collider, you can find it in the 3d arachnid enemy model.
public class Aracnid3dSensor : MonoBehaviour
{
    public Aracnid3dMovement moveScript;
    private bool oneAttack;

    private void OnTriggerEnter(Collider other)
    {
        // Only one attack per spider; the sensor turns itself off after it triggers.
        if(other.tag == "Player" && oneAttack == false)
        {
            moveScript.Attack();
            oneAttack = true;
            this.gameObject.SetActive(false);
        }
    }
}
