// Stand-in for UnityEngine.Input and KeyCode: a touch device with no keyboard, so no key is ever down.
namespace UnityEngine
{
    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => false;
    }

    public enum KeyCode
    {
        None = 0,
        A = 97
    }
}
