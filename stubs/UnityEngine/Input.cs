// Stand-in for UnityEngine's legacy Input Manager on a phone: touches, and the mouse/"Fire1" that follow the first touch (Unity is not on these machines).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    /// <summary>
    /// Unity's Touch also carries tapCount, deltaTime, pressure and radius; this stub has only
    /// these four.
    /// </summary>
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        internal static readonly List<Touch> s_Touches = new List<Touch>();
        internal static Vector3 s_LastMouse = Vector3.zero;

        public static int touchCount { get { return s_Touches.Count; } }
        public static Touch[] touches { get { return s_Touches.ToArray(); } }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= s_Touches.Count) throw new ArgumentException("Index out of bounds.");
            return s_Touches[index];
        }

        // The first touch drives the simulated mouse; with no touch it stays where the last one was.
        public static Vector3 mousePosition
        {
            get
            {
                if (s_Touches.Count > 0) s_LastMouse = new Vector3(s_Touches[0].position.x, s_Touches[0].position.y, 0f);
                return s_LastMouse;
            }
        }

        static bool FirstTouch(out Touch t)
        {
            if (s_Touches.Count == 0) { t = default(Touch); return false; }
            t = s_Touches[0];
            return true;
        }

        public static bool GetMouseButton(int button)
        {
            Touch t;
            return button == 0 && FirstTouch(out t) && t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled;
        }

        // Only "Fire1" (the left mouse button) is set up, as in the default Input Manager.
        public static bool GetButton(string buttonName) { return Button(buttonName) && GetMouseButton(0); }

        // Only in the frame the first touch went down.
        public static bool GetButtonDown(string buttonName) { Touch t; return Button(buttonName) && FirstTouch(out t) && t.phase == TouchPhase.Began; }

        static bool Button(string name)
        {
            // Any other name throws, though Unity's default Input Manager also sets up Fire2,
            // Fire3 and Jump.
            if (name == "Fire1") return true;
            throw new ArgumentException("Input Button " + name + " is not setup.\n To change the input settings use: Edit -> Settings -> Input");
        }

        // ---- the host's side ----

        internal static void TouchDown(Vector2 p)
        {
            RemoveFinger(0);
            s_Touches.Insert(0, new Touch { fingerId = 0, position = p, phase = TouchPhase.Began });
            s_LastMouse = p;
        }

        internal static void TouchMove(Vector2 p)
        {
            int i = FindFinger(0);
            if (i < 0) { TouchDown(p); return; }
            Touch t = s_Touches[i];
            Vector2 delta = p - t.position;
            if (t.phase == TouchPhase.Moved) delta += t.deltaPosition;   // two moves before a frame add up
            t.deltaPosition = delta;
            t.position = p;
            if (t.phase != TouchPhase.Began) t.phase = TouchPhase.Moved;  // a touch not yet seen stays Began
            s_Touches[i] = t;
            s_LastMouse = p;
        }

        internal static void TouchUp()
        {
            int i = FindFinger(0);
            if (i < 0) return;
            Touch t = s_Touches[i];
            t.phase = TouchPhase.Ended;
            t.deltaPosition = Vector2.zero;
            s_Touches[i] = t;
        }

        internal static void SetTouches(Touch[] list)
        {
            s_Touches.Clear();
            if (list != null) s_Touches.AddRange(list);
            if (s_Touches.Count > 0) s_LastMouse = s_Touches[0].position;
        }

        // After each frame: Began/Moved become Stationary, Ended/Canceled go away.
        internal static void Advance()
        {
            for (int i = s_Touches.Count - 1; i >= 0; i--)
            {
                Touch t = s_Touches[i];
                if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) { s_Touches.RemoveAt(i); continue; }
                t.phase = TouchPhase.Stationary;
                t.deltaPosition = Vector2.zero;
                s_Touches[i] = t;
            }
        }

        internal static void Reset()
        {
            s_Touches.Clear();
            s_LastMouse = Vector3.zero;
        }

        static int FindFinger(int id)
        {
            for (int i = 0; i < s_Touches.Count; i++) if (s_Touches[i].fingerId == id) return i;
            return -1;
        }

        static void RemoveFinger(int id)
        {
            int i = FindFinger(id);
            if (i >= 0) s_Touches.RemoveAt(i);
        }
    }
}
