// Stand-in for UnityEngine's PlayerPrefs, Time, Resources, Application, Screen, Handheld, Debug and SceneManager (Unity is not on these machines).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    // An in-memory store; a key holds one type, and reading it as another gives the default (as in Unity).
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { object v; return s_Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static void SetInt(string key, int value) { s_Values[key] = value; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { object v; return s_Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
        public static void SetString(string key, string value) { s_Values[key] = value ?? ""; }
        public static bool HasKey(string key) { return s_Values.ContainsKey(key); }
        public static void DeleteKey(string key) { s_Values.Remove(key); }
        public static void DeleteAll() { s_Values.Clear(); }
        /// <summary>
        /// Does nothing here; in Unity it writes the stored values to disk so that they last
        /// between runs of the game.
        /// </summary>
        public static void Save() { }
    }

    public static class Time
    {
        public static float time { get { return (float)World.time; } }
        public static float deltaTime { get { return World.deltaTime; } }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int m_CreatedFrame;
        internal bool m_AlwaysDone;

        internal AsyncOperation() { m_CreatedFrame = World.frameCount; }

        // Done from the frame after the one in which it was asked for.
        public bool isDone { get { return m_AlwaysDone || World.frameCount > m_CreatedFrame; } }
    }

    public sealed class ResourceRequest : AsyncOperation
    {
        readonly Object m_Asset;
        internal ResourceRequest(Object asset) { m_Asset = asset; }
        public Object asset { get { return m_Asset; } }
    }

    // Assets: what the host added (Host.AddAsset), then files under <app folder>/Resources (path without extension).
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> s_HostAssets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, Object> s_FileCache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        static readonly string[] s_ImageExt = { ".png", ".jpg", ".jpeg", ".psd", ".tga", ".gif", ".bmp" };
        static readonly string[] s_AudioExt = { ".wav", ".mp3", ".ogg", ".aif", ".aiff" };

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            path = path.Replace('\\', '/').Trim('/');
            Object asset;
            if (s_HostAssets.TryGetValue(path, out asset) && !Object.IsDead(asset))
            {
                if (systemTypeInstance.IsInstanceOfType(asset)) return asset;
                var go = asset as GameObject;
                if (go != null && typeof(Component).IsAssignableFrom(systemTypeInstance)) return go.GetComponent(systemTypeInstance);
            }
            return LoadFile(path, systemTypeInstance);
        }

        /// <summary>
        /// The asset is loaded during this call, and the request only reports done from the next
        /// frame on; Unity loads the asset in the background instead.
        /// </summary>
        public static ResourceRequest LoadAsync(string path) { return new ResourceRequest(Load(path)); }

        /// <summary>
        /// Nothing is unloaded here: loaded files stay in s_FileCache until Reset, and the returned
        /// operation is done at once, unlike Unity, which frees assets nothing refers to.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_AlwaysDone = true }; }

        static Object LoadFile(string path, Type type)
        {
            bool wantSprite = type == typeof(Object) || type == typeof(Sprite);
            bool wantTexture = type == typeof(Texture2D) || type == typeof(Texture);
            bool wantAudio = type == typeof(Object) || type == typeof(AudioClip);
            if (!wantSprite && !wantTexture && !wantAudio) return null;
            string file = FindFile(path);
            if (file == null) return null;
            string ext = Path.GetExtension(file).ToLowerInvariant();
            bool image = Array.IndexOf(s_ImageExt, ext) >= 0, audio = Array.IndexOf(s_AudioExt, ext) >= 0;
            string kind = image && wantSprite ? "sprite" : image && wantTexture ? "texture" : audio && wantAudio ? "audio" : null;
            if (kind == null) return null;
            string key = path + "|" + kind;
            Object cached;
            if (s_FileCache.TryGetValue(key, out cached)) return cached;
            Object result;
            string name = Path.GetFileNameWithoutExtension(file);
            // No pixels are read: the sprite carries only the file's name and the texture is 1 by
            // 1, whereas Unity loads the image itself.
            if (kind == "sprite") result = new Sprite { name = name };
            else if (kind == "texture") result = new Texture2D(1, 1) { name = name };
            else result = new AudioClip { name = name, length = WavLength(file) };
            if (result != null) s_FileCache[key] = result;
            return result;
        }

        // Folder names and the file name compared without case, as Unity does.
        static string FindFile(string path)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
            string[] parts = path.Split('/');
            for (int i = 0; i < parts.Length - 1; i++)
            {
                if (!Directory.Exists(dir)) return null;
                string next = null;
                foreach (var d in Directory.GetDirectories(dir))
                    if (string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase)) { next = d; if (Path.GetFileName(d) == parts[i]) break; }
                if (next == null) return null;
                dir = next;
            }
            if (!Directory.Exists(dir)) return null;
            string last = parts[parts.Length - 1], best = null;
            foreach (var f in Directory.GetFiles(dir))
            {
                string ext = Path.GetExtension(f).ToLowerInvariant();
                if (Array.IndexOf(s_ImageExt, ext) < 0 && Array.IndexOf(s_AudioExt, ext) < 0) continue;
                string n = Path.GetFileNameWithoutExtension(f);
                if (n == last) return f;
                if (best == null && string.Equals(n, last, StringComparison.OrdinalIgnoreCase)) best = f;
            }
            return best;
        }

        static float WavLength(string file)
        {
            try
            {
                // Only WAV files get a length here; a clip from any other audio format has length
                // 0, while Unity reports the real length for each format.
                if (!file.EndsWith(".wav", StringComparison.OrdinalIgnoreCase)) return 0f;
                byte[] b = File.ReadAllBytes(file);
                if (b.Length < 44 || b[0] != 'R' || b[1] != 'I' || b[2] != 'F' || b[3] != 'F') return 0f;
                int byteRate = BitConverter.ToInt32(b, 28);
                for (int i = 12; i + 8 <= b.Length;)
                {
                    int size = BitConverter.ToInt32(b, i + 4);
                    if (b[i] == 'd' && b[i + 1] == 'a' && b[i + 2] == 't' && b[i + 3] == 'a')
                        return byteRate > 0 ? Math.Min(size, b.Length - i - 8) / (float)byteRate : 0f;
                    i += 8 + size + (size & 1);
                }
            }
            catch (Exception) { }
            return 0f;
        }

        internal static void Reset() { s_HostAssets.Clear(); s_FileCache.Clear(); }
    }

    public enum SystemLanguage
    {
        Chinese = 6, Dutch = 9, English = 10, French = 14, German = 15, Italian = 21, Japanese = 22, Portuguese = 28, Russian = 30, Spanish = 34, Unknown = 42
    }

    public static class Application
    {
        static int s_TargetFrameRate = -1;

        public static int targetFrameRate { get { return s_TargetFrameRate; } set { s_TargetFrameRate = value; } }

        // The machine's UI language, read on each access.
        public static SystemLanguage systemLanguage
        {
            get
            {
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "it": return SystemLanguage.Italian;
                    case "en": return SystemLanguage.English;
                    case "fr": return SystemLanguage.French;
                    case "de": return SystemLanguage.German;
                    case "es": return SystemLanguage.Spanish;
                    case "pt": return SystemLanguage.Portuguese;
                    case "nl": return SystemLanguage.Dutch;
                    case "ru": return SystemLanguage.Russian;
                    case "ja": return SystemLanguage.Japanese;
                    case "zh": return SystemLanguage.Chinese;
                    // Any language not listed above gives Unknown here; Unity names many more,
                    // such as Korean or Polish.
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        internal static void Reset() { s_TargetFrameRate = -1; }
    }

    public static class Screen
    {
        /// <summary>
        /// These stay at 1280 by 720 unless these fields are changed directly; Unity reports the
        /// real size of the screen or window.
        /// </summary>
        internal static int s_Width = 1280, s_Height = 720;
        public static int width { get { return s_Width; } }
        public static int height { get { return s_Height; } }
    }

    public enum FullScreenMovieControlMode { CancelOnInput = 2 }

    // There is no movie player here: it says what it would play.
    public static class Handheld
    {
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            Console.Out.WriteLine("Handheld.PlayFullScreenMovie: " + path);
            return true;
        }
    }

    public static class Debug
    {
        static string Text(object message) { return message == null ? "Null" : message.ToString(); }

        public static void Log(object message) { Console.Out.WriteLine(Text(message)); }
        public static void LogError(object message) { Console.Error.WriteLine(Text(message)); }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0 }

    public struct Scene
    {
        readonly int m_BuildIndex;
        internal Scene(int buildIndex) { m_BuildIndex = buildIndex; }

        public int buildIndex { get { return m_BuildIndex; } }

        public override bool Equals(object other) { return other is Scene && ((Scene)other).m_BuildIndex == m_BuildIndex; }
        public override int GetHashCode() { return m_BuildIndex; }
    }

    public static class SceneManager
    {
        // The host builds the new scene's objects in a handler of this event.
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        // At the end of the current frame (the next one, if called between frames): the old scene's objects are
        // destroyed, the scene changes, sceneLoaded is raised.
        public static void LoadScene(int sceneBuildIndex) { World.pendingScene = sceneBuildIndex; }

        public static Scene GetActiveScene() { return new Scene(World.activeScene); }

        internal static void RaiseLoaded(Scene scene)
        {
            var handler = sceneLoaded;
            if (handler != null) handler(scene, LoadSceneMode.Single);
        }

        internal static void ClearHandlers() { sceneLoaded = null; }
    }
}

namespace UnityEngine.Assertions
{
    // The game only names this namespace in a `using` (Assert is never called); a type makes the namespace exist.
    public static class Assert
    {
    }
}
