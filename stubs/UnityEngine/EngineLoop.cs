// Stand-in for the Unity player loop (Unity engine, not rebuilt): the scene's objects, the life
// cycle (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy), coroutines, Invoke and
// Destroy, run one fixed-step frame at a time by the host or a test.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        static readonly List<GameObject> liveObjects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
        static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
        static bool compactNeeded;

        /// <summary>Called once a frame after Update: the tween stand-in hooks in here.</summary>
        public static event Action Updating;

        /// <summary>Called by Reset, so the stand-ins beside the engine drop their state too.</summary>
        public static event Action Resetting;

        public static bool QuitRequested { get; internal set; }

        /// <summary>Queues an action to run on the main thread during the next frame.</summary>
        public static void Post(Action action)
        {
            posted.Enqueue(action);
        }

        /// <summary>Destroys every scene object and starts the clock, input and caches over.</summary>
        public static void Reset()
        {
            // Objects are only marked destroyed here, with no OnDisable or OnDestroy calls, unlike
            // unloading a scene in Unity, which calls both on each behaviour.
            foreach (GameObject go in liveObjects.ToArray())
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
            }
            liveObjects.Clear();
            behaviours.Clear();
            destroyQueue.Clear();
            while (posted.TryDequeue(out _))
            {
            }
            QuitRequested = false;
            Debug.errorCount = 0;
            Time.Reset();
            Input.Reset();
            Resources.ClearCache();
            PlayerPrefs.Reload();
            Physics.Reset();
            Resetting?.Invoke();
        }

        /// <summary>Builds and wakes the objects of a scene file (see PrefabBuilder).</summary>
        public static List<GameObject> LoadScene(string json)
        {
            return PrefabBuilder.BuildScene(json);
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count && !QuitRequested; i++)
            {
                RunFrame();
            }
        }

        public static void RunFrame()
        {
            Time.Advance();
            Input.BeginFrame();
            while (posted.TryDequeue(out Action action))
            {
                Guard(action);
            }
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.started && mb.enableCalled && !mb.destroyed)
                {
                    mb.started = true;
                    object result = CallMethod(mb, "Start", null, false);
                    if (result is System.Collections.IEnumerator routine)
                    {
                        mb.StartCoroutine(routine);
                    }
                }
            }
            // FixedUpdate and Physics.Simulate run exactly once per frame here, whereas Unity runs
            // them zero or more times per frame to keep to its fixed timestep.
            CallAll("FixedUpdate");
            Physics.Simulate();
            CallAll("Update");
            Animator.TickAll();
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.destroyed)
                {
                    continue;
                }
                foreach (Coroutine c in mb.coroutines.ToArray())
                {
                    if (c.Ready)
                    {
                        c.Step();
                    }
                }
                RunInvokes(mb);
            }
            Action updating = Updating;
            if (updating != null)
            {
                Guard(updating);
            }
            CallAll("LateUpdate");
            List<Coroutine> endOfFrame = new List<Coroutine>();
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                foreach (Coroutine c in mb.coroutines)
                {
                    if (c.AtEndOfFrame && !c.finished)
                    {
                        endOfFrame.Add(c);
                    }
                }
            }
            foreach (Coroutine c in endOfFrame)
            {
                if (!c.finished)
                {
                    c.Step();
                }
            }
            foreach (Object target in destroyQueue.ToArray())
            {
                DestroyNow(target);
            }
            destroyQueue.Clear();
            if (compactNeeded)
            {
                compactNeeded = false;
                liveObjects.RemoveAll(go => go.destroyed);
                behaviours.RemoveAll(mb => mb.destroyed);
            }
        }

        static void RunInvokes(MonoBehaviour mb)
        {
            if (mb.invokes.Count == 0)
            {
                return;
            }
            foreach (InvokeCall call in mb.invokes.ToArray())
            {
                if (call.time > Time.time || !mb.invokes.Contains(call))
                {
                    continue;
                }
                if (call.repeatRate > 0f)
                {
                    call.time += call.repeatRate;
                }
                else
                {
                    mb.invokes.Remove(call);
                }
                CallMethod(mb, call.methodName, null, false);
                if (mb.destroyed)
                {
                    return;
                }
            }
        }

        static void CallAll(string methodName)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.enableCalled && mb.started && !mb.destroyed)
                {
                    CallMethod(mb, methodName, null, false);
                }
            }
        }

        static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static MethodInfo FindMethod(Type type, string methodName)
        {
            string key = type.FullName + "::" + methodName;
            if (methodCache.TryGetValue(key, out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == methodName && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            methodCache[key] = found;
            return found;
        }

        /// <summary>Calls a method by name as Unity does; a missing method is logged only when required.</summary>
        internal static object CallMethod(MonoBehaviour target, string methodName, object value, bool required)
        {
            MethodInfo m = FindMethod(target.GetType(), methodName);
            if (m == null)
            {
                if (required)
                {
                    Debug.LogError("Method '" + methodName + "' not found on " + target.GetType().Name);
                }
                return null;
            }
            object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        internal static bool CallMessage(MonoBehaviour target, string methodName, object value)
        {
            if (FindMethod(target.GetType(), methodName) == null)
            {
                return false;
            }
            CallMethod(target, methodName, value, false);
            return true;
        }

        internal static void RegisterObject(GameObject go)
        {
            liveObjects.Add(go);
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            foreach (GameObject go in liveObjects.ToArray())
            {
                if (!go.destroyed)
                {
                    yield return go;
                }
            }
        }

        internal static IEnumerable<Object> FindLiveObjects(Type type)
        {
            foreach (GameObject go in LiveObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    yield return go;
                    continue;
                }
                foreach (Component c in go.components.ToArray())
                {
                    if (!c.destroyed && type.IsInstanceOfType(c))
                    {
                        yield return c;
                    }
                }
            }
        }

        internal static GameObject FindGameObject(string path)
        {
            bool fromRoot = path.StartsWith("/");
            string[] parts = path.Trim('/').Split('/');
            foreach (GameObject go in LiveObjects())
            {
                if (go.name != parts[parts.Length - 1] || !go.activeInHierarchy)
                {
                    continue;
                }
                Transform t = go.transform;
                bool match = true;
                for (int i = parts.Length - 2; i >= 0 && match; i--)
                {
                    t = t.parent;
                    match = t != null && t.name == parts[i];
                }
                if (match && (!fromRoot || t.parent == null))
                {
                    return go;
                }
            }
            return null;
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb && c.gameObject.InScene)
            {
                behaviours.Add(mb);
            }
            RefreshComponent(c);
        }

        /// <summary>Turns a built hierarchy (a clone or a scene object) into live scene objects and wakes it.</summary>
        internal static void MakeLive(GameObject root)
        {
            List<GameObject> all = new List<GameObject>();
            Collect(root.transform, all);
            foreach (GameObject go in all)
            {
                go.isAsset = false;
                liveObjects.Add(go);
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour mb)
                    {
                        behaviours.Add(mb);
                    }
                }
            }
            Refresh(root);
        }

        static void Collect(Transform t, List<GameObject> list)
        {
            list.Add(t.gameObject);
            foreach (Transform child in t.children.ToArray())
            {
                Collect(child, list);
            }
        }

        /// <summary>Brings a hierarchy's behaviours in line with its active state.</summary>
        internal static void Refresh(GameObject root)
        {
            if (!root.InScene)
            {
                return;
            }
            List<GameObject> all = new List<GameObject>();
            Collect(root.transform, all);
            foreach (GameObject go in all)
            {
                foreach (Component c in go.components.ToArray())
                {
                    RefreshComponent(c);
                }
            }
        }

        internal static void RefreshComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.destroyed || !mb.gameObject.InScene)
            {
                return;
            }
            GameObject go = mb.gameObject;
            if (go.activeInHierarchy && !mb.awoken)
            {
                mb.awoken = true;
                CallMethod(mb, "Awake", null, false);
            }
            bool shouldEnable = go.activeInHierarchy && mb.enabledFlag && !mb.destroyed;
            if (shouldEnable && !mb.enableCalled)
            {
                mb.enableCalled = true;
                CallMethod(mb, "OnEnable", null, false);
            }
            else if (!shouldEnable && mb.enableCalled)
            {
                mb.enableCalled = false;
                CallMethod(mb, "OnDisable", null, false);
            }
            if (!go.activeInHierarchy && mb.coroutines.Count > 0)
            {
                mb.StopAllCoroutines();
            }
        }

        internal static void ScheduleDestroy(Object target)
        {
            destroyQueue.Add(target);
        }

        internal static void DestroyNow(Object target)
        {
            if (target.destroyed)
            {
                return;
            }
            compactNeeded = true;
            if (target is GameObject go)
            {
                List<GameObject> all = new List<GameObject>();
                Collect(go.transform, all);
                go.transform.DetachFromParent();
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        DestroyComponent(c);
                    }
                    g.destroyed = true;
                }
                return;
            }
            if (target is Component comp)
            {
                if (comp is Transform)
                {
                    Debug.LogError("Can't destroy Transform component of '" + comp.name + "'.");
                    return;
                }
                DestroyComponent(comp);
                comp.gameObject.components.Remove(comp);
                return;
            }
            target.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.enableCalled)
                {
                    mb.enableCalled = false;
                    CallMethod(mb, "OnDisable", null, false);
                }
                mb.coroutines.Clear();
                mb.invokes.Clear();
                if (mb.awoken)
                {
                    CallMethod(mb, "OnDestroy", null, false);
                }
            }
            c.destroyed = true;
        }

        /// <summary>Sends a life-cycle message (OnApplicationPause, OnApplicationQuit) to every live behaviour.</summary>
        internal static void Broadcast(string methodName, object value)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.destroyed && mb.awoken)
                {
                    CallMethod(mb, methodName, value, false);
                }
            }
        }
    }
}
