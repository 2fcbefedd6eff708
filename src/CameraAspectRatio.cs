/*
 * Keeps the camera viewport at aspectWidth:aspectHeight by shrinking its rect into a centred band,
 * recomputing whenever Screen.width or Screen.height differ from the cached values.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraAspectRatio : MonoBehaviour {

	public float aspectWidth = 16.0f;
	public float aspectHeight = 9.0f;

	int screenWidth = 0;
	int screenHeight = 0;

	// Use this for initialization
	void Start () {
		InitAspectRatio();
	}
	
	// Update is called once per frame
	void Update () {
		if(screenWidth != Screen.width || screenHeight != Screen.height) {
			InitAspectRatio();
		}
	}

	void InitAspectRatio() {

		float fAspect = aspectWidth / aspectHeight;

		screenWidth = Screen.width;
		screenHeight = Screen.height;

		// fAspectCamera is screen aspect over target aspect: 1920x1200 against 16:9 gives 0.9, so
		// height 0.9 with y 0.05; above 1 the width shrinks instead, as 1.333 gives width 0.75 at
		// x 0.125.
		float fAspectCamera = (float)Screen.width / Screen.height / fAspect;

		Camera cm = GetComponent<Camera>();
		
		if(fAspectCamera < 1) {
			Rect ret = cm.rect;
			ret.width = 1;
			ret.height = fAspectCamera;
			ret.x = 0;
			ret.y = (1.0f - fAspectCamera) / 2;
			cm.rect = ret;
		} else {
			float fAspectView = 1 / fAspectCamera;
			Rect ret = cm.rect;
			ret.width = fAspectView;
			ret.height = 1;
			ret.x = (1.0f - fAspectView) / 2;
			ret.y = 0;
			cm.rect = ret;
		}
	}
}
