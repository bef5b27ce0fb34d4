// Stand-in for UnityEngine.SphereCollider: holds its radius.
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
    }
}
