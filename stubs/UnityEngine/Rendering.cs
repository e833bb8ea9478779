// Stand-in for UnityEngine's rendering side (Renderer, SpriteRenderer, Sprite, Camera, Animator, ParticleSystem, Shader/Mesh/Texture types): state only, nothing is drawn (Unity is not on these machines).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        bool m_Enabled = true;
        string m_SortingLayerName = "Default";
        int m_SortingOrder;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public string sortingLayerName { get { return m_SortingLayerName; } set { m_SortingLayerName = value; } }
        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
    }

    public sealed class SpriteRenderer : Renderer
    {
        Sprite m_Sprite;
        bool m_FlipX;
        Color m_Color = Color.white;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public bool flipX { get { return m_FlipX; } set { m_FlipX = value; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public sealed class Sprite : Object
    {
        Bounds m_Bounds = new Bounds(Vector3.zero, new Vector3(1f, 1f, 0f));

        public Sprite() { }

        // Local bounds in world units (Unity: pixel size / pixels per unit). The host may set it.
        public Bounds bounds { get { return m_Bounds; } set { m_Bounds = value; } }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public sealed class Shader : Object
    {
        Shader() { }

        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public sealed class Mesh : Object
    {
    }

    public sealed class Camera : Behaviour
    {
        float m_FieldOfView = 60f;

        public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
        public float aspect { get { return Screen.width / (float)Screen.height; } }

        // The first enabled camera of an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (var c in World.components)
                {
                    var cam = c as Camera;
                    if (cam != null && !cam.m_Destroyed && cam.enabled && cam.gameObject.IsLive && cam.gameObject.activeInHierarchy
                        && cam.gameObject.CompareTag("MainCamera")) return cam;
                }
                return null;
            }
        }

        // Half sizes of the view at distance 1.
        void HalfExtents(out float hw, out float hh)
        {
            hh = (float)Math.Tan(m_FieldOfView * Mathf.Deg2Rad / 2f);
            hw = hh * aspect;
        }

        // From the camera through the pixel.
        public Ray ScreenPointToRay(Vector3 position)
        {
            float hw, hh;
            HalfExtents(out hw, out hh);
            float nx = position.x / Screen.width * 2f - 1f, ny = position.y / Screen.height * 2f - 1f;
            Transform t = transform;
            return new Ray(t.position, t.rotation * new Vector3(nx * hw, ny * hh, 1f));
        }

        // z of the result is the distance in front of the camera, in world units.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float hw, hh;
            HalfExtents(out hw, out hh);
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float z = local.z == 0f ? 1e-6f : local.z;
            float sx = local.x / (z * hw), sy = local.y / (z * hh);
            return new Vector3((sx + 1f) / 2f * Screen.width, (sy + 1f) / 2f * Screen.height, local.z);
        }
    }

    public struct AnimatorStateInfo
    {
        internal string m_Name;

        // Matches the state's name, or "Base Layer.<name>".
        public bool IsName(string name)
        {
            return m_Name != null && m_Name.Length > 0 && (name == m_Name || name == "Base Layer." + m_Name);
        }
    }

    // The parameter store of an Animator; there are no clips here. The current state is what Play() was last given.
    public sealed class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        [NonSerialized] internal readonly List<string> m_TriggerHistory = new List<string>();
        [NonSerialized] string m_State = "";

        public void SetBool(string name, bool value) { m_Bools[name] = value; }

        // A trigger is a bool that stays set until ResetTrigger (no transition consumes it here).
        public bool GetBool(string name) { bool v; return m_Bools.TryGetValue(name, out v) && v; }
        public void SetTrigger(string name) { m_Bools[name] = true; m_TriggerHistory.Add(name); }
        public void ResetTrigger(string name) { m_Bools[name] = false; }

        public void Play(string stateName) { m_State = stateName ?? ""; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { m_Name = m_State };
        }
    }

    public sealed class ParticleSystem : Component
    {
        bool m_Playing;
        float m_StartSize = 1f;

        public bool isPlaying { get { return m_Playing; } }
        public void Play() { m_Playing = true; }
        public void Stop() { m_Playing = false; }

        [Obsolete("startSize property is deprecated. Use main.startSize or main.startSizeMultiplier instead.", false)]
        public float startSize { get { return m_StartSize; } set { m_StartSize = value; } }
    }
}
