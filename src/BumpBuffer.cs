/*
 * Snapshot of one actor for a bump: state, position, velocity and flags.
 */
using UnityEngine;

public class BumpBuffer
{
	public E_MoveType state;

	public Vector3 pos;

	public BumpVelocity vel;

	public bool isAttack;

	public bool isHaveBall;
}
