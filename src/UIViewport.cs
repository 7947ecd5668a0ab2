/*
 * Each frame, fits this camera's viewport to the screen rectangle between two world-space markers
 * as a source camera sees them, and scales its orthographic size by that rectangle's height
 * fraction.
 */
using UnityEngine;

/// <summary>
/// This sets the camera's viewport rect to be the given two points in screen space.
/// </summary>
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class UIViewport : MonoBehaviour
{
    public Camera sourceCamera;
    public Transform topLeft;
    public Transform bottomRight;
    public float fullSize = 1.0f;

    Camera mCam;

    
    void Start()
    {
        mCam = GetComponent<Camera>();
        
        // Falls back to the main camera, which must then exist for LateUpdate to project the
        // markers.
        if (sourceCamera == null) 
            sourceCamera = Camera.main;

    }

    void LateUpdate()
    {
        if (topLeft != null && bottomRight != null)
        {

            Vector3 topLeftPoint = sourceCamera.WorldToScreenPoint(topLeft.position);
            Vector3 bottomRightPoint = sourceCamera.WorldToScreenPoint(bottomRight.position);
            // Screen pixels become normalized viewport units, and y starts at the bottom marker
            // because screen y grows upward. On a 1000x500 screen, markers at (100,400) and
            // (600,150) give the rect (0.1, 0.3, 0.5, 0.5).
            Rect rect = new Rect(
  				topLeftPoint.x / Screen.width,
                bottomRightPoint.y / Screen.height,
                (bottomRightPoint.x  - topLeftPoint.x) / Screen.width,
                (topLeftPoint.y - bottomRightPoint.y) / Screen.height
			);

            // With fullSize 1 and height 0.5 this gives 0.5, so world units per pixel match a
            // full-screen camera of size fullSize.
            float new_orth = fullSize * rect.height;
            // Assigns only when the value changes, so frames with unmoved markers write nothing.
            if (rect != mCam.rect)
            {
                mCam.rect = rect;
            }
            if (mCam.orthographicSize != new_orth)
            {
                mCam.orthographicSize = new_orth;
            }
        }
    }
}
