// Stand-in for UnityEngine's Object (Unity is not on these machines): name, Unity's "fake null", Destroy, Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

#pragma warning disable SYSLIB0050 // [NonSerialized]/[Serializable] flags are read as Unity's serializer reads them

namespace UnityEngine
{
    /// <summary>
    /// Gives Objects Unity's rule that a destroyed object compares equal to null, and queues
    /// Destroy into World.pendingDestroy. Instantiate rebuilds the whole GameObject hierarchy and
    /// records each source object and component against its copy. It then copies component fields
    /// through that record, so references inside the hierarchy point at the clones.
    /// </summary>
    public class Object
    {
        [NonSerialized] string m_Name = "";
        // Set when the engine has destroyed the object: from then on it compares equal to null.
        [NonSerialized] internal bool m_Destroyed;
        [NonSerialized] internal bool m_DestroyQueued;

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        internal static bool IsDead(Object o)
        {
            return ReferenceEquals(o, null) || o.m_Destroyed;
        }

        public static implicit operator bool(Object exists) { return !IsDead(exists); }

        public static bool operator ==(Object x, Object y)
        {
            bool xDead = IsDead(x), yDead = IsDead(y);
            if (xDead || yDead) return xDead && yDead;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        /// <summary>
        /// Equals is plain reference identity here, so a destroyed object does not Equals null,
        /// unlike Unity, whose Equals follows the same destroyed-is-null rule as ==.
        /// </summary>
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        // Unity destroys at the end of the frame; called between frames it happens at the end of the next one.
        public static void Destroy(Object obj)
        {
            if (IsDead(obj) || obj.m_DestroyQueued) return;
            if (obj is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                return;
            }
            obj.m_DestroyQueued = true;
            World.pendingDestroy.Add(obj);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Clone(original, true, position, rotation);
        }

        static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            if (IsDead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject sourceRoot = original as GameObject;
            if (sourceRoot == null && original is Component) sourceRoot = ((Component)original).gameObject;
            if (sourceRoot == null)
            {
                // A plain asset (Sprite, AudioClip...): a shallow copy.
                Object copy = (Object)original.MemberwiseClone();
                copy.m_Destroyed = false; copy.m_DestroyQueued = false;
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<object, object>(ReferenceComparer.Instance);
            GameObject clone;
            World.suppressMessages++;
            try
            {
                clone = CloneHierarchy(sourceRoot, null, map);
                foreach (var pair in new List<KeyValuePair<object, object>>(map))
                {
                    var from = pair.Key as Component;
                    if (from == null || from is Transform) continue;
                    CopyFields(from, pair.Value, from.GetType(), map, new Dictionary<object, object>(ReferenceComparer.Instance));
                }
                clone.name = sourceRoot.name + "(Clone)";
                Transform src = sourceRoot.transform, dst = clone.transform;
                dst.m_LocalScale = src.m_LocalScale;
                if (place) { dst.m_LocalPosition = position; dst.m_LocalRotation = rotation; }
                else { dst.m_LocalPosition = src.position; dst.m_LocalRotation = src.rotation; }
            }
            finally { World.suppressMessages--; }
            // The new object wakes up like any new object of the scene.
            World.RefreshHierarchy(clone);
            return (Object)map[original];
        }

        static GameObject CloneHierarchy(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name);
            map[source] = go;
            go.m_Tag = source.m_Tag;
            go.m_ActiveSelf = source.m_ActiveSelf;
            if (source.transform is RectTransform) go.ReplaceTransform(new RectTransform());
            Transform st = source.transform, dt = go.transform;
            map[st] = dt;
            dt.m_LocalPosition = st.m_LocalPosition;
            dt.m_LocalRotation = st.m_LocalRotation;
            dt.m_LocalScale = st.m_LocalScale;
            if (st is RectTransform)
            {
                ((RectTransform)dt).sizeDelta = ((RectTransform)st).sizeDelta;
                ((RectTransform)dt).pivot = ((RectTransform)st).pivot;
            }
            if (parent != null) dt.AttachTo(parent);
            foreach (var c in source.m_Components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (var child in st.m_Children.ToArray())
                CloneHierarchy(child.gameObject, dt, map);
            return go;
        }

        // Copies the instance fields (public and private, base classes too) except [NonSerialized] ones; see Copyable.
        static void CopyFields(object from, object to, Type type, Dictionary<object, object> map, Dictionary<object, object> copied)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Private fields without [SerializeField] and readonly fields are copied here
                    // too, unlike Unity, whose Instantiate copies only serialised fields and
                    // leaves the others at the clone's initial values.
                    if ((f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
                    object value = f.GetValue(from);
                    if (!Copyable(f.FieldType, value)) continue;
                    f.SetValue(to, Remap(value, map, copied));
                }
            }
        }

        // What Unity's serializer carries over: values, strings, Objects, arrays, List<T> and [Serializable] classes.
        // Anything else (delegates, dictionaries, plain classes) keeps the value the clone's constructor gave it.
        static bool Copyable(Type fieldType, object value)
        {
            if (value is Object) return true;
            if (typeof(Delegate).IsAssignableFrom(fieldType)) return false;
            if (fieldType.IsValueType || fieldType == typeof(string) || fieldType.IsArray || typeof(Object).IsAssignableFrom(fieldType)) return true;
            if (fieldType.IsGenericType && fieldType.GetGenericTypeDefinition() == typeof(List<>)) return true;
            return (fieldType.Attributes & TypeAttributes.Serializable) != 0 && fieldType.Assembly != typeof(object).Assembly && !fieldType.IsInterface;
        }

        static object Remap(object value, Dictionary<object, object> map, Dictionary<object, object> copied)
        {
            if (value == null) return null;
            object mapped;
            if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
            Type type = value.GetType();
            if (type.IsValueType || value is string) return value;
            // Within one component's copy, a list, array or [Serializable] object reached through
            // two fields becomes one shared copy, unlike Unity, which serialises such classes by
            // value so each field gets its own copy.
            if (copied.TryGetValue(value, out mapped)) return mapped;
            if (value is Array)
            {
                var array = (Array)((Array)value).Clone();
                copied[value] = array;
                if (!type.GetElementType().IsValueType)
                    for (int i = 0; i < array.Length; i++) array.SetValue(Remap(array.GetValue(i), map, copied), i);
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var source = (IList)value;
                var list = (IList)Activator.CreateInstance(type);
                copied[value] = list;
                foreach (var item in source) list.Add(Remap(item, map, copied));
                return list;
            }
            if ((type.Attributes & TypeAttributes.Serializable) != 0 && !(value is Delegate) && type.Assembly != typeof(object).Assembly)
            {
                // A [Serializable] plain class: Unity serialises it by value.
                object copy = RuntimeHelpers.GetUninitializedObject(type);
                copied[value] = copy;
                CopyFields(value, copy, type, map, copied);
                return copy;
            }
            return value;
        }

        internal sealed class ReferenceComparer : IEqualityComparer<object>
        {
            public static readonly ReferenceComparer Instance = new ReferenceComparer();
            public new bool Equals(object x, object y) { return ReferenceEquals(x, y); }
            public int GetHashCode(object o) { return RuntimeHelpers.GetHashCode(o); }
        }
    }
}
