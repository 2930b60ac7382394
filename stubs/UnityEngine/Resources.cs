// Stand-in for UnityEngine.Resources: Load returns the asset the host registered under that path.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        // host side: what a Resources folder holds
        public static void Register(string path, Object asset) => assets[path] = asset;

        public static Object Load(string path) => assets.TryGetValue(path, out Object asset) && asset != null ? asset : null;

        public static T Load<T>(string path) where T : Object => Load(path) as T;
    }
}
