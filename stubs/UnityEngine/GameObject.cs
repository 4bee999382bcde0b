// Stand-in for Unity's GameObject: components (Awake/OnEnable on AddComponent), activity, lookups, Find and SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool active = true, dying, kept;

        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            EngineLoop.objects.Add(this);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour b) EngineLoop.behaviours.Add(b);
        }

        public Transform transform { get { return (Transform)components[0]; } }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && !dying && !destroyed && (transform.parentT == null || transform.parentT.go.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value || destroyed) return;
            active = value;
            EngineLoop.Sync(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(transform is RectTransform)) transform.ReplaceWith(new RectTransform());
                return transform;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is MonoBehaviour b) EngineLoop.SyncBehaviour(b);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>() { return Collect<T>(false, true); }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] found = Collect<T>(true, includeInactive);
            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return Collect<T>(true, includeInactive); }

        T[] Collect<T>(bool children, bool includeInactive)
        {
            List<T> found = new List<T>();
            Collect(this, children, includeInactive, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, bool children, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.components)
                if (c is T t) found.Add(t);
            if (children)
                foreach (Transform child in go.transform.children) Collect(child.go, true, includeInactive, found);
        }

        // Finds an active object by name, or by a path from a root object ("Root/Child").
        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (GameObject go in EngineLoop.objects)
            {
                if (go.destroyed || go.name != parts[0] || (name.Contains("/") && go.transform.parentT != null)) continue;
                Transform t = parts.Length > 1 ? go.transform.Find(parts[1]) : go.transform;
                if (t != null && t.go.activeInHierarchy) return t.go;
            }
            return null;
        }

        // Calls the named method on every MonoBehaviour of this active object, as Unity's SendMessage does.
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            if (activeInHierarchy)
                foreach (Component c in components.ToArray())
                    if (c is MonoBehaviour b && !b.destroyed && EngineLoop.Call(b, methodName, value)) received = true;
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }
}
