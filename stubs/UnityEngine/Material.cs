// Stand-in for Unity's Material (UnityEngine), written for this project: not Unity's code.
namespace UnityEngine
{
    public class Material : Object
    {
    }
}
