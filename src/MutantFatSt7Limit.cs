/*
 * Deactivates its object once it moves left of minX, checked every frame.
 */
using UnityEngine;

public class MutantFatSt7Limit : MonoBehaviour
{
    public float minX;       
    void Update()
    {
        if (transform.position.x < minX)
        {
            gameObject.SetActive(false);
        }
    }
}
