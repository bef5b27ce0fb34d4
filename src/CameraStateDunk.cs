/*
 * Plays a scripted dunk camera that is driven by four keyframes. Activate picks a lens from the
 * ball position and the dunk id, and loads each keyframe as an offset, an Euler rotation and a
 * time in seconds. GetDesiredCameraTransform is then called once per frame and interpolates
 * between those keyframes. Offsets are measured along the actor's right, up and forward axes from
 * the head bone, and rotations are applied on top of the actor's own rotation. The result is
 * written to the Pos0 and Dir0 markers, then copied to the offset objects whose transform is
 * returned. Activate must run first, because actorTs and headTs are set only there.
 */
using UnityEngine;
using _Scripts.CsvData;
using _Scripts.CsvDataUtil;
using DG.Tweening;

public class CameraStateDunk : CameraState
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

    private Vector3 pos0;
    private Vector3 pos1;

    /// <summary>
    /// Four keyframes. Key 0 always sits at time 0, and the others come from the dunk table.
    /// </summary>
    private Vector3[] framePos;
    private Vector3[] frameRot;
    private float[] frameTime;

    /// <summary>
    /// Previous keyframe in the segment search. It is reset on every call and starts at zero time,
    /// position and rotation.
    /// </summary>
    private float preTime;
    private Vector3 prePos;
    private Vector3 preRot;
    private float ratio;

    /// <summary>
    /// Make sure each time-scale change happens only once per activation.
    /// </summary>
    private bool flag1;
    private bool flag2;
    private bool isFirst;
    private bool isEnd;
    private bool isStep;

    private E_TeamType teamType;
    private float currentTime;
    private Transform headTs;

    private int dunkId;

    public CameraStateDunk(Transform ts)
    {
        posTs = ts.Find("Pos0");
        lookAtTs = ts.Find("Dir0");
        Offset3RD = new GameObject("CameraOffsetDunk");
        OffsetPos = new GameObject("CameraPosDunk");
        OffsetLookat = new GameObject("CameraDirDunk");

        OffsetTransform = Offset3RD.transform;
        OffsetTransform.parent = ts.transform;

        DefaultPos = OffsetPos.transform;
        DefaultLookat = OffsetLookat.transform;
        DefaultPos.parent = ts.transform;
        DefaultLookat.parent = ts.transform;

        OffsetTransform.position = DefaultPos.position;
        OffsetTransform.LookAt(DefaultLookat.position);

        framePos = new Vector3[4];
        frameRot = new Vector3[4];
        frameTime = new float[4];
    }

    public override Transform GetDesiredCameraTransform()
    {
        // Accumulates scaled time, so any Time.timeScale change also slows or speeds the progress
        // through the keyframes.
        currentTime += Time.deltaTime;
        // The first call snaps straight to key 0. The loop below can never match segment 0,
        // because frameTime[0] is 0.
        if (isFirst)
        {
            isFirst = false;

            pos0 = framePos[0];
            // Turns the actor-local offset into world space. For example, (0, 2, 5) puts the
            // camera 2 units above the head and 5 units ahead of it along the actor's facing.
            pos0 = pos0.x * actorTs.right + pos0.y * actorTs.up + pos0.z * actorTs.forward;
            pos1 = frameRot[0];

            posTs.transform.position = pos0 + headTs.transform.position;

            posTs.transform.rotation = actorTs.transform.rotation * Quaternion.Euler(pos1);

            // The look-at point is one unit along the new forward, so the LookAt further down
            // reproduces this direction. Any roll in the rotation is lost there.
            lookAtTs.transform.position = posTs.transform.position + posTs.transform.forward;
        }
        else
        {
            preTime = 0;
            prePos = Vector3.zero;
            preRot = Vector3.zero;
            isStep = false;
            // Segment i spans from key i-1 to key i. When i is 0 the segment is empty, so that
            // pass only seeds preTime, prePos and preRot from key 0.
            for (int i = 0; i < 4; i++)
            {
                if (currentTime > preTime && currentTime < frameTime[i])
                {
                    isStep = true;
                    // Entering segment 2 (keys 1 to 2) sets the time scale from dunkLensSpeed[1],
                    // and segment 3 sets it from dunkLensSpeed[2].
                    if (i == 2 && !flag1)
                    {
                        flag1 = true;
                        Time.timeScale = CsvUtils.GetDunk(dunkId).dunkLensSpeed[1];
                    }
                    if (i == 3 && !flag2)
                    {
                        flag2 = true;
                        Time.timeScale = CsvUtils.GetDunk(dunkId).dunkLensSpeed[2];
                    }

                    // For example, with preTime 0.5, frameTime[i] 1.0 and currentTime 0.75, the
                    // ratio is 0.5, halfway between the two keys. Rotation is blended as raw Euler
                    // components.
                    ratio = (currentTime - preTime) / (frameTime[i] - preTime);
                    pos0 = prePos + ratio * (framePos[i] - prePos);
                    pos0 = pos0.x * actorTs.right + pos0.y * actorTs.up + pos0.z * actorTs.forward;
                    pos1 = preRot + ratio * (frameRot[i] - preRot);

                    posTs.transform.position = pos0 + headTs.transform.position;

                    posTs.transform.rotation = actorTs.transform.rotation * Quaternion.Euler(pos1);
                    lookAtTs.transform.position = posTs.transform.position + posTs.transform.forward;

                    break;
                }

                preTime = frameTime[i];
                prePos = framePos[i];
                preRot = frameRot[i];
            }

            // Once time passes key 3, this block snaps to key 3 one time. isEnd stops it from
            // running again, and after that posTs is no longer moved, so the camera holds its last
            // world pose.
            if(currentTime > preTime && !isEnd && !isStep){
                isEnd = true;
                pos0 = framePos[3];
                pos0 = pos0.x * actorTs.right + pos0.y * actorTs.up + pos0.z * actorTs.forward;
                pos1 = frameRot[3];

                posTs.transform.position = pos0 + headTs.transform.position;

                posTs.transform.rotation = actorTs.transform.rotation * Quaternion.Euler(pos1);
                lookAtTs.transform.position = posTs.transform.position + posTs.transform.forward;
            }
        }

        // Only positions are copied. The returned facing comes from LookAt toward the look-at
        // point.
        DefaultPos.transform.position = posTs.transform.position;
        DefaultLookat.transform.position = lookAtTs.transform.position;
        OffsetTransform.position = DefaultPos.position;
        OffsetTransform.LookAt(DefaultLookat.position);
        return OffsetTransform;
    }

    public override void Activate(Actor actor)
    {
        base.Activate(actor);
        this.dunkId = actor.dunkId;
        actorTs = actor.transform;
        teamType = actor.teamType;
        // Looks up the head bone by name under the actor, using HelpUtil's search for hidden
        // children.
        headTs = HelpUtil.FindHideChildGameObject(actorTs, "Bip001 Head");
        Vector3 pos = Ball.Instance.transform.position;
        // For the Enmey team, the ball's x and z are mirrored, so one lens table serves both ends
        // of the court.
        if (teamType == E_TeamType.Enmey) {
            pos.z = -pos.z;
            pos.x = -pos.x;
        }
        DunkLens dunkLens = CsvUtils.GetDunkCamera(pos);
        GameCamera.Instance.MainCamera.fieldOfView = dunkLens.field;
        // Resets the per-dunk state so the sequence replays from the start on every activation.
        isFirst = true;
        isEnd = false;
        flag1 = false;
        flag2 = false;
        currentTime = 0f;
        for (int i = 0; i < 4; i++) {
            if (i == 0) {
                frameTime[i] = 0;
            } else {
                // Converts frame counts at 30 per second into seconds, so 45 frames becomes 1.5 s.
                // Index 0 of dunkLensFrameGroup is not read.
                frameTime[i] = CsvUtils.GetDunk(dunkId).dunkLensFrameGroup[i] / 30f;
            }

            Vector3 v00;
            if (i == 0) {
                // Each frameNNum array holds six values: three for the offset, then three for the
                // Euler rotation.
                v00 = new Vector3(dunkLens.frame1Num[0], dunkLens.frame1Num[1], dunkLens.frame1Num[2]);
                frameRot[i] = new Vector3(dunkLens.frame1Num[3], dunkLens.frame1Num[4], dunkLens.frame1Num[5]);
            } else if (i == 1) {
                v00 = new Vector3(dunkLens.frame2Num[0], dunkLens.frame2Num[1], dunkLens.frame2Num[2]);
                frameRot[i] = new Vector3(dunkLens.frame2Num[3], dunkLens.frame2Num[4], dunkLens.frame2Num[5]);
            } else if (i == 2) {
                v00 = new Vector3(dunkLens.frame3Num[0], dunkLens.frame3Num[1], dunkLens.frame3Num[2]);
                frameRot[i] = new Vector3(dunkLens.frame3Num[3], dunkLens.frame3Num[4], dunkLens.frame3Num[5]);
            } else {
                v00 = new Vector3(dunkLens.frame4Num[0], dunkLens.frame4Num[1], dunkLens.frame4Num[2]);
                frameRot[i] = new Vector3(dunkLens.frame4Num[3], dunkLens.frame4Num[4], dunkLens.frame4Num[5]);
            }
            // Offsets from the lens table are scaled by 3 before they are used.
            v00 = v00 * 3;
            framePos[i] = v00;
        }
    }

    public override void Deactivate()
    {
        GameCamera.Instance.MainCamera.fieldOfView = 90;
        base.Deactivate();
    }
}
