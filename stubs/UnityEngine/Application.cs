// Stand-in for Unity's UnityEngine.Application (engine not available here): data folders of this run, Quit, player facts.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }

    public enum SystemLanguage
    {
        Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7, Danish = 8,
        Dutch = 9, English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15, Greek = 16, Hebrew = 17,
        Hungarian = 18, Icelandic = 19, Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23, Latvian = 24, Lithuanian = 25,
        Norwegian = 26, Polish = 27, Portuguese = 28, Romanian = 29, Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33,
        Spanish = 34, Swedish = 35, Thai = 36, Turkish = 37, Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40,
        ChineseTraditional = 41, Unknown = 42
    }

    public static class Application
    {
        static string root;

        static string Folder(string sub)
        {
            if (root == null)
            {
                string env = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                root = string.IsNullOrEmpty(env) ? Path.Combine(Path.GetTempPath(), "spacegame_data") : env;
            }
            string path = sub == null ? root : Path.Combine(root, sub);
            Directory.CreateDirectory(path);
            return path.Replace('\\', '/');
        }

        public static string dataPath => Folder("Data");
        public static string persistentDataPath => Folder("persistent");
        public static string streamingAssetsPath => Folder(Path.Combine("Data", "StreamingAssets"));
        public static string temporaryCachePath => Folder("cache");

        public static bool isPlaying => true;
        public static bool isEditor => false;
        public static bool isFocused => true;
        public static RuntimePlatform platform =>
            OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer :
            OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
        public static string version => "1.0";
        public static string unityVersion => "2019.4.0f1";
        public static string productName => "Game";
        public static string companyName => "DefaultCompany";
        public static bool runInBackground { get; set; } = true;
        public static int targetFrameRate { get; set; } = -1;
        public static SystemLanguage systemLanguage => SystemLanguage.English;

        [Obsolete] public static int loadedLevel => SceneManagement.SceneManager.GetActiveScene().buildIndex;
        [Obsolete] public static string loadedLevelName => SceneManagement.SceneManager.GetActiveScene().name;

        public static void Quit() => Engine.ApplicationQuit();

        public static void OpenURL(string url) { }

        static readonly byte[] blank_png = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

        // Written at the end of the frame, as a rendered frame would be: a blank 1x1 picture.
        [Obsolete]
        public static void CaptureScreenshot(string filename) => CaptureScreenshot(filename, 1);

        [Obsolete]
        public static void CaptureScreenshot(string filename, int superSize)
        {
            Action write = () =>
            {
                string dir = Path.GetDirectoryName(Path.GetFullPath(filename));
                if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
                File.WriteAllBytes(filename, blank_png);
            };
            if (Engine.InFrame) Engine.end_of_frame_actions.Add(write);
            else write();
        }
    }
}
