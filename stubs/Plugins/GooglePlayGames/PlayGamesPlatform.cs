// Stand-in for Google Play Games' Unity platform (GooglePlayGames.PlayGamesPlatform): there is no Play Games
// service here. Activate makes it Unity's active social platform; sign-in always reports not signed in, so
// nothing is reported; each call is logged.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform s_instance;
        readonly LocalUser m_user;

        PlayGamesPlatform() { m_user = new LocalUser(this); }

        public static PlayGamesPlatform Instance { get { return s_instance ?? (s_instance = new PlayGamesPlatform()); } }

        public static PlayGamesPlatform Activate()
        {
            Debug.Log("PlayGamesPlatform.Activate");
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser { get { return m_user; } }

        /// <summary>
        /// Calls back false at once without trying to sign in, unlike Google Play Games, whose
        /// Authenticate runs the Play Games sign-in and passes on whether it succeeded.
        /// </summary>
        public void Authenticate(ILocalUser user, Action<bool> callback)
        {
            Debug.Log("PlayGamesPlatform.Authenticate: not signed in");
            if (callback != null) callback(false);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Debug.Log("PlayGamesPlatform.ReportProgress " + achievementID + " " + progress + ": not signed in");
            if (callback != null) callback(false);
        }

        public void ShowAchievementsUI() { Debug.Log("PlayGamesPlatform.ShowAchievementsUI: not signed in"); }

        public void SignOut() { Debug.Log("PlayGamesPlatform.SignOut"); }

        sealed class LocalUser : ILocalUser
        {
            readonly PlayGamesPlatform m_platform;

            public LocalUser(PlayGamesPlatform platform) { m_platform = platform; }

            public string userName { get { return ""; } }
            public string id { get { return ""; } }
            public bool authenticated { get { return false; } }
            public void Authenticate(Action<bool> callback) { m_platform.Authenticate(this, callback); }
        }
    }
}
