/*
 * Describes one collision: velocity, hit point, player-bump flag, and snapshots of both actors.
 */
using UnityEngine;
using _Scripts.CsvData;

public class BumpData
{
	public Vector3 velocity;

	public Vector3 hitPoint;

	public bool isPlayerBump;

	public BumpBuffer caster;

	public BumpBuffer target;
}

public class BumpVelocity
{
	public float speed;

	public float bumpSpeed;

	public Vector3 dir;

	public Vector3 bumpDir;

	public Vector3 Value
	{
		get
		{
			// This frame's displacement from own and knock-back motion. Direction (1,0,0) at speed
			// 4, no bump and a 0.02 s frame gives (0.08,0,0).
			return (this.dir * this.speed + this.bumpDir * this.bumpSpeed) * Time.deltaTime;
		}
	}

	public BumpVelocity(float speed, float bumpSpeed, Vector3 dir, Vector3 bumpDir)
	{
		this.speed = speed;
		this.bumpSpeed = bumpSpeed;
		this.dir = dir;
		this.bumpDir = bumpDir;
	}
}
