/*
 * Fires laserScripttt for laserDuration when the L key is pressed or ShootLaserrr is called.
 */
using UnityEngine;

public class LaserTestShoot : MonoBehaviour
{
	public LaserScript laserScripttt;

	public float laserDuration;

	public void ShootLaserrr()
	{
		laserScripttt.ShootLaser(laserDuration);
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.L))
		{
			ShootLaserrr();
		}
	}
}
