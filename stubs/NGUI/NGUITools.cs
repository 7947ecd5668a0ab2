// Stand-in for NGUI's NGUITools, written for this project: not NGUI's code.
using UnityEngine;

public static class NGUITools
{
    /// <summary>Gives the object a BoxCollider2D (its own if it has one) covering its widget's
    /// rect: width x height, offset from the pivot to the rect's centre. Nothing without a widget.</summary>
    public static BoxCollider2D AddWidgetCollider(GameObject go)
    {
        UIWidget widget = go != null ? go.GetComponent<UIWidget>() : null;
        if (widget == null)
        {
            return null;
        }
        BoxCollider2D box = go.GetComponent<BoxCollider2D>();
        if (box == null)
        {
            box = go.AddComponent<BoxCollider2D>();
        }
        Vector2 po = UIWidget.PivotOffset(widget.pivot);
        box.size = new Vector2(widget.width, widget.height);
        box.offset = new Vector2((0.5f - po.x) * widget.width, (0.5f - po.y) * widget.height);
        return box;
    }
}
