// Stand-in for NGUI's UIWidget, written for this project: not NGUI's code.
using UnityEngine;

/// <summary>
/// A rectangle of width x height pixels around the object's position, placed by its pivot, drawn
/// at a depth with a colour. Nothing is drawn here: the state is what the game and the start read.
/// </summary>
public class UIWidget : UIRect
{
    // The place in the 3 x 3 grid, row by row from the top left, that PivotOffset reads.
    public enum Pivot
    {
        TopLeft = 0,
        Center = 4,
    }

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth;

    public Color color { get { return mColor; } set { mColor = value; } }
    public float alpha { get { return mColor.a; } set { mColor.a = value; } }
    public Pivot pivot { get { return mPivot; } set { mPivot = value; } }
    public int width { get { return mWidth; } set { mWidth = value; } }
    public int height { get { return mHeight; } set { mHeight = value; } }
    public int depth { get { return mDepth; } set { mDepth = value; } }

    /// <summary>Where the pivot sits in the rect: x 0 left .. 1 right, y 0 bottom .. 1 top.</summary>
    internal static Vector2 PivotOffset(Pivot p)
    {
        int column = (int)p % 3;
        int row = (int)p / 3;
        return new Vector2(column * 0.5f, 1f - row * 0.5f);
    }

    /// <summary>
    /// An axis follows its anchors when one of them has a target or an offset. The frame is the
    /// target's widget rect (a point at the target when it has no widget); with no target, the
    /// parent's widget rect, else the parent's origin (so the edges are the bare offsets). The
    /// widget gets the size between the edges and its pivot is moved to its place between them.
    /// </summary>
    protected override void OnAnchor()
    {
        Vector2 po = PivotOffset(mPivot);
        Vector3 pos = transform.localPosition;
        float xMin, xMax, yMin, yMax;
        if (leftAnchor.target != null || rightAnchor.target != null || leftAnchor.absolute != 0 || rightAnchor.absolute != 0)
        {
            Frame(leftAnchor.target != null ? leftAnchor.target : rightAnchor.target, out xMin, out xMax, out yMin, out yMax);
            float left = xMin + (xMax - xMin) * leftAnchor.relative + leftAnchor.absolute;
            float right = xMin + (xMax - xMin) * rightAnchor.relative + rightAnchor.absolute;
            mWidth = System.Math.Max(0, (int)System.Math.Round(right - left));
            pos.x = left + po.x * mWidth;
        }
        if (bottomAnchor.target != null || topAnchor.target != null || bottomAnchor.absolute != 0 || topAnchor.absolute != 0)
        {
            Frame(bottomAnchor.target != null ? bottomAnchor.target : topAnchor.target, out xMin, out xMax, out yMin, out yMax);
            float bottom = yMin + (yMax - yMin) * bottomAnchor.relative + bottomAnchor.absolute;
            float top = yMin + (yMax - yMin) * topAnchor.relative + topAnchor.absolute;
            mHeight = System.Math.Max(0, (int)System.Math.Round(top - bottom));
            pos.y = bottom + po.y * mHeight;
        }
        transform.localPosition = pos;
    }

    /// <summary>The anchor frame's rect in the space of this widget's parent.</summary>
    void Frame(Transform target, out float xMin, out float xMax, out float yMin, out float yMax)
    {
        Transform parent = transform.parent;
        Transform frame = target != null ? target : parent;
        xMin = xMax = yMin = yMax = 0f;
        if (frame == null)
        {
            return;
        }
        UIWidget w = frame.GetComponent<UIWidget>();
        if (target == null && w == null)
        {
            return;
        }
        Vector2 po = w != null ? PivotOffset(w.pivot) : new Vector2(0f, 0f);
        float fw = w != null ? w.width : 0f;
        float fh = w != null ? w.height : 0f;
        Vector3 a = frame.TransformPoint(new Vector3(-po.x * fw, -po.y * fh, 0f));
        Vector3 b = frame.TransformPoint(new Vector3((1f - po.x) * fw, (1f - po.y) * fh, 0f));
        if (parent != null)
        {
            a = parent.InverseTransformPoint(a);
            b = parent.InverseTransformPoint(b);
        }
        xMin = System.Math.Min(a.x, b.x);
        xMax = System.Math.Max(a.x, b.x);
        yMin = System.Math.Min(a.y, b.y);
        yMax = System.Math.Max(a.y, b.y);
    }
}
