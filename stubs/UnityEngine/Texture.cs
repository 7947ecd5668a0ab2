// Stand-in for Unity's Texture (UnityEngine), written for this project: not Unity's code.
namespace UnityEngine
{
    // No pixels: a picture is known by its name.
    public class Texture : Object
    {
    }
}
