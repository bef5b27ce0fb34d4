// Stand-in for UnityEngine.Component: the part of a GameObject; forwards lookups and SendMessage to its GameObject.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public Component() { }

        public GameObject gameObject { get { return go; } }

        public Transform transform { get { return go.transform; } }

        internal override string GetName() { return go != null ? go.name : base.GetName(); }

        internal override void SetName(string value)
        {
            if (go != null)
                go.name = value;
            else
                base.SetName(value);
        }

        public T GetComponent<T>() { return go.GetComponent<T>(); }

        public Component GetComponent(Type type) { return go.GetComponent(type); }

        public T[] GetComponents<T>() { return go.GetComponents<T>(); }

        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }

        public T GetComponentInChildren<T>(bool includeInactive) { return go.GetComponentInChildren<T>(includeInactive); }

        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }

        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }

        public void SendMessage(string methodName) { go.SendMessage(methodName); }

        public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }

        public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }
    }
}
