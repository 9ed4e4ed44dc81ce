/*
 * Turns the box collider on after activateTime, then turns off both the collider and the whole
 * object after offTime. Both are scheduled once, from Start.
 */
using UnityEngine;

public class BigExplotionSt3 : MonoBehaviour
{
    public BoxCollider bc;
    public float activateTime;
    public float offTime;

    private void Start()
    {
        Invoke("Offf", offTime);
        Invoke("Onnn", activateTime);
    }

    void Onnn()
    {
        bc.enabled = true;
    }

    void Offf()
    {
        bc.enabled = false;
        this.gameObject.SetActive(false);
    }
}
