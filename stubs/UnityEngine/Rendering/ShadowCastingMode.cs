// Stand-in for UnityEngine.Rendering.ShadowCastingMode: src names the namespace (FSMUtils.cs) but uses no type from it.
namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off = 0,
        On = 1,
        TwoSided = 2,
        ShadowsOnly = 3
    }
}
