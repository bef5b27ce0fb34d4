// Stand-in for UnityEngine.AnimatorStateInfo: names the state an Animator last played.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        private readonly string state;

        public AnimatorStateInfo(string state)
        {
            this.state = state;
        }

        public bool IsName(string name)
        {
            return state == name;
        }
    }
}
