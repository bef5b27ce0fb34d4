/*
 * Gives the shop a camera the user can orbit. ShopPos acts as a pivot whose rotation changes, and
 * ShopDir is kept one unit in front of it, so the returned offset object looks along the pivot's
 * forward. While the camera behaviour's isShowModel and isPressInScene flags are both off, every
 * frame turns the pivot slowly around y. onDrag turns it by the drag delta, with the pitch
 * clamped. Activate resets the pivot each time the state starts.
 */
using UnityEngine;
using DG.Tweening;

public class CameraStateShopScene : CameraState
{
    private Transform DefaultPos;
    private Transform DefaultLookat;

    private Transform OffsetTransform;

    private GameObject OffsetShop;
    private GameObject OffsetPos;
    private GameObject OffsetLookat;

    private Vector3 rot;
    private float speed = 10;

    private float dragSpeedX = 10;
    private float dragSpeedY = 5;

    private float limitX = 15;

    public CameraStateShopScene(Transform ts)
    {
        OffsetShop = new GameObject("CameraOffsetShopScene");
        OffsetShop.transform.parent = ts;
        OffsetPos = ts.Find("ShopPos").gameObject;
        OffsetLookat = ts.Find("ShopDir").gameObject;

        OffsetTransform = OffsetShop.transform;
        DefaultPos = OffsetPos.transform;
        DefaultLookat = OffsetLookat.transform;

        OffsetTransform.position = DefaultPos.position;
        OffsetTransform.LookAt(DefaultLookat.position);
    }

    public override Transform GetDesiredCameraTransform()
    {
        if (!GameCamera.Instance.CameraBehaviour.isShowModel && !GameCamera.Instance.CameraBehaviour.isPressInScene)
        {
            rot = DefaultPos.eulerAngles;
            // Turns at 10 degrees per second of scaled time, so a full circle takes 36 seconds.
            rot.y += Time.deltaTime * speed;
            DefaultPos.eulerAngles = rot;
            DefaultLookat.position = DefaultPos.position + DefaultPos.forward;
        }

        this.OffsetTransform.position = this.DefaultPos.position;
        this.OffsetTransform.LookAt(this.DefaultLookat.position);
        return this.OffsetTransform;
    }

    public void onDrag(Vector2 delta)
    {
        if (GameCamera.Instance.CameraBehaviour.isShowModel)
        {
            return;
        }
        rot = DefaultPos.eulerAngles;
        // For example, delta.x of 20 at a deltaTime of 0.02 adds 0.02 × 20 × 10 = 4 degrees of
        // yaw. Dragging upward lowers x, which tilts the view upward.
        rot.y += Time.deltaTime * delta.x * dragSpeedX;
        rot.x -= Time.deltaTime * delta.y * dragSpeedY;

        // eulerAngles reports 0 to 360, so a pitch of -10 reads as 350. This maps 270–360 onto
        // -90–0 before clamping, so 350 becomes -10 and is kept, while 20 is clamped to 15.
        if (rot.x >= 270)
        {
            rot.x -= 360;
        }

        if (rot.x > limitX)
        {
            rot.x = limitX;
        }
        if (rot.x < -limitX)
        {
            rot.x = -limitX;
        }

        DefaultPos.eulerAngles = rot;
        DefaultLookat.position = DefaultPos.position + DefaultPos.forward;
    }

    public override void Activate(Actor actor)
    {
        base.Activate(actor);
        int id = LocalDataManager.GetInventoryId(E_InventoryType.Role);
        DefaultPos.position = new Vector3(0, 13, 25);
        // A yaw of 180 faces toward negative z, so the look target starts at (0, 13, 24).
        DefaultPos.eulerAngles = new Vector3(0, 180, 0);
        DefaultLookat.position = DefaultPos.position + DefaultPos.forward;
    }
}
