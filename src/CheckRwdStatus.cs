/*
 * Two seconds after start, looks for an active object named Container, shows si or no in textoInfo
 * depending on whether it was found, and activates it when it was.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class CheckRwdStatus : MonoBehaviour
{
    public GameObject grilla;

    public TMP_Text textoInfo;

    public GameObject mapper;
    void Start()
    {
        Invoke("Chequear",2f);
    }

    void Chequear()
    {
        grilla = GameObject.Find("Container");

        if(grilla == null)
        {
            textoInfo.text = "no";
        }

        if (grilla != null)
        {
            textoInfo.text = "si";
            grilla.SetActive(true);
        }
    }

}
