// Stand-in for UnityEngine.SystemInfo: the facts of a mid-range phone.
namespace UnityEngine
{
    public static class SystemInfo
    {
        public static int systemMemorySize { get { return 3000; } }
        public static int graphicsMemorySize { get { return 1024; } }

        public static bool SupportsRenderTextureFormat(RenderTextureFormat format)
        {
            return true;
        }
    }
}
