// Stand-in for UnityEngine.RuntimeAnimatorController: a blank animator controller asset.
namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
    }
}
