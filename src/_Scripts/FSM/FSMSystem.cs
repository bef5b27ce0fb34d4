/*
 * Holds an actor's AI states keyed by StateID, together with the current state. Init builds one
 * instance for each of eight IDs, and gives the opposing-actor list to the two states that take
 * it. Reset clears each state's lastTime, so Init must run first.
 */
using System.Collections.Generic;

namespace _Scripts.FSM {

    public class FSMSystem
    {
        public Dictionary<StateID, FSMState> States = new Dictionary<StateID, FSMState>();

        private FSMState currentState;
        public FSMSystem()
        {
            // Starts in a new Idle that is not stored in States.
            currentState = new Idle();
        }

        public FSMState State {
            get {
                return currentState;
            }
            set {
                currentState = value;
            }
        }

        /// <summary>
        /// Meant to be called once per system. Dictionary.Add throws ArgumentException if a key is
        /// already present.
        /// </summary>
        public void Init (Actor actor) {

            List<Actor> _mates = GameManager.Instance.GetActor(true, actor.teamType);

            // Lists the actors for which GetActor is called with false. Only the bump and orbit
            // states receive it.
            List<Actor> opposites = GameManager.Instance.GetActor(false, actor.teamType);
            States.Add(StateID.AttackBumpNearest, new AttackBumpNearest(actor, opposites));
            States.Add(StateID.AttackDodge, new AttackDodge(actor));
            States.Add(StateID.AttackOrbit, new AttackOrbit(actor, opposites));
            States.Add(StateID.AttackShot, new AttackShot(actor));
            States.Add(StateID.DefendHolder, new DefendHolder(actor));
            States.Add(StateID.DefendShot, new DefendShot(actor));
            States.Add(StateID.ToBall, new ToBall(actor));
            States.Add(StateID.GoAndDodge, new GoAndDodge(actor));
        }

        /// <summary>
        /// Each indexer throws KeyNotFoundException if Init has not filled States.
        /// </summary>
        public void Reset () {
            States[StateID.AttackBumpNearest].ResetTime ();
            States[StateID.AttackDodge].ResetTime ();
            States[StateID.AttackOrbit].ResetTime ();
            States[StateID.AttackShot].ResetTime ();
            States[StateID.DefendHolder].ResetTime ();
            States[StateID.DefendShot].ResetTime ();
            States[StateID.ToBall].ResetTime ();
            States[StateID.GoAndDodge].ResetTime ();
        }
    }
}
