/*
 * Defends against the ball holder: far away it heads for a point 25 units ahead of the holder, and
 * close in it moves along the holder's facing. Either way the result is averaged with the push
 * away from nearby actors. Ball.Instance.Catcher must not be null here.
 */
using UnityEngine;

namespace _Scripts.FSM
{
    public class DefendHolder : FSMState
    {
        float foward;
        float radius;
        public DefendHolder(Actor actor)
        {
            float min = 10;
            float max = 30;
            foward = 25;
            // Each defender gets its own switch distance between 10 and 30.
            radius = Random.Range(min, max);
            this.actor = actor;
        }

        public override Vector2 GetDirection()
        {
            Vector2 dir = Vector2.zero;
            Vector3 target = Ball.Instance.transform.position;
            Vector3 actorPosition = actor.transform.position;
            var catcherDir = Ball.Instance.Catcher.transform.forward;
            if (Vector3.Distance(actorPosition, target) >= radius)
            {
                Vector3 newTargetPos = target + (catcherDir * foward);
                Vector3 dirv = (newTargetPos - actorPosition).normalized;
                dir.x = dirv.x;
                dir.y = dirv.z;
            }
            else
            {
                dir.x = catcherDir.x;
                dir.y = catcherDir.z;
            }
            Vector2 dirA = FSMUtils.SeparationOtherDir(actor);
            return FSMUtils.AverageDir(new Vector2[] {dirA ,dir });
        }
    }
}
