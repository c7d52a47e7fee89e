// Stand-in for Unity's engine (UnityEngine): the player loop the host drives, and Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
#pragma warning disable SYSLIB0050

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 30f;
        public static Action<Component> ComponentAdded;
        public static Action<string> SceneLoader;
        public static bool QuitRequested { get; private set; }
        public static bool Paused { get; private set; }
        public static IEnumerable<GameObject> Roots => roots.Where(g => !g.destroyed).ToArray();

        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<(Object obj, double at)> doomed = new List<(Object, double)>();
        static string pendingScene;
        static AsyncOperation pendingOp;
        static bool inFrame, quitNotified;
        static int tick;

        public static void Frame()
        {
            inFrame = true;
            try
            {
                Time.Advance();
                var list = behaviours.ToArray();
                foreach (var b in list)
                    if (!b.started && Live(b))
                    {
                        b.started = true;
                        if (Call(b, Magic.Start) is IEnumerator e) StartCoroutine(b, e);
                    }
                while (Time.fixedTime + Time.fixedDeltaTime <= Time.time)
                {
                    Time.fixedTime += Time.fixedDeltaTime;
                    // Bodies move here before the FixedUpdate calls of the same step, whereas
                    // Unity calls every FixedUpdate first and simulates physics after them. So a
                    // force added in FixedUpdate first moves the body on the next step.
                    Rigidbody2D.Simulate(Time.fixedDeltaTime);
                    // Inside FixedUpdate, Time.deltaTime and Time.time keep their whole-frame
                    // values here, whereas Unity makes them give the fixed step and the fixed time
                    // there.
                    foreach (var b in list) if (Has(b, Magic.FixedUpdate)) Call(b, Magic.FixedUpdate);
                }
                foreach (var b in list) if (Has(b, Magic.Update)) Call(b, Magic.Update);
                StepRoutines(false);
                foreach (var b in list) if (Has(b, Magic.LateUpdate)) Call(b, Magic.LateUpdate);
                StepRoutines(true);
                for (int i = 0; i < doomed.Count;)
                {
                    if (doomed[i].at > Time.time) { i++; continue; }
                    var o = doomed[i].obj;
                    doomed.RemoveAt(i);
                    DestroyNow(o);
                }
                if (pendingScene != null) { var s = pendingScene; pendingScene = null; LoadNow(s, pendingOp); }
                if (QuitRequested) NotifyQuit();
                behaviours.RemoveAll(b => b.destroyed);
                routines.RemoveAll(c => c.done);
            }
            finally { inFrame = false; }
        }

        public static void Run(float seconds)
        {
            if (Paused) { Time.Away(seconds); return; } // in the background no frame runs, the real time goes on
            for (int n = (int)Math.Ceiling(seconds / FrameTime - 1e-3); n > 0 && !QuitRequested; n--) Frame();
        }

        public static void Reset()
        {
            foreach (var g in roots) Kill(g, false);
            foreach (var b in behaviours) b.destroyed = true;
            roots.Clear(); behaviours.Clear(); routines.Clear(); doomed.Clear();
            pendingScene = null; pendingOp = null;
            QuitRequested = quitNotified = Paused = false;
            Resources.Clear();
            Rigidbody2D.all.Clear();
            PlayerPrefs.Unload();
            Time.Reset();
        }

        internal static void Quit()
        {
            QuitRequested = true;
            if (!inFrame) NotifyQuit();
        }

        static void NotifyQuit()
        {
            if (quitNotified) return;
            quitNotified = true;
            foreach (var b in behaviours.ToArray()) if (!b.destroyed && b.awoken) Call(b, Magic.OnApplicationQuit);
        }

        /// The app goes to the background (true) or comes back (false): OnApplicationPause to the awake behaviours.
        public static void Pause(bool pause)
        {
            if (Paused == pause) return;
            Paused = pause;
            foreach (var b in behaviours.ToArray())
            {
                var m = b.destroyed || !b.awoken ? null : Method(b.GetType(), "OnApplicationPause", typeof(bool));
                try { m?.Invoke(b, new object[] { pause }); }
                catch (TargetInvocationException e) { LogException(e.InnerException); }
            }
        }

        // ---- objects and their life cycle
        internal static void AddRoot(GameObject g) { if (!g.asset) roots.Add(g); }
        internal static void RemoveRoot(GameObject g) => roots.RemoveAll(r => (object)r == g);

        static bool Live(MonoBehaviour b) => !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy;
        static bool Has(MonoBehaviour b, Magic m) => b.magic[(int)m] != null && b.started && Live(b);

        internal static void Register(MonoBehaviour b, bool wake)
        {
            b.magic = Methods(b.GetType());
            behaviours.Add(b);
            if (wake) Wake(b);
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (b.awoken) return;
            b.awoken = true;
            Call(b, Magic.Awake);
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Enable(b);
        }
        static void Enable(MonoBehaviour b) { if (!b.on) { b.on = true; Call(b, Magic.OnEnable); } }
        static void Disable(MonoBehaviour b) { if (b.on) { b.on = false; Call(b, Magic.OnDisable); } }

        internal static void EnabledChanged(MonoBehaviour b)
        {
            if (b.destroyed || !b.gameObject.activeInHierarchy) return;
            if (!b.enabled) Disable(b);
            else if (!b.awoken) Wake(b);
            else Enable(b);
        }

        internal static void Propagate(GameObject g, bool active)
        {
            foreach (var c in g.components.ToArray())
            {
                if (!(c is MonoBehaviour b) || b.destroyed) continue;
                if (active)
                {
                    if (!g.activeInHierarchy) return;
                    if (!b.awoken) Wake(b); else if (b.enabled) Enable(b);
                }
                else { Disable(b); StopRoutines(b); }
            }
            foreach (var t in g.transform.children.ToArray())
                if (t.gameObject.self && !t.gameObject.destroyed) Propagate(t.gameObject, active);
        }

        internal static void Destroy(Object o, float t) { if (o) doomed.Add((o, Time.time + t)); }

        internal static void DestroyNow(Object o)
        {
            if (!o) return;
            if (o is GameObject g)
            {
                if (g.activeInHierarchy) Propagate(g, false);
                Kill(g, true);
                if (g.transform.p != null) g.transform.p.children.RemoveAll(t => (object)t == g.transform); else RemoveRoot(g);
            }
            else if (o is Component c)
            {
                // Destroying a Transform silently does nothing here, whereas Unity leaves it in
                // place but logs an error that says to destroy the GameObject instead.
                if (c is Transform) return;
                if (c is MonoBehaviour b)
                {
                    Disable(b);
                    StopRoutines(b);
                    if (b.awoken) Call(b, Magic.OnDestroy);
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        internal static void Kill(GameObject g, bool notify)
        {
            foreach (var c in g.components.ToArray())
            {
                if (notify && c is MonoBehaviour b && b.awoken && !b.destroyed) Call(b, Magic.OnDestroy);
                c.destroyed = true;
            }
            g.destroyed = true;
            foreach (var t in g.transform.children.ToArray()) Kill(t.gameObject, notify);
        }

        internal static IEnumerable<Object> Find(Type type) =>
            roots.ToArray().Where(g => g.self && !g.destroyed).SelectMany(g => g.Tree(false))
                .SelectMany(g => g.components.Cast<Object>().Prepend(g)).Where(type.IsInstanceOfType);

        internal static GameObject FindGameObject(string name)
        {
            if (name.Contains('/'))
            {
                var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                var r = roots.Find(g => g.name == parts[0] && g.self && !g.destroyed);
                var t = r == null ? null : parts.Length == 1 ? r.transform : r.transform.Find(parts[1], false);
                return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
            }
            return roots.ToArray().Where(g => g.self && !g.destroyed).SelectMany(g => g.Tree(false)).FirstOrDefault(g => g.name == name);
        }

        static readonly Dictionary<string, Type> named = new Dictionary<string, Type>();
        internal static Type ComponentNamed(string name)
        {
            if (!named.TryGetValue(name, out var t))
                named[name] = t = AppDomain.CurrentDomain.GetAssemblies()
                    .Where(a => a == typeof(Engine).Assembly || a.GetReferencedAssemblies().Any(r => r.Name == typeof(Engine).Assembly.GetName().Name))
                    .SelectMany(a => a.GetTypes()).FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x) && !x.IsAbstract);
            return t;
        }

        // ---- Instantiate
        internal static Object Clone(Object original, Vector3? pos, Quaternion? rot, Transform parent, bool worldSpace)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<Object, Object>();
            if (src == null)
            {
                var n = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, n, map, typeof(Object));
                n.name = original.name + "(Clone)";
                return n;
            }
            var copy = CopyTree(src, map);
            copy.name = src.name + "(Clone)";
            foreach (var kv in map.ToArray())
                if (kv.Key is Component c && !(c is Transform)) CopyFields(c, kv.Value, map, typeof(Component));
            var t = copy.transform;
            if (parent != null)
            {
                t.p = parent;
                parent.children.Add(t);
                if (worldSpace && pos == null) { t.position = src.transform.position; t.rotation = src.transform.rotation; }
            }
            else
            {
                roots.Add(copy);
                if (pos == null) { t.lp = src.transform.position; t.lr = src.transform.rotation; }
            }
            if (pos != null) { t.position = pos.Value; t.rotation = rot.Value; }
            foreach (var b in map.Values.OfType<MonoBehaviour>()) { b.magic = Methods(b.GetType()); behaviours.Add(b); }
            if (copy.activeInHierarchy) Propagate(copy, true);
            return map[original];
        }

        static GameObject CopyTree(GameObject g, Dictionary<Object, Object> map)
        {
            var n = new GameObject(g.name, false) { isPlaceholder = g.isPlaceholder, self = g.self, tag = g.tag, layer = g.layer };
            map[g] = n;
            map[g.transform] = n.transform;
            n.transform.lp = g.transform.lp; n.transform.lr = g.transform.lr; n.transform.ls = g.transform.ls;
            foreach (var c in g.components)
            {
                if (c is Transform) continue;
                var k = (Component)Activator.CreateInstance(c.GetType(), true);
                k.gameObject = n;
                n.components.Add(k);
                map[c] = k;
            }
            foreach (var ch in g.transform.children)
            {
                var t = CopyTree(ch.gameObject, map).transform;
                t.p = n.transform;
                n.transform.children.Add(t);
            }
            return n;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, Type stop)
        {
            for (var t = from.GetType(); t != stop && t != null; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (Serialized(f)) f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0 || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) return false;
            var t = f.FieldType;
            if (t.IsArray) t = t.GetElementType();
            else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) t = t.GetGenericArguments()[0];
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.IsClass && (t.Attributes & TypeAttributes.Serializable) != 0 && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System"));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case Array a:
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                    return na;
                case IList l when l.GetType().IsGenericType && l.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var nl = (IList)Activator.CreateInstance(l.GetType());
                    foreach (var x in l) nl.Add(CopyValue(x, map));
                    return nl;
                // Any other reference, such as an instance of a [Serializable] class that
                // Serialized accepts, is handed to the clone as the same object, whereas Unity's
                // Instantiate gives the clone its own copy.
                default: return v;
            }
        }

        // ---- scenes
        internal static void LoadScene(string name, AsyncOperation op)
        {
            if (inFrame) { pendingScene = name; pendingOp = op; }
            else LoadNow(name, op);
        }

        static void LoadNow(string name, AsyncOperation op)
        {
            foreach (var g in roots.ToArray()) if (!g.keep) DestroyNow(g);
            SceneLoader?.Invoke(name);
            if (op != null) op.isDone = true;
        }

        // ---- coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, body = body };
            routines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopRoutines(MonoBehaviour b) { foreach (var c in routines) if (c.owner == (object)b) c.done = true; }

        static void Step(Coroutine co)
        {
            object cur;
            try
            {
                if (!co.body.MoveNext())
                {
                    co.done = true;
                    if (co.waiter != null && !co.waiter.done && co.waiter.wait == co && co.owner.gameObject.activeInHierarchy) Step(co.waiter);
                    return;
                }
                cur = co.body.Current;
            }
            catch (Exception e) { LogException(e); co.done = true; return; }
            co.frame = Time.frameCount;
            co.tick = tick;
            co.wait = cur;
            if (cur is WaitForSeconds w) co.until = Time.time + w.seconds;
            else if (cur is Coroutine c) c.waiter = co;
            else if (cur is IEnumerator nested)
            {
                var child = new Coroutine { owner = co.owner, body = nested, waiter = co };
                routines.Add(child);
                co.wait = child;
                Step(child);
            }
        }

        static bool Ready(Coroutine co)
        {
            switch (co.wait)
            {
                case Coroutine c: return c.done;
                case WaitForSeconds _: return Time.frameCount > co.frame && Time.time >= co.until;
                case WaitForEndOfFrame _: return co.tick < tick;
                case WWW w: return w.isDone;
                case AsyncOperation a: return a.isDone;
                default: return Time.frameCount > co.frame;
            }
        }

        static void StepRoutines(bool endOfFrame)
        {
            tick++;
            foreach (var co in routines.ToArray())
            {
                if (co.done || (co.wait is WaitForEndOfFrame) != endOfFrame) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                if (Ready(co)) Step(co);
            }
        }

        // ---- magic methods, found by reflection (any access), cached per type
        enum Magic { Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy, OnApplicationQuit }
        static readonly Dictionary<Type, MethodInfo[]> magic = new Dictionary<Type, MethodInfo[]>();

        static MethodInfo[] Methods(Type type)
        {
            if (!magic.TryGetValue(type, out var ms))
                magic[type] = ms = Enum.GetNames(typeof(Magic)).Select(n => Method(type, n)).ToArray();
            return ms;
        }

        static object Call(MonoBehaviour b, Magic which)
        {
            var m = b.magic[(int)which];
            if (m == null) return null;
            try { return m.Invoke(b, null); }
            catch (TargetInvocationException e) { LogException(e.InnerException); return null; }
        }

        static MethodInfo Method(Type t, string name, params Type[] args)
        {
            for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var m = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args, null);
                if (m != null) return m;
            }
            return null;
        }

        internal static void LogException(Exception e) => Console.WriteLine("Exception: " + e);
    }

    public static class Time
    {
        static double t, ut;
        public static float deltaTime { get; private set; } = Engine.FrameTime;
        public static float unscaledDeltaTime { get; private set; } = Engine.FrameTime;
        public static float time => (float)t;
        public static float unscaledTime => (float)ut;
        /// <summary>
        /// This follows the frame clock plus the time added by Away, not the wall clock that Unity
        /// reads. So it stands still between Run calls and grows by whole frames.
        /// </summary>
        public static float realtimeSinceStartup => (float)ut;
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        internal static double fixedTime;

        /// <summary>
        /// Every frame lasts exactly FrameTime here, scaled by timeScale into deltaTime, whereas
        /// Unity measures each frame from the real time that passed.
        /// </summary>
        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = Engine.FrameTime;
            deltaTime = Engine.FrameTime * timeScale;
            t += deltaTime;
            ut += unscaledDeltaTime;
        }

        internal static void Away(double seconds) => ut += seconds;

        internal static void Reset()
        {
            t = ut = fixedTime = 0;
            frameCount = 0;
            timeScale = 1f;
            deltaTime = unscaledDeltaTime = Engine.FrameTime;
        }
    }
}
