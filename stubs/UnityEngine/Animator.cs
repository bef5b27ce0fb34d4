// Stand-in for UnityEngine.Animator: remembers the state last played and its speed; animates nothing.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private string state;

        public float speed { get; set; } = 1f;

        // A blank controller, as the prefab's animator would hold one.
        public RuntimeAnimatorController runtimeAnimatorController { get; set; } = new RuntimeAnimatorController();

        public void Play(string stateName)
        {
            state = stateName;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(state);
        }
    }
}
