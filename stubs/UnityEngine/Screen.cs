// Stand-in for UnityEngine.Screen: a 1280x720 phone held upright, as this portrait game runs (width 720, height 1280).
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get { return 720; } }

        public static int height { get { return 1280; } }
    }
}
