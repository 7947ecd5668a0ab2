// Stand-in for Unity's Application and NetworkReachability (UnityEngine), written for this project: not Unity's code.
using System;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork,
    }

    public static class Application
    {
        // Offline when the environment variable INTERNET_OFFLINE is 1.
        public static NetworkReachability internetReachability
        {
            get
            {
                return Environment.GetEnvironmentVariable("INTERNET_OFFLINE") == "1"
                    ? NetworkReachability.NotReachable
                    : NetworkReachability.ReachableViaLocalAreaNetwork;
            }
        }

        public static void Quit()
        {
            PlayerLoop.RequestQuit();
        }

        public static void OpenURL(string url)
        {
            Console.Out.WriteLine("OpenURL: " + url);
        }
    }
}
