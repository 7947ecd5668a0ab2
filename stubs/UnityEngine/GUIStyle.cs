// Stand-in for Unity's GUIStyle and GUIStyleState (UnityEngine), written for this project: not Unity's code.
namespace UnityEngine
{
    public class GUIStyle
    {
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public class GUIStyleState
    {
        public Color textColor;
    }
}
