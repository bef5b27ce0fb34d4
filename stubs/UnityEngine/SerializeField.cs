// Stand-in for UnityEngine.SerializeField: marks a private field as inspector-serialized (the placeholder filler and Instantiate read it).
namespace UnityEngine
{
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public sealed class SerializeField : System.Attribute
    {
    }
}
