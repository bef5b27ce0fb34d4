/*
 * Base for direction sources: Update calls the subclass's GetDirection, which reports through the
 * three callbacks that listeners attach.
 */
using System;
using UnityEngine;

public abstract class DirectionController : MonoBehaviour {

	public Action<Vector2> OnDirectionReceived;
	public Action<Vector2> OnInputDown;
	public Action<Vector2> OnInputUp;

	protected abstract void GetDirection();

	public void Update()
	{
		GetDirection();
	}
}
