/*
 * Heads for the mid shooting spot, recomputed on every call with no caching.
 */
using UnityEngine;

namespace _Scripts.FSM
{
    public class AttackShot : FSMState
    {
        Vector3 targetShot;
        Vector3 targetDir;
        Vector2 otherAi;
        public AttackShot(Actor actor)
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
