/*
 * An empty component: Start and Update are defined but do nothing.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class OptionsMenu : MonoBehaviour
{

    private void Start()
    {
        
    }

    private void Update()
    {

    }

}
