// Stand-in for NGUI's UICamera (its touch dispatch), written for this project: not NGUI's code.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Turns screen touches into the UIEventTrigger lists of the collider under them. A touch hits
/// the topmost enabled BoxCollider2D of an active object: the highest UIWidget depth on the
/// object (0 without one), ties going to the object made last.
/// </summary>
public class UICamera : MonoBehaviour
{
    public static Vector2 lastTouchPosition;

    static Camera mCamera;
    static bool mHeld;
    static GameObject mPressed;
    static GameObject mHovered;

    /// <summary>The camera that maps the colliders to the screen; Camera.main unless set.</summary>
    public static Camera currentCamera
    {
        get { return mCamera != null ? mCamera : Camera.main; }
        set { mCamera = value; }
    }

    /// <summary>A touch goes down: the object under it is pressed and hovered, and gets onPress.</summary>
    public static void Press(Vector2 screenPoint)
    {
        lastTouchPosition = screenPoint;
        GameObject hit = HitTest(screenPoint);
        mHeld = true;
        mPressed = hit;
        mHovered = hit;
        Fire(hit, t => t.onPress);
    }

    /// <summary>The touch moves: while it holds a pressed object, the object it leaves gets
    /// onDragOut and the one it enters onDragOver.</summary>
    public static void Move(Vector2 screenPoint)
    {
        lastTouchPosition = screenPoint;
        GameObject hit = HitTest(screenPoint);
        if (ReferenceEquals(hit, mHovered))
        {
            return;
        }
        GameObject old = mHovered;
        mHovered = hit;
        if (mHeld && mPressed != null)
        {
            Fire(old, t => t.onDragOut);
            Fire(hit, t => t.onDragOver);
        }
    }

    /// <summary>The touch lifts: the pressed object gets onRelease, then onClick if the touch is
    /// still over it.</summary>
    public static void Release()
    {
        if (!mHeld)
        {
            return;
        }
        GameObject pressed = mPressed;
        bool over = pressed != null && ReferenceEquals(HitTest(lastTouchPosition), pressed);
        mHeld = false;
        mPressed = null;
        Fire(pressed, t => t.onRelease);
        if (over)
        {
            Fire(pressed, t => t.onClick);
        }
    }

    /// <summary>A tap at that object's centre on the screen, through the same hit test as Press
    /// and Release, so whatever covers the object takes it. Nothing for an inactive object.</summary>
    public static void Click(GameObject go)
    {
        Camera cam = currentCamera;
        if (go == null || !go.activeInHierarchy || cam == null)
        {
            return;
        }
        BoxCollider2D box = go.GetComponent<BoxCollider2D>();
        Vector3 centre = box != null ? go.transform.TransformPoint(new Vector3(box.offset.x, box.offset.y, 0f)) : go.transform.position;
        Vector3 p = cam.WorldToScreenPoint(centre);
        Press(new Vector2(p.x, p.y));
        Release();
    }

    static void Fire(GameObject go, Func<UIEventTrigger, List<EventDelegate>> list)
    {
        if (go == null)
        {
            return;
        }
        UIEventTrigger trigger = go.GetComponent<UIEventTrigger>();
        if (trigger != null)
        {
            EventDelegate.Execute(list(trigger));
        }
    }

    static GameObject HitTest(Vector2 point)
    {
        Camera cam = currentCamera;
        if (cam == null)
        {
            return null;
        }
        GameObject best = null;
        int bestDepth = 0;
        foreach (GameObject go in GameObject.all.ToArray())
        {
            if (go == null || !go.activeInHierarchy)
            {
                continue;
            }
            BoxCollider2D box = go.GetComponent<BoxCollider2D>();
            if (box == null || !box.enabled || !Contains(box, cam, point))
            {
                continue;
            }
            UIWidget widget = go.GetComponent<UIWidget>();
            int depth = widget != null ? widget.depth : 0;
            if (best == null || depth >= bestDepth)
            {
                best = go;
                bestDepth = depth;
            }
        }
        return best;
    }

    /// <summary>The collider's world rect (centre at its offset, size scaled by the lossy scale)
    /// mapped to the screen by its corners.</summary>
    static bool Contains(BoxCollider2D box, Camera cam, Vector2 point)
    {
        Transform t = box.transform;
        Vector3 centre = t.TransformPoint(new Vector3(box.offset.x, box.offset.y, 0f));
        Vector3 scale = t.lossyScale;
        float hx = Math.Abs(box.size.x * scale.x) * 0.5f;
        float hy = Math.Abs(box.size.y * scale.y) * 0.5f;
        Vector3 a = cam.WorldToScreenPoint(new Vector3(centre.x - hx, centre.y - hy, centre.z));
        Vector3 b = cam.WorldToScreenPoint(new Vector3(centre.x + hx, centre.y + hy, centre.z));
        return point.x >= Math.Min(a.x, b.x) && point.x <= Math.Max(a.x, b.x)
            && point.y >= Math.Min(a.y, b.y) && point.y <= Math.Max(a.y, b.y);
    }
}
