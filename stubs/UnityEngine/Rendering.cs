// Stand-in for the Unity engine (UnityEngine): rendering (Renderer, LineRenderer, Material, Mesh, MeshFilter, Sprite, ParticleSystem, Camera, Canvas); state only, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite() { }
    }

    public class Material : Object
    {
        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        internal Renderer owner;   // the renderer this instance belongs to (see Renderer.material)

        public Material() { }

        // Instantiate gives an unowned copy with its own property values.
        protected internal override Object CloneAsset()
        {
            Material m = (Material)base.CloneAsset();
            m.colors = new Dictionary<string, Color>(colors);
            m.owner = null;
            return m;
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }

        // Unset colours read white.
        public Color GetColor(string propertyName) { Color c; return colors.TryGetValue(propertyName, out c) ? c : new Color(1f, 1f, 1f, 1f); }

        public void SetTextureOffset(string propertyName, Vector2 offset) { }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        [SerializeField] Material m_Material;

        // As in Unity, reading gives this renderer its own copy of a shared material (a blank one if none).
        public Material material
        {
            get
            {
                if (m_Material == null) m_Material = new Material();
                else if (m_Material.owner != this) m_Material = (Material)m_Material.CloneAsset();
                m_Material.owner = this;
                return m_Material;
            }
            set { m_Material = value; if (value != null && value.owner == null) value.owner = this; }
        }
    }

    public class LineRenderer : Renderer
    {
        public bool useWorldSpace = true;
        Vector3[] positions = new Vector3[2];

        public float startWidth { get; private set; }

        public void SetColors(Color start, Color end) { }
        public void SetWidth(float start, float end) { startWidth = start; }
        public void SetVertexCount(int count) { System.Array.Resize(ref positions, count); }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public Vector3 GetPosition(int index) { return positions[index]; }
    }

    public class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];

        public Mesh() { }

        // Like Unity, the array is copied in and out.
        public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = (Vector3[])value.Clone(); } }
        public int vertexCount { get { return verts.Length; } }
    }

    public class MeshFilter : Component
    {
        [SerializeField] Mesh m_Mesh;

        public Mesh mesh
        {
            get { if (m_Mesh == null) m_Mesh = new Mesh(); return m_Mesh; }
            set { m_Mesh = value; }
        }
    }

    public class ParticleSystem : Component
    {
        public float startSize = 1f;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Camera : Behaviour
    {
        // Plain top-down projection: world x,z around the camera's position map to screen pixels
        // (10 per unit) around the screen centre; z is the height below the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(Screen.width / 2f + (position.x - c.x) * 10f, Screen.height / 2f + (position.z - c.z) * 10f, c.y - position.y);
        }
    }

    public class Canvas : Behaviour
    {
    }
}
