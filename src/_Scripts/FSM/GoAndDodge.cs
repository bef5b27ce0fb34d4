/*
 * Moves toward the first actor in GameManager.actorList. Whenever someone is close, it dodges away
 * from the nearest actor instead, refreshed every m_DodgeRetime seconds. The dodge range is twice
 * the squared check distance.
 */
using System.Collections.Generic;
using UnityEngine;
namespace _Scripts.FSM
{
    public class GoAndDodge : FSMState
    {
        Actor m_Target;
        float distance;

        public GoAndDodge(Actor actor)
        {
            this.actor = actor;
            this.distance = actor.roleActionAttri.m_CheckDistance * actor.roleActionAttri.m_CheckDistance;
            this.distance = distance * 2;
            this.disTime = actor.roleActionAttri.m_DodgeRetime;
            m_Target = GameManager.Instance.actorList[0];
            // Random starting direction, kept until the first dodge update replaces it.
            dir = new Vector2(Random.Range(-1f, 1f), Random.Range(-1f, 1f));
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
                // The chase direction is recomputed on every call, with no cached value.
                return (m_Target.transform.position.Flat() - actor.transform.position).normalized.ToVector2();
            }
        }
    }
}
