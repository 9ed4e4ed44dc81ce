/*
 * Shows its child on enable and switches itself off once that child has been hidden.
 */
using UnityEngine;

public class MapperToCanvas : MonoBehaviour
{
    public GameObject MyChild;


    private void OnEnable()
    {
        MyChild.SetActive(true);
    }

    private void Update()
    {
        if(!MyChild.activeInHierarchy)
        {
            gameObject.SetActive(false);
        }
    }
}
