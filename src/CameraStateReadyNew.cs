/*
 * Follows the ReadyPos and ReadyDir markers each frame, the same way as the plain ready camera,
 * and also changes the main camera's lens. Activate narrows it to a field of view of 60 with clip
 * planes of 5 and 100. Deactivate puts back 90, 3 and 3200, but only when the camera behaviour's
 * isSp flag is off.
 */
using UnityEngine;
using DG.Tweening;

public class CameraStateReadyNew : CameraState
{
    private Transform DefaultPos;
    private Transform DefaultLookat;

    private Transform posTs;
    private Transform lookAtTs;
    private Transform OffsetTransform;
    private Transform actorTs;
    private GameObject Offset3RD;

    private GameObject OffsetPos;
    private GameObject OffsetLookat;

    public CameraStateReadyNew(Transform ts)
    {
        posTs = ts.Find("ReadyPos");
        lookAtTs = ts.Find("ReadyDir");
        Offset3RD = new GameObject("CameraOffsetReady");
        OffsetPos = new GameObject("CameraPosReady");
        OffsetLookat = new GameObject("CameraDirReady");

        OffsetTransform = Offset3RD.transform;
        OffsetTransform.parent = ts.transform;

        DefaultPos = OffsetPos.transform;
        DefaultLookat = OffsetLookat.transform;
        DefaultPos.parent = ts.transform;
        DefaultLookat.parent = ts.transform;

        OffsetTransform.position = DefaultPos.position;
        OffsetTransform.LookAt(DefaultLookat.position);
    }

    public override Transform GetDesiredCameraTransform()
    {
        DefaultPos.transform.position = posTs.transform.position;
        DefaultLookat.transform.position = lookAtTs.transform.position;
        OffsetTransform.position = DefaultPos.position;
        OffsetTransform.LookAt(DefaultLookat.position);
        return OffsetTransform;
    }

    public override void Activate(Actor actor)
    {
        base.Activate(actor);
        // These values stay in place until another state sets the lens again. Deactivate below
        // restores them only when isSp is false.
        GameCamera.Instance.MainCamera.fieldOfView = 60;
        GameCamera.Instance.MainCamera.nearClipPlane = 5;
        GameCamera.Instance.MainCamera.farClipPlane = 100;
    }

    public override void Deactivate()
    {
        base.Deactivate();
        // When isSp is set, the narrow lens from Activate is left as it is.
        if(!GameCamera.Instance.CameraBehaviour.isSp){
            GameCamera.Instance.MainCamera.fieldOfView = 90;
            GameCamera.Instance.MainCamera.nearClipPlane = 3;
            GameCamera.Instance.MainCamera.farClipPlane = 3200;
        }
    }
}
