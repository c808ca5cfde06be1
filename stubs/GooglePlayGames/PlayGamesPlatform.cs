// Stand-in for Google Play Games: Activate installs it as Unity's social platform. Sign-in signs in the
// device's account named by PLAY_GAMES_ACCOUNT (its name is the user's name and id); with no account
// named, sign-in is refused and the user stays anonymous.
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
            private string _account = string.Empty;

            public string userName
            {
                get { return _account; }
            }

            public string id
            {
                get { return _account; }
            }

            public bool authenticated
            {
                get { return _account.Length > 0; }
            }

            public void Authenticate(Action<bool> callback)
            {
                _account = Environment.GetEnvironmentVariable("PLAY_GAMES_ACCOUNT") ?? string.Empty;
                Debug.Log(authenticated ? "Play Games sign-in: " + _account : "Play Games sign-in: no account on this device (PLAY_GAMES_ACCOUNT)");
                if (callback != null)
                    callback(authenticated);
            }
        }
    }
}
