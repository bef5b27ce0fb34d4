// Stand-in for UnityEngine.AndroidJavaClass: a Java class; UnityPlayer.currentActivity is the plugin stand-in.
namespace UnityEngine
{
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
            {
                return (FieldType)(object)PluginActivity.current;
            }
            return default(FieldType);
        }
    }
}
