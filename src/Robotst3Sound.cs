/*
 * Holds the robot's AudioSources and exposes one method per action for other scripts, such as the
 * cannon, to call. Each method plays or stops one source, except BigLaserPlay. Calling Play on a
 * source that is already playing restarts it from the beginning.
 */
using UnityEngine;

public class Robotst3Sound : MonoBehaviour
{
    public AudioSource WakeUpSound;
    public AudioSource walkSound;
    public AudioSource plasmaShotSound;
    public AudioSource sparkSound;
    public AudioSource smallExploSound;
    public AudioSource goCrouchSound;
    public AudioSource bigPlasmaShoot;
    public AudioSource bigExplotion;
    public AudioSource dropBombSound;
    public AudioSource prelightNing;
    public AudioSource bigLaserShoot;
    public AudioSource smokePostFire;
    public AudioSource chargeSound;




    // Start is called before the first frame update
    void Start()
    {

    }

    public void RobotWakeUpPlay()
    {
        WakeUpSound.Play();
    }

    public void RobotStartWalkPlay()
    {
        walkSound.Play();
    }

    public void RobotStartWalkStop()
    {
        walkSound.Stop();
    }

    public void PlasmaBulletShoot()
    {
        plasmaShotSound.Play();
    }

    public void ExplotionPlay()
    {
        smallExploSound.Play();
    }

    public void SparksStartPlay()
    {
        sparkSound.Play();
    }

    public void SparksSoundStop()
    {
        sparkSound.Stop();
    }

    public void GoCrouch()
    {
        goCrouchSound.Play();
    }

    public void BigPlasmaShoot()
    {
        bigPlasmaShoot.Play();
    }

    public void BigExplotionPlay()
    {
        bigExplotion.Play();
    }

    public void DropingBombPlay()
    {
        dropBombSound.Play();
    }

    public void PreBigLaserPlay()
    {
        prelightNing.Play();
    }

    public void BigLaserPlay()
    {
        // The pre-laser sound is stopped before the laser starts, so the two never overlap.
        prelightNing.Stop();
        bigLaserShoot.Play();
    }

    public void SmokeSoundPlay()
    {
        smokePostFire.Play();
    }

    /// <summary>
    /// Stops only the laser loop. The pre-laser sound has its own stop method for when the laser is
    /// cancelled before firing.
    /// </summary>
    public void BiglaserStopped()
    {
        bigLaserShoot.Stop();
    }
    public void PreBigLaserStop()
    {
        prelightNing.Stop();
    }

    public void PlayCharge()
    {
        chargeSound.Play();
    }

}
