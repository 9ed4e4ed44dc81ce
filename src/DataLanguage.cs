/*
 * Keeps this language-holding object alive across scene loads after Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DataLanguage : MonoBehaviour
{

    public string theLenguage;

    private void Start()
    {
        DontDestroyOnLoad(this.gameObject);
    }
}
