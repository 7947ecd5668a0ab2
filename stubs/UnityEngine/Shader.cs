// Stand-in for Unity's Shader (UnityEngine), written for this project: not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    // Nothing is drawn: the global shader values are only kept.
    public class Shader : Object
    {
        static readonly Dictionary<string, Color> globalColors = new Dictionary<string, Color>();
        static readonly Dictionary<string, float> globalFloats = new Dictionary<string, float>();

        Shader()
        {
        }

        public static void SetGlobalColor(string name, Color value)
        {
            globalColors[name] = value;
        }

        public static void SetGlobalFloat(string name, float value)
        {
            globalFloats[name] = value;
        }
    }
}
