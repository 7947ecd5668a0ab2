// Stand-in for Unity's TextAsset (UnityEngine), written for this project: not Unity's code.
using System.IO;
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

        // UTF-8, a byte order mark dropped.
        public string text
        {
            get
            {
                using (StreamReader reader = new StreamReader(new MemoryStream(content), Encoding.UTF8, true))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        public byte[] bytes
        {
            get { return (byte[])content.Clone(); }
        }
    }
}
