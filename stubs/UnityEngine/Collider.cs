// Stand-in for UnityEngine.Collider: holds enabled; no contact is detected.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }
}
