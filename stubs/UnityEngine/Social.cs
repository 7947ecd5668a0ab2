// Stand-in for Unity's Social and ILocalUser (UnityEngine, UnityEngine.SocialPlatforms), written for this project: not Unity's code.
using System;
using System.Globalization;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    // The sign-in service's stand-in: signing in always succeeds, as "Player". Once signed in,
    // each report is printed and answered with success; before, it is answered with failure.
    public static class Social
    {
        static readonly LocalUser user = new LocalUser();

        public static ILocalUser localUser
        {
            get { return user; }
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (user.authenticated)
            {
                Console.Out.WriteLine("Social: score " + score.ToString(CultureInfo.InvariantCulture) + " to " + board);
            }
            if (callback != null)
            {
                callback(user.authenticated);
            }
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (user.authenticated)
            {
                Console.Out.WriteLine("Social: achievement " + achievementID + " " + progress.ToString(CultureInfo.InvariantCulture));
            }
            if (callback != null)
            {
                callback(user.authenticated);
            }
        }

        sealed class LocalUser : ILocalUser
        {
            public string userName { get; private set; }

            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                userName = "Player";
                Console.Out.WriteLine("Social: signed in as " + userName);
                if (callback != null)
                {
                    callback(true);
                }
            }
        }
    }
}
