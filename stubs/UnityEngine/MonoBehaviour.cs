// Stand-in for UnityEngine.MonoBehaviour: Invoke/CancelInvoke by name and coroutines; its messages (Awake, Start, Update...) are called by Engine.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awakened;
        internal bool started;
        internal bool enabledState;

        public MonoBehaviour() { }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new PendingInvoke { owner = this, methodName = methodName, due = Time.clock + time });
        }

        public void CancelInvoke()
        {
            foreach (var i in Engine.invokes)
                if (i.owner == (object)this)
                    i.cancelled = true;
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (go == null || !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            Engine.coroutines.Add(co);
            Engine.Advance(co);
            return co;
        }

        public void StopAllCoroutines()
        {
            foreach (var co in Engine.coroutines)
                if (co.owner == (object)this)
                    co.done = true;
        }
    }
}
