/*
 * Moves toward the ball, blended equally with the push away from nearby actors. The result is
 * recomputed every m_ToBallRetime seconds and reused in between.
 */
using UnityEngine;

namespace _Scripts.FSM
{
    public class ToBall : FSMState
    {
        public ToBall(Actor actor)
        {
            this.actor = actor;
            this.disTime = actor.roleActionAttri.m_ToBallRetime;
        }
        public override Vector2 GetDirection()
        {
            if (Time.time > lastTime)
            {
                lastTime = Time.time + disTime;
                dir = FSMUtils.ActorMoveTowardsTarget(actor, Ball.Instance.transform);
                Vector2 dirA = FSMUtils.SeparationOtherDir(actor);
                dir = FSMUtils.AverageDir(new Vector2[] {dir, dirA});
            }
            return dir;
        }
    }
}
