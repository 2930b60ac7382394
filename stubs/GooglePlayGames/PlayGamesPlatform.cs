// Stands in for Google Play Games' PlayGamesPlatform: never signed in, so every report answers false.
using System;
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        private static PlayGamesPlatform instance;

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                    instance = new PlayGamesPlatform();
                return instance;
            }
        }

        private PlayGamesPlatform()
        {
        }

        public static PlayGamesPlatform Activate()
        {
            // Only a log line happens here, unlike the plugin's Activate, which also makes this
            // instance Social.Active.
            Debug.Log("PlayGamesPlatform: activated");
            return Instance;
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Debug.Log("PlayGamesPlatform: not signed in, score " + score + " for " + board + " not reported");
            if (callback != null)
                callback(false);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Debug.Log("PlayGamesPlatform: not signed in, progress " + progress + " for " + achievementID + " not reported");
            if (callback != null)
                callback(false);
        }
    }
}
