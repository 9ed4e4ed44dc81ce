using UnityEngine;
using TMPro;

/// <summary>
/// Holds no behaviour; both callbacks are empty.
/// </summary>
public class PlayerShipCanvas : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
