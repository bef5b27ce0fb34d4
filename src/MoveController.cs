/*
 * Links an actor's direction source to its movement and reacts to knock states. After Init,
 * directions set maximum speed during play, and releasing input sets minimum speed and may shoot.
 * Entering Bump or Fly drops the ball and schedules Reset after the role's hit time.
 */
using UnityEngine;

public class MoveController : MonoBehaviour
{
	private Actor actor;
	private Ball ball;
	//冲撞ragdoll
	GameObject ragdollObj;

	void Awake()
	{
		actor = this.gameObject.GetComponent<Actor>();
		ball = Ball.Instance;
	}

	public void Init()
	{
		DirectionController dirCtrl = GetComponent<DirectionController>();
		// Needs a DirectionController on the same object, so Init must follow that component's
		// setup.
		dirCtrl.OnDirectionReceived += OnDirectionReceived;
		dirCtrl.OnInputUp += OnInputUp;
		actor.OnStateChange += OnStateChanged;
	}
	//UI shot
	public void ShotAction()
	{
		if(HelpUtil.IsCanShot(actor))
		{
			Ball.Instance.Shot(actor);
		}
	}

	void OnDirectionReceived(Vector2 pos)
	{
		if(GameManager.Instance.State == GameManager.E_State.GAME)
		{
			actor.SetMaxSpeed(pos);
		}	
	}

	void OnInputUp(Vector2 pos)
	{
		actor.SetMinSpeed(pos);

		// Under version flag 1, releasing shoots when the local player holds the ball and is not
		// dunking, except at the first tutorial step.
		if(Platform.GetVersion32() == 1)
		{
			//force shot
			if(actor.actorType == E_ActorType.MyPlayer && !Ball.Instance.isDunk && Ball.Instance.Catcher == actor)
			{
				if(GameManager.Instance.modeManager.type == E_ModeStateType.Tutorial && GameManager.Instance.modeManager.tutorNum == 0)
				{
					return;
				}
				if(HelpUtil.IsCanShot(actor))
				{
					Ball.Instance.Shot(actor);
				}
			}
		}
	}

	void OnStateChanged(E_MoveType type)
	{
		if(type == actor.MoveType)
		{
			return;
		}
		if(type == E_MoveType.Bump)
		{
			ball.DropBall(actor);
			Invoke("Reset", actor.roleAttri.m_HitTime);
		}
		else if(type == E_MoveType.Fly)
		{
			// Fly also spawns a ragdoll and uses the longer fly time before Reset.
			ball.DropBall(actor);
			SetRagdoll(actor);
			actor.ResetPos(true);
			Invoke("Reset", actor.roleAttri.m_HitFlyTime);
		}
	}

	public void SetRagdoll(Actor actor)
	{

		// The collider stays off until Reset or ResetInit turns it back on.
		transform.GetComponent<Collider>().enabled = false;
		ragdollObj = GameManager.Instance.ragdollManager.Get(actor.animatorController.GetSkinId());
		// The ragdoll starts 10 units above the actor and gets an impulse of 2000 times up plus
		// the bump direction.
		ragdollObj.transform.position = transform.position + Vector3.up*10;
		ragdollObj.transform.rotation = transform.rotation;
		Rigidbody rb = ragdollObj.GetComponentInChildren<Rigidbody>();
		rb.MovePosition(ragdollObj.transform.position);
		rb.AddForce(2000*(Vector3.up+actor.bumpController.bumpDir.normalized), ForceMode.Impulse);
	}

	public void Reset()
	{
		actor.bumpController.canMove = true;
		//允许行动
		actor.MoveType = E_MoveType.Runing;
		transform.GetComponent<Collider>().enabled = true;
	}

	public void ResetInit()
	{
		// Cancelling pending invokes keeps a scheduled Reset from later switching the sprint back
		// to running.
		CancelInvoke();
		actor.bumpController.canMove = true;
		//赛前大冲刺
		actor.MoveType = E_MoveType.Sprinting;
		transform.GetComponent<Collider>().enabled = true;
	}
}
