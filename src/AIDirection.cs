/*
 * Steers a computer-controlled actor. Each frame the base Update calls GetDirection, which asks
 * the current FSM state which state comes next from the team types, ball ownership and AI group.
 * It switches to that state and emits that state's direction, kept inside the pitch margins. Init
 * must run before the first frame, because the FSM is created there.
 */
using UnityEngine;
using _Scripts.FSM;

public class AIDirection : DirectionController {

	private Actor actor;
	private FSMSystem fsm;
	private Ball ball;

	float changeTime = 0.0f;
	float changeX = 0;

	void Awake() 
	{
		actor = GetComponent<Actor>();
		ball = Ball.Instance;
	}

	/// <summary>
	/// An axis whose step would land within 15 units of a pitch edge is replaced by a unit push
	/// back inward. For example, at x = sizeX - 14 with dir.x 0.5, dir.x becomes -1. The vector's y
	/// is compared with world z.
	/// </summary>
	void ClampDirectionInPitch(ref Vector2 dir) {
		if (actor.transform.position.x + dir.x > HelpUtil.sizeX - 15.0f) 
		{
			dir.x = -1.0f;
		}
		if (actor.transform.position.x + dir.x < -HelpUtil.sizeX + 15.0f) 
		{
			dir.x = 1.0f;
		}
		if (actor.transform.position.z + dir.y > HelpUtil.sizeY - 15.0f) 
		{
			dir.y = -1.0f;
		}
		if (actor.transform.position.z + dir.y < -HelpUtil.sizeY + 15.0f) 
		{
			dir.y = 1.0f;
		}
	}

	protected override void GetDirection() 
	{
        StateID nextStateID = fsm.State.GetStateID(actor.teamType,ball.teamType , ball.IsBallCatcher(actor),actor.aiGroup);
        // StateID.None leaves the state unchanged and emits no direction this frame.
        if (nextStateID != StateID.None)
        {
            fsm.State = fsm.States[nextStateID];
            Vector2 outputDir = fsm.State.GetDirection();
            ClampDirectionInPitch(ref outputDir);
            OnDirectionReceived(outputDir);
        }
	}

	public void Reset()
	{
		fsm.Reset();
	}

	public void Init()
	{
		fsm = new FSMSystem ();
		fsm.Init (actor);
	}
}
