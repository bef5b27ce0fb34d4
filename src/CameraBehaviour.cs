/*
 * Keeps one camera state per E_State and switches between them; only the active State supplies the
 * desired camera transform. Each state is built in Start from the matching child transform. A
 * switch deactivates the old state and activates the new one with an optional actor. It also
 * records in isSlowChange and isForceChange whether the change is slow or forced.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraBehaviour : MonoBehaviour
{
	enum E_State
	{
		Ready,
		ThirdPerson,
		Dunk,
		Shop,
		End,
		ShopScene,
		Result,
		Time,
		ReadyNew,
		ReadySp,
		Shot,
	}

	public bool isSlowChange;
	public bool isForceChange;
	public bool isPressInScene;
	public bool isShowModel;
	public bool isSp;

	public CameraState State { get; private set; }
	Dictionary<E_State, CameraState> States = new Dictionary<E_State, CameraState>();

	void Awake()
	{
	}

	// Use this for initialization
	void Start () 
	{
		States.Add(E_State.ThirdPerson, new CameraState3RD(transform.Find("3RDCamera")));
		States.Add(E_State.Dunk, new CameraStateDunk(transform.Find("DunkCamera")));
		States.Add(E_State.Ready, new CameraStateReady(transform.Find("ReadyCamera")));
		States.Add(E_State.Shop, new CameraStateShop(transform.Find("ShopCamera")));
		States.Add(E_State.End, new CameraStateEnd(transform.Find("EndCamera")));
		States.Add(E_State.ShopScene, new CameraStateShopScene(transform.Find("ShopSceneCamera")));
		States.Add(E_State.Result, new CameraStateResult(transform.Find("ResultCamera")));
		States.Add(E_State.Time, new CameraStateTime(transform.Find("TimeCamera")));
		States.Add(E_State.ReadyNew, new CameraStateReadyNew(transform.Find("ReadyNewCamera")));
		States.Add(E_State.ReadySp, new CameraStateReadySp(transform.Find("ReadySpCamera")));
		States.Add(E_State.Shot, new CameraStateShot(transform.Find("ShotCamera")));

		// Starts in Ready, or in ReadyNew under the version redirect in SwitchState.
		SwitchState(E_State.Ready);
	}

	public void StartDunk(Actor actor)
	{
		SwitchState(E_State.Dunk, actor);
	}

	void EndDunk(Actor actor)
	{
		// The first entry of actorList is used as the follow target.
		SwitchState(E_State.ThirdPerson, GameManager.Instance.actorList[0]);
	}

	public Transform GetDesiredCameraTransform()
	{
		// Null until Start has made the first switch.
		if(State != null)
		{
			return State.GetDesiredCameraTransform();
		}
		return null;
	}

	public void Switch3RD()
	{
		SwitchState(E_State.ThirdPerson, GameManager.Instance.actorList[0]);
	}

	public void Switch3RDSlow()
	{
		// One second later SetSlow clears the slow flag, but only if third person is still active.
		SwitchState(E_State.ThirdPerson, GameManager.Instance.actorList[0], true);
		//慢动作再切回来
		Invoke("SetSlow", 1.0f);
	}

	void SetSlow()
	{
		if(State == States[E_State.ThirdPerson])
		{
			isSlowChange = false;
		}
	}

	public void SwitchShot()
	{
		SwitchState(E_State.Shot, GameManager.Instance.actorList[0], true);
	}

	public void SwitchReadyNow()
	{
		SwitchState(E_State.Ready);
	}

	public void SwitchReady()
	{
		SwitchState(E_State.Ready, null, true);
	}

	public void SwitchShop()
	{
		//标准通过ui调整，不强制使用相机动画
		if(Platform.GetVersion30() == 0)
		{
			// A version value of 0 makes the shop change slow; any other value makes it forced.
			SwitchState(E_State.Shop, null, true);
		}
		else
		{
			SwitchState(E_State.Shop);
		}
	}

	public void SwitchShopScene()
	{
		SwitchState(E_State.ShopScene, null, true);
	}

	public void SwitchReadySp()
	{
		isSp = true;
		SwitchState(E_State.ReadySp, null, true);
	}

	public void SwitchEnd()
	{
		SwitchState(E_State.End);
	}

	public void SwitchResult()
	{
		SwitchState(E_State.Result);
	}

	public void SwitchTime()
	{
		SwitchState(E_State.Time);
	}

	/// <summary>
	/// The drag goes to the ShopScene state whichever state is active.
	/// </summary>
	public void OnDragScene(Vector2 delta)
	{
		(States[E_State.ShopScene] as CameraStateShopScene).onDrag(delta);
	}

	void SwitchState(E_State InState, Actor actor = null, bool isSlow = false) {
		// Ready is redirected to ReadyNew when the version flag is 1.
		if(Platform.GetVersion30() == 1 && (int)InState == (int)E_State.Ready)
		{
			InState = E_State.ReadyNew;
		}
		// isSp stays true only after SwitchReadySp.
		if(InState != E_State.ReadySp)
		{
			isSp = false;
		}
		if (State != null) {
			State.Deactivate();
		}
		// isForceChange is always the inverse of isSlow.
		isSlowChange = isSlow;
		if(!isSlow)
		{
			isForceChange = true;
		}
		else
		{
			isForceChange = false;
		}
		State = States[InState];
		State.Activate(actor);
	}
}
