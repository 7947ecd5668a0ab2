// Stand-in for Unity Ads' ShowResult (UnityEngine.Advertisements), written for this project: not Unity's code.
namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Finished
    }
}
