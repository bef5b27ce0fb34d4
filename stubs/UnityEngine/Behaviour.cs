// Stand-in for UnityEngine.Behaviour: enabled; on a MonoBehaviour, switching it calls OnEnable/OnDisable.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool enabledField = true;

        public Behaviour() { }

        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (enabledField == value)
                    return;
                enabledField = value;
                if (this is MonoBehaviour mb)
                    Engine.EnabledChanged(mb);
            }
        }
    }
}
