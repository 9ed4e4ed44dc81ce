/*
 * Forwards short calls to the alien's sound, behaviour, boss-fight manager and camera scripts. It
 * sets the alien's roof flags, starts its run-out moves, plays the roar and hurt sounds, ends the
 * roof stun and shakes the camera.
 */
using UnityEngine;

public class AlienCallAssistance : MonoBehaviour
{
    public Alienst3Sound soundScript;
    public AlienSt3 alienScript;
    public BossFightManagger managgerScript;
    public CamPlataforma camScript;

    public void RoarPlay()
    {
        soundScript.RoarScream();
    }

    void GoRoof()
    {
        alienScript.goToRoof = true;
    }

    private void GoRoofRotate()
    {
        alienScript.goToRoofRotate = true;
    }

    private void OnRoofRun()
    {
        alienScript.RunRightOut();
    }

    private void OnRoofReRun()
    {
        alienScript.RunLeftOut();
    }

    public void HittedOnRoof()
    {
        soundScript.HurtPlay();
    }

    public void HittedRoofEnd()
    {
        // The stun is cleared before the manager's StartFps1 runs.
        alienScript.StunHit2Off();
        managgerScript.StartFps1();
    }

    public void CameraShaking()
    {
        camScript.camMinnnnnShake();
        // Invoke finds ResetShake by its name, so renaming that method stops it from running
        // without any compile error. It does not undo the shake. One second later it only sets
        // keepCameraCenter on the manager.
        Invoke("ResetShake", 1);
    }

    private void ResetShake()
    {
        managgerScript.keepCameraCenter = true;
    }
}
