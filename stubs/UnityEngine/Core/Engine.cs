// The host side of the engine stand-in: the frame loop (Step), the world reset between runs, and the object lifecycle
// that Unity's player does: Awake/OnEnable/Start/Update messages, coroutines, invokes, destroys and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<(float time, Object obj)> delayedDestroys = new List<(float, Object)>();
        internal static readonly List<Exception> exceptions = new List<Exception>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Component> pendingStart = new List<Component>();
        static readonly Dictionary<(Type, string), MethodInfo> messageCache = new Dictionary<(Type, string), MethodInfo>();
        static int fixedStepCount;

        internal sealed class Invocation
        {
            public MonoBehaviour owner;
            public string methodName;
            public float time;
        }

        enum Wait { NextFrame, Seconds, Fixed, EndOfFrame, OtherCoroutine, IsDone }

        /// <summary>Exceptions the scripts threw (logged, as Unity does) since the last Reset.</summary>
        public static IReadOnlyList<Exception> Exceptions => exceptions;

        /// <summary>Runs the loop for the given time, at 60 frames a second.</summary>
        public static void Step(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < frames; i++) Frame(FrameTime);
        }

        public static void Frame(float unscaledDelta)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = unscaledDelta;
            Time.deltaTime = unscaledDelta * Time.timeScale;
            Time.realtimeSinceStartup += unscaledDelta;
            Time.time += Time.deltaTime;

            SceneManagement.SceneManager.Tick();
            RunStarts();
            float frameDelta = Time.deltaTime;
            // Nothing like Unity's Time.maximumDeltaTime caps how many fixed steps one long frame
            // runs here.
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1E-5f)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                fixedStepCount++;
                Broadcast("FixedUpdate");
                Physics2D.Simulate(Time.fixedDeltaTime);
                Resume(Wait.Fixed);
                RunStarts();
            }
            Time.deltaTime = frameDelta;

            RunStarts();
            Broadcast("Update");
            Resume(Wait.NextFrame);
            RunInvokes();
            DG.Tweening.TweenRunner.Tick(Time.deltaTime, Time.unscaledDeltaTime);
            Broadcast("LateUpdate");
            Resume(Wait.EndOfFrame);
            FlushDestroys();
        }

        /// <summary>Empties the world: every object, coroutine, invoke and tween goes, and time starts again.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                // Objects are only marked destroyed, with no OnDisable or OnDestroy, unlike
                // Unity's teardown, which sends both.
                foreach (Component c in go.components) c.destroyed = true;
                go.destroyed = true;
            }
            objects.Clear();
            destroyQueue.Clear();
            delayedDestroys.Clear();
            invokes.Clear();
            coroutines.Clear();
            pendingStart.Clear();
            exceptions.Clear();
            Time.timeScale = 1f;
            Time.fixedDeltaTime = 0.02f;
            Time.deltaTime = Time.unscaledDeltaTime = Time.time = Time.fixedTime = Time.realtimeSinceStartup = 0f;
            Time.frameCount = 0;
            DG.Tweening.TweenRunner.Clear();
            Physics2D.ResetWorld();
            SceneManagement.SceneManager.ResetWorld();
            Purchasing.UnityPurchasing.TestPaymentsSucceed = false;
            global::IronSource.TestFill = false;
            IronSourceEvents.Clear();
        }

        /// <summary>Sends a message (OnApplicationPause, OnApplicationQuit...) to every active script, as the player does.</summary>
        public static void SendToAll(string message, object arg = null)
        {
            foreach (GameObject go in objects.ToArray())
                if (go.activeInHierarchy) go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>What a scene load does first: every root not marked DontDestroyOnLoad is destroyed at once.</summary>
        internal static void DestroySceneObjects()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.dontDestroyOnLoad) DestroyNow(go);
        }

        // ---- components and messages ----

        internal static void Attach(GameObject go, Type transformType)
        {
            var t = (Transform)Activator.CreateInstance(transformType, true);
            t.owner = go;
            t.awoken = true;
            go.components.Insert(0, t);
        }

        internal static Component AddComponent(GameObject go, Type type, bool runMessages)
        {
            if (typeof(Transform).IsAssignableFrom(type))
                return go.transform.GetType() == type ? go.transform : ReplaceTransform(go, type);
            foreach (RequireComponent req in type.GetCustomAttributes<RequireComponent>(true))
                foreach (Type r in new[] { req.m_Type0, req.m_Type1 })
                    if (r != null && go.GetComponent(r) == null) AddComponent(go, r, runMessages);
            var c = (Component)Activator.CreateInstance(type, true);
            c.owner = go;
            go.components.Add(c);
            ApplyDefaults(c, c.GetType(), 0);
            if (runMessages && go.activeInHierarchy) Wake(c);
            return c;
        }

        static Component ReplaceTransform(GameObject go, Type type)
        {
            Transform old = go.transform;
            var t = (Transform)Activator.CreateInstance(type, true);
            t.owner = go;
            t.awoken = true;
            t.CopyLocal(old);
            t.parentTransform = old.parentTransform;
            if (old.parentTransform != null) old.parentTransform.children[old.parentTransform.children.IndexOf(old)] = t;
            foreach (Transform child in old.children) { t.children.Add(child); child.parentTransform = t; }
            go.components[0] = t;
            old.destroyed = true;
            return t;
        }

        static void Wake(Component c)
        {
            if (c.destroyed || !c.owner.activeInHierarchy) return;
            if (!c.awoken)
            {
                c.awoken = true;
                Message(c, "Awake");
            }
            if (c.destroyed || !c.owner.activeInHierarchy) return;
            if (c is Behaviour b && !b.enabled) return;
            Message(c, "OnEnable");
            if (!c.started && !pendingStart.Contains(c)) pendingStart.Add(c);
        }

        internal static void EnabledChanged(Behaviour b, bool enabled)
        {
            if (enabled)
            {
                Message(b, "OnEnable");
                if (!b.started && !pendingStart.Contains(b)) pendingStart.Add(b);
            }
            else Message(b, "OnDisable");
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            foreach (GameObject g in Subtree(go, true))
            {
                foreach (Component c in g.components.ToArray())
                {
                    if (c is Transform) continue;
                    if (nowActive) Wake(c);
                    else
                    {
                        if (c.awoken && !(c is Behaviour b && !b.enabled)) Message(c, "OnDisable");
                        if (c is MonoBehaviour mb) StopCoroutines(mb, _ => true);
                    }
                }
            }
        }

        // the objects of a subtree whose own active flags are all set (the ones an activation change reaches)
        static List<GameObject> Subtree(GameObject root, bool activeOnly)
        {
            var list = new List<GameObject>();
            void Walk(GameObject g)
            {
                if (activeOnly && !g.activeSelf && g != root) return;
                list.Add(g);
                foreach (Transform child in g.transform.children.ToArray()) Walk(child.gameObject);
            }
            Walk(root);
            return list;
        }

        static bool IsEngineBase(Type t) =>
            t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object) || t == typeof(object);

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (messageCache.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && !IsEngineBase(t) && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1).OrderBy(m => m.GetParameters().Length).FirstOrDefault();
            messageCache[(type, name)] = found;
            return found;
        }

        internal static MethodInfo FindMessage(Type type, string name) => FindMethod(type, name);

        static void Message(Component c, string name)
        {
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m != null) Call(c, m, null);
        }

        internal static void Call(Component c, MethodInfo m, object arg)
        {
            try
            {
                object result = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
                // Any message or invoke whose method returns an IEnumerator starts as a coroutine
                // here; Unity allows this for Start but refuses it for Awake and Update.
                if (result is IEnumerator routine && c is MonoBehaviour mb) StartCoroutine(mb, routine, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }

        static void Broadcast(string name)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                {
                    if (c.destroyed || !c.started || (c is Behaviour b && !b.enabled) || !go.activeInHierarchy) continue;
                    MethodInfo m = FindMethod(c.GetType(), name);
                    if (m != null) Call(c, m, null);
                }
            }
        }

        static void RunStarts()
        {
            while (true)
            {
                Component c = pendingStart.FirstOrDefault(p => p.destroyed || (p.owner.activeInHierarchy && !(p is Behaviour b && !b.enabled)));
                if (c == null) return;
                pendingStart.Remove(c);
                if (c.destroyed) continue;
                c.started = true;
                Message(c, "Start");
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (owner.destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{owner.name}' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, root = routine, methodName = methodName };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine co in coroutines.Where(c => c.owner == (object)owner && which(c)).ToArray()) Finish(co);
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
        }

        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                if (co.stack.Count == 0) { Finish(co); return; }
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (co.done) return;
                if (!moved) { co.stack.Pop(); continue; }
                object y = top.Current;
                co.waitingOn = y;
                co.yieldFrame = Time.frameCount;
                co.yieldFixedStep = fixedStepCount;
                switch (y)
                {
                    case null:
                        co.wait = (int)Wait.NextFrame;
                        return;
                    case WaitForSeconds w:
                        co.wait = (int)Wait.Seconds;
                        co.resumeTime = Time.time + w.seconds;
                        return;
                    case WaitForFixedUpdate _:
                        co.wait = (int)Wait.Fixed;
                        return;
                    case WaitForEndOfFrame _:
                        co.wait = (int)Wait.EndOfFrame;
                        return;
                    case Coroutine other:
                        if (other.done) continue;
                        co.wait = (int)Wait.OtherCoroutine;
                        return;
                    case IEnumerator nested:
                        co.stack.Push(nested);
                        continue;
                    default:
                        if (y.GetType().GetProperty("isDone") != null)
                        {
                            if (IsDone(y)) continue;
                            co.wait = (int)Wait.IsDone;
                        }
                        else co.wait = (int)Wait.NextFrame;
                        return;
                }
            }
        }

        static bool IsDone(object y) => (bool)y.GetType().GetProperty("isDone").GetValue(y);

        static void Resume(Wait phase)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { Finish(co); continue; }
                var wait = (Wait)co.wait;
                bool ready;
                switch (phase)
                {
                    case Wait.Fixed:
                        ready = wait == Wait.Fixed && fixedStepCount > co.yieldFixedStep;
                        break;
                    case Wait.EndOfFrame:
                        ready = wait == Wait.EndOfFrame;
                        break;
                    default:
                        if (co.yieldFrame >= Time.frameCount) { ready = false; break; }
                        ready = wait == Wait.NextFrame
                            || (wait == Wait.Seconds && Time.time >= co.resumeTime - 1E-5f)
                            || (wait == Wait.OtherCoroutine && ((Coroutine)co.waitingOn).done)
                            || (wait == Wait.IsDone && IsDone(co.waitingOn));
                        break;
                }
                if (ready) Advance(co);
            }
        }

        // ---- invokes and destroys ----

        internal static void AddInvoke(MonoBehaviour owner, string methodName, float time)
        {
            invokes.Add(new Invocation { owner = owner, methodName = methodName, time = Time.time + time });
        }

        static void RunInvokes()
        {
            foreach (Invocation inv in invokes.OrderBy(i => i.time).ToArray())
            {
                if (!invokes.Contains(inv) || Time.time < inv.time - 1E-5f) continue;
                if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
                invokes.Remove(inv);
                MethodInfo m = FindMethod(inv.owner.GetType(), inv.methodName);
                if (m == null) Debug.LogError($"Trying to Invoke method: {inv.owner.GetType().Name}.{inv.methodName} couldn't be called.");
                else Call(inv.owner, m, null);
            }
            foreach (var d in delayedDestroys.Where(d => Time.time >= d.time - 1E-5f).ToArray())
            {
                delayedDestroys.Remove(d);
                Object.Destroy(d.obj);
            }
        }

        static void FlushDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is GameObject go)
            {
                List<GameObject> all = Subtree(go, false);
                if (go.activeInHierarchy)
                    foreach (GameObject g in all.Where(g => g.activeInHierarchy).ToArray())
                        foreach (Component c in g.components.ToArray())
                            if (c.awoken && !(c is Transform) && !(c is Behaviour b && !b.enabled)) Message(c, "OnDisable");
                foreach (GameObject g in all)
                    foreach (Component c in g.components.ToArray())
                        if (c.awoken && !(c is Transform)) Message(c, "OnDestroy");
                go.transform.parentTransform?.children.Remove(go.transform);
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.components) Forget(c);
                    g.destroyed = true;
                    objects.Remove(g);
                }
            }
            else if (obj is Component c)
            {
                // Destroying a Transform is silently ignored here, where Unity logs an error
                // telling the caller to destroy the game object instead.
                if (c is Transform) return;
                if (c.awoken && c.owner.activeInHierarchy && !(c is Behaviour b && !b.enabled)) Message(c, "OnDisable");
                if (c.awoken) Message(c, "OnDestroy");
                Forget(c);
                c.owner.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            pendingStart.Remove(c);
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb, _ => true);
                invokes.RemoveAll(i => i.owner == (object)mb);
            }
        }

        // ---- serialization: defaults and Instantiate ----

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute))) return false;
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
            return IsSerializableType(f.FieldType, true);
        }

        static bool IsSerializableType(Type t, bool allowCollection)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (allowCollection && t.IsArray && t.GetArrayRank() == 1) return IsSerializableType(t.GetElementType(), false);
            if (allowCollection && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0], false);
            if (t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t) || t.Assembly == typeof(object).Assembly) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        static IEnumerable<FieldInfo> FieldsOf(Type type)
        {
            for (Type t = type; t != null && !IsEngineBase(t) && t != typeof(Transform); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        // what Unity's serializer gives a new component: empty arrays and lists, "" strings, new serializable objects
        static void ApplyDefaults(object target, Type type, int depth)
        {
            // Nesting stops after depth 7 here, where Unity's serializer goes down ten levels
            // before warning.
            if (depth > 7) return;
            foreach (FieldInfo f in FieldsOf(type))
            {
                if (!IsSerialized(f) || typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                object value = f.GetValue(target);
                Type ft = f.FieldType;
                if (value == null)
                {
                    if (ft == typeof(string)) value = "";
                    else if (ft.IsArray) value = Array.CreateInstance(ft.GetElementType(), 0);
                    else if (ft.IsClass) value = Activator.CreateInstance(ft, true);
                    else continue;
                    f.SetValue(target, value);
                }
                if (ft.IsClass && !ft.IsArray && ft != typeof(string) && !(ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)))
                    ApplyDefaults(value, ft, depth + 1);
            }
        }

        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation, bool worldSpace)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<GameObject> sources = Subtree(source, false);
            foreach (GameObject g in sources)
            {
                var copy = new GameObject(g == source ? g.name + "(Clone)" : g.name, true) { tag = g.tag, layer = g.layer };
                copy.SetActiveSilently(g.activeSelf);
                map[g] = copy;
                foreach (Component c in g.components)
                {
                    var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                    cc.owner = copy;
                    copy.components.Add(cc);
                    map[c] = cc;
                    if (c is Transform t) ((Transform)cc).CopyLocal(t);
                    if (c is Behaviour b) ((Behaviour)cc).SetEnabledSilently(b.enabled);
                }
            }
            foreach (GameObject g in sources)
            {
                var copy = (GameObject)map[g];
                copy.transform.awoken = true;
                foreach (Transform child in g.transform.children)
                {
                    var cc = (Transform)map[child];
                    cc.parentTransform = copy.transform;
                    copy.transform.children.Add(cc);
                }
                for (int i = 0; i < g.components.Count; i++)
                {
                    Component from = g.components[i], to = copy.components[i];
                    bool engineType = from.GetType().Assembly == typeof(Object).Assembly;
                    foreach (FieldInfo f in FieldsOf(from.GetType()))
                        if ((engineType && !f.IsStatic && !f.IsInitOnly) || IsSerialized(f))
                            f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
                }
            }
            var root = (GameObject)map[source];
            Transform rt = root.transform;
            if (parent != null)
            {
                rt.parentTransform = parent;
                parent.children.Add(rt);
            }
            if (worldSpace || parent == null)
            {
                rt.position = source.transform.position;
                rt.rotation = source.transform.rotation;
            }
            if (position.HasValue) rt.position = position.Value;
            if (rotation.HasValue) rt.rotation = rotation.Value;
            foreach (GameObject g in sources)
            {
                var copy = (GameObject)map[g];
                objects.Add(copy);
                foreach (Component c in copy.components) ApplyDefaults(c, c.GetType(), 0);
            }
            if (root.activeInHierarchy)
                foreach (GameObject g in Subtree(root, true))
                    foreach (Component c in g.components.ToArray())
                        if (!(c is Transform)) Wake(c);
            return map[original];
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case string _:
                    return value;
                case Delegate d:
                    return Delegate.Combine(d.GetInvocationList().Select(x =>
                        x.Target is Object t && map.TryGetValue(t, out Object nt) ? Delegate.CreateDelegate(x.GetType(), nt, x.Method) : x).ToArray());
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                    return arr;
            }
            Type t = value.GetType();
            if (t.IsValueType || depth > 10) return value;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value) list.Add(CopyValue(item, map, depth + 1));
                return list;
            }
            if (!t.IsDefined(typeof(SerializableAttribute), false) || t.Assembly == typeof(object).Assembly) return value;
            object copy = RuntimeHelpers.GetUninitializedObject(t);
            for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(copy, CopyValue(f.GetValue(value), map, depth + 1));
            return copy;
        }
    }
}
