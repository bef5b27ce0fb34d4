// The start's stand-in for the engine's physics contacts, which the Unity stand-in does not detect:
// each frame it reports to the ball an actor that came within reach (Ball.OnCollisionEnter) and to
// the key the actor that reached it (Key.OnTriggerEnter) and to a side wall the actor that reached its
// line (Wall.OnTriggerEnter), once per touch, as the engine would.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Host
{
    public class Contacts : MonoBehaviour
    {
        // How near (on the court, in its units) an actor must come to touch the ball or the key.
        public static float reach = 10;

        readonly HashSet<Actor> touching = new HashSet<Actor>();
        readonly HashSet<Actor> atWall = new HashSet<Actor>();
        Wall[] walls;

        void LateUpdate()
        {
            GameManager game = GameManager.Instance;
            if (game == null) return;
            if (walls == null) walls = FindObjectsOfType(typeof(Wall)).Cast<Wall>().ToArray();
            foreach (Actor actor in game.actorList)
            {
                if (actor == null || !actor.gameObject.activeInHierarchy) continue;
                Wall wall = walls.FirstOrDefault(w => Reached(actor.transform.position.x, w.transform.position.x));
                if (wall == null) atWall.Remove(actor);
                else if (atWall.Add(actor)) wall.SendMessage("OnTriggerEnter", actor.GetComponent<Collider>());
                bool nearBall = Ball.Instance != null && Near(actor.transform.position, Ball.Instance.transform.position);
                bool nearKey = game.keyObj != null && game.keyObj.activeInHierarchy && Near(actor.transform.position, game.keyObj.transform.position);
                if (!nearBall && !nearKey) { touching.Remove(actor); continue; }
                if (!touching.Add(actor)) continue;
                if (nearBall) Ball.Instance.gameObject.SendMessage("OnCollisionEnter", new Collision(actor.gameObject));
                if (nearKey) game.keyObj.SendMessage("OnTriggerEnter", actor.GetComponent<Collider>());
            }
        }

        // A wall at x = w is reached on its side of the court, at or past its line.
        static bool Reached(float x, float w)
        {
            return w < 0 ? x <= w : x >= w;
        }

        static bool Near(Vector3 a, Vector3 b)
        {
            a.y = b.y = 0;
            return Vector3.Distance(a, b) < reach;
        }
    }
}
