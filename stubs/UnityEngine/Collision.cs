// Stand-in for UnityEngine.Collision: a contact, built by the host or a test to deliver OnCollisionEnter.
namespace UnityEngine
{
    public class Collision
    {
        public Collision(GameObject other)
        {
            gameObject = other;
        }

        public GameObject gameObject { get; private set; }

        public Transform transform { get { return gameObject.transform; } }
    }
}
