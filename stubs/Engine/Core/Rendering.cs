// Stand-in for the engine's renderers: Renderer, MeshRenderer, SkinnedMeshRenderer, MeshFilter and TextMesh.
// Nothing is drawn; they keep their materials, mesh and text. Renderer.material gives this renderer its own
// copy of the shared material on first use, as the engine does.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] internal Material[] m_Materials = new Material[1];
        [SerializeField] internal bool m_Enabled = true;
        bool m_Instanced;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        /// <summary>
        /// This is true while the renderer is enabled and its object active, whereas Unity's
        /// isVisible means some camera actually sees the renderer.
        /// </summary>
        public bool isVisible { get { return m_Enabled && gameObject.activeInHierarchy; } }
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public bool receiveShadows { get; set; }
        /// <summary>
        /// The box here sits at the object's position and is sized by its world scale, whereas
        /// Unity gives the world bounds of the rendered mesh.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; m_Instanced = false; }
        }

        public Material material
        {
            get
            {
                if (m_Materials.Length == 0) m_Materials = new Material[1];
                if (!m_Instanced || m_Materials[0] == null)
                {
                    Material shared = m_Materials[0];
                    m_Materials[0] = shared != null ? new Material(shared) { name = shared.name + " (Instance)" } : new Material { name = "Default-Material (Instance)" };
                    m_Instanced = true;
                }
                return m_Materials[0];
            }
            set
            {
                if (m_Materials.Length == 0) m_Materials = new Material[1];
                m_Materials[0] = value;
                m_Instanced = true;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = (Material[])value.Clone(); m_Instanced = false; }
        }

        public Material[] materials
        {
            get
            {
                Material first = material;
                for (int i = 1; i < m_Materials.Length; i++)
                    if (m_Materials[i] != null && !m_Materials[i].name.EndsWith(" (Instance)")) m_Materials[i] = new Material(m_Materials[i]) { name = m_Materials[i].name + " (Instance)" };
                return (Material[])m_Materials.Clone();
            }
            set { m_Materials = (Material[])value.Clone(); m_Instanced = true; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
        public Transform rootBone { get; set; }
        public Transform[] bones { get; set; } = new Transform[0];
    }

    public sealed class MeshFilter : Component
    {
        [SerializeField] Mesh m_Mesh;
        bool m_Instanced;

        public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; m_Instanced = false; } }

        public Mesh mesh
        {
            get
            {
                if (!m_Instanced)
                {
                    Mesh copy = m_Mesh == null ? new Mesh() : (Mesh)Object.Instantiate(m_Mesh);
                    copy.name = (m_Mesh != null ? m_Mesh.name : "") + " Instance";
                    m_Mesh = copy;
                    m_Instanced = true;
                }
                return m_Mesh;
            }
            set { m_Mesh = value; m_Instanced = true; }
        }
    }

    public enum TextAlignment { Left = 0, Center = 1, Right = 2 }

    public sealed class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public float characterSize { get; set; } = 1f;
        public float lineSpacing { get; set; } = 1f;
        public float offsetZ { get; set; }
        public TextAnchor anchor { get; set; }
        public TextAlignment alignment { get; set; }
        public float tabSize { get; set; } = 4f;
        public bool richText { get; set; } = true;
        public Color color { get; set; } = Color.white;
    }
}
