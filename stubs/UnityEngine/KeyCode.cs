// Stand-in for UnityEngine.KeyCode (Unity's values, the keys used here).
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Return = 13,
        Escape = 27,
        Space = 32,
        A = 97,
        Menu = 319,
        Mouse0 = 323
    }
}
