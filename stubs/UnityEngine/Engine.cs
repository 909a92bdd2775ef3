// Stand-in for the host side of the Unity engine: the scene registry and loads, the objects that
// live in the scene, Awake/OnEnable/Start/Update/OnDisable in Unity's order, coroutines,
// Instantiate and Destroy. The host program (example/) registers its scene builders and resources
// here and plays frames with Frame(dt).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> live = new List<GameObject>();
        static readonly List<GameObject> pendingAwake = new List<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static bool building, makingAssets;
        static int frameCount;

        // what scripts threw, as Unity's console would show it
        public static readonly List<string> Exceptions = new List<string>();
        public static string sceneName { get; private set; }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }
        public static void RegisterResource(string path, Object asset) { resources[path] = asset; }

        // objects made inside make are assets (prefabs): outside the scene, never awoken
        public static T Asset<T>(Func<T> make)
        {
            bool was = makingAssets;
            makingAssets = true;
            try { return make(); } finally { makingAssets = was; }
        }

        // clears everything: scenes, objects, resources, time and input
        public static void Reset()
        {
            foreach (GameObject go in live.ToArray()) DestroyNow(go, true);
            live.Clear(); pendingAwake.Clear(); scenes.Clear(); resources.Clear(); coroutines.Clear(); Exceptions.Clear();
            Time.Reset(); Input.EndFrame(); Input.ReleaseAll(); AudioListener.pause = false;
            sceneName = null;
        }

        /// <summary>
        /// Loads at once: the old scene's root objects that are not kept are destroyed, and the new
        /// objects are awoken before this returns, whereas Unity's SceneManager.LoadScene finishes
        /// the load in the next frame.
        /// </summary>
        public static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out Action build)) throw new ArgumentException("Scene '" + name + "' is not registered");
            foreach (GameObject go in live.ToArray())
            {
                if (!go.destroyed && go.transform.parent == null && !go.kept) DestroyNow(go, true);
            }
            sceneName = name;
            building = true;
            try { build(); } finally { building = false; }
            GameObject[] created = pendingAwake.ToArray();
            pendingAwake.Clear();
            foreach (GameObject go in created)
            {
                if (!go.destroyed && go.activeInHierarchy) AwakeObject(go);
            }
        }

        // physics, when given, runs as Unity's does: after the Starts, before the Updates
        public static void Frame(float dt, Action physics = null)
        {
            // No FixedUpdate or LateUpdate is called and OnGUI runs once per frame, where Unity
            // calls each of these. Coroutines resume here after OnGUI, while Unity resumes them
            // after Update, before the animators.
            frameCount++;
            Time.Advance(dt);
            MonoBehaviour[] behaviours = live.ToArray().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToArray();
            foreach (MonoBehaviour b in behaviours)
            {
                if (Runs(b) && !b.started) { b.started = true; Call(b, "Start", null); }
            }
            if (physics != null) physics();
            foreach (MonoBehaviour b in behaviours) if (Runs(b) && b.started) Call(b, "Update", null);
            foreach (Animator a in LiveComponents<Animator>().ToArray()) if (a.enabled && !a.destroyed) a.Advance(Time.deltaTime);
            foreach (MonoBehaviour b in behaviours) if (Runs(b) && b.started) Call(b, "OnGUI", null);
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.stopped || c.lastFrame == frameCount || c.resumeAt > Time.time) continue;
                Step(c);
            }
            Input.EndFrame();
        }

        static bool Runs(MonoBehaviour b) { return !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy; }

        internal static void Register(GameObject go)
        {
            if (makingAssets) { go.asset = true; return; }
            live.Add(go);
            if (building) pendingAwake.Add(go);
        }

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour b && !building && !c.gameObject.asset && c.gameObject.activeInHierarchy) AwakeBehaviour(b);
        }

        static void AwakeBehaviour(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake", null);
            }
            if (!b.destroyed && b.enabled && !b.onEnableCalled && b.gameObject.activeInHierarchy)
            {
                b.onEnableCalled = true;
                Call(b, "OnEnable", null);
            }
        }

        static void AwakeObject(GameObject go)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (!b.destroyed) AwakeBehaviour(b);
            }
        }

        internal static void Activate(GameObject go)
        {
            if (go.asset || building) return;
            AwakeObject(go);
            foreach (Transform child in go.transform)
            {
                if (child.gameObject.activeSelf && go.activeInHierarchy) Activate(child.gameObject);
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray()) Disable(b);
            foreach (Transform child in go.transform)
            {
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
            }
        }

        static void Disable(MonoBehaviour b)
        {
            StopCoroutines(b, c => true);
            if (b.onEnableCalled)
            {
                b.onEnableCalled = false;
                Call(b, "OnDisable", null);
            }
        }

        internal static void EnabledChanged(MonoBehaviour b)
        {
            if (b.gameObject.asset || !b.awoken || !b.gameObject.activeInHierarchy) return;
            if (b.enabled && !b.onEnableCalled) { b.onEnableCalled = true; Call(b, "OnEnable", null); }
            else if (!b.enabled && b.onEnableCalled) { b.onEnableCalled = false; Call(b, "OnDisable", null); }
        }

        internal static GameObject FindActive(Func<GameObject, bool> match)
        {
            for (int i = live.Count - 1; i >= 0; i--)
            {
                if (live[i].activeInHierarchy && match(live[i])) return live[i];
            }
            return null;
        }

        internal static GameObject[] FindAllActive(Func<GameObject, bool> match)
        {
            return Enumerable.Reverse(live).Where(go => go.activeInHierarchy && match(go)).ToArray();
        }

        internal static IEnumerable<T> LiveComponents<T>()
        {
            return live.Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<T>());
        }

        // ---- calls by name, as Unity's messages ----

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            if (methods.TryGetValue((type, name, parameters), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
            }
            methods[(type, name, parameters)] = found;
            return found;
        }

        internal static void Call(MonoBehaviour b, string name, object arg)
        {
            MethodInfo m = arg == null ? FindMethod(b.GetType(), name, 0) : null;
            object[] args = null;
            if (m == null)
            {
                m = FindMethod(b.GetType(), name, 1);
                args = new[] { arg };
            }
            if (m == null) return;
            // A Start or other message written as a coroutine returns an iterator that is dropped
            // here, so its body never runs, unlike Unity, which starts it as a coroutine.
            try { m.Invoke(b, args); }
            catch (TargetInvocationException e) { LogException(b, name, e.InnerException); }
        }

        internal static void LogException(MonoBehaviour b, string where, Exception e)
        {
            string text = e.GetType().Name + ": " + e.Message + " (" + b.GetType().Name + "." + where + " on " + b.gameObject.name + ")\n" + e.StackTrace.Split('\n')[0];
            Exceptions.Add(text);
            Console.WriteLine(text);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { Remove(c); return; }
            c.lastFrame = frameCount;
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { LogException(c.owner, c.methodName ?? "coroutine", e); Remove(c); return; }
            if (!more || c.stopped) { Remove(c); return; }
            // Any yielded value other than WaitForSeconds resumes in the next frame. A yielded
            // Coroutine or IEnumerator therefore waits one frame here, while Unity waits for it to
            // finish.
            c.resumeAt = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
        }

        static void Remove(Coroutine c) { c.stopped = true; coroutines.Remove(c); }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.owner == (object)owner && match(c)) Remove(c);
            }
        }

        // ---- destroy ----

        internal static void Destroy(Object obj)
        {
            // Destruction happens at once, and no OnDestroy is sent here or in DestroyNow; Unity's
            // Destroy takes effect at the end of the frame and sends OnDestroy.
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is GameObject go) DestroyNow(go, true);
            else if (obj is Transform t) DestroyNow(t.gameObject, true);
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b && c.gameObject.activeInHierarchy) Disable(b);
                if (c is MonoBehaviour mb) StopCoroutines(mb, x => true);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyNow(GameObject go, bool callbacks)
        {
            if (go.destroyed) return;
            if (callbacks && go.activeInHierarchy) Deactivate(go);
            foreach (Transform child in go.transform) DestroyNow(child.gameObject, false);
            foreach (Component c in go.components)
            {
                if (c is MonoBehaviour b) StopCoroutines(b, x => true);
                c.destroyed = true;
            }
            go.destroyed = true;
            go.transform.SetParentRaw(null);
            live.Remove(go);
            pendingAwake.Remove(go);
        }

        // ---- instantiate ----

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // An object that is neither a GameObject nor a Component, such as a Material, comes
            // back as the same object, whereas Unity's Instantiate returns a copy.
            if (source == null) return original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<(Component, Component)> pairs = new List<(Component, Component)>();
            GameObject clone = CloneObject(source, null, map, pairs);
            clone.name = source.name + "(Clone)";
            foreach ((Component from, Component to) in pairs) CopyFields(from, to, map);
            if (position.HasValue) clone.transform.position = position.Value;
            if (rotation.HasValue) clone.transform.rotation = rotation.Value;
            if (!building && !clone.asset && clone.activeInHierarchy) Activate(clone);
            return map[original];
        }

        static GameObject CloneObject(GameObject source, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            GameObject clone = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            clone.SetActiveRaw(source.activeSelf);
            map[source] = clone;
            map[source.transform] = clone.transform;
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.localRotation = source.transform.localRotation;
            clone.transform.localScale = source.transform.localScale;
            clone.transform.SetParentRaw(parent);
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType());
                copy.gameObject = clone;
                clone.components.Add(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in source.transform) CloneObject(child.gameObject, clone.transform, map, pairs);
            return clone;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour fb) ((Behaviour)to).enabled = fb.enabled;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(from);
                    // as Unity serializes no dictionary, each clone keeps its own
                    if (value is IDictionary) continue;
                    f.SetValue(to, Remap(value, map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            // Other objects, such as instances of a [Serializable] class, are shared with the
            // original; Unity's Instantiate gives the clone its own copy of such a serialized
            // value.
            return value;
        }
    }
}
