// Stand-in for UnityEngine.Application: a release build playing on Android; Quit asks Engine to stop.
namespace UnityEngine
{
    public static class Application
    {
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        public static bool isPlaying { get { return true; } }

        public static string persistentDataPath { get; internal set; } = System.IO.Path.Combine(System.AppContext.BaseDirectory, "persistent");

        public static void Quit()
        {
            Engine.quitRequested = true;
        }
    }
}
