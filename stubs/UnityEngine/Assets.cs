// Stand-in for Unity's engine (UnityEngine): Resources, assets and the built-in components (blank, keeping their state).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static string Root => Environment.GetEnvironmentVariable("UNITY_RESOURCES") is string s && s != ""
            ? s : Path.Combine(AppContext.BaseDirectory, "Resources");

        // a blank asset of the type that its folder holds: Spine's skeleton data and atlases, else a prefab
        public static Object Load(string path) => Load(path, !path.StartsWith("Spine/") ? typeof(Object)
            : path.EndsWith("_Atlas") ? typeof(Spine.Unity.AtlasAsset) : typeof(Spine.Unity.SkeletonDataAsset));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type type)
        {
            string file = FindFile(path);
            bool text = file != null && type.IsAssignableFrom(typeof(TextAsset));
            bool prefab = !text && (type == typeof(Object) || type == typeof(GameObject));
            string key = (text ? "TextAsset" : prefab ? "GameObject" : type.FullName) + ":" + path.ToLowerInvariant();
            if (cache.TryGetValue(key, out var o) && o) return o;
            string name = Path.GetFileName(path);
            // With no file behind the path, a prefab or plain asset request still gets a blank
            // placeholder GameObject or a new instance of the type, whereas Unity's Resources.Load
            // gives null for a path it cannot find.
            if (text) o = new TextAsset(File.ReadAllBytes(file)) { name = name };
            else if (prefab) o = new GameObject(name, true) { isPlaceholder = true };
            else if (type == typeof(TextAsset)) return null;
            else if (typeof(Component).IsAssignableFrom(type)) o = ((GameObject)Load(path, typeof(GameObject))).GetComponent(type);
            else { o = (Object)Activator.CreateInstance(type, true); o.name = name; }
            cache[key] = o;
            return o;
        }

        static string FindFile(string path)
        {
            var parts = path.Replace('\\', '/').Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            string dir = Root;
            for (int i = 0; i < parts.Length && dir != null; i++)
            {
                if (!Directory.Exists(dir)) return null;
                if (i == parts.Length - 1)
                    return Directory.EnumerateFiles(dir).FirstOrDefault(f => !f.EndsWith(".meta")
                        && string.Equals(Path.GetFileNameWithoutExtension(f), parts[i], StringComparison.OrdinalIgnoreCase));
                dir = Directory.EnumerateDirectories(dir).FirstOrDefault(d => string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase));
            }
            return null;
        }

        internal static void Clear()
        {
            foreach (var o in cache.Values)
                if (o is GameObject g) Engine.Kill(g, false); else if (!ReferenceEquals(o, null)) o.destroyed = true;
            cache.Clear();
        }
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; }
        public string text { get; }
        public TextAsset() : this(new byte[0]) { }
        internal TextAsset(byte[] data)
        {
            bytes = data;
            text = new StreamReader(new MemoryStream(data), Encoding.UTF8, true).ReadToEnd();
        }
        public override string ToString() => text;
    }

    public class ScriptableObject : Object { }
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Sprite : Object { }
    public class Shader : Object
    {
        /// <summary>
        /// This stub always gives a new Shader with the asked name, whereas Unity's Shader.Find
        /// gives null for a shader it does not know.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }
    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public void SetColor(string propertyName, Color value) => colors[propertyName] = value;
        public Material() { }
        public Material(Shader shader) { this.shader = shader; }
    }
    public class RuntimeAnimatorController : Object { }

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public class Font : Object
    {
        public void RequestCharactersInTexture(string characters, int size = 0, FontStyle style = FontStyle.Normal) { }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material m;
        public Material material { get => m ??= new Material(); set => m = value; }
    }
    public class SpriteRenderer : Renderer { }
    public class TextMesh : Component { }

    public class ParticleSystem : Component
    {
        public float playbackSpeed = 1f;
        public bool isPlaying { get; private set; }
        public void Play(bool withChildren = true) => isPlaying = true;
        public void Stop(bool withChildren = true) => isPlaying = false;
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
    }

    public class Camera : Behaviour { }
    public class Collider2D : Behaviour { }
    public class BoxCollider2D : Collider2D { }
    public class CircleCollider2D : Collider2D { }

    public class Rigidbody2D : Component
    {
        internal static readonly List<Rigidbody2D> all = new List<Rigidbody2D>();
        public bool isKinematic;
        public float mass = 1f, gravityScale = 1f;
        public Vector2 velocity;
        public Rigidbody2D() { all.Add(this); }
        public void AddForce(Vector2 force) { if (!isKinematic) velocity += force * (Time.fixedDeltaTime / mass); }

        /// <summary>
        /// Only gravity and velocity move a body here; colliders, contacts and drag have no effect,
        /// unlike Unity's 2D physics.
        /// </summary>
        internal static void Simulate(float dt)
        {
            all.RemoveAll(b => b.destroyed);
            foreach (var b in all.ToArray())
                if (!b.isKinematic && b.gameObject.activeInHierarchy)
                {
                    b.velocity.y -= 9.81f * b.gravityScale * dt;
                    b.transform.position += (Vector3)(b.velocity * dt);
                }
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }
}
