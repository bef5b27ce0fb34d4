/*
 * Holds a fixed shop camera. On each call, its own offset object is placed at the ShopPos child of
 * the given transform and turned toward ShopDir, and that object is returned. Activate also sets
 * the main camera to a field of view of 90 with clip planes of 3 and 3200.
 */
using UnityEngine;
using DG.Tweening;

public class CameraStateShop : CameraState
{
    private Transform DefaultPos;
    private Transform DefaultLookat;

    private Transform OffsetTransform;

    private GameObject OffsetShop;
    private GameObject OffsetPos;
    private GameObject OffsetLookat;

    public CameraStateShop(Transform ts)
    {
        OffsetShop = new GameObject("CameraOffsetShop");
        OffsetShop.transform.parent = ts;
        // ShopPos and ShopDir are this camera's own; CameraStateShopScene moves the ones under
        // its own camera, so this fixed pose stays as it is.
        OffsetPos = ts.Find("ShopPos").gameObject;
        OffsetLookat = ts.Find("ShopDir").gameObject;

        OffsetTransform = OffsetShop.transform;
        DefaultPos = OffsetPos.transform;
        DefaultLookat = OffsetLookat.transform;

        OffsetTransform.position = DefaultPos.position;
        OffsetTransform.LookAt(DefaultLookat.position);
    }

    public override void Activate(Actor actor)
    {
        base.Activate(actor);
        // Other states change these lens values, for example the ready camera's 60, 5 and 100.
        // This puts back the wide settings so the shop view does not inherit them.
        GameCamera.Instance.MainCamera.fieldOfView = 90;
        GameCamera.Instance.MainCamera.nearClipPlane = 3;
        GameCamera.Instance.MainCamera.farClipPlane = 3200;
    }

    public override Transform GetDesiredCameraTransform()
    {
        OffsetTransform.position = DefaultPos.position;
        OffsetTransform.LookAt(DefaultLookat.position);
        return OffsetTransform;
    }
}
