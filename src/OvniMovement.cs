/*
 * Drives a flying enemy along a list of waypoints, waiting timeNextTp at each one before GetNewTp
 * advances, and either wraps to the first point or deactivates after the last. Its shield is
 * lowered after shieldTime, and after timeShoot it fires once through its sniper script.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class OvniMovement : MonoBehaviour
{
	private void Awake()
	{
		this.hpScript = GetComponent<ShipHealth>();
		Invoke("ShieldOut", this.shieldTime);
	}

	private void Update()
	{
		transform.position = Vector3.MoveTowards(transform.position, this.TargetPoints[this.currentTp].position, this.speed * Time.deltaTime);
		// Exact equality holds because MoveTowards returns the target itself once it is within
		// reach.
		if (transform.position == this.TargetPoints[this.currentTp].position)
		{
			if (!this.callNewTp && this.currentTp < this.TargetPoints.Count)
			{
				// The flag stops a new Invoke from being scheduled on every frame spent waiting at
				// the point.
				this.callNewTp = true;
				Invoke("GetNewTp", this.timeNextTp);
			}
			if (!this.callNewTp && this.currentTp < this.TargetPoints.Count && !this.loop)
			{
				gameObject.SetActive(false);
			}
		}
		this.elapsedShoot += Time.deltaTime;
		if (this.elapsedShoot >= this.timeShoot && !this.canshoot)
		{
			this.elapsedShoot = 0f;
			this.shootScript.Shoot();
			// Nothing here clears canshoot, so Shoot runs at most once per instance.
			this.canshoot = true;
		}
	}

	private void GetNewTp()
	{
		if (this.currentTp < this.TargetPoints.Count)
		{
			this.currentTp++;
		}
		// Past the last point, with three points and loop on, index 3 wraps to 0.
		if (this.currentTp >= this.TargetPoints.Count)
		{
			if (!this.loop)
			{
				gameObject.SetActive(false);
			}
			if (this.loop)
			{
				this.currentTp = 0;
			}
		}
		this.callNewTp = false;
	}

	private void ShieldOut()
	{
		this.hpScript.shieldOn = false;
	}

	public float speed;

	public List<Transform> TargetPoints;

	public int currentTp;

	public float timeNextTp;

	public bool loop;

	private bool callNewTp;

	public float timeShoot;

	private float elapsedShoot;

	public UfoSniper shootScript;

	private bool canshoot;

	public ShipHealth hpScript;

	public float shieldTime;
}
