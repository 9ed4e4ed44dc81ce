/*
 * At scene start, sets Unity's global time scale to NormalModeSpeed or turboModeSpeed according to
 * the turboMode setting, which scales everything driven by Time.deltaTime.
 */
using UnityEngine;

public class SetGameTime : MonoBehaviour
{
    public float NormalModeSpeed;
    public float turboModeSpeed;
    // Start is called before the first frame update
    void Start()
    {
        if (!SettingsGamemanagger.Instance.turboMode)
        {
            Time.timeScale = NormalModeSpeed;
        }

        if (SettingsGamemanagger.Instance.turboMode)
        {
            Time.timeScale = turboModeSpeed;
        }
    }


}
