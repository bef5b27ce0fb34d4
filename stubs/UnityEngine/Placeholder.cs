// Part of the UnityEngine stand-in: placeholder assets. Missing children and components of a placeholder object are made on demand,
// and a component on one gets its null serialized reference fields filled as the inspector would (see DESIGN.md "Placeholder assets").
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Placeholder
    {
        // Entries given to a serialized array or List of objects, curves or assets: covers every constant index src uses (the largest is 5).
        internal const int ArrayCount = 20;
        // How many components deep a fill may nest (a filled field's component gets its own fields filled, and so on).
        const int MaxDepth = 4;
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly List<Type> filling = new List<Type>();
        static readonly Dictionary<(Type, string), Type> resolved = new Dictionary<(Type, string), Type>();
        static List<Type> componentTypes;
        static int assemblyCount;

        internal static GameObject MakeChild(Transform parent, string name)
        {
            var go = new GameObject(name);
            go.isPlaceholder = true;
            go.tr.SetParent(parent, false);
            return go;
        }

        // GetComponent on a placeholder that lacks the component: adds it, as the asset would have held it.
        internal static Component Demand(GameObject go, Type type)
        {
            if (type == typeof(Transform) || type == typeof(Component))
                return go.tr;
            Type concrete = Resolve(type, go.name);
            return concrete == null ? null : Engine.AddComponent(go, concrete);
        }

        // The component type to add for a request of `type` on an object called `name`: a concrete subclass named like the object
        // (a "StartMenu" object asked for its ShellMenu holds a StartMenu), else the type itself when it can be made,
        // else (an abstract type) its first concrete subclass by full name.
        static Type Resolve(Type type, string name)
        {
            if (!typeof(Component).IsAssignableFrom(type))
                return null;
            name = name.Replace("(Clone)", "").Trim();
            if (!resolved.TryGetValue((type, name), out Type found))
            {
                Type first = null;
                foreach (var t in ComponentTypes())
                {
                    if (t == type || !type.IsAssignableFrom(t))
                        continue;
                    if (string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase))
                    {
                        found = t;
                        break;
                    }
                    if (first == null || string.CompareOrdinal(t.FullName, first.FullName) < 0)
                        first = t;
                }
                if (found == null)
                    found = type.IsAbstract || type.ContainsGenericParameters ? first : type;
                resolved[(type, name)] = found;
            }
            return found;
        }

        static List<Type> ComponentTypes()
        {
            var assemblies = AppDomain.CurrentDomain.GetAssemblies();
            if (componentTypes == null || assemblies.Length != assemblyCount)
            {
                assemblyCount = assemblies.Length;
                componentTypes = new List<Type>();
                resolved.Clear();
                foreach (var a in assemblies)
                {
                    Type[] types;
                    try { types = a.GetTypes(); }
                    catch (ReflectionTypeLoadException e) { types = e.Types; }
                    foreach (var t in types)
                        if (t != null && !t.IsAbstract && !t.ContainsGenericParameters && typeof(Component).IsAssignableFrom(t)
                            && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                            componentTypes.Add(t);
                }
            }
            return componentTypes;
        }

        // Fills the null serialized fields of a component on a placeholder object.
        internal static void Fill(Component c)
        {
            Type type = c.GetType();
            if (filling.Count >= MaxDepth || filling.Contains(type))
                return;
            filling.Add(type);
            try
            {
                for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                {
                    foreach (var f in t.GetFields(Flags))
                    {
                        if (f.IsInitOnly || f.IsNotSerialized || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)))
                            continue;
                        if (f.GetValue(c) != null)
                            continue;
                        // Each filled field gets its own holder child, as a prefab's widgets sit in their own nodes,
                        // so a filled object's parent is never the component's object itself.
                        Transform holder = Holds(f.FieldType) ? MakeChild(c.transform, f.Name + " holder").transform : c.transform;
                        object v = Make(holder, f.FieldType, f.Name);
                        if (v != null)
                            f.SetValue(c, v);
                    }
                }
            }
            finally
            {
                filling.RemoveAt(filling.Count - 1);
            }
        }

        static object Make(Transform parent, Type type, string name)
        {
            if (IsSceneType(type))
                return MakeReference(parent, type, name);
            if (type.IsArray && type.GetArrayRank() == 1 && IsFilled(type.GetElementType()))
            {
                var array = Array.CreateInstance(type.GetElementType(), ArrayCount);
                for (int i = 0; i < ArrayCount; i++)
                    array.SetValue(Make(parent, type.GetElementType(), name + i), i);
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && IsFilled(type.GetGenericArguments()[0]))
            {
                var list = (IList)Activator.CreateInstance(type);
                for (int i = 0; i < ArrayCount; i++)
                    list.Add(Make(parent, type.GetGenericArguments()[0], name + i));
                return list;
            }
            if (type == typeof(AnimationCurve))
                return new AnimationCurve();
            if (IsAsset(type))
            {
                var asset = (Object)Activator.CreateInstance(type);
                asset.name = name;
                return asset;
            }
            return null;
        }

        static bool Holds(Type type)
        {
            if (type.IsArray)
                return IsSceneType(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return IsSceneType(type.GetGenericArguments()[0]);
            return IsSceneType(type);
        }

        static bool IsFilled(Type type)
        {
            return IsSceneType(type) || type == typeof(AnimationCurve) || IsAsset(type);
        }

        static bool IsAsset(Type type)
        {
            return typeof(Object).IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null;
        }

        static bool IsSceneType(Type type)
        {
            return type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
        }

        static object MakeReference(Transform parent, Type type, string name)
        {
            if (type == typeof(GameObject))
                return MakeChild(parent, name);
            if (type == typeof(Transform) || type == typeof(Component))
                return MakeChild(parent, name).transform;
            Type concrete = Resolve(type, name);
            if (concrete == null)
                return null;
            return Engine.AddComponent(MakeChild(parent, name), concrete);
        }
    }
}
