// Stand-in for Unity Ads' ShowOptions (UnityEngine.Advertisements), written for this project: not Unity's code.
using System;

namespace UnityEngine.Advertisements
{
    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }
}
