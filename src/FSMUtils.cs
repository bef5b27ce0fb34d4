/*
 * Steering helpers shared by the FSM states. Most of them work on the ground plane and return a
 * Vector2 whose y holds world z. Direction helpers give unit vectors toward or away from a target.
 * SeparationOtherDir and AverageDir blend such vectors. GetMidShotPos picks a shooting spot near
 * the attacking end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using _Scripts.CsvDataUtil;
using Object = UnityEngine.Object;
using UnityEngine.Rendering;
using DG.Tweening;
using _Scripts.UI._UIBase;

public static class FSMUtils
{

    /// <summary>
    /// Plain mean, not renormalized: (1,0) and (0,1) give (0.5,0.5), length about 0.71, and
    /// opposite vectors cancel to zero.
    /// </summary>
    public static Vector2 AverageDir(Vector2[] arry)
    {
        Vector2 sum = Vector2.zero;
        for (int i = 0; i < arry.Length; i++)
        {
            sum += arry[i];
        }
        return sum / arry.Length;
    }

    public static Actor GetNearestActor(IEnumerable<Actor> actors, Transform target)
    {
        // Sorts by SqrtDisTarget and takes the first entry, so the sequence must not be empty or
        // the index throws.
        var orderedActors = actors.OrderBy(x => x.SqrtDisTarget(target)).ToList();

        var nearestActor = orderedActors[0];
        return nearestActor;
    }

    public static Vector3 GetMidShotPos(Actor actor, Ball _Ball)
    {
        float offset = -30;
        // An actor inside the central strip (|x| < AimX - 5) keeps its own x; anyone else is sent
        // to x 0. Both cases use localPosition.
        if (actor.transform.localPosition.x < HelpUtil.AimX - 5 && actor.transform.localPosition.x > -HelpUtil.AimX + 5)
        {
            // z is 30 short of the end line: sizeY - 30 for the Player team and -(sizeY - 30) for
            // the others.
            return new Vector3(actor.transform.localPosition.x, 0,
                        actor.teamType == E_TeamType.Player ? HelpUtil.sizeY + offset : -HelpUtil.sizeY - offset);
        }
        else
        {
            return new Vector3(0, 0, actor.teamType == E_TeamType.Player ? HelpUtil.sizeY + offset : -HelpUtil.sizeY - offset);
        }
    }
    public static Vector2 ActorAvoidTarget(Actor actor, Transform target)
    {
        Vector3 dir = (actor.transform.position.Flat() - target.transform.position.Flat()).normalized;
        return dir.ToVector2();
    }
    public static Vector2 ActorAvoidTarget(Actor actor, Vector3 target)
    {
        Vector3 dir = (actor.transform.position.Flat() - target.Flat()).normalized;
        return dir.ToVector2();
    }

    public static Vector2 ActorMoveTowardsTarget(Actor actor, Transform target)
    {
        Vector3 dir = (target.transform.position.Flat() - actor.transform.position.Flat()).normalized;
        return dir.ToVector2();
    }
    public static Vector2 ActorMoveTowardsTarget(Actor actor, Vector3 target)
    {
        Vector3 dir = (target.Flat() - actor.transform.position.Flat()).normalized;
        return dir.ToVector2();
    }

    public static Vector2 SeparationOtherDir(Actor actor)
    {
        Vector2 sum = Vector2.zero;
        List<Actor> actors = GameManager.Instance.GetActorByDistance(actor, true, 200);
        for (int i = 0; i < actors.Count; i++)
        {
            // Averages the away directions from every nearby actor; with none it returns zero,
            // which adds no push when blended.
            sum += ActorAvoidTarget(actor, actors[i].transform);
        }
        if (actors.Count > 0)
        {
            sum /= actors.Count;
        }
        return sum;
    }

    public static Vector2 ToVector2(this Vector3 _Origin)
    {
        return new Vector2(_Origin.x, _Origin.z);
    }

    /// <summary>
    /// Drops the height: the same point at y = 0.
    /// </summary>
    public static Vector3 Flat(this Vector3 _Origin)
    {
        return new Vector3(_Origin.x, 0, _Origin.z);
    }
}
