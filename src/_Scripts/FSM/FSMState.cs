/*
 * Provides the base class for AI states. Each subclass supplies a movement direction, and the
 * shared GetStateID picks the next state from a four-entry aiGroup table, based on who holds the
 * ball.
 */
using System.Collections.Generic;
using UnityEngine;

namespace _Scripts.FSM {

    public abstract class FSMState {
        protected List<Actor> mates;
        protected Actor actor;
        protected Vector2 dir;
        protected float lastTime;
        protected float disTime = 0.5f;

        /// <summary>
        /// Index 3 is used when no team holds the ball, and index 2 when the ball team differs from
        /// the actor's. Otherwise isCatch selects index 0 or 1. With a null actor, only the no-ball
        /// case and the isCatch choice apply.
        /// </summary>
        public StateID GetStateID(E_TeamType _Team, E_TeamType _BallTeam, bool isCatch, int[] aiGroup)
        {
            if (_BallTeam == E_TeamType.None)
            {
                return (StateID)aiGroup[3];
            }

            if (actor != null
            && _BallTeam != actor.teamType)
            {
                return (StateID)aiGroup[2];
            }

            return isCatch ? (StateID)aiGroup[0] : (StateID)aiGroup[1];
        }

        public abstract Vector2 GetDirection();

        public void InitMates (List<Actor> actors) {
            this.mates = actors;
        }

        public void ResetTime () {
            this.lastTime = 0;
        }
    }
}
