// Stand-in for Unity's AndroidJavaObject (UnityEngine), written for this project: not Unity's code.
namespace UnityEngine
{
    // Only the type: there is no Java side here.
    public class AndroidJavaObject
    {
    }
}
