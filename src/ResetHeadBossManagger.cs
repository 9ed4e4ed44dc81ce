/*
 * Clears the shared head boss fight flag whenever this object's scene starts.
 */
using UnityEngine;

public class ResetHeadBossManagger : MonoBehaviour
{
    void Start()
    {
        SettingsGamemanagger.Instance.isHeadBossFight = false;
    }
}
