// Stand-in for NGUI's RealTime, written for this project: not NGUI's code.
using UnityEngine;

/// <summary>Frame time for UI animation; time scale is never changed here, so it is Time's.</summary>
public static class RealTime
{
    public static float deltaTime { get { return Time.deltaTime; } }
}
