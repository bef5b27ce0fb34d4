// Stand-in for UnityEngine.Projector: keeps its settings; projects nothing.
namespace UnityEngine
{
    public class Projector : Behaviour
    {
        public float nearClipPlane { get; set; } = 0.1f;
        public float farClipPlane { get; set; } = 100f;
        public bool orthographic { get; set; }
        public float orthoGraphicSize { get; set; } = 10f;
        public int ignoreLayers { get; set; }
        public Material material { get; set; }
    }
}
