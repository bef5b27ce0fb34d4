// Part of the UnityEngine stand-in: one MonoBehaviour.Invoke waiting for its time.
namespace UnityEngine
{
    internal sealed class PendingInvoke
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal double due;
        internal bool cancelled;
    }
}
