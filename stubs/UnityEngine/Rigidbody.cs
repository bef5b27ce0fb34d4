// Stand-in for UnityEngine.Rigidbody: keeps what is set on it; no physics is simulated.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }

        public void MovePosition(Vector3 position)
        {
            transform.position = position;
        }

        // No simulation: a force changes nothing.
        public void AddForce(Vector3 force, ForceMode mode)
        {
        }
    }
}
