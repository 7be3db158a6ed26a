// Stand-in for UnityEngine's rendering objects (Renderer, SpriteRenderer, Material, Shader, Sprite,
// Texture, Texture2D) (Unity engine, not available here). Nothing is drawn; material and shader
// properties are kept so code can read them back, and art is a blank placeholder.
using System.Collections.Generic;

namespace UnityEngine {
    public class Shader : Object {
        static readonly Dictionary<string, float> globalFloats = new();

        /// <summary>A placeholder shader of that name.</summary>
        public static Shader Find(string name) => new Shader { name = name };

        public static void SetGlobalFloat(string name, float value) => globalFloats[name] = value;
        public static float GetGlobalFloat(string name) => globalFloats.TryGetValue(name, out var value) ? value : 0f;
    }

    public class Material : Object {
        readonly Dictionary<string, Color> colors = new();
        readonly Dictionary<string, float> floats = new();
        /// <summary>The renderer whose material getter made this copy; it edits this one in place from then on.</summary>
        internal Renderer instanceOf;

        public Shader shader { get; set; }

        public Material(Shader shader) {
            this.shader = shader;
        }

        public Material(Material source) {
            name = source.name;
            shader = source.shader;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
        }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }

        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.TryGetValue(name, out var value) ? value : Color.black;
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out var value) ? value : 0f;
    }

    public class Renderer : Component {
        Material[] sharedMaterialList = new Material[0];

        public bool enabled { get; set; } = true;

        public Material sharedMaterial {
            get => sharedMaterialList.Length > 0 ? sharedMaterialList[0] : null;
            set {
                if (sharedMaterialList.Length == 0) sharedMaterialList = new Material[1];
                sharedMaterialList[0] = value;
            }
        }

        /// <summary>This renderer's own copy of its first material, made on first use, as the engine does.</summary>
        public Material material { get => Instance(0); set => sharedMaterial = value; }

        /// <summary>This renderer's own copies of all its materials.</summary>
        public Material[] materials {
            get {
                for (int i = 0; i < sharedMaterialList.Length; i++) Instance(i);
                return (Material[])sharedMaterialList.Clone();
            }
        }

        public void SetMaterials(List<Material> materials) => sharedMaterialList = materials.ToArray();

        Material Instance(int index) {
            if (index >= sharedMaterialList.Length) return null;
            var shared = sharedMaterialList[index];
            if (shared is null || ReferenceEquals(shared.instanceOf, this)) return shared;
            var copy = new Material(shared) { name = shared.name + " (Instance)", instanceOf = this };
            sharedMaterialList[index] = copy;
            return copy;
        }
    }

    public class SpriteRenderer : Renderer {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Texture : Object {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    /// <summary>A blank placeholder image of the given size.</summary>
    public class Texture2D : Texture {
        public Texture2D(int width, int height) {
            this.width = width;
            this.height = height;
        }
    }

    /// <summary>A blank placeholder sprite: Sprite.Create(texture, rect, pivot).</summary>
    public class Sprite : Object {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        Sprite() { }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { texture = texture, rect = rect, pivot = pivot };
    }
}
