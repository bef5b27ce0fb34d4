/*
 * Makes a defender fall back toward its own end. Each component of dir is updated separately every
 * m_TurnBackRetime seconds, and dir is not normalized. x always follows the ball. y follows the
 * ball when the defender is deep near its end, runs back when it is not far enough behind the
 * ball, and otherwise keeps its last value.
 */
using UnityEngine;

namespace _Scripts.FSM
{
    public class DefendShot : FSMState
    {
        float m_BallOffset = 50;
        float m_TouchDownOffset = 250;
        public DefendShot(Actor actor)
        {
            disTime = actor.roleActionAttri.m_TurnBackRetime;
            float ballmin = actor.roleActionAttri.m_BallOffMin;
            float ballmax = actor.roleActionAttri.m_BallOffMax;

            float downmin = actor.roleActionAttri.m_TouchDownOffMin;
            float downmax = actor.roleActionAttri.m_TouchDownOffMax;

            // Each defender rolls its own offsets within the configured ranges, so defenders don't
            // all use the same lines.
            m_BallOffset = Random.Range(ballmin, ballmax);
            m_TouchDownOffset = Random.Range(downmin, downmax);
            this.actor = actor;
        }
        public override Vector2 GetDirection()
        {
            if (Time.time > lastTime)
            {
                lastTime = Time.time + disTime;
                Vector2 curpos = new Vector2(actor.transform.position.x, actor.transform.position.z);
                Vector2 toball = (new Vector2(Ball.Instance.transform.position.x, Ball.Instance.transform.position.z) - curpos).normalized;
                if (IsCloseToShot(actor.teamType))
                {
                    dir.y = toball.y;
                }
                else if (!IsBetweenBallAndTouchdown(actor.teamType))
                {
                    // Player-team defenders run toward -z and others toward +z. Example: Player
                    // team, ball z 100, offset 50 — a defender at z 80 runs back, one at z 40
                    // keeps its y.
                    dir.y = actor.teamType == E_TeamType.Player ? -1 : 1;
                }
                dir.x = toball.x;
            }
            return dir;

        }
        private bool IsBetweenBallAndTouchdown(E_TeamType team)
        {
            if (team == E_TeamType.Player)
            {
                return actor.transform.position.z < Ball.Instance.transform.position.z - m_BallOffset;
            }
            else
            {
                return actor.transform.position.z > Ball.Instance.transform.position.z + m_BallOffset;
            }
        }
        private bool IsCloseToShot(E_TeamType team)
        {
            if (team == E_TeamType.Player)
            {
                // True within m_TouchDownOffset of the end the team defends: -sizeY for the Player
                // team and +sizeY for the others.
                return actor.transform.position.z < -HelpUtil.sizeY + m_TouchDownOffset;
            }
            else
            {
                return actor.transform.position.z > HelpUtil.sizeY - m_TouchDownOffset;
            }
        }
    }
}
