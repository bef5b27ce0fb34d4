/*
 * Returns no movement; it uses no actor and no timing.
 */
using UnityEngine;

namespace _Scripts.FSM
{
    public class Idle : FSMState
    {
        public Idle()
        {
        }
        public override Vector2 GetDirection()
        {
            return Vector2.zero;
        }
    }
}
