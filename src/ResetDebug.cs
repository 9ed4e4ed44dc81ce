/*
 * Sets the shared debug object's bike-stage flag to false when the scene starts.
 */
using UnityEngine;

public class ResetDebug : MonoBehaviour
{
    void Start()
    {
        SettingsGamemanagger.Instance.myDebug.isBikeStage = false;
    }


}
