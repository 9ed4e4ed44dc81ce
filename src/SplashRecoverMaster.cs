using UnityEngine;

/// <summary>
/// Holds a reference to master; disabling does nothing.
/// </summary>
public class SplashRecoverMaster : MonoBehaviour
{
    public GameObject master;
    private void OnDisable()
    {

    }
}
