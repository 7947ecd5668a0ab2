// Stand-in for Unity's Screen and SleepTimeout (UnityEngine), written for this project: not Unity's code.
namespace UnityEngine
{
    // A portrait phone screen of 720 x 1280 pixels.
    public static class Screen
    {
        public static int width
        {
            get { return 720; }
        }

        public static int height
        {
            get { return 1280; }
        }

        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }
}
