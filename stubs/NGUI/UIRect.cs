// Stand-in for NGUI's UIRect (its anchors), written for this project: not NGUI's code.
using System;
using UnityEngine;

/// <summary>
/// Base of the widgets: four anchors, each an edge placed at a fraction (relative) of its target's
/// rect plus a pixel offset (absolute). ResetAndUpdateAnchors places the rect between the edges.
/// </summary>
public abstract class UIRect : MonoBehaviour
{
    [Serializable]
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;

        public AnchorPoint()
        {
        }

        public AnchorPoint(float relative)
        {
            this.relative = relative;
        }
    }

    public AnchorPoint leftAnchor = new AnchorPoint(0f);
    public AnchorPoint rightAnchor = new AnchorPoint(1f);
    public AnchorPoint bottomAnchor = new AnchorPoint(0f);
    public AnchorPoint topAnchor = new AnchorPoint(1f);

    public void ResetAndUpdateAnchors()
    {
        OnAnchor();
    }

    protected virtual void OnAnchor()
    {
    }
}
