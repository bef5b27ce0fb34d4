/*
 * Moves an actor on the pitch and resolves its collisions with the actors in its test list.
 * FixedUpdate skips the step when the game is stopped, when isFive is set or when a tutorial step
 * has started; otherwise it runs the bump test, turning and movement, in that order.
 * OnStateChanged sets the move, turn and bump flags and the speed limits from the actor's move
 * type. A detected bump gives both controllers a snapshot of the two sides, and their reactions
 * can change move types and so reset those flags.
 */
using UnityEngine;
using System.Collections.Generic;
using _Scripts.UI._UIBase;
using CsvDataUtil = _Scripts.CsvDataUtil;

public class BumpController : MonoBehaviour
{
	private Actor actor;
	private SphereCollider spCollider;

	public float deceleration = 2.0f;
	public float acceleration = 1.0f;
	public float minAngularSpeed = 4.0f;
	private float maxAngularSpeed = 40.0f;
	public float maxSpeed = 150.0f;
	private float overallMaxSpeed = 150.0f;

	public bool canMove;
	public bool canRot;
	public bool canBump;

	private float angularSpeed;
	public float speed;

	public Vector3 desiredDir;
	public float desiredSpeed;
	public float minSpeed;

	public Vector3 bumpDir;
	public float bumpSpeed;

	private bool bumpFlag;
	private List<Actor> opList;
	private float radius;

	private int bumpFly;

	public float GetAngularSpeed()
	{
		// Turn rate falls as speed rises. With min 4, max 40, minSpeed 0, maxSpeed 150 and speed
		// 75, the rate is 40 - (4 + 75*36/150) = 18. The result is then clamped to the min..max
		// range.
		float tmpAngularSpeed = maxAngularSpeed - (minAngularSpeed + speed * (maxAngularSpeed - minAngularSpeed) / (maxSpeed - minSpeed));
		return Mathf.Clamp(tmpAngularSpeed, minAngularSpeed, maxAngularSpeed);
	}

	public Vector3 GetVelocity()
	{
		// Per-step displacement: forward motion plus any bump push, scaled by Time.deltaTime.
		// BumpTest uses its length as look-ahead distance.
		return (transform.forward * speed + bumpDir * bumpSpeed) * Time.deltaTime;
	}

	public bool IsBallCatcher
	{
		get 
		{
			return Ball.Instance.IsBallCatcher(actor);
		}
	}

	void Awake()
	{
		actor = GetComponent<Actor>();
		spCollider = GetComponent<SphereCollider>();
		actor.OnStateChange += OnStateChanged;
	}

	void FixedUpdate()
	{
		if(GameManager.Instance.isStop)
		{
			return;
		}
		if (GameManager.Instance.isFive) {
			return;
		}
		if(GameManager.Instance.tutorStepStart) {
			return;
		}
		BumpTest();
		UpdateRot();
		UpdatePos();
	}

	void InitBump()
	{
		// Runs once, on the first bump test. It fixes the radius and the list of actors to test
		// against, and sets maxSpeed to the role value plus a random offset of up to 5 either way.
		if(bumpFlag)
		{
			return;
		}
		bumpFlag = true;
		radius = spCollider.radius;
		opList = GameManager.Instance.GetActor(false, actor.teamType);
		maxSpeed = actor.roleAttri.m_MaxSpeed + Random.Range(-5.0f,5.0f);
	}

	void BumpTest()
	{
		if(!canBump)
		{
			return;
		}
		InitBump();
		Vector3 vA = GetVelocity();
		float mA = vA.magnitude;
		// The contact test compares squared distances against radius plus this step's travel. With
		// radius 5 and a step of 2, a bump happens when the other centre is within 7 units
		// (squared 49).
		float sMA = (radius + mA) * (radius + mA);
		if(opList != null)
		{
			for (int i = 0; i < opList.Count; i++) 
			{
				BumpController bumpController = opList[i].bumpController;
				if(!bumpController.canBump)
				{
					continue;
				}
				Vector3 dir = bumpController.transform.position - transform.position;
				if (dir.sqrMagnitude < sMA) 
				{
					// Both sides get data built from the same hit point and summed velocity, and
					// each side is the caster in its own copy.
					Vector3 v = GetVelocity() + bumpController.GetVelocity();
					Vector3 hitPoint = transform.position + dir.normalized*radius;
					GameManager.Instance.fxManager.ShowBump(hitPoint);
					BumpData dataA = GenBumpData(this, bumpController, hitPoint, v);
					BumpData dataB = GenBumpData(bumpController, this, hitPoint, v);
					OnBump(bumpController, dataA);
					bumpController.OnBump(this, dataB);
					// Only the first touching actor in list order is handled per step.
					break;
				}    
			}
		}
	}
		
	void UpdateRot()
	{
		if (!canRot)
		{
			return;
		}
		// Moves forward a fraction deltaTime * angular speed toward desiredDir. A zero result is
		// skipped, because LookRotation needs a non-zero vector.
		Vector3 slerpVector = Vector3.Lerp(transform.forward, desiredDir, Time.deltaTime * GetAngularSpeed());	
		if (transform.forward != desiredDir && slerpVector != Vector3.zero) 
		{
			transform.rotation = Quaternion.LookRotation(slerpVector, Vector3.up);
		}
	}

	void UpdatePos()
	{
		if(!canMove)
		{
			return;
		}
		bool isAcc = speed < desiredSpeed; 
		float d = isAcc ? acceleration : deceleration;
		// When slowing, speeds under 10 snap to zero before the lerp, so the actor stops instead
		// of creeping. For example, speed 5 with desired 0 ends at 0.
		if(!isAcc && speed<10.0f)
		{
			speed = 0;
		}
		speed = Mathf.Lerp(speed, desiredSpeed, d * Time.deltaTime);
		// In Bump only the push moves the actor. Otherwise GetVelocity adds forward speed and
		// push; the Hold, Runing and Sprinting states set bumpSpeed to zero.
		if (actor.MoveType == E_MoveType.Bump) 
		{
			transform.Translate(bumpDir * bumpSpeed * Time.deltaTime, Space.World);
		} else {
			transform.Translate(GetVelocity(), Space.World);
		}
	}

	private void OnStateChanged(E_MoveType type)
	{
		// A notification for the type already held in MoveType changes nothing.
		if(type == actor.MoveType)
		{
			return;
		}
		if (actor.actorType == E_ActorType.MyPlayer && type == E_MoveType.Runing)
		{
			ShellManager.Instance.StartHideHand();
		}
		switch (type)
		{
		case E_MoveType.Idle:
			maxSpeed = actor.roleAttri.m_MaxSpeed;
			canBump = true;
			canMove = true;
			canRot = true;
			break;
		case E_MoveType.Fly:
		case E_MoveType.Dunk:
		case E_MoveType.Win:
		case E_MoveType.Lose:
		case E_MoveType.Shot:
			canBump = false;
			canMove = false;
			canRot = false;
			break;
		// Bump leaves canMove as it was, so UpdatePos can keep sliding the actor along bumpDir.
		case E_MoveType.Bump:
			canRot = false;
			canBump = false;
			break;
		case E_MoveType.Hold:
			canRot = true;
			canBump = true;
			minSpeed = 0;
			maxSpeed = actor.roleAttri.m_MaxSpeedWithBall;
			acceleration = actor.roleAttri.m_AccelWithBall;
			minAngularSpeed = actor.roleAttri.m_TurnSpeedWithBall;
			maxAngularSpeed = actor.roleAttri.m_TurnSpeedWithBall;
			// Clears any leftover push so it no longer adds to GetVelocity.
			bumpSpeed = 0;
			break;
		case E_MoveType.Runing:
			canRot = true;
			canBump = true;
			maxSpeed = actor.roleAttri.m_MaxSpeed;
			acceleration = actor.roleAttri.m_Accel;
			minAngularSpeed = actor.roleAttri.m_TurnSpeedMin;
			maxAngularSpeed = actor.roleAttri.m_TurnSpeedMax;
			bumpSpeed = 0;
			break;
		case E_MoveType.Sprinting:
			canRot = true;
			canBump = true;
			minSpeed = 0;
			maxSpeed = actor.roleAttri.m_MaxSpeed;
			acceleration = actor.roleAttri.m_Accel;
			minAngularSpeed = actor.roleAttri.m_TurnSpeedMin;
			maxAngularSpeed = actor.roleAttri.m_TurnSpeedMax;
			bumpSpeed = 0;
			break;
		default:
			canRot = false;
			canBump = false;
			canMove = false;
			break;
		}
	}

	/// <summary>
	/// The outcome is chosen in order. If the caster is not facing the hit point, it is knocked
	/// back. Otherwise the higher move type by enum value wins and the lower loses. On equal types,
	/// a sprinting actor gets the run result and a running one the walk result. Any other equal
	/// case only plays the sound.
	/// </summary>
	private void OnBump(BumpController target, BumpData data)
	{
		EnterBump(data);
		if (!data.caster.isAttack)
		{
			Shake(false);
			BumpBack(data);
		}
		else if (data.caster.state > data.target.state)
		{
			Shake(true);
			BumpMoveWin(data);
		}
		else if (data.caster.state < data.target.state)
		{
			Shake(false);
			BumpMoveLose(data);
		}
		else if (actor.MoveType == E_MoveType.Sprinting)
		{
			Shake(true);
			BumpRun(data);
		}
		else if (actor.MoveType == E_MoveType.Runing)
		{
			Shake(false);
			BumpWalk(data);
		}
	}

	/// <summary>
	/// Camera shake and the bump sound happen only for the local player, and not during a dunk.
	/// </summary>
	void Shake(bool isBig)
	{
		if(actor.actorType == E_ActorType.MyPlayer && !Ball.Instance.isDunk)
		{
			GameCamera.Instance.StartShake(isBig);
		}
	}

	void EnterBump(BumpData data)
	{
		if(actor.actorType == E_ActorType.MyPlayer && !Ball.Instance.isDunk)
		{
			AudioManager.Instance.PlaySound(SoundIds.Game_bump);
		}
	}

	/// <summary>
	/// Increments the stored bump count and passes the new total to the unlock manager.
	/// </summary>
	void StatusBumpFly()
	{
		bumpFly = LocalDataManager.GetLocalData(LocalDataType.Bump, 0);
		bumpFly++;
		LocalDataManager.SetLocalData(LocalDataType.Bump, bumpFly);
		UnlockManager.Instance.Unlock(E_UnlockType.Bump, bumpFly);
	}

	void BumpBack(BumpData data)
	{
		switch (actor.actorType)
		{
		case E_ActorType.Computer:
			bumpSpeed = actor.roleAttri.m_HeavyHitStr;
			actor.MoveType = E_MoveType.Fly;
			if(data.isPlayerBump)
			{
				StatusBumpFly();
			}
			break;
		case E_ActorType.MyPlayer:
			bumpSpeed = actor.roleAttri.m_LightHitStr;
			actor.MoveType = E_MoveType.Bump;
			break;
		}
		// The push direction is the other side's velocity value, normalized.
		bumpDir = data.target.vel.Value.normalized;
	}

	void BumpMoveWin(BumpData data)
	{
		switch (actor.actorType)
		{
		case E_ActorType.Computer:
			speed = 0;
			bumpDir = data.target.vel.Value.normalized;
			bumpSpeed = actor.roleAttri.m_LightHitStr;
			actor.MoveType =  E_MoveType.Bump;
			break;
		case E_ActorType.MyPlayer:
			// If the other side held the ball, the player takes it and enters Hold instead of the
			// fire boost.
			if (CheckBallInterception(data, actor.actorType)) 
			{
				return;
			}
			speed = CsvDataUtil.GlobalCsv.Get().role_fireSpeed;
			GameManager.Instance.fxManager.ShowFire();
			actor.MoveType =  E_MoveType.Sprinting;
			break;
		}
	}

	void BumpMoveLose(BumpData data)
	{
		switch (actor.actorType)
		{
		case E_ActorType.Computer:
			bumpSpeed = actor.roleAttri.m_HeavyHitStr;
			actor.MoveType = E_MoveType.Fly;
			if(data.isPlayerBump)
			{
				StatusBumpFly();
			}
			break;
		case E_ActorType.MyPlayer:
			// A player who loses the clash is pushed with 0.8 of the light-hit strength.
			bumpSpeed = actor.roleAttri.m_LightHitStr*0.8f;
			actor.MoveType = E_MoveType.Bump;
			break;
		}
		bumpDir = data.target.vel.Value.normalized;
	}

	void BumpRun(BumpData data)
	{
		switch (actor.actorType)
		{
		case E_ActorType.Computer:
			speed = 0;
			bumpSpeed = actor.roleAttri.m_HeavyHitStr;
			// A computer actor that loses a sprint clash involving the player becomes Dunk;
			// otherwise it becomes Fly.
			actor.MoveType = data.isPlayerBump ? E_MoveType.Dunk : E_MoveType.Fly;
			bumpDir = data.target.vel.Value.normalized;
			if(data.isPlayerBump)
			{
				StatusBumpFly();
			}
			break;
		case E_ActorType.MyPlayer:
			speed = CsvDataUtil.GlobalCsv.Get().role_fireSpeed;
			GameManager.Instance.fxManager.ShowFire();
			actor.MoveType =  E_MoveType.Sprinting;
			break;
		}
	}

	void BumpWalk(BumpData data)
	{
		bumpSpeed = actor.roleAttri.m_LightHitStr;
		bumpDir = data.target.vel.Value.normalized;
		actor.MoveType = E_MoveType.Bump;
	}

	/// <summary>
	/// isPlayerBump is true when either side is the local player.
	/// </summary>
	BumpData GenBumpData(BumpController caster, BumpController target, Vector3 hitPoint, Vector3 vel)
	{
		BumpData data = new BumpData()
		{
			caster = GenBumpBuffer(caster, hitPoint),
			target = GenBumpBuffer(target, hitPoint),
			isPlayerBump = caster.actor.actorType == E_ActorType.MyPlayer || target.actor.actorType == E_ActorType.MyPlayer,
			hitPoint = hitPoint,
			velocity = vel
		};
		return data;
	}

	BumpBuffer GenBumpBuffer(BumpController controller, Vector3 pos)
	{
		BumpBuffer bumpBuffer = new BumpBuffer()
		{
			pos = controller.transform.position,
			state = controller.actor.MoveType,
			vel = new BumpVelocity(controller.speed,controller.bumpSpeed,controller.transform.forward,controller.bumpDir),
			isAttack = isForward(pos, controller.transform),
			isHaveBall = controller.IsBallCatcher,
		};
		return bumpBuffer;
	}

	/// <summary>
	/// Returns true unless pos lies more than 120 degrees from the facing (dot of -0.5 or less).
	/// Only hits from roughly behind count as not attacking.
	/// </summary>
	bool isForward(Vector3 pos, Transform ts)
	{
		Vector3 dir = (pos - ts.transform.position).normalized;
		float dot = Vector3.Dot(ts.forward, dir);
		return dot>-0.5f;
	}

	/// <summary>
	/// Returns true whenever the target held the ball, but only the local player path moves the
	/// ball and counts a steal.
	/// </summary>
	bool CheckBallInterception(BumpData data, E_ActorType actorType)
	{
		if(!data.target.isHaveBall)
		{
			return false;
		}
		if(actorType == E_ActorType.MyPlayer)
		{
			Ball.Instance.Catcher = actor;
			actor.MoveType = E_MoveType.Hold;
			StatusSteal();
		}
		return true;
	}

	public void StatusSteal(){
		int om = LocalDataManager.GetLocalData(LocalDataType.Steal,0);
		om ++;
		LocalDataManager.SetLocalData(LocalDataType.Steal,om);
		UnlockManager.Instance.Unlock(E_UnlockType.Steal,om);
	}
}
