/*
 * Runs a third-person camera for shots that follows the actor set in Activate. The world position
 * of the 3RDPos marker is used as an offset vector added to the actor's position. The look target
 * is the midpoint between the actor and lookPos. Activate also resets the lens to a field of view
 * of 90 and clip planes of 3 and 3200.
 */
using UnityEngine;
using DG.Tweening;

public class CameraStateShot : CameraState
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

    private Vector3 lookPos;

    public CameraStateShot(Transform ts)
    {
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

        lookPos = HelpUtil.defPlayerPos;
        // Raises the look target to height 50. With the actor on the ground, the midpoint sits at
        // about height 25, halfway toward that target.
        lookPos.y = 50;
    }

    public override Transform GetDesiredCameraTransform()
    {
        // posTs is read as a vector rather than a point. If 3RDPos is at (0, 20, -30) in world
        // space, the camera stays 20 units above the actor and 30 units toward negative z.
        DefaultPos.transform.position = actorTs.transform.position + posTs.transform.position;
        // For example, with the actor at (10, 0, 0) and lookPos at (0, 50, 0), the camera looks at
        // (5, 25, 0).
        DefaultLookat.transform.position = (actorTs.transform.position + lookPos) / 2;
        OffsetTransform.position = DefaultPos.position;
        OffsetTransform.LookAt(DefaultLookat.position);
        return OffsetTransform;
    }

    public override void Activate(Actor actor)
    {
        base.Activate(actor);
        actorTs = actor.transform;
        GameCamera.Instance.MainCamera.fieldOfView = 90;
        GameCamera.Instance.MainCamera.nearClipPlane = 3;
        GameCamera.Instance.MainCamera.farClipPlane = 3200;
    }

    public override void Deactivate()
    {
        base.Deactivate();
    }
}
