// Stand-in for UnityEngine.SceneManagement.SceneManager, Scene and LoadSceneMode: scenes are builders the host registers.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        internal Scene(int buildIndex, string name)
        {
            this.buildIndex = buildIndex;
            this.name = name;
        }

        public int buildIndex { get; }
        public string name { get; }
    }

    public static class SceneManager
    {
        static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        static readonly List<AsyncOperation> pending = new List<AsyncOperation>();
        static Scene active = new Scene(-1, "");

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        // host side: the scenes in the build settings, each with the code that builds its objects
        public static void Register(int buildIndex, string name, Action build) => scenes[buildIndex] = (name, build);

        public static Scene GetActiveScene() => active;

        /// <summary>
        /// Loads inside the call, destroying the current objects and running the builder at once,
        /// whereas Unity's LoadScene finishes only in the next frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) => Load(Find(sceneBuildIndex, null));
        public static void LoadScene(string sceneName) => Load(Find(-1, sceneName));

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadAsync(Find(sceneBuildIndex, null));
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadAsync(Find(-1, sceneName));

        static int Find(int index, string name)
        {
            if (name == null)
            {
                if (scenes.ContainsKey(index)) return index;
                Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings.");
                return -1;
            }
            // Matches the registered name only, whereas Unity also accepts a scene path.
            foreach (var kv in scenes)
                if (kv.Value.name == name) return kv.Key;
            Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
            return -1;
        }

        static void Load(int index)
        {
            if (index < 0) return;
            Engine.DestroySceneObjects();
            active = new Scene(index, scenes[index].name);
            scenes[index].build?.Invoke();
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }

        static AsyncOperation LoadAsync(int index)
        {
            if (index < 0) return null;
            var op = new AsyncOperation { requestFrame = Time.frameCount };
            op.activate = () => Load(index);
            pending.Add(op);
            return op;
        }

        // called by the engine loop once a frame: loading takes a frame, then the scene waits for allowSceneActivation
        internal static void Tick()
        {
            if (pending.Count == 0) return;
            AsyncOperation op = pending[0];
            if (op.requestFrame >= Time.frameCount) return;
            op.progress = 0.9f;
            if (!op.allowSceneActivation) return;
            pending.RemoveAt(0);
            op.activate();
            op.progress = 1f;
            op.isDone = true;
        }

        // called by Engine.Reset
        internal static void ResetWorld()
        {
            pending.Clear();
            active = new Scene(-1, "");
            sceneLoaded = null;
        }
    }
}
