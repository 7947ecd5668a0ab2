// Stand-in for Unity's GUI (UnityEngine), written for this project: not Unity's code.
using System;

namespace UnityEngine
{
    // Nothing is drawn. A label's text is printed once, `GUI: <text>`, and not again while the
    // labels drawn keep the same text.
    public static class GUI
    {
        static string lastText;

        public static void Label(Rect position, string text, GUIStyle style)
        {
            if (text != lastText)
            {
                lastText = text;
                Console.Out.WriteLine("GUI: " + text);
            }
        }
    }
}
