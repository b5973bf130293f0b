using UnityEngine;

/// <summary>
/// Automatically adjust the camera to be orthographic, and pixel-perfect when it matters.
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
		float size = (mCam.rect.yMin * Screen.height);
		float y = (mCam.rect.yMax * Screen.height);

		// Half the camera's pixel height scaled by world scale gives a pixel-perfect view; a
		// full-screen rect on 1080 pixels at scale 1 gives 540.
		float adjust = (y - size) * 0.5f * mTrans.lossyScale.y;

		// Writes only on a real change, which avoids setting the size every frame.
		if (!Mathf.Approximately(mCam.orthographicSize, adjust))
			mCam.orthographicSize = adjust;
	}
}
