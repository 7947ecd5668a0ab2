// Stand-in for Unity's Time (UnityEngine), written for this project: not Unity's code.
namespace UnityEngine
{
    // Set by PlayerLoop each frame.
    public static class Time
    {
        public static float deltaTime { get; internal set; }

        public static float time { get; internal set; }

        public static int frameCount { get; internal set; }
    }
}
