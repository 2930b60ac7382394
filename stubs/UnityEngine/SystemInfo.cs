// Stand-in for UnityEngine.SystemInfo: a device that gives no unique identifier.
namespace UnityEngine
{
    public static class SystemInfo
    {
        public const string unsupportedIdentifier = "n/a";

        public static string deviceUniqueIdentifier => unsupportedIdentifier;
    }
}
