// Stand-in for UnityEngine.UI's Text and Scrollbar and UnityEngine.EventSystems' EventSystem: state only (Unity is not on these machines).
using System;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        string m_Text = "";
        Color m_Color = new Color(50f / 255f, 50f / 255f, 50f / 255f, 1f);

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public class Scrollbar : MonoBehaviour
    {
        float m_Value;

        public float value { get { return m_Value; } set { m_Value = Mathf.Clamp01(value); } }
        public float size { get; set; }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        internal static bool s_PointerOverUI;   // set by Host.SetPointerOverUI
        static EventSystem s_Current;

        // The last EventSystem enabled.
        public static EventSystem current
        {
            get { return s_Current != null ? s_Current : null; }
            set { s_Current = value; }
        }

        // Whether the pointer (the first touch) is over a UI element: the host says so.
        public bool IsPointerOverGameObject() { return s_PointerOverUI; }
        public bool IsPointerOverGameObject(int pointerId) { return s_PointerOverUI; }

        protected virtual void OnEnable() { s_Current = this; }

        protected virtual void OnDisable()
        {
            if (ReferenceEquals(s_Current, this)) s_Current = null;
        }

        internal static void Reset() { s_PointerOverUI = false; s_Current = null; }
    }
}
