// Stand-in for the Unity engine, as far as the plugin and the example call it: named objects with
// instance ids, game objects in a transform hierarchy, behaviours whose OnEnable runs when they are
// added or enabled, textures, sprites, materials, asset bundles, the active scene and UI images.
// Nothing is drawn: a texture knows its size and name, not its pixels.
using System.Buffers.Binary;
using System.Runtime.CompilerServices;
using TMPro;

namespace UnityEngine
{
    public class Object
    {
        private static int lastInstanceId;
        private readonly int instanceId = Interlocked.Increment(ref lastInstanceId);

        public virtual string name { get; set; }

        public int GetInstanceID() => instanceId;
    }

    public class GameObject : Object
    {
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
        }

        public Transform transform { get; }

        /// <summary>Adds an enabled component, so its OnEnable runs at once, as in Unity.</summary>
        public T AddComponent<T>() where T : Behaviour, new()
        {
            var component = new T { gameObject = this };
            component.enabled = true;
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }
    }

    public class Transform : Component
    {
        public Transform parent { get; private set; }

        public void SetParent(Transform parent) => this.parent = parent;
    }

    public class Behaviour : Component
    {
        private bool isEnabled;

        /// <summary>Turning a disabled behaviour on runs its OnEnable.</summary>
        public bool enabled
        {
            get => isEnabled;
            set
            {
                bool turnedOn = value && !isEnabled;
                isEnabled = value;
                if (turnedOn) OnEnable();
            }
        }

        protected virtual void OnEnable() { }
    }

    public class Texture : Object
    {
        public int width { get; internal set; }
        public int height { get; internal set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>Would upload the pixels to the GPU; there is none here.</summary>
        public void Apply() { }
    }

    public static class ImageConversion
    {
        private static readonly byte[] PngSignature = { 137, 80, 78, 71, 13, 10, 26, 10 };

        /// <summary>Takes the texture's size from the PNG's IHDR chunk; false for data that is not a PNG.</summary>
        public static bool LoadImage(Texture2D tex, byte[] data)
        {
            if (data.Length < 24 || !data.AsSpan(0, 8).SequenceEqual(PngSignature)) return false;
            tex.width = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(16));
            tex.height = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(20));
            return true;
        }
    }

    public struct Rect
    {
        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public float x { get; }
        public float y { get; }
        public float width { get; }
        public float height { get; }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public float pixelsPerUnit { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
            new Sprite { texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit };
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            textures = new Dictionary<string, Texture>(source.textures);
        }

        public Texture GetTexture(string name) => textures.TryGetValue(name, out var texture) ? texture : null;

        public void SetTexture(string name, Texture value) => textures[name] = value;
    }

    /// <summary>
    /// A bundle file here is plain text: each non-empty line names one font asset that the bundle holds,
    /// whose material's _MainTex is its atlas, a texture named "&lt;font name&gt; Atlas".
    /// </summary>
    public class AssetBundle : Object
    {
        private readonly List<Object> assets = new List<Object>();

        public static AssetBundle LoadFromFile(string path)
        {
            var bundle = new AssetBundle { name = Path.GetFileName(path) };
            foreach (string line in File.ReadAllLines(path).Select(l => l.Trim()).Where(l => l.Length > 0))
            {
                var font = new TMP_FontAsset { name = line, material = new Material { name = line + " Material" } };
                font.material.SetTexture("_MainTex", new Texture2D(1024, 1024) { name = line + " Atlas" });
                bundle.assets.Add(font);
            }
            return bundle;
        }

        public T LoadAsset<T>(string name) where T : Object => assets.OfType<T>().FirstOrDefault(a => a.name == name);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        private static Scene activeScene;

        public static Scene GetActiveScene() => activeScene;

        public static void LoadScene(string sceneName) => activeScene = new Scene { name = sceneName };
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnEnable() { }
    }
}
