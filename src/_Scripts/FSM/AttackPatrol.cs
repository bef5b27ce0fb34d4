/*
 * Moves the attacker straight toward the mid shooting spot on every call.
 */
using UnityEngine;

namespace _Scripts.FSM
{
    public class AttackPatrol : FSMState
    {
        private Vector3 targetShot;
        public AttackPatrol(Actor actor)
        {
            this.actor = actor;
        }

        public override Vector2 GetDirection()
        {
            targetShot = FSMUtils.GetMidShotPos(actor, Ball.Instance);
            return FSMUtils.ActorMoveTowardsTarget(actor, targetShot);
        }
    }
}
