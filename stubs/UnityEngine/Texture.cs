// Stand-in for UnityEngine.Texture: a blank image of a size.
namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }
}
