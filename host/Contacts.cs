// The start's stand-in for the engine's physics contacts, which the Unity stand-in does not detect:
// each frame it reports to the ball an actor that came within reach (Ball.OnCollisionEnter) and to
// the key the actor that reached it (Key.OnTriggerEnter), once per touch, as the engine would.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    public class Contacts : MonoBehaviour
    {
        // How near (on the court, in its units) an actor must come to touch the ball or the key.
        public static float reach = 10;

        readonly HashSet<Actor> touching = new HashSet<Actor>();

        void LateUpdate()
        {
            GameManager game = GameManager.Instance;
            if (game == null) return;
            foreach (Actor actor in game.actorList)
            {
                if (actor == null || !actor.gameObject.activeInHierarchy) continue;
                bool nearBall = Ball.Instance != null && Near(actor.transform.position, Ball.Instance.transform.position);
                bool nearKey = game.keyObj != null && game.keyObj.activeInHierarchy && Near(actor.transform.position, game.keyObj.transform.position);
                if (!nearBall && !nearKey) { touching.Remove(actor); continue; }
                if (!touching.Add(actor)) continue;
                if (nearBall) Ball.Instance.gameObject.SendMessage("OnCollisionEnter", new Collision(actor.gameObject));
                if (nearKey) game.keyObj.SendMessage("OnTriggerEnter", actor.GetComponent<Collider>());
            }
        }

        static bool Near(Vector3 a, Vector3 b)
        {
            a.y = b.y = 0;
            return Vector3.Distance(a, b) < reach;
        }
    }
}
