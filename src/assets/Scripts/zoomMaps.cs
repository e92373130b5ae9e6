/*
 * Scales a UI RectTransform every frame by two-finger pinch or mouse wheel, clamping x and y
 * separately between minScale and maxScale; z keeps its value from Start. It also adds a
 * non-spatial AudioSource that CloseMap uses for a click before loading the main menu scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class zoomMaps : MonoBehaviour {
	
	public float zoomSensity = 1.0f;

	public Vector3 maxScale;
	public Vector3 minScale;
	/// <summary>
	/// Kept across frames so changes accumulate, and clamped at each step so it never drifts past
	/// the limits.
	/// </summary>
	private Vector3 newScale;
	private RectTransform rectTransf;

	public AudioClip soundClick;

	// Use this for initialization
	void Start () {
		rectTransf = GetComponent<RectTransform>();
		newScale = rectTransf.localScale;

		this.gameObject.AddComponent<AudioSource> ();
		this.gameObject.GetComponent<AudioSource> ().playOnAwake = false;
		this.gameObject.GetComponent<AudioSource> ().spatialBlend = 0f;
	}

	public void CloseMap(){
		this.GetComponent<AudioSource> ().PlayOneShot (this.soundClick);
		SceneManager.LoadScene ("mainMenu");
	}

	// Update is called once per frame
	void Update () {

		if (Input.touchCount == 2) {
			Touch touch0_in_Hand = Input.GetTouch (0);
			Touch touch1_in_Hand = Input.GetTouch (1);

			Vector2 preTouch0Pos = touch0_in_Hand.position - touch0_in_Hand.deltaPosition;
			Vector2 preTouch1Pos = touch1_in_Hand.position - touch1_in_Hand.deltaPosition;

			float preDistance = (preTouch0Pos - preTouch1Pos).magnitude;
			float curDistance = (touch0_in_Hand.position - touch1_in_Hand.position).magnitude;

			float differDist = preDistance - curDistance;

			// Example: fingers moving from 100 to 300 pixels apart give -200; on a 1000-pixel-wide
			// screen at sensitivity 1 that is -0.2, so the scale grows by 0.2.
			float zoomDelta_onCurScreen = differDist / Screen.width * this.zoomSensity;

			newScale.x -= zoomDelta_onCurScreen;
			newScale.y -= zoomDelta_onCurScreen;

			// 限制缩放比例
			newScale.x = Mathf.Clamp (newScale.x, this.minScale.x, this.maxScale.x);
			newScale.y = Mathf.Clamp (newScale.y, this.minScale.y, this.maxScale.y);
			rectTransf.localScale = newScale;
		}

		if (Input.mousePresent)
		{
			// The wheel changes scale by the raw scroll delta without sensitivity, and scrolling
			// up shrinks; with no scroll this only re-clamps.
			newScale.x -= Input.mouseScrollDelta.y;
			newScale.y -= Input.mouseScrollDelta.y;
			newScale.x = Mathf.Clamp (newScale.x, this.minScale.x, this.maxScale.x);
			newScale.y = Mathf.Clamp (newScale.y, this.minScale.y, this.maxScale.y);
			rectTransf.localScale = newScale;
		}
	}
}
