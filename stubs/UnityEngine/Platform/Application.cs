// Stand-in for UnityEngine's Application: data folder, frame-rate setting, level loads and a quit flag the host reads.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>Environment variable that points persistentDataPath at another folder.</summary>
        public const string DataPathVariable = "UNITY_PERSISTENT_DATA_PATH";

        private static int s_TargetFrameRate = -1;

        /// <summary>Set by Quit(); the host ends its loop when it sees it.</summary>
        public static bool quitRequested { get; private set; }

        /// <summary>
        /// The folder named by UNITY_PERSISTENT_DATA_PATH if set, else DefaultCompany/Game under the
        /// user's local application data; created if missing.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable(DataPathVariable);
                if (string.IsNullOrEmpty(path))
                {
                    string root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
                    if (string.IsNullOrEmpty(root))
                    {
                        root = Path.GetTempPath();
                    }
                    path = Path.Combine(root, "DefaultCompany", "Game");
                }
                path = Path.GetFullPath(path).Replace('\\', '/').TrimEnd('/');
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static int targetFrameRate
        {
            get { return s_TargetFrameRate; }
            set { s_TargetFrameRate = value; }
        }

        public static void Quit()
        {
            quitRequested = true;
        }

        /// <summary>For the host: clears the quit flag before a new run.</summary>
        public static void ResetQuit()
        {
            quitRequested = false;
        }

        public static void LoadLevel(string name)
        {
            SceneManagement.SceneManager.LoadScene(name);
        }
    }
}
