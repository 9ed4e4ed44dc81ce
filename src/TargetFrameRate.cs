using UnityEngine;

public class TargetFrameRate : MonoBehaviour
{
   public int targetFrameRate = 60;

    // Start is called before the first frame update
    void Start()
    {
        // vSync has to be off, or Unity ignores Application.targetFrameRate.
        QualitySettings.vSyncCount = 0;

        Application.targetFrameRate = targetFrameRate;
    }

    
}
