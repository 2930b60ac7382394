// Stand-in for UnityEngine.Application, RuntimePlatform and SystemLanguage: an Android player whose data folder the host chooses.
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string dataPath = Path.Combine(Path.GetTempPath(), "unity-player-data");

        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static string version => "1.0";
        public static string identifier => "com.example.royalstrike";
        public static int targetFrameRate { get; set; } = -1;

        // the host sets these: the device language and the folder PlayerPrefs lives in
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        public static string persistentDataPath
        {
            get => dataPath;
            set => dataPath = value;
        }

        // read by the host: Quit was asked for
        public static bool quitRequested { get; set; }

        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);

        public static void Quit() => quitRequested = true;
    }

    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        IPhonePlayer = 8,
        Android = 11
    }

    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
        Japanese = 22,
        Korean = 23,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
        Unknown = 42
    }
}
