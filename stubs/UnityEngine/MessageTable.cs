// Part of the UnityEngine stand-in: finds a MonoBehaviour's message methods (any access, inherited) by reflection, cached per type.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal sealed class MessageTable
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, MessageTable> tables = new Dictionary<Type, MessageTable>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

        internal MethodInfo Awake, OnEnable, OnDisable, Start, Update, LateUpdate, FixedUpdate, OnDestroy, OnApplicationFocus, OnApplicationQuit;

        internal static MessageTable For(Type type)
        {
            if (!tables.TryGetValue(type, out MessageTable t))
            {
                t = new MessageTable
                {
                    Awake = Find(type, "Awake", 0),
                    OnEnable = Find(type, "OnEnable", 0),
                    OnDisable = Find(type, "OnDisable", 0),
                    Start = Find(type, "Start", 0),
                    Update = Find(type, "Update", 0),
                    LateUpdate = Find(type, "LateUpdate", 0),
                    FixedUpdate = Find(type, "FixedUpdate", 0),
                    OnDestroy = Find(type, "OnDestroy", 0),
                    OnApplicationFocus = Find(type, "OnApplicationFocus", 1),
                    OnApplicationQuit = Find(type, "OnApplicationQuit", 0)
                };
                tables[type] = t;
            }
            return t;
        }

        // The method a SendMessage/Invoke by name reaches: prefers the parameter count that fits the value.
        internal static MethodInfo FindMethod(Type type, string name, object value)
        {
            var all = All(type, name);
            MethodInfo fallback = null;
            foreach (var m in all)
            {
                int n = m.GetParameters().Length;
                if (n == 1 && value != null && m.GetParameters()[0].ParameterType.IsInstanceOfType(value))
                    return m;
                if (n == 0 && value == null)
                    return m;
                if (n <= 1 && fallback == null && (n == 0 || value == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
                    fallback = m;
            }
            return fallback;
        }

        static MethodInfo Find(Type type, string name, int parameters)
        {
            foreach (var m in All(type, name))
                if (m.GetParameters().Length == parameters)
                    return m;
            return null;
        }

        static MethodInfo[] All(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo[] found))
            {
                var list = new List<MethodInfo>();
                for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (var m in t.GetMethods(Flags))
                        if (m.Name == name && !m.IsGenericMethodDefinition)
                            list.Add(m);
                found = list.ToArray();
                methods[(type, name)] = found;
            }
            return found;
        }
    }
}
