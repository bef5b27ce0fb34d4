// Stand-in for UnityEngine.GameObject: components, active state, lookups (on placeholders they make what is missing), SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly Transform tr;
        internal bool selfActive = true;
        internal bool activeCache;
        internal bool isPlaceholder;
        internal bool isTemplate;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false, true) { }

        internal GameObject(string name, bool template, bool active)
        {
            this.name = name;
            isTemplate = template;
            activeCache = active && !template;
            tr = new Transform();
            tr.go = this;
            components.Add(tr);
            Engine.objects.Add(this);
        }

        public Transform transform { get { return tr; } }

        public GameObject gameObject { get { return this; } }

        /// <summary>
        /// Any number is kept, while Unity rejects a layer outside 0 to 31 with an error.
        /// </summary>
        public int layer { get; set; }

        /// <summary>
        /// Any string is accepted, while Unity throws when the tag is not defined.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public bool activeSelf { get { return selfActive; } }

        public bool activeInHierarchy { get { return !destroyed && ComputeActive(); } }

        internal bool ComputeActive()
        {
            if (!selfActive)
                return false;
            return tr.parentT != null ? tr.parentT.go.ComputeActive() : !isTemplate;
        }

        // Active as seen inside its own hierarchy (a prefab asset counts as active).
        internal bool ActiveLocally()
        {
            return selfActive && (tr.parentT == null || tr.parentT.go.ActiveLocally());
        }

        public void SetActive(bool value)
        {
            if (selfActive == value)
                return;
            selfActive = value;
            Engine.Propagate(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            return Engine.AddComponent(this, componentType);
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in components)
                if (!c.destroyed && type.IsInstanceOfType(c))
                    return c;
            return isPlaceholder ? Placeholder.Demand(this, type) : null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in components)
                if (!c.destroyed && c is T t)
                    list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            if (includeInactive || ActiveLocally())
                Collect(this, includeInactive, list, true);
            if (list.Count == 0 && isPlaceholder)
                return (T)(object)Placeholder.Demand(this, typeof(T));
            return list.Count > 0 ? list[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            if (includeInactive || ActiveLocally())
                Collect(this, includeInactive, list, false);
            if (list.Count == 0 && isPlaceholder)
            {
                var c = Placeholder.Demand(this, typeof(T));
                if (c != null)
                    list.Add((T)(object)c);
            }
            return list.ToArray();
        }

        static bool Collect<T>(GameObject go, bool includeInactive, List<T> list, bool first)
        {
            foreach (var c in go.components)
            {
                if (!c.destroyed && c is T t)
                {
                    list.Add(t);
                    if (first)
                        return true;
                }
            }
            foreach (var child in go.tr.children)
            {
                if (child.go.destroyed || (!includeInactive && !child.go.selfActive))
                    continue;
                if (Collect(child.go, includeInactive, list, first) && first)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Components on inactive parents are found too, while Unity's default skips components on
        /// inactive GameObjects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var t = tr; t != null; t = t.parentT)
                foreach (var c in t.go.components)
                    if (!c.destroyed && c is T found)
                        return found;
            return default(T);
        }

        /// <summary>
        /// Only the object's own name is compared, while Unity also accepts a path such as
        /// "Parent/Child".
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (var go in Engine.objects)
                if (!go.destroyed && go.name == name && go.activeInHierarchy)
                    return go;
            return null;
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            if (activeInHierarchy)
            {
                foreach (var c in components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.destroyed)
                        continue;
                    var m = MessageTable.FindMethod(mb.GetType(), methodName, value);
                    if (m == null)
                        continue;
                    received = true;
                    Engine.Call(mb, m, m.GetParameters().Length == 1 ? new[] { value } : null);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }
}
