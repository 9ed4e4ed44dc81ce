/*
 * Animation-event relay that forwards rifle and bazooka shots, the end of an attack, hitbox height
 * changes, crouching and the end of a taunt to moveScript.
 */
using UnityEngine;

public class SoldierRifleShoot : MonoBehaviour
{
    public SoldierMovement moveScript;

    public void ShootToPlayer()
    {
        moveScript.SpawnBulletRifle();
    }

    public void ShootToPlayerBazooka()
    {
        moveScript.SpawnBazookaBullet();
    }

    public void StopAttack()
    {
        moveScript.StopAttackRifle();
    }

    public void CrouchFromAttack()
    {
        moveScript.anim.SetBool("Crouched", true);
    }

    public void UpToShoot()
    {
        moveScript.HighHitbox();
    }

    public void DownToShoot()
    {
        moveScript.LowHitbox();
    }

    /// <summary>
    /// Clears onCelebration as well as the Taunt animator bool.
    /// </summary>
    public void TauntOff()
    {
        moveScript.onCelebration = false;
        moveScript.anim.SetBool("Taunt", false);
    }
}
