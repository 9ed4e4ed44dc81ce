using UnityEngine;

/// <summary>
/// Turns its object off timerOff seconds after each enable, for pooled effects.
/// </summary>
public class SelfDeactivate : MonoBehaviour
{
    public float timerOff;
    
    void OnEnable()
    {
        Invoke("Off", timerOff);
    }

    private void Off()
    {
        gameObject.SetActive(false);
    }
}
