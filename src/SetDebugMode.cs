/*
 * Sets the shared debug object's bike-stage flag to true when the scene starts.
 */
using UnityEngine;

public class SetDebugMode : MonoBehaviour
{
    void Start()
    {
        SettingsGamemanagger.Instance.myDebug.isBikeStage = true;
    }
}
