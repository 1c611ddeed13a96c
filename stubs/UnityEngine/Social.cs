// Stand-in for Unity's Social API (UnityEngine.Social and the UnityEngine.SocialPlatforms interfaces): the
// calls go to the active platform. Until a plug-in sets one (Social.Active), the platform is the one Unity
// has on Android with no service: nobody signs in and nothing is reported.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowAchievementsUI();
        void Authenticate(ILocalUser user, Action<bool> callback);
    }
}

namespace UnityEngine
{
    using UnityEngine.SocialPlatforms;

    public static class Social
    {
        static ISocialPlatform s_active;

        public static ISocialPlatform Active
        {
            get { return s_active ?? (s_active = new NoSocialPlatform()); }
            set { s_active = value; }
        }

        public static ILocalUser localUser { get { return Active.localUser; } }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }

        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }

        // No social service: sign-in and reports fail.
        sealed class NoSocialPlatform : ISocialPlatform, ILocalUser
        {
            public ILocalUser localUser { get { return this; } }
            public string userName { get { return ""; } }
            public string id { get { return ""; } }
            public bool authenticated { get { return false; } }

            public void Authenticate(Action<bool> callback) { Authenticate(this, callback); }

            public void Authenticate(ILocalUser user, Action<bool> callback)
            {
                Debug.Log("Social: no social platform, not signed in");
                if (callback != null) callback(false);
            }

            public void ReportProgress(string achievementID, double progress, Action<bool> callback)
            {
                if (callback != null) callback(false);
            }

            public void ShowAchievementsUI() { }
        }
    }
}
