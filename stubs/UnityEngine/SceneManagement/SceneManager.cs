// Stand-in for UnityEngine.SceneManagement: scenes are built by the host's registered builders; a load happens at the end of the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly List<(string name, Action build)> s_scenes = new List<(string, Action)>();
        static Scene s_active = new Scene { name = "", buildIndex = -1 };

        internal static void Register(string name, Action build)
        {
            int i = s_scenes.FindIndex(s => s.name == name);
            if (i >= 0)
            {
                s_scenes[i] = (name, build);
            }
            else
            {
                s_scenes.Add((name, build));
            }
        }

        internal static void SetActive(string name)
        {
            s_active = new Scene { name = name, buildIndex = s_scenes.FindIndex(s => s.name == name) };
        }

        internal static void Build(string name)
        {
            (string n, Action build) scene = s_scenes.Find(s => s.name == name);
            scene.build?.Invoke();
        }

        public static Scene GetActiveScene()
        {
            return s_active;
        }

        /// <summary>
        /// Unity also has LoadScene overloads that take a build index or a LoadSceneMode; this stub
        /// has only the by-name form, and it hands the name to Engine instead of loading it.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Engine.s_pendingScene = sceneName;
        }
    }
}
