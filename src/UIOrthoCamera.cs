using UnityEngine;

/// <summary>
/// Attaching this script to your UI camera will ensure that the UI will not get distorted
/// if the camera's viewing angle gets changed.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Orthographic Camera")]
public class UIOrthoCamera : MonoBehaviour
{
	Camera mCam;
	Transform mTrans;

	void Start ()
	{
		mCam = GetComponent<Camera>();
		mTrans = transform;
		mCam.orthographic = true;
	}

	void Update ()
	{
		float screenTop = mCam.rect.yMin * Screen.height;
		float screenBottom = mCam.rect.yMax * Screen.height;
		// Half the viewport height in pixels, scaled by the world scale. For example, a
		// full-screen camera at a height of 1080 and a scale of 1 gives 540, so one unit equals
		// one pixel.
		float desired = (screenBottom - screenTop) * 0.5f * mTrans.lossyScale.y;

		// The size is written only when it changes, which avoids setting the camera every frame.
		if (!Mathf.Approximately(mCam.orthographicSize, desired)) mCam.orthographicSize = desired;
	}
}
