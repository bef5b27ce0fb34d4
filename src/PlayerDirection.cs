/*
 * Turns mouse or touch drags into world-plane directions for the local player and reports press
 * and release positions.
 */
using UnityEngine;

public class PlayerDirection : DirectionController {

	private float m_SqrDeadZone;
	private Camera m_Camera;
	private Vector2 startPos;
	private bool isDown = false;

	void Awake() {
		m_Camera = Camera.main;
		m_SqrDeadZone = DefineSqrDeadZone();
	}

	/// <summary>
	/// The dead zone is 3% of screen width, squared; a width of 1000 gives 30 pixels, so 900.
	/// </summary>
	float DefineSqrDeadZone() {
		var dead = 0.03f * Screen.width;
		return Mathf.Pow(dead, 2.0f);
	}

	protected override void GetDirection() 
	{
		if (Input.GetMouseButtonDown (0)) {
			isDown = true;
			startPos = Input.mousePosition;
			if(OnInputDown != null)
			{
				OnInputDown((Vector2)Input.mousePosition);
			}
		}
		if (Input.GetMouseButtonUp (0)) {
			isDown = false;
			startPos = Input.mousePosition;
			if(OnInputUp != null)
			{
				OnInputUp((Vector2)Input.mousePosition);
			}
		}

		// The drag is measured from the press point, not from the last frame. Past the dead zone
		// it is normalized, rotated by the camera and reduced to world x and z.
		if (Input.GetMouseButton (0))
		{
			// Covers a hold that began without a down event this component saw.
			if (isDown == false) {
				isDown = true;
				startPos = Input.mousePosition;
			}
			Vector2 sPos = Input.mousePosition;
			Vector2 pos = sPos - startPos;
			if (pos.sqrMagnitude > m_SqrDeadZone) {

				pos = pos.normalized;
				Vector3 dir = m_Camera.transform.rotation * new Vector3 (pos.x, 0, pos.y);
				Vector2 newPos = new Vector2(dir.x,dir.z);
				OnDirectionReceived(newPos);
			}
		}
	}
}
