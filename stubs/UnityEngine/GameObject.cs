// Stand-in for UnityEngine's GameObject (Unity is not on these machines).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> m_Components = new List<Component>();
        [NonSerialized] Transform m_Transform;
        [NonSerialized] internal bool m_ActiveSelf = true;
        [NonSerialized] internal string m_Tag = "Untagged";
        [NonSerialized] internal bool m_IsAsset;   // a prefab root (Host.NewPrefab, Resources)
        [NonSerialized] internal string m_GoName;

        public GameObject(string name)
        {
            m_GoName = name;
            World.objects.Add(this);
            Attach(new Transform());
        }

        public override string name { get { return m_GoName; } set { m_GoName = value; } }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }

        /// <summary>
        /// This stub accepts any string as a tag, unlike Unity, which throws when the tag is not
        /// defined in the project's tag list.
        /// </summary>
        public string tag { get { return m_Tag; } set { m_Tag = value; } }
        public bool CompareTag(string tag) { return m_Tag == tag; }

        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                    if (!t.gameObject.m_ActiveSelf) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            World.RefreshHierarchy(this);
        }

        // In the scene (not a prefab asset) and not destroyed.
        internal bool IsLive
        {
            get
            {
                if (m_Destroyed) return false;
                Transform t = m_Transform;
                while (t.m_Parent != null) t = t.m_Parent;
                return !t.gameObject.m_IsAsset;
            }
        }

        internal void Attach(Component c)
        {
            c.m_GameObject = this;
            if (c is Transform) { m_Transform = (Transform)c; m_Components.Insert(0, c); }
            else m_Components.Add(c);
            World.components.Add(c);
        }

        // AddComponent<RectTransform>(): the RectTransform takes the Transform's place.
        internal void ReplaceTransform(RectTransform rt)
        {
            Transform old = m_Transform;
            rt.m_GameObject = this;
            rt.m_LocalPosition = old.m_LocalPosition;
            rt.m_LocalRotation = old.m_LocalRotation;
            rt.m_LocalScale = old.m_LocalScale;
            rt.m_Parent = old.m_Parent;
            if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
            rt.m_Children.AddRange(old.m_Children);
            foreach (var child in rt.m_Children) child.m_Parent = rt;
            old.m_Children.Clear();
            old.m_Parent = null;
            old.m_Destroyed = true;
            m_Components[0] = rt;
            m_Transform = rt;
            int i = World.components.IndexOf(old);
            if (i >= 0) World.components[i] = rt; else World.components.Add(rt);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform))
            {
                if (m_Transform is RectTransform) return m_Transform;
                var rt = new RectTransform();
                ReplaceTransform(rt);
                return rt;
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                Debug.LogError("Can't add component 'Transform' to " + name + " because such a component is already added to the game object!");
                return null;
            }
            if (!typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
                throw new ArgumentException("AddComponent asking for invalid type " + componentType);
            Component c;
            try { c = (Component)Activator.CreateInstance(componentType, true); }
            catch (TargetInvocationException e) { throw e.InnerException; }
            Attach(c);
            var mb = c as MonoBehaviour;
            if (mb != null) World.RefreshBehaviour(mb);
            return c;
        }

        /// <summary>
        /// On a destroyed object this stub returns null, because every component is marked
        /// destroyed; Unity throws a MissingReferenceException instead.
        /// </summary>
        public T GetComponent<T>()
        {
            foreach (var c in m_Components)
                if (c is T && !c.m_Destroyed) return (T)(object)c;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in m_Components)
                if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in m_Components)
                if (c is T && !c.m_Destroyed) list.Add((T)(object)c);
            return list.ToArray();
        }

        // Depth first, this object first; only objects active in the hierarchy.
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var all = new List<T>();
            Collect(this, includeInactive, all, true);
            return all.Count > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var all = new List<T>();
            Collect(this, includeInactive, all, false);
            return all.ToArray();
        }

        static bool Collect<T>(GameObject go, bool includeInactive, List<T> into, bool firstOnly)
        {
            if (go.m_Destroyed || !includeInactive && !go.activeInHierarchy) return false;
            foreach (var c in go.m_Components)
                if (c is T && !c.m_Destroyed)
                {
                    into.Add((T)(object)c);
                    if (firstOnly) return true;
                }
            foreach (var child in go.m_Transform.m_Children.ToArray())
                if (Collect(child.gameObject, includeInactive, into, firstOnly) && firstOnly) return true;
            return false;
        }

        // Unity: objects active in the scene only. "a/b/c" walks the hierarchy (matching the object's parents);
        // a leading '/' means "a" must be a root object.
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (var go in World.objects.ToArray())
            {
                if (!go.IsLive || !go.activeInHierarchy) continue;
                Transform t = go.transform;
                bool ok = true;
                for (int i = parts.Length - 1; i >= 0; i--)
                {
                    if (t == null || t.gameObject.name != parts[i]) { ok = false; break; }
                    t = t.m_Parent;
                }
                if (ok && (!rooted || t == null)) return go;
            }
            return null;
        }

        /// <summary>
        /// An unknown tag gives an empty array in this stub, unlike Unity, which throws when the
        /// tag is not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (var go in World.objects)
                if (go.m_Tag == tag && go.IsLive && go.activeInHierarchy) list.Add(go);
            return list.ToArray();
        }

        public void SendMessage(string methodName) { World.SendMessage(this, methodName, null, false); }
        public void SendMessage(string methodName, object value) { World.SendMessage(this, methodName, value, true); }
    }
}
