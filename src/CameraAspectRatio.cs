/*
 * Letterboxes this camera to 16:9. Start and the F1 to F4 keys set the window resolution and
 * fullscreen flag, then shrink this camera's viewport rect to a centred 16:9 area. An optional
 * child camera is drawn first at depth -500, renders no layers and clears to black, so the bars
 * outside the rect stay black. Keys 1 to 3 pick quality levels by index, and holding Escape quits.
 */
using UnityEngine;
using System.Collections;






public class CameraAspectRatio : MonoBehaviour
{
	Camera myCamera;

	Vector2[] sizes = new Vector2[]{
		new Vector2(1920f, 1080f),
		new Vector2(1280f, 720f),
		new Vector2(640f, 360f)			
	};

	Vector2 defSize;
	Vector2 aspRatio = new Vector2(16f, 9f);

	bool toggleFullScreen;
	public bool createBoxCamera = true;



	void Start ()
	{
		myCamera = GetComponent<Camera>();
		defSize = sizes[1];

		if(createBoxCamera)
		{
			CreateBoxCamera();
		}

		StartCoroutine(SetAspect());
	}



	void Update ()
	{
		if(Input.GetKey(KeyCode.Escape))
		{
			Application.Quit();
		}

		//---------------------------------

		if(Input.GetKeyDown(KeyCode.Alpha1))
		{
			QualitySettings.SetQualityLevel(5);
		}
		if(Input.GetKeyDown(KeyCode.Alpha2))
		{
			QualitySettings.SetQualityLevel(4);
		}
		if(Input.GetKeyDown(KeyCode.Alpha3))
		{
			QualitySettings.SetQualityLevel(2);
		}

		//---------------------------------

		if(Input.GetKeyDown(KeyCode.F1))
		{
			defSize = sizes[0];
			StartCoroutine(SetAspect());
		}
		if(Input.GetKeyDown(KeyCode.F2))
		{
			defSize = sizes[1];
			StartCoroutine(SetAspect());
		}
		if(Input.GetKeyDown(KeyCode.F3))
		{
			defSize = sizes[2];
			StartCoroutine(SetAspect());
		}

		//---------------------------------

		if(Input.GetKeyDown(KeyCode.F4))
		{
			toggleFullScreen = !toggleFullScreen;
			StartCoroutine(SetAspect());
		}
	}



	/// <summary>
	/// Waits one frame after SetResolution so that Screen.width and Screen.height report the new
	/// size before the rect is computed. For example, a 1280x1024 window gives scaleHeight
	/// 1.25/1.778 ≈ 0.70, so the rect is full width and 0.70 high, starting at y 0.15. A 2560x1080
	/// window gives scaleHeight ≈ 1.33, so the rect is 0.75 wide, starting at x 0.125.
	/// </summary>
	IEnumerator SetAspect ()
	{
		Screen.SetResolution((int)defSize.x, (int)defSize.y, toggleFullScreen);
		yield return null;

		float targetAspect = aspRatio.x / aspRatio.y;
		float windowaspect = (float)Screen.width / Screen.height;
		float scaleHeight = windowaspect / targetAspect;
		float scalewidth = 1f / scaleHeight;

		if(scaleHeight < 1f)
		{
			myCamera.rect = new Rect(0f, (1f - scaleHeight) / 2f, 1f, scaleHeight);
		}
		else
		{
			myCamera.rect = new Rect((1f - scalewidth) / 2f, 0f, scalewidth, 1f);
		}
	}



	void CreateBoxCamera ()
	{
		GameObject boxCamera = new GameObject("Aspect Ratio Box", typeof(Camera));
		boxCamera.transform.parent = transform;
		boxCamera.transform.position = transform.position;

		boxCamera.GetComponent<Camera>().clearFlags = CameraClearFlags.SolidColor;
		boxCamera.GetComponent<Camera>().backgroundColor = Color.black;
		boxCamera.GetComponent<Camera>().cullingMask = 0;
		boxCamera.GetComponent<Camera>().farClipPlane = 0.4f;
		boxCamera.GetComponent<Camera>().depth = -500f;
	}
}
