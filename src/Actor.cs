/*
 * Sets up and runs one court actor. Awake attaches the move, bump and animator controllers and the
 * optional speed-line and run effects. Init, which must follow the team and actor fields being
 * filled, loads table attributes and adds an AI or player direction controller. Movement input
 * reaches the BumpController as a desired direction and speed. MoveType is the state the
 * AnimatorController writes back every frame, and each write is announced through OnStateChange.
 * Update only runs the white hit-flash started by StartWhite.
 */
using System;
using UnityEngine;
using _Scripts;
public class Actor : MonoBehaviour
{
	[NonSerialized]
	public int teamId;

	[NonSerialized]
	public int teamPlayerId;

	[NonSerialized]
	public E_TeamType teamType;

	[NonSerialized]
	public E_ActorType actorType;

	[NonSerialized]
	public int actorId;

	[NonSerialized]
	public GameObject shadowObj;

	private E_MoveType moveType;

	public Action<E_MoveType> OnStateChange;

	[NonSerialized]
	public MoveController moveController;

	[NonSerialized]
	public BumpController bumpController;

	[NonSerialized]
	public AnimatorController animatorController;

	[NonSerialized]
	public DirectionController directionController;

	public int[] aiGroup;

	public _Scripts.CsvData.RoleAttri roleAttri;

	public _Scripts.CsvData.RoleActionAttri roleActionAttri;

	public Transform basketballBone;

	[NonSerialized]
	public int basketId;

	[NonSerialized]
	public int dunkId;

	private GameObject sprintFx;

	private GameObject runFx;

	private SkinnedMeshRenderer skin;

	private int whiteNum;

	private int lineNum;

	private bool isWhite;

	private float whiteTime;

	private int whiteNumNow;

	private float whiteSpeed = 2f;

	private Vector3 dirPos;

	/// <summary>
	/// While the actor holds the ball, requests to switch to Sprinting or Runing are dropped
	/// without notifying anyone. Every other assignment invokes OnStateChange, even when the value
	/// is unchanged, so a handler must be attached before the first set.
	/// </summary>
	public E_MoveType MoveType
	{
		get
		{
			return this.moveType;
		}
		set
		{
			if (this.moveType == E_MoveType.Hold && (value == E_MoveType.Sprinting || value == E_MoveType.Runing))
			{
				return;
			}
			this.OnStateChange.Invoke(value);
			if (this.moveType != value)
			{
				this.moveType = value;
			}
		}
	}

	/// <summary>
	/// Direction control is not added here but in Init, because it depends on actorType. When
	/// QualityManager.isShowFx() is false both effect objects stay null, and every Set/Hide effect
	/// method then does nothing.
	/// </summary>
	private void Awake()
	{
		Animator animator = base.GetComponentInChildren<Animator>();
		animator.gameObject.AddComponent<GetAnimationEvent>();
		this.moveController = base.gameObject.AddComponent<MoveController>();
		this.bumpController = base.gameObject.AddComponent<BumpController>();
		this.animatorController = base.gameObject.AddComponent<AnimatorController>();
		this.basketballBone = HelpUtil.FindHideChildGameObject(base.transform, "Basketball");
		if (QualityManager.isShowFx())
		{
			this.sprintFx = (Resources.Load("Fx/effect_speedLine01") as GameObject);
			this.sprintFx = UnityEngine.Object.Instantiate<GameObject>(this.sprintFx);
			this.sprintFx.transform.parent = base.transform;
			this.sprintFx.transform.localPosition = Vector3.zero;
			this.sprintFx.transform.localScale = Vector3.one;
			this.runFx = (Resources.Load("Fx/effect_run01") as GameObject);
			this.runFx = UnityEngine.Object.Instantiate<GameObject>(this.runFx);
			this.runFx.transform.parent = base.transform;
			this.runFx.transform.localPosition = Vector3.zero;
			this.runFx.transform.localScale = Vector3.one;
		}
		this.skin = base.gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
		// Property IDs are cached once so StartWhite, StopWhite and Update can set material floats
		// without string lookups.
		this.whiteNum = Shader.PropertyToID("_White");
		this.lineNum = Shader.PropertyToID("_ONOFF");
	}

	/// <summary>
	/// The flash fades _White from 1 and turns _ONOFF off until StopWhite restores it. Update runs
	/// the fade.
	/// </summary>
	public void StartWhite()
	{
		this.isWhite = true;
		this.skin.material.SetFloat(this.whiteNum, 1f);
		this.skin.material.SetFloat(this.lineNum, 0f);
		this.whiteTime = 1f;
		this.whiteNumNow = 0;
	}

	public void StopWhite()
	{
		this.isWhite = false;
		this.skin.material.SetFloat(this.whiteNum, 0f);
		this.skin.material.SetFloat(this.lineNum, 1f);
	}

	/// <summary>
	/// whiteTime falls by deltaTime times whiteSpeed, so each fade from 1 below 0 takes about 0.5
	/// s. whiteNumNow allows one restart, so there are two fades, about 1 s in total, before
	/// StopWhite.
	/// </summary>
	private void Update()
	{
		if (this.isWhite && this.whiteTime > 0f)
		{
			this.whiteTime -= Time.deltaTime * this.whiteSpeed;
			this.skin.material.SetFloat(this.whiteNum, this.whiteTime);
			if (this.whiteTime < 0f)
			{
				if (this.whiteNumNow < 1)
				{
					this.whiteNumNow++;
					this.whiteTime = 1f;
				}
				else
				{
					this.StopWhite();
				}
			}
		}
	}

	public void Init()
	{
		this.SetTeam();
		if (this.actorType == E_ActorType.AI)
		{
			this.directionController = base.gameObject.AddComponent<AIDirection>();
			(this.directionController as AIDirection).Init();
		}
		else
		{
			this.directionController = base.gameObject.AddComponent<PlayerDirection>();
		}
		this.moveController.Init();
	}

	/// <summary>
	/// If the lookup finds no row, aiGroup and both attribute tables keep their previous values.
	/// Only the first four aiGroup entries of the team row are copied.
	/// </summary>
	public void SetTeam()
	{
		_Scripts.CsvData.Team team = _Scripts.CsvDataUtil.CsvUtils.GetTeam(this.teamId, this.teamPlayerId);
		if (team != null)
		{
			this.aiGroup = new int[4];
			for (int i = 0; i < 4; i++)
			{
				this.aiGroup[i] = team.aiGroup[i];
			}
			// Tutorial mode ignores the team's attribute id and uses one fixed id for the enemy
			// side and another for everyone else. Action attributes always come from the team row.
			if (GameManager.Instance.modeManager.type == E_ModeStateType.Tutorial)
			{
				if (this.teamType == E_TeamType.Enmey)
				{
					this.roleAttri = _Scripts.CsvDataUtil.CsvUtils.GetRoleAttri(101);
				}
				else
				{
					this.roleAttri = _Scripts.CsvDataUtil.CsvUtils.GetRoleAttri(102);
				}
			}
			else
			{
				this.roleAttri = _Scripts.CsvDataUtil.CsvUtils.GetRoleAttri(team.attriID);
			}
			this.roleActionAttri = _Scripts.CsvDataUtil.CsvUtils.GetRoleActionAttri(team.actionAttriID);
		}
	}

	/// <summary>
	/// Places the actor at its spawn point for actorId and stops its current speed. With isNeedFx
	/// false it turns to face the world origin on the horizontal plane; with true it keeps its
	/// rotation and plays the spawn effect instead.
	/// </summary>
	public void ResetPos(bool isNeedFx = false)
	{
		this.HideAllFx();
		Vector3 pos = PointManager.Instance.getPos(this.actorId);
		base.transform.position = pos;
		this.bumpController.speed = 0f;
		if (!isNeedFx)
		{
			Vector3 lookDir = Vector3.zero - pos;
			// Zeroing y keeps the rotation upright even if the spawn point is above or below the
			// origin.
			lookDir.y = 0f;
			base.transform.rotation = Quaternion.LookRotation(lookDir, Vector3.up);
		}
		// desiredDir is reset after rotating, so the bump controller starts out along the new
		// facing instead of the old input direction.
		this.bumpController.desiredDir = base.transform.forward;
		if (this.actorType == E_ActorType.AI)
		{
			(this.directionController as AIDirection).Reset();
		}
		if (isNeedFx)
		{
			GameManager.Instance.fxManager.ShowBornFx(this.actorId);
		}
		else
		{
			GameManager.Instance.fxManager.HideBornInFx(this.actorId);
		}
		this.ShowShadow();
	}

	public void HideAllFx()
	{
		this.HideLineFx();
		this.HideRunFx();
	}

	public void ShowShadow()
	{
		if (this.shadowObj != null)
		{
			this.shadowObj.SetActive(true);
		}
	}

	public void HideShadow()
	{
		if (this.shadowObj != null)
		{
			this.shadowObj.SetActive(false);
		}
	}

	public void SetLineFx()
	{
		if (this.sprintFx != null && !this.sprintFx.activeSelf)
		{
			this.sprintFx.SetActive(true);
		}
	}

	public void HideLineFx()
	{
		if (this.sprintFx != null && this.sprintFx.activeSelf)
		{
			this.sprintFx.SetActive(false);
		}
	}

	public void SetRunFx()
	{
		if (this.runFx != null && !this.runFx.activeSelf)
		{
			this.runFx.SetActive(true);
		}
	}

	public void HideRunFx()
	{
		if (this.runFx != null && this.runFx.activeSelf)
		{
			this.runFx.SetActive(false);
		}
	}

	/// <summary>
	/// pos is a 2D stick direction mapped onto the ground plane as x to x and y to z. The local
	/// player's input is ignored entirely while the tutorial has paused the player.
	/// </summary>
	public void SetMaxSpeed(Vector2 pos)
	{
		if (this.actorType == E_ActorType.MyPlayer && GameManager.Instance.isPlayerTutorStop)
		{
			return;
		}
		this.bumpController.desiredDir = new Vector3(pos.x, 0f, pos.y);
		this.bumpController.desiredSpeed = this.bumpController.maxSpeed;
		if (this.actorType == E_ActorType.MyPlayer)
		{
			if (!GameManager.Instance.dirObj.activeSelf)
			{
				GameManager.Instance.dirObj.SetActive(true);
			}
			// The direction marker is placed at the actor's feet at y = 0 and turned toward the
			// input direction.
			this.dirPos = base.transform.position;
			this.dirPos.y = 0f;
			GameManager.Instance.dirObj.transform.position = this.dirPos;
			GameManager.Instance.dirObj.transform.rotation = Quaternion.LookRotation(new Vector3(pos.x, 0f, pos.y));
		}
	}

	/// <summary>
	/// Unlike SetMinSpeed, this also zeroes the current and knock-back speeds, so the actor stops
	/// at once.
	/// </summary>
	public void ResetSpeed()
	{
		this.bumpController.desiredDir = Vector3.zero;
		this.bumpController.desiredSpeed = 0f;
		this.bumpController.speed = 0f;
		this.bumpController.bumpSpeed = 0f;
	}

	/// <summary>
	/// Only the desired values are cleared, and the current speed and bumpSpeed are left to the
	/// BumpController. For the local player the direction marker is hidden.
	/// </summary>
	public void SetMinSpeed(Vector2 pos)
	{
		this.bumpController.desiredDir = Vector3.zero;
		this.bumpController.desiredSpeed = 0f;
		if (this.actorType == E_ActorType.MyPlayer)
		{
			GameManager.Instance.dirObj.SetActive(false);
		}
	}

	/// <summary>
	/// Returns the squared distance, to be compared against squared radii. A target 3 and 4 units
	/// away on two axes gives 25.
	/// </summary>
	public float SqrtDisTarget(Transform target)
	{
		return Vector3.SqrMagnitude(target.transform.position - base.transform.position);
	}

	public float SqrtDisTarget(Vector3 target)
	{
		return Vector3.SqrMagnitude(target - base.transform.position);
	}

	/// <summary>
	/// Setting Idle first goes through the MoveType setter, so listeners hear it before the move
	/// controller and position are reset.
	/// </summary>
	public void ResetHalf()
	{
		this.MoveType = E_MoveType.Idle;
		this.moveController.ResetInit();
		this.ResetPos(false);
	}
}
