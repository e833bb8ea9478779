// Stand-in for UnityEngine's MonoBehaviour, its messages (Awake, Start, Update...) and coroutines (Unity is not on these machines).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Only the Coroutine-based calls for starting and stopping coroutines are here; Unity's
    /// MonoBehaviour also starts and stops coroutines by method name and has Invoke,
    /// InvokeRepeating and CancelInvoke.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_Awoken;        // Awake has run
        [NonSerialized] internal bool m_Started;       // Start has run
        [NonSerialized] internal bool m_EnabledState;  // OnEnable has run and OnDisable not since

        public Coroutine StartCoroutine(IEnumerator routine) { return World.StartCoroutine(this, routine); }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && ReferenceEquals(routine.m_Owner, this)) World.Stop(routine);
        }

        public void StopAllCoroutines() { World.StopCoroutines(this); }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
        public WaitForEndOfFrame() { }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { NextFrame, Seconds, EndOfFrame, Nested, Async }

        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        internal bool m_Done;
        internal Wait m_Wait;
        internal int m_YieldFrame;
        internal double m_ResumeAt;
        internal Coroutine m_WaitFor;
        internal AsyncOperation m_Operation;
        internal Coroutine m_ImplicitChild;   // a yielded IEnumerator runs as a child that stops with its parent
        internal readonly List<Coroutine> m_Waiters = new List<Coroutine>();

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { m_Owner = owner; m_Routine = routine; }
    }

    internal static partial class World
    {
        internal static int suppressMessages;   // > 0 while Instantiate builds a clone
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        static readonly HashSet<string> reportedNoReceiver = new HashSet<string>();

        internal static void LogException(Exception e)
        {
            Console.Error.WriteLine(e.ToString());
            Host.Exceptions.Add(e);
        }

        // Unity finds a message by name on the runtime type, public or not; the most derived declaration wins.
        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            Dictionary<string, MethodInfo> perType;
            if (!methodCache.TryGetValue(type, out perType)) methodCache[type] = perType = new Dictionary<string, MethodInfo>();
            string key = argCount == 0 ? name : name + "/1";
            MethodInfo found;
            if (perType.TryGetValue(key, out found)) return found;
            found = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo zero = null, one = null;
                bool declared = false;
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    declared = true;
                    int n = m.GetParameters().Length;
                    if (n == 0) zero = m; else if (n == 1) one = m;
                }
                if (declared) { found = argCount == 1 ? (one ?? zero) : zero; break; }
            }
            perType[key] = found;
            return found;
        }

        internal static object Invoke(MonoBehaviour b, MethodInfo m, object arg)
        {
            object[] args = m.GetParameters().Length == 0 ? null : new object[] { arg };
            try { return m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null); }
            catch (Exception e) { LogException(e); return null; }
        }

        // Calls a message if the behaviour declares it; a returned IEnumerator runs as a coroutine (Start, OnTrigger*).
        internal static void Call(MonoBehaviour b, string message, object arg = null, bool hasArg = false)
        {
            var m = FindMethod(b.GetType(), message, hasArg ? 1 : 0);
            if (m == null) return;
            var result = Invoke(b, m, arg);
            var routine = result as IEnumerator;
            if (routine != null) b.StartCoroutine(routine);
        }

        // Brings a behaviour's Awake/OnEnable/OnDisable state in line with its object and its enabled flag.
        internal static void RefreshBehaviour(MonoBehaviour b)
        {
            if (suppressMessages > 0 || b.m_Destroyed || b.m_GameObject == null) return;
            var go = b.m_GameObject;
            bool live = go.IsLive && go.activeInHierarchy;
            if (live && !b.m_Awoken)
            {
                b.m_Awoken = true;
                Call(b, "Awake");
                if (b.m_Destroyed) return;
                live = go.IsLive && go.activeInHierarchy;
            }
            bool shouldBeEnabled = live && b.enabled && b.m_Awoken;
            if (shouldBeEnabled && !b.m_EnabledState)
            {
                b.m_EnabledState = true;
                Call(b, "OnEnable");
            }
            else if (!shouldBeEnabled && b.m_EnabledState)
            {
                b.m_EnabledState = false;
                Call(b, "OnDisable");
            }
            if (!(go.IsLive && go.activeInHierarchy)) StopCoroutines(b);
        }

        internal static void RefreshHierarchy(GameObject root)
        {
            if (suppressMessages > 0) return;
            var objects = new List<GameObject>();
            Subtree(root, objects);
            foreach (var go in objects)
                foreach (var c in go.m_Components.ToArray())
                {
                    var mb = c as MonoBehaviour;
                    if (mb != null) RefreshBehaviour(mb);
                }
        }

        internal static void Subtree(GameObject root, List<GameObject> into)
        {
            into.Add(root);
            foreach (var child in root.transform.m_Children.ToArray()) Subtree(child.gameObject, into);
        }

        // Unity sends nothing to inactive objects; disabled behaviours do receive the message.
        internal static void SendMessage(GameObject go, string name, object value, bool hasValue)
        {
            if (go.m_Destroyed || !go.IsLive || !go.activeInHierarchy) return;
            bool received = false;
            foreach (var c in go.m_Components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed) continue;
                var m = FindMethod(mb.GetType(), name, hasValue ? 1 : 0);
                if (m == null) continue;
                received = true;
                var routine = Invoke(mb, m, value) as IEnumerator;
                if (routine != null) mb.StartCoroutine(routine);
            }
            // A missing receiver is reported only once per message name for the whole run; Unity,
            // with its default options, logs an error on every such call.
            if (!received && reportedNoReceiver.Add(name))
                Console.Error.WriteLine("SendMessage " + name + " has no receiver! (on '" + go.name + "')");
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) { Debug.LogError("Coroutine couldn't be started: the routine is null"); return null; }
            var go = owner.m_GameObject;
            if (owner.m_Destroyed || go == null || !go.IsLive || !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + (go != null ? go.name : "?") + "' is inactive!");
                return null;
            }
            var c = new Coroutine(owner, routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        // Runs the routine up to its next yield and records what it waits for.
        static void Step(Coroutine c)
        {
            while (true)
            {
                if (c.m_Done) return;
                bool moved;
                try { moved = c.m_Routine.MoveNext(); }
                catch (Exception e) { LogException(e); Finish(c); return; }
                if (c.m_Done) return;
                if (!moved) { Finish(c); return; }
                object y = c.m_Routine.Current;
                c.m_YieldFrame = frameCount;
                c.m_WaitFor = null;
                c.m_Operation = null;
                c.m_Wait = Coroutine.Wait.NextFrame;
                if (y is WaitForSeconds)
                {
                    c.m_Wait = Coroutine.Wait.Seconds;
                    c.m_ResumeAt = time + ((WaitForSeconds)y).m_Seconds;
                }
                else if (y is WaitForEndOfFrame) c.m_Wait = Coroutine.Wait.EndOfFrame;
                else if (y is Coroutine)
                {
                    var other = (Coroutine)y;
                    if (other.m_Done) continue;
                    c.m_Wait = Coroutine.Wait.Nested;
                    c.m_WaitFor = other;
                    other.m_Waiters.Add(c);
                }
                else if (y is AsyncOperation)
                {
                    c.m_Wait = Coroutine.Wait.Async;
                    c.m_Operation = (AsyncOperation)y;
                }
                else if (y is IEnumerator)
                {
                    var child = new Coroutine(c.m_Owner, (IEnumerator)y);
                    c.m_ImplicitChild = child;
                    coroutines.Add(child);
                    Step(child);
                    if (child.m_Done) continue;
                    c.m_Wait = Coroutine.Wait.Nested;
                    c.m_WaitFor = child;
                    child.m_Waiters.Add(c);
                }
                return;
            }
        }

        static void Finish(Coroutine c)
        {
            Stop(c);
            // Whoever waited on this coroutine goes on at once, as in Unity.
            foreach (var w in c.m_Waiters.ToArray())
                if (!w.m_Done && w.m_Wait == Coroutine.Wait.Nested && ReferenceEquals(w.m_WaitFor, c)) Step(w);
        }

        internal static void Stop(Coroutine c)
        {
            c.m_Done = true;
            if (c.m_ImplicitChild != null && !c.m_ImplicitChild.m_Done) Stop(c.m_ImplicitChild);
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var c in coroutines)
                if (!c.m_Done && ReferenceEquals(c.m_Owner, owner)) c.m_Done = true;
        }

        // After Update: everything but WaitForEndOfFrame; never a coroutine that yielded during this same frame.
        internal static void ResumeCoroutines()
        {
            for (int i = 0; i < coroutines.Count; i++)
            {
                var c = coroutines[i];
                if (c.m_Done || c.m_Wait == Coroutine.Wait.EndOfFrame || c.m_YieldFrame >= frameCount) continue;
                if (!OwnerRunning(c)) { c.m_Done = true; continue; }
                bool ready;
                switch (c.m_Wait)
                {
                    case Coroutine.Wait.Seconds: ready = time + 1e-6 >= c.m_ResumeAt; break;
                    case Coroutine.Wait.Nested: ready = c.m_WaitFor.m_Done; break;
                    case Coroutine.Wait.Async: ready = c.m_Operation.isDone; break;
                    default: ready = true; break;
                }
                if (ready) Step(c);
            }
            coroutines.RemoveAll(c => c.m_Done);
        }

        static bool OwnerRunning(Coroutine c)
        {
            var go = c.m_Owner.m_GameObject;
            return !c.m_Owner.m_Destroyed && go != null && go.IsLive && go.activeInHierarchy;
        }

        internal static void ResumeEndOfFrame()
        {
            var waiting = coroutines.FindAll(c => !c.m_Done && c.m_Wait == Coroutine.Wait.EndOfFrame);
            foreach (var c in waiting)
                if (!c.m_Done && c.m_Wait == Coroutine.Wait.EndOfFrame)
                {
                    if (OwnerRunning(c)) Step(c); else c.m_Done = true;
                }
            coroutines.RemoveAll(c => c.m_Done);
        }
    }
}
