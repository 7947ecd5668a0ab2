// Stand-in for Unity's TextAsset (UnityEngine), written for this project: not Unity's code.
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] content;

        public TextAsset(string text)
        {
            content = Encoding.UTF8.GetBytes(text);
        }

        internal TextAsset(byte[] bytes)
        {
            content = bytes;
        }

        public byte[] bytes
        {
            get { return (byte[])content.Clone(); }
        }
    }
}
