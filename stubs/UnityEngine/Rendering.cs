// Stand-in for the Unity engine: art assets (Texture, Texture2D, RenderTexture, Sprite, Font, Shader, Material) and
// the components that draw (renderers, TextMesh, GUIText, Light, RenderSettings). Nothing is drawn: they keep their
// fields.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        int m_Width, m_Height;

        protected Texture() { }

        public virtual int width { get { return m_Width; } set { m_Width = value; } }
        public virtual int height { get { return m_Height; } set { m_Height = value; } }
    }

    public class Texture2D : Texture
    {
        // A blank placeholder (an asset nobody registered) is 4x4, so layouts that divide by its size still work.
        internal Texture2D() : this(4, 4) { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Default = 7 }

    public class RenderTexture : Texture
    {
        int m_Depth;
        RenderTextureFormat m_Format;

        internal RenderTexture() : this(4, 4, 0) { }
        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width; this.height = height; m_Depth = depth; m_Format = format;
        }

        public int depth { get { return m_Depth; } set { m_Depth = value; } }
        public RenderTextureFormat format { get { return m_Format; } set { m_Format = value; } }

        /// <summary>
        /// Each call builds a new texture here and ReleaseTemporary does nothing, so nothing is
        /// ever pooled; Unity hands back a released texture of matching size and format when one is
        /// free.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
        {
            return new RenderTexture(width, height, depthBuffer, format);
        }
        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    public sealed class Sprite : Object
    {
        Texture2D m_Texture;
        Rect m_Rect;
        Vector2 m_Pivot;
        float m_PixelsPerUnit = 100f;

        // A blank placeholder sprite over a blank placeholder texture, pivot in the centre.
        internal Sprite() : this(new Texture2D(), new Rect(0f, 0f, 4f, 4f), new Vector2(0.5f, 0.5f), 100f) { }
        Sprite(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            m_Texture = texture;
            m_Rect = rect;
            m_Pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            m_PixelsPerUnit = pixelsPerUnit;
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite(texture, rect, pivot, pixelsPerUnit) { name = texture != null ? texture.name : "" };
        }

        public Texture2D texture { get { return m_Texture; } }
        public Rect rect { get { return m_Rect; } }
        public Vector2 pivot { get { return m_Pivot; } }
        public float pixelsPerUnit { get { return m_PixelsPerUnit; } }
        // In the sprite's own space, in world units: the rect around the pivot.
        public Bounds bounds
        {
            get
            {
                var size = new Vector3(m_Rect.width / m_PixelsPerUnit, m_Rect.height / m_PixelsPerUnit, 0.2f);
                var center = new Vector3((m_Rect.width * 0.5f - m_Pivot.x) / m_PixelsPerUnit, (m_Rect.height * 0.5f - m_Pivot.y) / m_PixelsPerUnit, 0f);
                return new Bounds(center, size);
            }
        }
    }

    public sealed class Font : Object
    {
        Material m_Material;

        public Font() { }
        public Font(string name) { this.name = name; }

        public Material material
        {
            get { if (m_Material == null) m_Material = new Material { name = "Font Material" }; return m_Material; }
            set { m_Material = value; }
        }
    }

    public sealed class Shader : Object
    {
        internal Shader() { }
    }

    public class Material : Object
    {
        Shader m_Shader;
        Texture m_MainTexture;
        Vector2 m_MainTextureScale = Vector2.one, m_MainTextureOffset;
        List<string> m_FloatNames = new List<string>(), m_ColorNames = new List<string>();
        List<float> m_Floats = new List<float>();
        List<Color> m_Colors = new List<Color>();
        List<string> m_VectorNames = new List<string>();
        List<Vector4> m_Vectors = new List<Vector4>();

        internal Material() { }
        public Material(Shader shader) { m_Shader = shader; }
        public Material(Material source)
        {
            name = source.name;
            m_Shader = source.m_Shader;
            m_MainTexture = source.m_MainTexture;
            m_MainTextureScale = source.m_MainTextureScale;
            m_MainTextureOffset = source.m_MainTextureOffset;
            m_FloatNames = new List<string>(source.m_FloatNames);
            m_Floats = new List<float>(source.m_Floats);
            m_ColorNames = new List<string>(source.m_ColorNames);
            m_Colors = new List<Color>(source.m_Colors);
            m_VectorNames = new List<string>(source.m_VectorNames);
            m_Vectors = new List<Vector4>(source.m_Vectors);
        }

        public Shader shader { get { return m_Shader; } set { m_Shader = value; } }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return m_MainTexture; } set { m_MainTexture = value; } }
        public Vector2 mainTextureScale { get { return m_MainTextureScale; } set { m_MainTextureScale = value; } }
        public Vector2 mainTextureOffset { get { return m_MainTextureOffset; } set { m_MainTextureOffset = value; } }

        public void SetFloat(string name, float value)
        {
            int i = m_FloatNames.IndexOf(name);
            if (i < 0) { m_FloatNames.Add(name); m_Floats.Add(value); } else m_Floats[i] = value;
        }
        public float GetFloat(string name) { int i = m_FloatNames.IndexOf(name); return i < 0 ? 0f : m_Floats[i]; }
        public void SetColor(string name, Color value)
        {
            int i = m_ColorNames.IndexOf(name);
            if (i < 0) { m_ColorNames.Add(name); m_Colors.Add(value); } else m_Colors[i] = value;
        }
        public Color GetColor(string name)
        {
            int i = m_ColorNames.IndexOf(name);
            return i >= 0 ? m_Colors[i] : name == "_Color" ? Color.white : new Color(0f, 0f, 0f, 0f);
        }
        public void SetVector(string name, Vector4 value)
        {
            int i = m_VectorNames.IndexOf(name);
            if (i < 0) { m_VectorNames.Add(name); m_Vectors.Add(value); } else m_Vectors[i] = value;
        }
        public Vector4 GetVector(string name) { int i = m_VectorNames.IndexOf(name); return i < 0 ? Vector4.zero : m_Vectors[i]; }
    }

    // Renderer is a Component with its own enabled flag (it is not a Behaviour).
    public class Renderer : Component
    {
        bool m_Enabled = true;
        Material m_SharedMaterial;
        [NonSerialized] Material m_OwnMaterial;
        string m_SortingLayerName = "Default";
        int m_SortingOrder;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        /// <summary>
        /// True whenever the renderer is enabled and its object is active in the hierarchy; Unity
        /// sets isVisible only while some camera actually sees the renderer.
        /// </summary>
        public bool isVisible { get { return m_Enabled && gameObject.activeInHierarchy; } }
        public string sortingLayerName { get { return m_SortingLayerName; } set { m_SortingLayerName = value; } }
        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
        public Material sharedMaterial { get { return m_SharedMaterial; } set { m_SharedMaterial = value; } }

        // As in Unity, reading material gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (m_OwnMaterial == null || m_SharedMaterial != m_OwnMaterial)
                {
                    m_OwnMaterial = m_SharedMaterial != null ? new Material(m_SharedMaterial) : new Material { name = "Default-Material" };
                    m_OwnMaterial.name += " (Instance)";
                    m_SharedMaterial = m_OwnMaterial;
                }
                return m_OwnMaterial;
            }
            set { m_SharedMaterial = m_OwnMaterial = value; }
        }
        /// <summary>
        /// Always holds exactly one element, and the setter keeps only the first entry (null for an
        /// empty array); Unity keeps one material per sub-mesh and returns instances of all of
        /// them.
        /// </summary>
        public Material[] materials { get { return new[] { material }; } set { material = value.Length > 0 ? value[0] : null; } }

        // The world box: the local box moved and scaled by the transform (rotation is not taken into account).
        public Bounds bounds
        {
            get
            {
                Bounds local = LocalBounds();
                Vector3 s = transform.lossyScale;
                var scale = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
                return new Bounds(transform.TransformPoint(local.center), Vector3.Scale(local.size, scale));
            }
        }

        internal virtual Bounds LocalBounds() { return new Bounds(Vector3.zero, Vector3.one); }
    }

    public sealed class SpriteRenderer : Renderer
    {
        Sprite m_Sprite;
        Color m_Color = Color.white;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }

        internal override Bounds LocalBounds() { return m_Sprite != null ? m_Sprite.bounds : new Bounds(Vector3.zero, Vector3.zero); }
    }

    /// <summary>
    /// With no mesh behind it, a MeshRenderer's bounds are the base unit cube moved and scaled by
    /// its transform; Unity takes the box from the mesh.
    /// </summary>
    public class MeshRenderer : Renderer { }

    public sealed class MeshFilter : Component { }

    public sealed class LineRenderer : Renderer
    {
        Vector3[] m_Positions = { Vector3.zero, Vector3.forward };
        float m_StartWidth = 1f, m_EndWidth = 1f;

        public void SetVertexCount(int count) { Array.Resize(ref m_Positions, Math.Max(0, count)); }
        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= m_Positions.Length) { Debug.LogError("LineRenderer.SetPosition index out of bounds!"); return; }
            m_Positions[index] = position;
        }
        public Vector3 GetPosition(int index) { return m_Positions[index]; }
        public void SetWidth(float start, float end) { m_StartWidth = start; m_EndWidth = end; }
        public float startWidth { get { return m_StartWidth; } set { m_StartWidth = value; } }
        public float endWidth { get { return m_EndWidth; } set { m_EndWidth = value; } }
    }

    public sealed class TrailRenderer : Renderer
    {
        float m_Time = 5f;
        bool m_Autodestruct;

        public float time { get { return m_Time; } set { m_Time = value; } }
        /// <summary>
        /// The flag is only stored; in Unity a trail renderer with autodestruct on destroys its
        /// object once it has stood still for time seconds.
        /// </summary>
        public bool autodestruct { get { return m_Autodestruct; } set { m_Autodestruct = value; } }
    }

    public enum TextAlignment { Left = 0, Center = 1, Right = 2 }

    public sealed class TextMesh : Component
    {
        string m_Text = "";
        Color m_Color = Color.white;
        Font m_Font;
        int m_FontSize;
        TextAnchor m_Anchor = TextAnchor.UpperLeft;
        TextAlignment m_Alignment = TextAlignment.Left;
        float m_CharacterSize = 1f;

        public string text { get { return m_Text; } set { m_Text = value; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }
        public Font font { get { return m_Font; } set { m_Font = value; } }
        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
        public TextAnchor anchor { get { return m_Anchor; } set { m_Anchor = value; } }
        public TextAlignment alignment { get { return m_Alignment; } set { m_Alignment = value; } }
        public float characterSize { get { return m_CharacterSize; } set { m_CharacterSize = value; } }
    }

    public sealed class GUIText : Behaviour
    {
        string m_Text = "";
        Material m_Material;

        public string text { get { return m_Text; } set { m_Text = value; } }
        public Material material
        {
            get { if (m_Material == null) m_Material = new Material { name = "Font Material" }; return m_Material; }
            set { m_Material = value; }
        }
    }

    public sealed class Light : Behaviour
    {
        float m_Intensity = 1f, m_Range = 10f;
        Color m_Color = Color.white;

        public float intensity { get { return m_Intensity; } set { m_Intensity = value; } }
        public float range { get { return m_Range; } set { m_Range = value; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public sealed class RenderSettings : Object
    {
        static readonly Color DefaultAmbient = new Color(0.2f, 0.2f, 0.2f, 1f);

        public static Color ambientLight { get; set; } = DefaultAmbient;

        internal static void ResetState() { ambientLight = DefaultAmbient; }
    }
}
