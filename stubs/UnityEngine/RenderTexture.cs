// Stand-in for UnityEngine.RenderTexture: keeps its settings; never created on a GPU.
namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        public RenderTexture()
        {
        }

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth)
        {
            this.format = format;
        }

        public RenderTextureFormat format { get; set; }
        public bool useMipMap { get; set; }
        public bool isPowerOfTwo { get; set; }

        public bool IsCreated()
        {
            // Always false here; Unity reports true once the texture exists.
            return false;
        }

        public void Release()
        {
        }
    }
}
