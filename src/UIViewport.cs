/*
 * Each frame, this projects two marker transforms through a source camera and fits this object's
 * camera viewport between them. It also scales the camera's orthographic size to the viewport's
 * height.
 */
using UnityEngine;

/// <summary>
/// Sets the camera's rect to the specified transform's bounds.
/// </summary>

[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[ExecuteInEditMode]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	Camera mCam;

	void Start ()
	{
		mCam = camera;
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
        if (topLeft != null && bottomRight != null)
		{
			Vector3 a = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 b = sourceCamera.WorldToScreenPoint(bottomRight.position);

            // Builds a normalised rect. For example, on a 1000x500 screen with a at (100,400) and
            // b at (300,100), it gives x 0.1, y 0.2, width 0.2 and height 0.6, so a fullSize of 1
            // yields a size of 0.6.
            Rect rect = new Rect(a.x / Screen.width, b.y / Screen.height, (b.x - a.x) / Screen.width, (a.y - b.y) / Screen.height);
			float adjustedSize = fullSize * rect.height;

            if (rect != mCam.rect) mCam.rect = rect;
            if (mCam.orthographicSize != adjustedSize) mCam.orthographicSize = adjustedSize;
		}
	}
}
