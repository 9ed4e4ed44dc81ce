// Stand-in for Unity's player loop: calls the scripts' messages by name (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate,
// OnDisable, OnDestroy), runs coroutines and Invokes, destroys objects at the end of the frame and loads scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        sealed class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
            public float rate;
            public int frame;
        }

        static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_pendingAwake = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
        static readonly List<(Object obj, float time)> s_destroy = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo[]> s_methods = new Dictionary<(Type, string), MethodInfo[]>();
        static int s_buildDepth;
        static float s_fixedAccumulator;
        internal static string s_pendingScene;
        internal static readonly List<Exception> s_errors = new List<Exception>();
        internal static bool s_logErrors;
        internal static bool s_triggerOverlaps;

        internal static void Register(GameObject go)
        {
            s_objects.Add(go);
        }

        internal static GameObject[] LiveObjects()
        {
            return s_objects.ToArray();
        }

        /// <summary>
        /// Script exceptions land in s_errors and reach standard error only while s_logErrors is
        /// set, where Unity logs each one to its console.
        /// </summary>
        internal static void Report(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            s_errors.Add(e);
            if (s_logErrors)
            {
                Console.Error.WriteLine(e);
            }
        }

        internal static void BeginBuild()
        {
            s_buildDepth++;
        }

        internal static void EndBuild()
        {
            if (--s_buildDepth > 0)
            {
                return;
            }
            while (s_pendingAwake.Count > 0)
            {
                MonoBehaviour[] pending = s_pendingAwake.ToArray();
                s_pendingAwake.Clear();
                foreach (MonoBehaviour mb in pending)
                {
                    if (!mb.m_destroyed && mb.gameObject.activeInHierarchy)
                    {
                        AwakeAndEnable(mb);
                    }
                }
            }
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (s_buildDepth > 0)
                {
                    s_pendingAwake.Add(mb);
                }
                else if (c.gameObject.activeInHierarchy)
                {
                    AwakeAndEnable(mb);
                }
            }
        }

        static void AwakeAndEnable(MonoBehaviour mb)
        {
            if (!mb.m_awoken)
            {
                mb.m_awoken = true;
                CallMessage(mb, "Awake", null, false);
            }
            if (mb.m_enabled && !mb.m_onEnableCalled && !mb.m_destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.m_onEnableCalled = true;
                CallMessage(mb, "OnEnable", null, false);
            }
        }

        static void Disable(MonoBehaviour mb)
        {
            if (mb.m_onEnableCalled)
            {
                mb.m_onEnableCalled = false;
                CallMessage(mb, "OnDisable", null, false);
            }
        }

        internal static List<GameObject> ActiveSubtree(GameObject root)
        {
            List<GameObject> list = new List<GameObject>();
            Walk(root, go =>
            {
                if (go.activeInHierarchy)
                {
                    list.Add(go);
                }
            });
            return list;
        }

        static void Walk(GameObject go, Action<GameObject> action)
        {
            action(go);
            foreach (Transform child in go.transform.m_children.ToArray())
            {
                Walk(child.gameObject, action);
            }
        }

        internal static void ApplyActivation(GameObject root, List<GameObject> before)
        {
            Walk(root, go =>
            {
                bool was = before.Contains(go);
                bool now = go.activeInHierarchy;
                if (was == now)
                {
                    return;
                }
                foreach (Component c in go.m_components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.m_destroyed)
                    {
                        continue;
                    }
                    if (now)
                    {
                        if (s_buildDepth > 0 && !mb.m_awoken)
                        {
                            if (!s_pendingAwake.Contains(mb))
                            {
                                s_pendingAwake.Add(mb);
                            }
                        }
                        else if (go.activeInHierarchy)
                        {
                            AwakeAndEnable(mb);
                        }
                    }
                    else
                    {
                        Disable(mb);
                        StopCoroutines(mb, co => true);
                    }
                }
            });
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.gameObject == null || !mb.gameObject.activeInHierarchy || !mb.m_awoken)
            {
                return;
            }
            if (mb.m_enabled)
            {
                AwakeAndEnable(mb);
            }
            else
            {
                Disable(mb);
            }
        }

        static MethodInfo[] Methods(Type type, string name)
        {
            if (s_methods.TryGetValue((type, name), out MethodInfo[] found))
            {
                return found;
            }
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
                    {
                        list.Add(m);
                    }
                }
                if (list.Count > 0)
                {
                    break;
                }
            }
            found = list.ToArray();
            s_methods[(type, name)] = found;
            return found;
        }

        internal static bool HasMethod(MonoBehaviour mb, string name)
        {
            return Methods(mb.GetType(), name).Length > 0;
        }

        internal static object CallMessage(MonoBehaviour mb, string name, object arg, bool startCoroutine, bool returnResult = false)
        {
            MethodInfo[] methods = Methods(mb.GetType(), name);
            if (methods.Length == 0)
            {
                return null;
            }
            MethodInfo chosen = null;
            foreach (MethodInfo m in methods)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg)))
                {
                    chosen = m;
                    break;
                }
            }
            if (chosen == null)
            {
                chosen = Array.Find(methods, m => m.GetParameters().Length == 0);
            }
            if (chosen == null)
            {
                return null;
            }
            object result;
            try
            {
                result = chosen.Invoke(mb, chosen.GetParameters().Length == 1 ? new object[] { arg } : null);
            }
            catch (Exception e)
            {
                Report(e);
                return null;
            }
            if (startCoroutine && result is IEnumerator routine)
            {
                StartCoroutine(mb, routine, name);
            }
            return returnResult ? result : null;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (owner.m_destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine();
            c.m_owner = owner;
            c.m_methodName = methodName;
            c.m_stack.Add(routine);
            s_coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in s_coroutines.ToArray())
            {
                if (c.m_owner == (object)owner && match(c))
                {
                    Finish(c);
                }
            }
        }

        static void Finish(Coroutine c)
        {
            c.m_done = true;
            c.m_stack.Clear();
            s_coroutines.Remove(c);
        }

        static void Advance(Coroutine c)
        {
            c.m_wait = null;
            while (!c.m_done && c.m_stack.Count > 0)
            {
                IEnumerator top = c.m_stack[c.m_stack.Count - 1];
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Report(e);
                    Finish(c);
                    return;
                }
                if (c.m_done)
                {
                    return;
                }
                if (!moved)
                {
                    c.m_stack.RemoveAt(c.m_stack.Count - 1);
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    c.m_stack.Add(nested);
                    continue;
                }
                if (y is Coroutine other && other.m_done)
                {
                    continue;
                }
                c.m_wait = y;
                c.m_frame = Time.frameCount;
                if (y is WaitForSeconds w)
                {
                    c.m_resumeAt = Time.time + w.m_Seconds;
                }
                return;
            }
            Finish(c);
        }

        static bool Ready(Coroutine c)
        {
            object w = c.m_wait;
            if (w is WaitForEndOfFrame)
            {
                return false;
            }
            if (Time.frameCount <= c.m_frame)
            {
                return false;
            }
            if (w is WaitForSeconds)
            {
                return Time.time >= c.m_resumeAt;
            }
            if (w is Coroutine other)
            {
                return other.m_done;
            }
            return true;
        }

        static void ResumeWhere(Func<Coroutine, bool> ready)
        {
            foreach (Coroutine c in s_coroutines.ToArray())
            {
                if (!c.m_done && ready(c))
                {
                    Advance(c);
                }
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float rate)
        {
            s_invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + delay, rate = rate, frame = Time.frameCount });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            s_invokes.RemoveAll(e => e.owner == (object)owner && (method == null || e.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return s_invokes.Exists(e => e.owner == (object)owner && (method == null || e.method == method));
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in s_invokes.ToArray())
            {
                if (!s_invokes.Contains(e))
                {
                    continue;
                }
                if (e.owner.m_destroyed)
                {
                    s_invokes.Remove(e);
                    continue;
                }
                if (Time.time < e.time || Time.frameCount <= e.frame)
                {
                    continue;
                }
                if (e.rate < 0f)
                {
                    s_invokes.Remove(e);
                }
                else
                {
                    e.time += Math.Max(e.rate, 0f);
                }
                CallMessage(e.owner, e.method, null, true);
            }
        }

        internal static void ScheduleDestroy(Object obj, float time)
        {
            s_destroy.Add((obj, time));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                bool active = go.activeInHierarchy;
                foreach (Transform child in go.transform.m_children.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (Component c in go.m_components.ToArray())
                {
                    DestroyComponent(c, active);
                }
                go.m_destroyed = true;
                Transform p = go.transform.m_parent;
                if (p != null)
                {
                    p.m_children.Remove(go.transform);
                }
                s_objects.Remove(go);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted.");
            }
            else if (obj is Component comp)
            {
                DestroyComponent(comp, comp.gameObject != null && comp.gameObject.activeInHierarchy);
                comp.gameObject?.m_components.Remove(comp);
            }
            else
            {
                obj.m_destroyed = true;
            }
        }

        static void DestroyComponent(Component c, bool active)
        {
            if (c.m_destroyed)
            {
                return;
            }
            if (c is MonoBehaviour mb)
            {
                if (active)
                {
                    Disable(mb);
                }
                if (mb.m_awoken)
                {
                    CallMessage(mb, "OnDestroy", null, false);
                }
                StopCoroutines(mb, co => true);
                CancelInvokes(mb, null);
            }
            c.m_destroyed = true;
        }

        /// <summary>
        /// Messages go out in object creation order and then component order, and nothing here
        /// stands for Unity's Script Execution Order settings.
        /// </summary>
        static IEnumerable<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in s_objects.ToArray())
            {
                foreach (Component c in go.m_components)
                {
                    if (c is MonoBehaviour mb)
                    {
                        list.Add(mb);
                    }
                }
            }
            return list;
        }

        static void Broadcast(string message)
        {
            // As Unity: a behaviour enabled during this pass gets its first call in the next one.
            foreach (MonoBehaviour mb in new List<MonoBehaviour>(Behaviours()).FindAll(b => b.m_started && HasMethod(b, message) && b.isActiveAndEnabled))
            {
                if (!mb.m_destroyed && mb.isActiveAndEnabled && HasMethod(mb, message))
                {
                    CallMessage(mb, message, null, false);
                }
            }
        }

        internal static void Frame(float dt)
        {
            Time.frameCount++;
            Time.deltaTime = dt * Time.timeScale;
            Time.timeAsDouble += Time.deltaTime;
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (!mb.m_started && mb.m_awoken && !mb.m_destroyed && mb.isActiveAndEnabled)
                {
                    mb.m_started = true;
                    CallMessage(mb, "Start", null, true);
                }
            }
            float frameDelta = Time.deltaTime;
            s_fixedAccumulator += frameDelta;
            // Fixed steps catch up without limit: a dt of 1 with fixedDeltaTime 0.02 runs about 50
            // FixedUpdates in one frame, where Unity caps the catch-up with Time.maximumDeltaTime.
            while (s_fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
            {
                s_fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                // Unity steps its physics after every fixed update, while here only
                // TriggerOverlaps.Simulate runs, and only while s_triggerOverlaps is set.
                if (s_triggerOverlaps)
                {
                    TriggerOverlaps.Simulate();
                }
            }
            Time.deltaTime = frameDelta;
            Broadcast("Update");
            RunInvokes();
            ResumeWhere(Ready);
            Broadcast("LateUpdate");
            ResumeWhere(c => c.m_wait is WaitForEndOfFrame);
            EndOfFrame();
        }

        static void EndOfFrame()
        {
            DestroyDue();
            if (s_pendingScene != null)
            {
                string scene = s_pendingScene;
                s_pendingScene = null;
                LoadSceneNow(scene);
            }
        }

        static void DestroyDue()
        {
            foreach ((Object obj, float time) entry in s_destroy.ToArray())
            {
                if (entry.time <= Time.time)
                {
                    s_destroy.Remove(entry);
                    DestroyNow(entry.obj);
                }
            }
        }

        internal static void LoadSceneNow(string name)
        {
            foreach (GameObject go in s_objects.ToArray())
            {
                if (!go.m_destroyed && go.transform.m_parent == null && !go.m_dontDestroy)
                {
                    DestroyNow(go);
                }
            }
            s_destroy.RemoveAll(e => e.obj.m_destroyed);
            SceneManager.SetActive(name);
            BeginBuild();
            try
            {
                SceneManager.Build(name);
            }
            catch (Exception e)
            {
                Report(e);
            }
            finally
            {
                EndBuild();
            }
            // The scene loads at the end of a frame: what its Awakes destroyed is gone before any Start.
            DestroyDue();
        }

        internal static void Reset()
        {
            // Like the player quitting: every object is gone, so static references to them compare equal to null.
            foreach (GameObject go in s_objects)
            {
                go.m_destroyed = true;
                go.m_components.ForEach(c => c.m_destroyed = true);
            }
            s_objects.Clear();
            s_pendingAwake.Clear();
            s_coroutines.Clear();
            s_invokes.Clear();
            s_destroy.Clear();
            s_errors.Clear();
            TriggerOverlaps.Reset();
            Physics.s_IgnoredLayers.Clear();
            s_triggerOverlaps = false;
            s_pendingScene = null;
            s_buildDepth = 0;
            s_fixedAccumulator = 0f;
            Time.time = 0f;
            Time.deltaTime = 0f;
            Time.frameCount = 0;
            Time.timeScale = 1f;
        }
    }
}
