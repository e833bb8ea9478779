// Stand-in for the Unity player loop: the host's side (frames, touches, assets, reset). Not Unity API; nothing in src/ calls it.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        // Every exception thrown by a message, a coroutine or a sceneLoaded handler (they are also written to stderr).
        public static readonly List<Exception> Exceptions = new List<Exception>();

        // One frame: time advances; Start of the behaviours that have not started; FixedUpdate; trigger messages;
        // Update; coroutines; LateUpdate; then end of frame: WaitForEndOfFrame coroutines, Destroy, a scene load.
        // Then the touches advance (Began/Moved -> Stationary, Ended/Canceled -> gone).
        public static void Frame(float deltaTime = 1f / 30f)
        {
            if (World.inFrame) throw new InvalidOperationException("Host.Frame called inside a frame");
            World.inFrame = true;
            try
            {
                World.frameCount++;
                World.deltaTime = deltaTime;
                World.time += deltaTime;

                // Only the behaviours that exist at the start of the frame take part in it.
                var behaviours = new List<MonoBehaviour>();
                foreach (var c in World.components)
                {
                    var mb = c as MonoBehaviour;
                    if (mb != null) behaviours.Add(mb);
                }

                foreach (var b in behaviours)
                {
                    if (!b.m_Started && b.m_Awoken && Running(b))
                    {
                        b.m_Started = true;
                        World.Call(b, "Start");
                    }
                }
                foreach (var b in behaviours) if (b.m_Started && Running(b)) World.Call(b, "FixedUpdate");
                World.StepTriggers();
                foreach (var b in behaviours) if (b.m_Started && Running(b)) World.Call(b, "Update");
                World.ResumeCoroutines();
                foreach (var b in behaviours) if (b.m_Started && Running(b)) World.Call(b, "LateUpdate");

                World.ResumeEndOfFrame();
                World.ProcessDestroys();
                if (World.pendingScene >= 0) World.LoadPendingScene();
            }
            finally
            {
                World.inFrame = false;
                Input.Advance();
            }
        }

        static bool Running(MonoBehaviour b)
        {
            return !b.m_Destroyed && b.m_EnabledState && b.enabled && b.m_GameObject.IsLive && b.m_GameObject.activeInHierarchy;
        }

        // Frames of deltaTime until that much game time has passed.
        public static void Run(float seconds, float deltaTime = 1f / 30f)
        {
            double end = World.time + seconds;
            while (World.time + 1e-6 < end) Frame(deltaTime);
        }

        // ---- touches (finger 0 unless SetTouches is used) ----
        public static void TouchDown(Vector2 screenPos) { Input.TouchDown(screenPos); }
        public static void TouchMove(Vector2 screenPos) { Input.TouchMove(screenPos); }
        public static void TouchUp() { Input.TouchUp(); }
        public static void SetTouches(params Touch[] touches) { Input.SetTouches(touches); }

        // Where a world point is on the screen, for Camera.main.
        public static Vector2 ScreenPoint(Vector3 worldPoint)
        {
            Camera cam = Camera.main;
            if (cam == null) throw new InvalidOperationException("No Camera.main (an enabled Camera on an active object tagged MainCamera)");
            return cam.WorldToScreenPoint(worldPoint);
        }

        public static void SetScreen(int width, int height) { Screen.s_Width = width; Screen.s_Height = height; }

        // Resources.Load(path) finds it. A GameObject asset is a prefab: out of the scene, to be instantiated.
        public static void AddAsset(string path, Object asset)
        {
            var go = asset as GameObject;
            if (go != null) go.transform.root.gameObject.m_IsAsset = true;
            Resources.s_HostAssets[path.Replace('\\', '/').Trim('/')] = asset;
        }

        // A GameObject outside the scene: not found, not updated, no messages, for it and anything parented under it.
        public static GameObject NewPrefab(string name)
        {
            var go = new GameObject(name);
            go.m_IsAsset = true;
            return go;
        }

        // Every trigger ever set on the animator, in order (also those reset since).
        public static IReadOnlyList<string> Triggers(Animator a) { return a.m_TriggerHistory.AsReadOnly(); }

        // Unloads the whole world as a scene unloads (OnDisable/OnDestroy, so the game's static events are left)
        // and puts every engine state back to its start.
        public static void Reset()
        {
            foreach (var go in World.objects.ToArray())
                if (!go.m_Destroyed && go.transform.m_Parent == null && go.IsLive) World.DestroyObject(go);
            foreach (var go in World.objects) go.m_Destroyed = true;
            foreach (var c in World.components) c.m_Destroyed = true;
            World.objects.Clear();
            World.components.Clear();
            World.coroutines.Clear();
            World.pendingDestroy.Clear();
            World.ClearOverlaps();
            World.pendingScene = -1;
            World.activeScene = 0;
            World.time = 0;
            World.deltaTime = 0f;
            World.frameCount = 0;
            World.inFrame = false;
            PlayerPrefs.DeleteAll();
            Resources.Reset();
            Input.Reset();
            Application.Reset();
            SetScreen(1280, 720);
            SceneManager.ClearHandlers();
            Random.InitState(0);
            Exceptions.Clear();
        }
    }

    internal static partial class World
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();   // creation order
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static double time;
        internal static float deltaTime;
        internal static int frameCount;
        internal static bool inFrame;
        internal static int pendingScene = -1;
        internal static int activeScene;

        internal static void ProcessDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                var batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (var o in batch)
                {
                    if (o.m_Destroyed) continue;
                    if (o is GameObject) DestroyObject((GameObject)o);
                    else if (o is Component) DestroyComponent((Component)o);
                    else o.m_Destroyed = true;
                }
            }
        }

        // OnDisable (if enabled), then OnDestroy (if it woke up), for the object and its children; then it is gone.
        internal static void DestroyObject(GameObject root)
        {
            var all = new List<GameObject>();
            Subtree(root, all);
            foreach (var go in all)
                foreach (var c in go.m_Components.ToArray())
                {
                    var mb = c as MonoBehaviour;
                    if (mb == null) continue;
                    StopCoroutines(mb);
                    if (mb.m_EnabledState) { mb.m_EnabledState = false; Call(mb, "OnDisable"); }
                }
            foreach (var go in all)
                foreach (var c in go.m_Components.ToArray())
                {
                    var mb = c as MonoBehaviour;
                    if (mb != null && mb.m_Awoken) Call(mb, "OnDestroy");
                }
            var parent = root.transform.m_Parent;
            if (parent != null) { parent.m_Children.Remove(root.transform); root.transform.m_Parent = null; }
            foreach (var go in all)
            {
                go.m_Destroyed = true;
                foreach (var c in go.m_Components)
                {
                    c.m_Destroyed = true;
                    var mb = c as MonoBehaviour;
                    if (mb != null) StopCoroutines(mb);
                }
            }
            var gone = new HashSet<GameObject>(all);
            objects.RemoveAll(gone.Contains);
            components.RemoveAll(c => c.m_Destroyed);
        }

        static void DestroyComponent(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb != null)
            {
                StopCoroutines(mb);
                if (mb.m_EnabledState) { mb.m_EnabledState = false; Call(mb, "OnDisable"); }
                if (mb.m_Awoken) Call(mb, "OnDestroy");
                StopCoroutines(mb);
            }
            c.m_Destroyed = true;
            if (c.m_GameObject != null) c.m_GameObject.m_Components.Remove(c);
            components.Remove(c);
        }

        internal static void LoadPendingScene()
        {
            int index = pendingScene;
            pendingScene = -1;
            foreach (var go in objects.ToArray())
                if (!go.m_Destroyed && go.transform.m_Parent == null && go.IsLive) DestroyObject(go);
            ProcessDestroys();
            activeScene = index;
            try { SceneManager.RaiseLoaded(new Scene(index)); }
            catch (Exception e) { LogException(e); }
        }
    }
}
