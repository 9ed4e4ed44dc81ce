/*
 * Forwards ShootLaserrr to laserScripttt.ShootLaser with the configured laserDuration.
 */
using UnityEngine;

public class LaserStartIxlator : MonoBehaviour
{
	public LaserScript laserScripttt;

	public float laserDuration;

	public void ShootLaserrr()
	{
		laserScripttt.ShootLaser(laserDuration);
	}
}
