// Stand-in for UnityEngine's renderers, MeshFilter, LineRenderer and Projector (Unity engine, not available here): they hold materials and settings; nothing is drawn.
namespace UnityEngine
{
    // A renderer starts with one blank material. Reading material or materials gives the renderer its own copies
    // (once), as Unity does; sharedMaterial(s) are the assets themselves.
    public class Renderer : Component
    {
        Material[] mats = { new Material() };
        bool own;

        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get { return mats.Length > 0 ? mats[0] : null; }
            set { Set(value, false); }
        }
        public Material material
        {
            get { MakeOwn(); return sharedMaterial; }
            set { Set(value, true); }
        }
        public Material[] materials
        {
            get { MakeOwn(); return (Material[])mats.Clone(); }
            set { mats = value == null ? new Material[0] : (Material[])value.Clone(); own = true; }
        }

        void Set(Material m, bool owned)
        {
            if (mats.Length == 0) mats = new Material[1];
            mats[0] = m;
            own = owned;
        }

        void MakeOwn()
        {
            if (own) return;
            for (int i = 0; i < mats.Length; i++)
                if (mats[i] != null) mats[i] = new Material(mats[i]) { name = mats[i].name + " (Instance)" };
            own = true;
        }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer { }

    public class MeshFilter : Component { }

    public class LineRenderer : Renderer
    {
        public bool useWorldSpace { get; set; } = true;

        public void SetVertexCount(int count) { }
        public void SetPosition(int index, Vector3 position) { }
        public void SetColors(Color start, Color end) { }
    }

    public class Projector : Behaviour
    {
        public float orthographicSize { get; set; } = 10f;
    }
}
