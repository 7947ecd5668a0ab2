// Stand-in for NGUI's UIEventTrigger, written for this project: not NGUI's code.
using System.Collections.Generic;
using UnityEngine;

/// <summary>The lists that UICamera runs when a touch presses, leaves, enters, releases or clicks
/// the collider on this object.</summary>
public class UIEventTrigger : MonoBehaviour
{
    public List<EventDelegate> onPress = new List<EventDelegate>();
    public List<EventDelegate> onRelease = new List<EventDelegate>();
    public List<EventDelegate> onDragOver = new List<EventDelegate>();
    public List<EventDelegate> onDragOut = new List<EventDelegate>();
    public List<EventDelegate> onClick = new List<EventDelegate>();
}
