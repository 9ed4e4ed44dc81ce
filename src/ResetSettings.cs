/*
 * When its scene starts, clears campaign, loading and game-over state on the SettingsGamemanagger
 * singleton, then loads the MainMenu scene one second later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ResetSettings : MonoBehaviour
{
    private void Start()
    {
        ResetAll();
    }

    private void ResetAll()
    {
        SettingsGamemanagger.Instance.ResetCampaignValues();
        SettingsGamemanagger.Instance.LoadingOff();
        SettingsGamemanagger.Instance.ResetGameOver();
        Invoke("ChangeScene", 1f);
    }

    private void ChangeScene()
    {
        SceneManager.LoadScene("MainMenu");
    }

}
