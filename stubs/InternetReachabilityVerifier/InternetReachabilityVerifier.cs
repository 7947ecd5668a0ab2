// Stand-in for the InternetReachabilityVerifier asset's behaviour, written for this project: not the asset's code.
// Reachable unless the environment variable INTERNET_OFFLINE is "1" (read on every look).
using System;
using UnityEngine;

public class InternetReachabilityVerifier : MonoBehaviour
{
    public enum Status
    {
        NetVerified,
        NotReachable
    }

    public Status status
    {
        get { return Environment.GetEnvironmentVariable("INTERNET_OFFLINE") == "1" ? Status.NotReachable : Status.NetVerified; }
    }
}
