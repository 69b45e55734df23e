// Stand-in for UnityEngine's Renderer: what draws an object; keeps its materials and flags (nothing is drawn).
namespace UnityEngine
{
    public abstract class Renderer : Component
    {
        [SerializeField] Material[] mMaterials = new Material[0];

        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public int sortingLayerID;
        public bool receiveShadows = true;

        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }

        public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        public Material sharedMaterial
        {
            get { return mMaterials.Length > 0 ? mMaterials[0] : null; }
            set { if (mMaterials.Length == 0) mMaterials = new Material[1]; mMaterials[0] = value; }
        }

        public Material material
        {
            get
            {
                // Returns the shared material itself, whereas Unity gives this renderer its own
                // copy of it.
                if (mMaterials.Length == 0 || mMaterials[0] == null) sharedMaterial = new Material(Shader.Find("Standard"));
                return mMaterials[0];
            }
            set { sharedMaterial = value; }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])mMaterials.Clone(); }
            set { mMaterials = value != null ? (Material[])value.Clone() : new Material[0]; }
        }

        public Material[] materials
        {
            get { return (Material[])mMaterials.Clone(); }
            set { mMaterials = value != null ? (Material[])value.Clone() : new Material[0]; }
        }
    }
}
