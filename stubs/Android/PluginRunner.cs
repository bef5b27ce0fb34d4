// Stand-in for the plugin's UnitySendMessage: delivers a message to a named object one frame later.
using System.Collections;

namespace UnityEngine
{
    public class PluginRunner : MonoBehaviour
    {
        public static void SendNextFrame(string objectName, string methodName, string value)
        {
            PluginRunner runner = new GameObject("PluginRunner").AddComponent<PluginRunner>();
            runner.StartCoroutine(runner.Send(objectName, methodName, value));
        }

        private IEnumerator Send(string objectName, string methodName, string value)
        {
            yield return null;
            GameObject target = GameObject.Find(objectName);
            if (target != null)
            {
                target.SendMessage(methodName, value);
            }
            Destroy(gameObject);
        }
    }
}
