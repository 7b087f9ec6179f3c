/*
 * Each frame, sets the camera's normalized viewport to a baseSize-pixel area centered on screen,
 * offset by pos pixels and shrunk by scale.
 */
using UnityEngine;

public class U2DCameraResizer : MonoBehaviour {

	public Vector2 baseSize = new Vector2(648.0f, 600.0f);
	
	public float scale = 1.0f;

	public Vector2 screenSize;

	public Vector2 pos;

	public Camera m_camera;

	void Awake() {
		// Cached here for SetSizeAndPosition.
		m_camera = GetComponent<Camera>();
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		SetSizeAndPosition();
	}
	
	void SetSizeAndPosition() {
		// Example: screen width 1296, pos.x 0, scale 1 gives x = (1296-324)/1296 - 0.5 = 0.25 and
		// width 0.5, so the view is centered.
		Rect rt = new Rect( 
		                   (
								pos.x + Screen.width - baseSize.x * 0.5f / scale
		                   )
			               / Screen.width - 0.5f ,
		                (
							pos.y + Screen.height - baseSize.y * 0.5f / scale
		                )
						/ Screen.height - 0.5f ,

						baseSize.x / Screen.width / scale,
						baseSize.y / Screen.height / scale);

		m_camera.rect = rt;
	}
}
