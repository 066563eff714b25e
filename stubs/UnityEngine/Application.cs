// Stand-in for Unity's UnityEngine.Application (engine not available here): data folders of this run, Quit, player facts.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string root;

        static string Folder(string sub)
        {
            if (root == null)
            {
                string env = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                // Unlike Unity's fixed folders, both paths sit under this one root and are created
                // when read.
                root = string.IsNullOrEmpty(env) ? Path.Combine(Path.GetTempPath(), "spacegame_data") : env;
            }
            string path = sub == null ? root : Path.Combine(root, sub);
            Directory.CreateDirectory(path);
            return path.Replace('\\', '/');
        }

        public static string dataPath => Folder("Data");
        public static string persistentDataPath => Folder("persistent");

        [Obsolete] public static int loadedLevel => SceneManagement.SceneManager.GetActiveScene().buildIndex;

        public static void Quit() => Engine.ApplicationQuit();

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
