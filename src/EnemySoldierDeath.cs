using UnityEngine;

/// <summary>
/// Empty Unity lifecycle methods; the component adds no behaviour.
/// </summary>
public class EnemySoldierDeath : MonoBehaviour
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
