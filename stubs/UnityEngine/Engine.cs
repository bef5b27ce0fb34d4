// Part of the UnityEngine stand-in, facing the host: scenes, the frame loop (Unity's message order), lifecycle, coroutines, Invokes and deferred Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        const double Epsilon = 1e-6;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static double fixedAccumulator;
        internal static bool inFixedUpdate;
        internal static bool inStep;

        public static event Action<string> log;

        public static bool quitRequested { get; internal set; }

        public static int frameCount { get { return Time.frameCount; } }

        // Starts a new scene: every live object goes (no callbacks), the clock, Input and quit flag are reset, and PlayerPrefs are read from the folder.
        public static void NewScene(string persistentDataPath)
        {
            // Unlike a scene load in Unity, which sends OnDisable and OnDestroy to the old
            // objects, objects here are only marked destroyed, so cleanup code in those messages
            // never runs.
            foreach (var go in objects)
            {
                go.destroyed = true;
                foreach (var c in go.components)
                    c.destroyed = true;
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            Resources.Clear();
            Time.Reset();
            fixedAccumulator = 0;
            inFixedUpdate = false;
            Input.Reset();
            quitRequested = false;
            Directory.CreateDirectory(persistentDataPath);
            Application.persistentDataPath = persistentDataPath;
            PlayerPrefs.Load();
        }

        // An active scene object; it is a placeholder (missing children, components and serialized fields are made on demand).
        public static GameObject CreateSceneObject(string name, Transform parent = null)
        {
            var go = new GameObject(name);
            go.isPlaceholder = true;
            if (parent != null)
                go.tr.SetParent(parent, false);
            return go;
        }

        public static void Step(int frames)
        {
            for (int i = 0; i < frames && !quitRequested; i++)
                Step();
        }

        public static void Step()
        {
            inStep = true;
            try
            {
                for (int i = 0; i < behaviours.Count; i++)
                    StartIfDue(behaviours[i]);

                fixedAccumulator += Time.deltaTime;
                while (Time.fixedDeltaTime > 0 && fixedAccumulator + Epsilon >= Time.fixedDeltaTime)
                {
                    fixedAccumulator -= Time.fixedDeltaTime;
                    inFixedUpdate = true;
                    foreach (var mb in behaviours.ToArray())
                        if (mb.started && Running(mb))
                            Call(mb, MessageTable.For(mb.GetType()).FixedUpdate, null);
                    // Unity runs its physics step and collision and trigger messages after
                    // FixedUpdate, but nothing of that happens here, so OnCollisionEnter arrives
                    // only through a Collision the host builds.
                    inFixedUpdate = false;
                }

                foreach (var mb in behaviours.ToArray())
                {
                    StartIfDue(mb);
                    if (mb.started && Running(mb))
                        Call(mb, MessageTable.For(mb.GetType()).Update, null);
                }

                foreach (var co in coroutines.ToArray())
                    if (!co.done && !co.endOfFrame && co.lastFrame < Time.frameCount && Due(co))
                        Advance(co);

                foreach (var inv in invokes.ToArray())
                {
                    if (inv.cancelled || inv.due > Time.clock + Epsilon)
                        continue;
                    inv.cancelled = true;
                    if (inv.owner.destroyed)
                        continue;
                    var m = MessageTable.FindMethod(inv.owner.GetType(), inv.methodName, null);
                    if (m == null || m.GetParameters().Length != 0)
                        Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.methodName + " couldn't be called.");
                    else
                        Call(inv.owner, m, null);
                }
                invokes.RemoveAll(i => i.cancelled);

                foreach (var mb in behaviours.ToArray())
                    if (mb.started && Running(mb))
                        Call(mb, MessageTable.For(mb.GetType()).LateUpdate, null);

                foreach (var co in coroutines.ToArray())
                {
                    if (!co.done && co.endOfFrame)
                    {
                        co.endOfFrame = false;
                        Advance(co);
                    }
                }

                while (destroyQueue.Count > 0)
                {
                    var queue = destroyQueue.ToArray();
                    destroyQueue.Clear();
                    foreach (var o in queue)
                        DestroyNow(o);
                }
                coroutines.RemoveAll(c => c.done);
                behaviours.RemoveAll(b => b.destroyed);
                objects.RemoveAll(o => o.destroyed);
            }
            finally
            {
                inStep = false;
                inFixedUpdate = false;
            }
            Time.Advance();
        }

        // OnApplicationFocus(false) and OnApplicationQuit on every live MonoBehaviour (awake, on an active object), then PlayerPrefs are saved.
        public static void Quit()
        {
            foreach (var mb in behaviours.ToArray())
                if (!mb.destroyed && mb.awakened && mb.go.activeCache)
                    Call(mb, MessageTable.For(mb.GetType()).OnApplicationFocus, new object[] { false });
            foreach (var mb in behaviours.ToArray())
                if (!mb.destroyed && mb.awakened && mb.go.activeCache)
                    Call(mb, MessageTable.For(mb.GetType()).OnApplicationQuit, null);
            // Unlike Unity, which follows OnApplicationQuit with OnDisable and OnDestroy as
            // objects are torn down, quitting here sends neither and leaves every object live.
            PlayerPrefs.Save();
        }

        internal static void Write(string line)
        {
            Console.WriteLine(line);
            log?.Invoke(line);
        }

        static bool Running(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.awakened && mb.enabledField && mb.go.activeCache;
        }

        static void StartIfDue(MonoBehaviour mb)
        {
            if (mb.started || !Running(mb))
                return;
            mb.started = true;
            Call(mb, MessageTable.For(mb.GetType()).Start, null);
        }

        // Calls a message on a component; an exception is printed and the frame goes on, as in Unity. An IEnumerator result runs as a coroutine.
        internal static void Call(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            if (m == null)
                return;
            try
            {
                object result = m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
                // Any message that returns an IEnumerator becomes a coroutine here, Awake and
                // Update included, while Unity runs only some messages, such as Start, as
                // coroutines.
                if (result is IEnumerator routine)
                    mb.StartCoroutine(routine);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static void Attach(GameObject go, Component c)
        {
            c.go = go;
            go.components.Add(c);
            if (c is MonoBehaviour mb)
                behaviours.Add(mb);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == typeof(Transform))
                return go.tr;
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(go, c);
            if (go.isPlaceholder)
                Placeholder.Fill(c);
            if (go.activeCache && c is MonoBehaviour mb)
                Activate(mb);
            return c;
        }

        // Brings the cached active state of an object and its children up to date, sending Awake/OnEnable or OnDisable.
        internal static void Propagate(GameObject go)
        {
            bool now = !go.destroyed && go.ComputeActive();
            if (now == go.activeCache)
                return;
            go.activeCache = now;
            foreach (var c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed)
                    continue;
                if (now && go.activeCache)
                    Activate(mb);
                else if (!now)
                    Deactivate(mb);
            }
            foreach (var child in go.tr.children.ToArray())
                Propagate(child.go);
        }

        static void Activate(MonoBehaviour mb)
        {
            if (!mb.awakened)
            {
                mb.awakened = true;
                Call(mb, MessageTable.For(mb.GetType()).Awake, null);
            }
            if (mb.destroyed || !mb.go.activeCache)
                return;
            if (mb.enabledField && !mb.enabledState)
            {
                mb.enabledState = true;
                Call(mb, MessageTable.For(mb.GetType()).OnEnable, null);
            }
        }

        static void Deactivate(MonoBehaviour mb)
        {
            if (mb.enabledState)
            {
                mb.enabledState = false;
                Call(mb, MessageTable.For(mb.GetType()).OnDisable, null);
            }
            mb.StopAllCoroutines();
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.destroyed || !mb.awakened || mb.go == null || !mb.go.activeCache)
                return;
            if (mb.enabledField && !mb.enabledState)
            {
                mb.enabledState = true;
                Call(mb, MessageTable.For(mb.GetType()).OnEnable, null);
            }
            else if (!mb.enabledField && mb.enabledState)
            {
                mb.enabledState = false;
                Call(mb, MessageTable.For(mb.GetType()).OnDisable, null);
            }
        }

        internal static void ScheduleDestroy(Object o)
        {
            if (!destroyQueue.Contains(o))
                destroyQueue.Add(o);
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed)
                return;
            if (o is GameObject go)
            {
                DestroyGameObject(go);
                if (go.tr.parentT != null)
                    go.tr.parentT.children.Remove(go.tr);
            }
            else if (o is Transform t)
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb)
                    Dispose(mb);
                c.destroyed = true;
                c.go.components.Remove(c);
            }
            else
                o.destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.destroyed)
                return;
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed)
                    Dispose(mb);
            foreach (var c in go.components)
                c.destroyed = true;
            go.destroyed = true;
            go.activeCache = false;
            foreach (var child in go.tr.children.ToArray())
                DestroyGameObject(child.go);
        }

        static void Dispose(MonoBehaviour mb)
        {
            if (mb.go.activeCache)
                Deactivate(mb);
            if (mb.awakened)
                Call(mb, MessageTable.For(mb.GetType()).OnDestroy, null);
            mb.CancelInvoke();
            mb.StopAllCoroutines();
        }

        static bool Due(Coroutine co)
        {
            if (co.waitFor != null && !co.waitFor.done)
                return false;
            return co.resumeAt <= Time.clock + Epsilon;
        }

        // Runs a coroutine to its next yield: null or anything else waits a frame; WaitForSeconds scaled time; an IEnumerator runs nested.
        internal static void Advance(Coroutine co)
        {
            co.lastFrame = Time.frameCount;
            co.waitFor = null;
            co.resumeAt = 0;
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.done = true;
                    return;
                }
                if (co.done)
                    return;
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0)
                        co.done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                // Unity resumes after a WaitForFixedUpdate once FixedUpdate has run, and after an
                // AsyncOperation once it is done, but here both just wait one frame like null.
                if (y is WaitForSeconds w)
                    co.resumeAt = Time.clock + w.seconds;
                else if (y is WaitForEndOfFrame)
                    co.endOfFrame = true;
                else if (y is Coroutine other)
                    co.waitFor = other;
                return;
            }
        }
    }
}
