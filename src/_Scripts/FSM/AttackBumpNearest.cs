/*
 * Steers an attacker toward the opponent nearest the ball, blended equally with the push away from
 * nearby actors. The direction is recomputed only once every m_ToNearRetime seconds and cached in
 * dir between updates. opActors must hold at least one actor.
 */
using System.Collections.Generic;
using UnityEngine;

namespace _Scripts.FSM
{
    public class AttackBumpNearest : FSMState
    {
        List<Actor> opActors;
        public AttackBumpNearest(Actor actor, List<Actor> list)
        {
            this.disTime = actor.roleActionAttri.m_ToNearRetime;
            this.actor = actor;
            this.opActors = list;
        }


        public override Vector2 GetDirection()
        {
            if (Time.time > lastTime)
            {
                lastTime = Time.time + disTime;
                Actor nearestActor = FSMUtils.GetNearestActor(opActors, Ball.Instance.transform);
                Vector2 dirA = FSMUtils.SeparationOtherDir(actor);
                Vector2 dirS = FSMUtils.ActorMoveTowardsTarget(actor, nearestActor.transform);
                dir = FSMUtils.AverageDir(new Vector2[] { dirS, dirA });
            }
            return dir;
        }
    }
}
