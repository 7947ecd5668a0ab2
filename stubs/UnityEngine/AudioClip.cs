// Stand-in for Unity's AudioClip (UnityEngine), written for this project: not Unity's code.
namespace UnityEngine
{
    // No samples: a clip is known by its name.
    public class AudioClip : Object
    {
    }
}
