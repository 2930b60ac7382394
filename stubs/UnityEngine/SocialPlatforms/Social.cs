// Stands in for UnityEngine.Social: a local user who is never signed in; the platform UIs only log.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        private static readonly ILocalUser user = new LocalUser();

        public static ILocalUser localUser
        {
            get { return user; }
        }

        public static void ShowAchievementsUI()
        {
            Debug.Log("Social: achievements UI (not signed in, nothing shown)");
        }

        public static void ShowLeaderboardUI()
        {
            Debug.Log("Social: leaderboard UI (not signed in, nothing shown)");
        }

        private class LocalUser : ILocalUser
        {
            public bool authenticated
            {
                get { return false; }
            }

            public void Authenticate(Action<bool> callback)
            {
                // Always fails at once, whereas Unity's result comes from the platform's sign-in.
                Debug.Log("Social: sign-in failed, no platform");
                if (callback != null)
                    callback(false);
            }
        }
    }
}
