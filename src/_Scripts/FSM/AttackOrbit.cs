/*
 * Guides an attacker around the ball. It first looks from a point 30 units behind itself and
 * chases any opponent close to that point. Otherwise it heads for the ball until within radius of
 * a held ball, then circles the holder. The opponent list must not be empty, because GetIndex
 * reads its first entry.
 */
using System.Collections.Generic;
using UnityEngine;

namespace _Scripts.FSM
{
    public class AttackOrbit : FSMState
    {
        float radius = 20;
        List<Actor> opList;
        /// <summary>
        /// Compared with SqrtDisTarget, so it is a squared distance (about 17.3 units).
        /// </summary>
        float sqrtDistance = 300;
        public AttackOrbit(Actor actor, List<Actor> opList)
        {
            disTime = 0.2f;
            float min = 20;
            float max = 25;
            // Each instance gets its own orbit radius between 20 and 25.
            radius = Random.Range(min, max);
            this.actor = actor;
            this.opList = opList;
        }
        public override Vector2 GetDirection()
        {
            Vector3 fakePlayerPos = actor.transform.position + actor.transform.forward * -30;
            var opActor = opList[GetIndex(fakePlayerPos)];
            if (opActor.SqrtDisTarget(fakePlayerPos) < sqrtDistance)
            {
                return FSMUtils.ActorMoveTowardsTarget(actor, opActor.transform);
            }

            Vector2 dir = Vector2.zero;
            Vector3 target = Ball.Instance.transform.position;
            Vector3 dirv = (target - fakePlayerPos).normalized;
            // A free ball, or one at least radius away, is approached directly.
            if (Vector3.Distance(fakePlayerPos, target) >= radius|| Ball.Instance.Catcher == null)
            {
                dir.x = dirv.x;
                dir.y = dirv.z;
            }
            else
            {
                //绕着球员转动
                Vector3 catcherFor = Ball.Instance.Catcher.transform.forward;
                // Blends "away from the ball" with the holder's facing. Example: dirv (0,0,1) and
                // facing (1,0,0) give (0.71,0,-0.71).
                Vector3 newPosDir = (-dirv + catcherFor).normalized;
                dir.x = newPosDir.x;
                dir.y = newPosDir.z;
            }
            return dir;
        }

        /// <summary>
        /// Linear scan for the closest opponent; on ties the lower index wins.
        /// </summary>
        public int GetIndex(Vector3 fakePlayerPos)
        {
            int index = 0;
            float minDis = Vector3.Distance(fakePlayerPos, opList[0].transform.position);
            for (int i = 1; i < opList.Count; i++)
            {
                float dis1 = Vector3.Distance(fakePlayerPos, opList[i].transform.position);
                if (minDis > dis1)
                {
                    minDis = dis1;
                    index = i;
                }
            }
            return index;
        }
    }
}
