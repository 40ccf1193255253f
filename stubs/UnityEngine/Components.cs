// Stand-in for Unity's built-in components and services: meshes, materials, renderers, cameras,
// sphere colliders and raycasts, particles, animator, sound, immediate-mode GUI, Screen,
// Application, Debug and Resources. There is no device here: rendering, sound and input keep
// their state and do nothing more.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object { }

    /// <summary>A named placeholder: there is no art here.</summary>
    public class Texture2D : Texture
    {
        /// <summary>
        /// The size is ignored here and no pixels are made, unlike Unity, whose texture keeps that
        /// width and height.
        /// </summary>
        public Texture2D(int width, int height) { }
    }

    public class Mesh : Object
    {
        Vector3[] verticesValue = new Vector3[0];
        Vector2[] uvValue = new Vector2[0];
        Color[] colorsValue = new Color[0];

        /// <summary>Getters give copies, as Unity's do.</summary>
        public Vector3[] vertices { get { return (Vector3[])verticesValue.Clone(); } set { verticesValue = (Vector3[])value.Clone(); } }
        public Vector2[] uv { get { return (Vector2[])uvValue.Clone(); } set { uvValue = (Vector2[])value.Clone(); } }
        public Color[] colors { get { return (Color[])colorsValue.Clone(); } set { colorsValue = (Color[])value.Clone(); } }
        public void MarkDynamic() { }

        internal Mesh Copy()
        {
            Mesh m = new Mesh();
            m.name = name + " Instance";
            m.verticesValue = verticesValue;
            m.uvValue = uvValue;
            m.colorsValue = colorsValue;
            return m;
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        [NonSerialized] bool ownsMesh;

        /// <summary>The first read gives this filter its own copy of the shared mesh.</summary>
        public Mesh mesh
        {
            get
            {
                if (!ownsMesh) { sharedMesh = sharedMesh == null ? new Mesh() : sharedMesh.Copy(); ownsMesh = true; }
                return sharedMesh;
            }
            set { sharedMesh = value; ownsMesh = true; }
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            foreach (var kv in source.textures) textures[kv.Key] = kv.Value;
            foreach (var kv in source.colors) colors[kv.Key] = kv.Value;
            foreach (var kv in source.offsets) offsets[kv.Key] = kv.Value;
        }

        public void SetTexture(string property, Texture texture) { textures[property] = texture; }
        public Texture GetTexture(string property) { Texture t; return textures.TryGetValue(property, out t) ? t : null; }
        public void SetColor(string property, Color color) { colors[property] = color; }
        public Color GetColor(string property) { Color c; return colors.TryGetValue(property, out c) ? c : Color.white; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public void SetTextureOffset(string property, Vector2 offset) { offsets[property] = offset; }
        public Vector2 GetTextureOffset(string property) { Vector2 o; return offsets.TryGetValue(property, out o) ? o : Vector2.zero; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        [NonSerialized] bool ownsMaterial;

        /// <summary>The first read gives this renderer its own copy of the shared material.</summary>
        public Material material
        {
            get
            {
                if (!ownsMaterial)
                {
                    // The copy keeps the source's name unchanged in this stub, while Unity appends
                    // " (Instance)" to a renderer's own material copy.
                    sharedMaterial = sharedMaterial == null ? new Material() : new Material(sharedMaterial);
                    ownsMaterial = true;
                }
                return sharedMaterial;
            }
            set { sharedMaterial = value; ownsMaterial = true; }
        }
    }

    public class MeshRenderer : Renderer { }

    /// <summary>A perspective camera: one projection, so a point maps back to where it came from.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (Component c in Engine.AllComponents())
                {
                    Camera cam = c as Camera;
                    if (cam != null && cam.enabled && cam.gameObject.activeInHierarchy && cam.tag == "MainCamera") return cam;
                }
                return null;
            }
        }

        float Tan { get { return Mathf.Sin(fieldOfView * 0.5f * Mathf.Deg2Rad) / Mathf.Cos(fieldOfView * 0.5f * Mathf.Deg2Rad); } }
        float Aspect { get { return (float)Screen.width / Screen.height; } }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float d = Math.Abs(l.z) < 1e-6f ? 1e-6f : l.z;
            return new Vector3((l.x / (d * Tan * Aspect) + 1) * 0.5f, (l.y / (d * Tan) + 1) * 0.5f, l.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 l = new Vector3((2 * v.x - 1) * v.z * Tan * Aspect, (2 * v.y - 1) * v.z * Tan, v.z);
            return transform.position + transform.rotation * l;
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = WorldToViewportPoint(p);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Ray ScreenPointToRay(Vector3 s)
        {
            float vx = s.x / Screen.width, vy = s.y / Screen.height;
            Vector3 dir = new Vector3((2 * vx - 1) * Tan * Aspect, (2 * vy - 1) * Tan, 1);
            // The ray starts at the camera's position in this stub, unlike Unity, which starts it
            // on the near clip plane.
            return new Ray(transform.position, transform.rotation * dir);
        }
    }

    public class Collider : Behaviour { }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        public Vector3 center = Vector3.zero;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public static class Physics
    {
        /// <summary>The nearest active sphere collider the ray passes through.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            // Only sphere colliders are tested here, with no layer mask or maximum distance, while
            // Unity's Raycast tests every collider type.
            hit = new RaycastHit();
            float best = float.MaxValue;
            foreach (Component c in Engine.AllComponents())
            {
                SphereCollider s = c as SphereCollider;
                if (s == null || !s.enabled || !s.gameObject.activeInHierarchy) continue;
                Vector3 centre = s.transform.TransformPoint(s.center);
                Vector3 ls = s.transform.lossyScale;
                float r = s.radius * Math.Max(Math.Abs(ls.x), Math.Max(Math.Abs(ls.y), Math.Abs(ls.z)));
                Vector3 oc = ray.origin - centre;
                float b = Vector3.Dot(oc, ray.direction), q = Vector3.Dot(oc, oc) - r * r, disc = b * b - q;
                if (disc < 0) continue;
                float t = -b - Mathf.Sqrt(disc);
                // A ray that starts inside a sphere hits its far side here, while Unity's Raycast
                // does not detect a collider that contains the ray's origin.
                if (t < 0) t = -b + Mathf.Sqrt(disc);
                if (t < 0 || t >= best) continue;
                best = t;
                hit.collider = s;
                hit.distance = t;
                hit.point = ray.GetPoint(t);
            }
            return hit.collider != null;
        }
    }

    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position;
            public float size;
            public Color color;
            public float lifetime;
            public float startLifetime;
        }

        [NonSerialized] Particle[] particles = new Particle[0];
        [NonSerialized] public bool isPlaying;

        public int particleCount { get { return particles.Length; } }
        /// <summary>
        /// Play and Stop only flip isPlaying here; nothing is emitted or simulated, so the
        /// particles change only through SetParticles.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public int GetParticles(Particle[] into)
        {
            int n = Math.Min(into.Length, particles.Length);
            Array.Copy(particles, into, n);
            return n;
        }
        public void SetParticles(Particle[] from, int size)
        {
            particles = new Particle[size];
            Array.Copy(from, particles, size);
        }
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        [NonSerialized] public float normalizedTime;
        /// <summary>
        /// Only the time is stored in this stub; no animation state is evaluated, unlike Unity.
        /// </summary>
        public void ForceStateNormalizedTime(float time) { normalizedTime = time; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f;
        public float volume = 1f;
        /// <summary>What this source has played, by clip name, oldest first.</summary>
        [NonSerialized] public List<string> played = new List<string>();
        public void Play()
        {
            played.Add(clip == null ? "(none)" : clip.name);
        }
    }

    public class GUIStyle { }

    public class GUIText : Behaviour
    {
        public string text = string.Empty;
    }

    /// <summary>Records what each OnGUI pass draws; a click set by the host fires the button under it.</summary>
    public static class GUI
    {
        public static void Label(Rect position, string text) { Engine.S.guiDrawn.Add("label: " + text); }
        public static bool Button(Rect position, string text)
        {
            Engine.S.guiDrawn.Add("button: " + text);
            if (Engine.S.guiClickArmed && Engine.S.guiClick.HasValue && position.Contains(Engine.S.guiClick.Value))
            {
                Engine.S.guiClick = null;
                return true;
            }
            return false;
        }
    }

    /// <summary>Editor drawing: nothing is drawn here.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public static class Screen
    {
        public static int width { get { return Engine.S.screenWidth; } }
        public static int height { get { return Engine.S.screenHeight; } }
        /// <summary>
        /// The fullscreen argument is ignored in this stub.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { Host.SetScreen(width, height); }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static bool isEditor { get { return Engine.S.isEditor; } }
        /// <summary>
        /// Stored only in this stub; unlike Unity, frames are not paced by it.
        /// </summary>
        public static int targetFrameRate { get; set; }
        public static string persistentDataPath { get { return Engine.S.dataPath; } }
        public static void RegisterLogCallback(LogCallback handler) { Engine.S.logCallback = handler; }

        /// <summary>There is no browser here: the address is said and kept for the host.</summary>
        public static void OpenURL(string url)
        {
            Engine.S.openedUrls.Add(url);
            Debug.Log("OpenURL: " + url);
        }

        public static void Quit() { Engine.S.quitRequested = true; }
    }

    public static class Debug
    {
        /// <summary>
        /// Always true in this stub, unlike Unity, where a release player gives false.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }

        static void Write(object message, LogType type)
        {
            string text = message == null ? "Null" : message.ToString();
            Host.LogWriter.WriteLine(text);
            Application.LogCallback cb = Engine.S.logCallback;
            // The stack trace passed to the callback is always empty here, unlike Unity, which
            // supplies one.
            if (cb != null) cb(text, string.Empty, type);
        }
        public static void Log(object message) { Write(message, LogType.Log); }
        public static void LogWarning(object message) { Write(message, LogType.Warning); }
        public static void LogError(object message) { Write(message, LogType.Error); }
        /// <summary>Pauses the editor; there is no editor here, so play goes on.</summary>
        public static void Break() { Write("Debug.Break", LogType.Log); }
    }

    public static class Resources
    {
        /// <summary>Every live component of the type, inactive objects included, as an array of that type.</summary>
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (Component c in Engine.AllComponents()) if (type.IsInstanceOfType(c)) found.Add(c);
            // Only components are searched in this stub, while Unity's FindObjectsOfTypeAll also
            // returns assets such as meshes, materials and textures.
            Array a = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) a.SetValue(found[i], i);
            return (Object[])a;
        }
    }

    /// <summary>
    /// The ad SDK's Java side is not here (ads are not rebuilt): the object keeps the fields set on
    /// it and logs each call.
    /// </summary>
    public class AndroidJavaObject
    {
        public readonly string className;
        public readonly Dictionary<string, object> fields = new Dictionary<string, object>();

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Debug.Log("java: new " + className);
        }

        public void Set<T>(string fieldName, T value)
        {
            fields[fieldName] = value;
            Debug.Log("java: " + className + "." + fieldName + " = " + value);
        }

        public void Call(string methodName, params object[] args)
        {
            Debug.Log("java: " + className + "." + methodName + "()");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
