using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerMGScaleSt5: MonoBehaviour
{
    public GameObject machineGun;

    public Vector3 origPos;
    public Vector3 origScale;

    public Vector3 bosstedPos;
    public Vector3 boostedScale;

    void Start()
    {
        // Only on the scene named "Stage5" is the gun enlarged and a check started every 3
        // seconds; any other scene disables this script.
        if (SceneManager.GetActiveScene().name == "Stage5")
        {
            machineGun.transform.localPosition = bosstedPos;
            machineGun.transform.localScale = boostedScale;

            InvokeRepeating("CheckStatus", 3.0f, 3.0f);
        }
        if (SceneManager.GetActiveScene().name != "Stage5") //Evitamos que este script se correo en levels que no deberían
        {
            enabled = false;            
        }
 
    }

    void CheckStatus()
    {
        // The boosted size stays only while the stage is back-cam; once that turns off, the
        // original values come back and the check stops.
        if (!SettingsGamemanagger.Instance.isBackCamStage) //Si el back cam level deja de ser true o se apaga, toma los valores originales
        {
            machineGun.transform.localPosition = origPos;
            machineGun.transform.localScale = origScale;

            CancelInvoke("CheckStatus");      
            enabled = false;
        }
    }
}
