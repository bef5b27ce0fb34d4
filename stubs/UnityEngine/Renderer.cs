// Stand-in for UnityEngine.Renderer: holds enabled and its material; draws nothing.
namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material mat;

        public bool enabled { get; set; } = true;

        // A blank material when none was set, as the mesh's own material would be.
        public Material material
        {
            get { return mat ?? (mat = new Material()); }
            set { mat = value; }
        }

        // A point box at the object's position (no mesh exists).
        public Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }
}
