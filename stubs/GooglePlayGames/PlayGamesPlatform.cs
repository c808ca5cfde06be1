// Stand-in for Google Play Games: Activate installs it as Unity's social platform. No Play
// Games service runs on this machine, so sign-in is refused and the user stays anonymous.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        private static PlayGamesPlatform _instance;

        public static PlayGamesPlatform Instance
        {
            get { return _instance ?? (_instance = new PlayGamesPlatform()); }
        }

        public ILocalUser localUser { get; } = new PlayGamesLocalUser();

        /// <summary>
        /// Makes Play Games the platform behind Social.
        /// </summary>
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        private sealed class PlayGamesLocalUser : ILocalUser
        {
            public string userName
            {
                get { return string.Empty; }
            }

            public string id
            {
                get { return string.Empty; }
            }

            public bool authenticated
            {
                get { return false; }
            }

            public void Authenticate(Action<bool> callback)
            {
                Debug.Log("Play Games sign-in: no Play Games service on this machine");
                if (callback != null)
                    callback(false);
            }
        }
    }
}
