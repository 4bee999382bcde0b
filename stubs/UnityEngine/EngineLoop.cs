// Stand-in only (not a Unity API): the host's handle on the engine - frame steps, prefabs, scenes, keys, reset - and the lifecycle it drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static HashSet<KeyCode> keysPressed = new HashSet<KeyCode>();
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
        static bool inFrame;

        // Raised at the end of every frame step, so that other stand-ins (tweens, UniRx) tick with the frames.
        public static event Action Stepped;

        // The URLs that Application.OpenURL was asked to open.
        public static readonly List<string> OpenedUrls = new List<string>();

        // True once Application.Quit was called.
        public static bool QuitRequested { get; internal set; }

        // Steps one frame: time, Start of new behaviours, Update, coroutines, Stepped, then pending destroys.
        public static void Step(float deltaTime)
        {
            inFrame = true;
            try
            {
                Time.unscaledDeltaTime = deltaTime;
                Time.deltaTime = deltaTime * Time.timeScale;
                Time.unscaledTime += deltaTime;
                Time.time += Time.deltaTime;
                Time.frameCount++;
                keysDown = keysPressed;
                keysPressed = new HashSet<KeyCode>();
                while (pendingStart.Count > 0)
                {
                    MonoBehaviour b = pendingStart[0];
                    pendingStart.RemoveAt(0);
                    if (b.live && !b.started) { b.started = true; Call(b, "Start"); }
                }
                foreach (MonoBehaviour b in behaviours.ToArray())
                    if (b.live && b.started) Call(b, "Update");
                foreach (Coroutine c in coroutines.ToArray())
                    if (!c.done && c.frame < Time.frameCount && c.Ready) c.Advance();
                if (Stepped != null)
                    foreach (Action a in Stepped.GetInvocationList())
                        try { a(); } catch (Exception e) { Debug.LogException(e); }
            }
            finally
            {
                while (pendingDestroy.Count > 0)
                {
                    Object o = pendingDestroy[0];
                    pendingDestroy.RemoveAt(0);
                    DestroyNow(o);
                }
                keysDown.Clear();
                inFrame = false;
            }
        }

        // What Resources.Load returns for that path: a GameObject (or one of its components) that the host built,
        // under an inactive root so that no lifecycle runs on it; it survives LoadLevel.
        public static void RegisterPrefab(string resourcesPath, Object prefab)
        {
            prefabs[resourcesPath] = prefab;
            GameObject go = prefab as GameObject ?? (prefab as Component)?.gameObject;
            if ((object)go != null) go.transform.root.gameObject.kept = true;
        }

        // The setup that Application.LoadLevel(name) runs; LoadLevel(int) counts scenes in registration order.
        public static void RegisterScene(string name, Action setup)
        {
            int i = scenes.FindIndex(s => s.Key == name);
            if (i >= 0) scenes[i] = new KeyValuePair<string, Action>(name, setup);
            else scenes.Add(new KeyValuePair<string, Action>(name, setup));
        }

        // Makes Input.GetKeyDown(key) true during the next frame step only.
        public static void PressKey(KeyCode key) { keysPressed.Add(key); }

        // Sends OnApplicationFocus(!paused) and OnApplicationPause(paused), as a phone does when the game goes to the background and back.
        public static void SetPaused(bool paused)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.live) { Call(b, "OnApplicationFocus", !paused); Call(b, "OnApplicationPause", paused); }
        }

        // Destroys every object and clears registrations, coroutines, keys, time and the records, so that a test starts clean.
        public static void Reset()
        {
            // Again while the teardown made new objects (a singleton asked for in an OnDisable).
            while (objects.Exists(go => !go.destroyed && go.transform.parentT == null))
                foreach (GameObject go in objects.ToArray())
                    if (!go.destroyed && go.transform.parentT == null) DestroyNow(go);
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            pendingStart.Clear();
            pendingDestroy.Clear();
            prefabs.Clear();
            scenes.Clear();
            keysPressed.Clear();
            keysDown.Clear();
            Time.time = Time.deltaTime = Time.unscaledTime = Time.unscaledDeltaTime = 0f;
            Time.timeScale = 1f;
            Time.frameCount = 0;
            Application.loadedLevel = 0;
            Application.loadedLevelName = "";
            Application.systemLanguage = SystemLanguage.English;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            OpenedUrls.Clear();
            QuitRequested = false;
            PlayerPrefs.Unload();
            Resources.sprites.Clear();
        }

        internal static void LoadLevel(int index, string name)
        {
            if (name != null) index = scenes.FindIndex(s => s.Key == name);
            if (index < 0 || index >= scenes.Count)
            {
                Debug.LogError("Level '" + (name ?? index.ToString()) + "' couldn't be loaded because it has not been registered");
                return;
            }
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parentT == null && !go.kept) DestroyNow(go);
            Application.loadedLevel = index;
            Application.loadedLevelName = scenes[index].Key;
            scenes[index].Value();
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.live) Call(b, "OnLevelWasLoaded", index);
        }

        // Brings a whole hierarchy's behaviours in line with its activity: Awake, OnEnable, OnDisable.
        internal static void Sync(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour b) SyncBehaviour(b);
            foreach (Transform t in go.transform.children.ToArray()) Sync(t.go);
        }

        internal static void SyncBehaviour(MonoBehaviour b)
        {
            if (b.destroyed) return;
            if (!b.awoken && b.go.activeInHierarchy)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            bool live = b.awoken && b.enabled && !b.destroyed && b.go.activeInHierarchy;
            if (live && !b.live)
            {
                b.live = true;
                if (!b.started && !pendingStart.Contains(b)) pendingStart.Add(b);
                Call(b, "OnEnable");
            }
            else if (!live && b.live)
            {
                b.live = false;
                Call(b, "OnDisable");
            }
            if (!b.go.activeInHierarchy) StopCoroutines(b);
        }

        // Calls a message method by name (any access, inherited too); false if the behaviour has none.
        internal static bool Call(MonoBehaviour b, string name, object arg = null)
        {
            MethodInfo m = FindMethod(b.GetType(), name, arg != null);
            if (m == null) return false;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
            {
                Type pt = ps[0].ParameterType;
                object v = arg;
                if (v is IConvertible && !pt.IsInstanceOfType(v))
                    try { v = Convert.ChangeType(v, pt, CultureInfo.InvariantCulture); } catch (Exception) { }
                if (v == null && pt.IsValueType) v = Activator.CreateInstance(pt);
                args = new[] { v };
            }
            try
            {
                if (m.Invoke(b, args) is IEnumerator routine) StartCoroutine(b, routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return true;
        }

        static MethodInfo FindMethod(Type type, string name, bool withArg)
        {
            MethodInfo found;
            if (methods.TryGetValue((type, name, withArg), out found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    int n = m.GetParameters().Length;
                    if (m.Name != name || n > 1 || m.IsGenericMethodDefinition) continue;
                    if (n == (withArg ? 1 : 0)) { found = m; break; }
                    if (found == null) found = m;
                }
            methods[(type, name, withArg)] = found;
            return found;
        }

        internal static void Destroy(Object obj)
        {
            if (obj == null) return;
            if (!inFrame) DestroyNow(obj);
            else if (!pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            GameObject go = obj as GameObject;
            if ((object)go == null)
            {
                if (obj is Component c) DestroyComponent(c);
                else obj.destroyed = true;
                return;
            }
            List<GameObject> all = new List<GameObject>();
            Gather(go, all);
            foreach (GameObject g in all) g.dying = true;
            Sync(go);
            foreach (GameObject g in all)
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour b && b.awoken && !b.destroyed) Call(b, "OnDestroy");
            foreach (GameObject g in all)
            {
                foreach (Component c in g.components) Forget(c);
                g.destroyed = true;
                objects.Remove(g);
            }
            if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
            go.transform.parentT = null;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour b)
            {
                if (b.live) { b.live = false; Call(b, "OnDisable"); }
                StopCoroutines(b);
                if (b.awoken) Call(b, "OnDestroy");
            }
            Forget(c);
            c.go.components.Remove(c);
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour b) { behaviours.Remove(b); pendingStart.Remove(b); }
        }

        static void Gather(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform t in go.transform.children) Gather(t.go, all);
        }

        // Instantiate: clones the hierarchy and its components; references into the original point into the clone.
        internal static Object Clone(Object original, Transform parent)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if ((object)src == null) return original.ShallowCopy();
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<Component> copied = new List<Component>();
            GameObject root = CloneTree(src, map, copied);
            foreach (Component c in copied) CopyFields(c, map[c], map);
            root.name = src.name + "(Clone)";
            if (parent != null) { root.transform.parentT = parent; parent.children.Add(root.transform); }
            Sync(root);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<Component> copied)
        {
            GameObject dst = new GameObject(src.name);
            dst.active = src.active;
            dst.hideFlags = src.hideFlags;
            if (src.transform is RectTransform) dst.transform.ReplaceWith(new RectTransform());
            map[src] = dst;
            foreach (Component c in src.components)
            {
                Component n = c is Transform ? dst.transform : (Component)Activator.CreateInstance(c.GetType(), true);
                if (!(c is Transform)) dst.Attach(n);
                map[c] = n;
                copied.Add(c);
            }
            foreach (Transform child in src.transform.children)
            {
                Transform t = CloneTree(child.go, map, copied).transform;
                t.parentT = dst.transform;
                dst.transform.children.Add(t);
            }
            return dst;
        }

        // Copies every instance field but the engine's own ([NonSerialized]) and delegates, which Unity does not copy either.
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        f.SetValue(dst, Map(f.GetValue(src), f.GetValue(dst), map));
        }

        // Objects re-pointed, arrays and List<T> copied with their elements re-pointed; any other class keeps
        // the clone's own instance when its field initializer made one (so clones share no dictionaries or events).
        static object Map(object v, object own, Dictionary<Object, Object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object r) ? r : o;
            if (v is string || v.GetType().IsValueType) return v;
            if (v is Array a)
            {
                Array copy = (Array)a.Clone();
                if (!a.GetType().GetElementType().IsValueType)
                    for (int i = 0; i < a.Length; i++) copy.SetValue(Map(a.GetValue(i), null, map), i);
                return copy;
            }
            if (v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(v.GetType());
                foreach (object x in (IList)v) list.Add(Map(x, null, map));
                return list;
            }
            return own ?? v;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(owner, routine);
            coroutines.Add(c);
            c.Advance();
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (c.owner == owner) c.Finish();
        }
    }
}
