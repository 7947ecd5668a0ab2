// Stand-in for Unity's Texture2D (UnityEngine), written for this project: not Unity's code.
namespace UnityEngine
{
    public class Texture2D : Texture
    {
    }
}
