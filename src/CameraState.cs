/*
 * Camera states give the pose the camera should take, with Activate and Deactivate as optional
 * hooks. The third-person state keeps helper objects under its root, and each query places them
 * relative to the followed actor.
 */
using UnityEngine;


public abstract class CameraState 
{
	public abstract Transform GetDesiredCameraTransform();
	public virtual void Activate(Actor actor) {}
	public virtual void Deactivate() {}
}

public class CameraState3RD : CameraState
{
	Transform DefaultPos;
	Transform DefaultLookat;
	Transform posTs;
	Transform lookAtTs;
	Transform OffsetTransform;
	Transform actorTs;
	GameObject Offset3RD;
	GameObject OffsetPos;
	GameObject OffsetLookat;

	/// <summary>
	/// Creates three helper objects parented to the state's root and finds the 3RDPos and 3RDDir
	/// offset children.
	/// </summary>
	public CameraState3RD(Transform ts) {
		posTs = ts.Find("3RDPos");
		lookAtTs = ts.Find("3RDDir");
		Offset3RD = new GameObject("CameraOffset3rd");
		OffsetPos = new GameObject("CameraPos3rd");
		OffsetLookat = new GameObject("CameraDir3rd");
		OffsetTransform = Offset3RD.transform;
		OffsetTransform.parent = ts.transform;
		DefaultPos = OffsetPos.transform;
		DefaultLookat = OffsetLookat.transform;
		DefaultPos.parent = ts.transform;
		DefaultLookat.parent = ts.transform;
		OffsetTransform.position = DefaultPos.position;
		OffsetTransform.LookAt(DefaultLookat.position);
	}

	public override Transform GetDesiredCameraTransform() {
		// The world positions of the offset children are added to the actor's position. Activate
		// must have set actorTs first. The same transform is moved and returned on every call.
		DefaultPos.transform.position = actorTs.transform.position + posTs.transform.position;
		DefaultLookat.transform.position = actorTs.transform.position + lookAtTs.transform.position ;

		OffsetTransform.position = DefaultPos.position;
		OffsetTransform.LookAt(DefaultLookat.position);
		return OffsetTransform;
	}

	public override void Activate(Actor actor) {
		base.Activate (actor);
		actorTs = actor.transform;
		// Third person uses a 90 degree field of view and clip planes from 3 to 3200.
		GameCamera.Instance.MainCamera.fieldOfView = 90;
		GameCamera.Instance.MainCamera.nearClipPlane = 3;
		GameCamera.Instance.MainCamera.farClipPlane = 3200;
	}

	public override void Deactivate() {
		base.Deactivate();
	}
}
