/*
 * Makes an attacker flee from the nearest actor found within m_CheckDistance. That choice is
 * refreshed every m_DodgeRetime seconds. When nobody is close, it heads to the mid shooting spot
 * on every call instead.
 */
using System.Collections.Generic;
using UnityEngine;

namespace _Scripts.FSM
{
    public class AttackDodge : FSMState
    {
        float distance;

        public AttackDodge(Actor actor)
        {
            // Squared here because GetActorByDistance is given this value directly.
            distance = actor.roleActionAttri.m_CheckDistance * actor.roleActionAttri.m_CheckDistance;
            disTime = actor.roleActionAttri.m_DodgeRetime;
            this.actor = actor;
        }
        public override Vector2 GetDirection()
        {
            List<Actor> dodgeActor = GameManager.Instance.GetActorByDistance(actor, false, distance);
            if (dodgeActor.Count > 0)
            {
                if (Time.time > lastTime)
                {
                    lastTime = Time.time + disTime;
                    //寻找最近的
                    Actor nearestActor = FSMUtils.GetNearestActor(dodgeActor, actor.transform);
                    dir = FSMUtils.ActorAvoidTarget(actor, nearestActor.transform);
                }
                return dir;
            }
            else
            {
                Vector3 midPos = FSMUtils.GetMidShotPos(actor, Ball.Instance);
                return FSMUtils.ActorMoveTowardsTarget(actor, midPos);
            }
        }
    }
}
