// Stand-in for UnityEngine.Texture2D: a blank image; nothing is read from the screen.
namespace UnityEngine
{
    public class Texture2D : Texture
    {
        public Texture2D()
        {
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void Apply()
        {
        }

        // No pixels exist, so the encoded image is empty.
        public byte[] EncodeToPNG()
        {
            return new byte[0];
        }
    }
}
