/*
 * Holds a fixed end-screen camera. The constructor finds the EndPos and EndDir children and
 * creates an offset object under the given transform. Each GetDesiredCameraTransform call places
 * that object at EndPos, facing EndDir, and returns it. Because both markers are read on every
 * call, moving them moves the camera.
 */
using UnityEngine;
using DG.Tweening;

public class CameraStateEnd : CameraState
{
    private Transform DefaultPos;
    private Transform DefaultLookat;

    private Transform OffsetTransform;

    private GameObject OffsetShop;
    private GameObject OffsetPos;
    private GameObject OffsetLookat;

    public CameraStateEnd(Transform ts)
    {
        OffsetShop = new GameObject("CameraOffsetEnd");
        OffsetShop.transform.parent = ts;
        OffsetPos = ts.Find("EndPos").gameObject;
        OffsetLookat = ts.Find("EndDir").gameObject;

        OffsetTransform = OffsetShop.transform;
        DefaultPos = OffsetPos.transform;
        DefaultLookat = OffsetLookat.transform;

        OffsetTransform.position = DefaultPos.position;
        OffsetTransform.LookAt(DefaultLookat.position);
    }

    public override Transform GetDesiredCameraTransform()
    {
        OffsetTransform.position = DefaultPos.position;
        OffsetTransform.LookAt(DefaultLookat.position);
        return OffsetTransform;
    }
}
