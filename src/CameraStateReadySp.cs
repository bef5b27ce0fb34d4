/*
 * Aims the ready-phase camera at GameCamera.Instance.nowPoint. Activate moves the ReadyPos and
 * ReadyDir markers, putting the position above and behind that point and the look target on it.
 * GetDesiredCameraTransform then copies the marker positions to its own objects each frame and
 * returns an offset object that looks from one to the other.
 */
using UnityEngine;
using DG.Tweening;

public class CameraStateReadySp : CameraState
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

    public CameraStateReadySp(Transform ts)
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
    
        // With nowPoint at (0, 0, 0), the camera sits at (0, 14, -10), looking down at about 54
        // degrees. The marker objects themselves are moved, so they keep these positions after
        // this state ends.
        posTs.transform.position = GameCamera.Instance.nowPoint + Vector3.up * 14 - Vector3.forward * 10;
        lookAtTs.transform.position = GameCamera.Instance.nowPoint;
    }

    public override void Deactivate()
    {
        base.Deactivate();
    }
}
