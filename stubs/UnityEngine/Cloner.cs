// Part of the UnityEngine stand-in: Object.Instantiate's copy of a GameObject tree, its components and their fields, with references inside the copy remapped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        static readonly Dictionary<Type, FieldInfo[]> copiedFields = new Dictionary<Type, FieldInfo[]>();

        internal static object MemberwiseCopy(object o)
        {
            return memberwiseClone.Invoke(o, null);
        }

        internal static GameObject Clone(GameObject original)
        {
            return Clone(original, new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance));
        }

        internal static GameObject Clone(GameObject original, Dictionary<Object, Object> map)
        {
            var root = CopyTree(original, null, map);
            root.name = original.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform))
                    CopyFields(c, (Component)pair.Value, map);
            Engine.Propagate(root);
            return root;
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, false, false);
            go.selfActive = src.selfActive;
            go.isPlaceholder = src.isPlaceholder;
            go.layer = src.layer;
            go.tag = src.tag;
            go.hideFlags = src.hideFlags;
            map[src] = go;
            map[src.tr] = go.tr;
            go.tr.localPosition = src.tr.localPosition;
            go.tr.localRotation = src.tr.localRotation;
            go.tr.localScale = src.tr.localScale;
            if (parent != null)
            {
                go.tr.parentT = parent;
                parent.children.Add(go.tr);
            }
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed)
                    continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                Engine.Attach(go, copy);
                map[c] = copy;
            }
            foreach (var child in src.tr.children)
                if (!child.go.destroyed)
                    CopyTree(child.go, go.tr, map);
            return go;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            dst.hideFlags = src.hideFlags;
            if (src is Behaviour b)
                ((Behaviour)dst).enabledField = b.enabledField;
            foreach (var f in FieldsOf(src.GetType()))
                f.SetValue(dst, Remap(f.GetValue(src), map));
        }

        // Fields Unity would carry over: serialized ones of game types; for stand-in types (Unity's and NGUI's own state) every field.
        // Delegates and collections other than arrays and List<> are never copied, as Unity does not serialize them.
        static FieldInfo[] FieldsOf(Type type)
        {
            if (!copiedFields.TryGetValue(type, out FieldInfo[] fields))
            {
                var list = new List<FieldInfo>();
                for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                {
                    foreach (var f in t.GetFields(Flags))
                    {
                        if (f.IsInitOnly || f.IsNotSerialized || !Serializable(f.FieldType))
                            continue;
                        if (t.Assembly == typeof(Object).Assembly || f.IsPublic || f.IsDefined(typeof(SerializeField), true))
                            list.Add(f);
                    }
                }
                fields = list.ToArray();
                copiedFields[type] = fields;
            }
            return fields;
        }

        static bool Serializable(Type t)
        {
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsPointer)
                return false;
            // Nested arrays and lists pass these checks, but Unity does not serialize a collection
            // whose elements are themselves arrays or lists.
            if (t.IsArray)
                return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType)
                return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
            return true;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
                return map.TryGetValue(o, out Object copy) ? copy : o;
            if (value is Array a)
            {
                var arr = (Array)a.Clone();
                if (!a.GetType().GetElementType().IsValueType)
                    for (int i = 0; i < arr.Length; i++)
                        arr.SetValue(Remap(arr.GetValue(i), map), i);
                return arr;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list)
                    copy.Add(Remap(item, map));
                return copy;
            }
            // Anything else, plain class instances included, comes back as the same reference, so
            // original and copy share it; Unity gives the copy its own instance of a
            // [Serializable] class and leaves a field of any other class as its field initializer
            // set it.
            return value;
        }
    }
}
