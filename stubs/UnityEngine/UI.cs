// Stand-in for UnityEngine.UI's Text and Scrollbar and UnityEngine.EventSystems' EventSystem: state only (Unity is not on these machines).
using System;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        string m_Text = "";

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }

    public class Scrollbar : MonoBehaviour
    {
        float m_Value;

        public float value { get { return m_Value; } set { m_Value = Mathf.Clamp01(value); } }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        // Whether the pointer (the first touch, or the finger pointerId) is over a UI element: there is no UI layout here, so never.
        public bool IsPointerOverGameObject() { return false; }
        public bool IsPointerOverGameObject(int pointerId) { return false; }
    }
}
