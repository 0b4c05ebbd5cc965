/*
 * Scrolls a credits panel upward and loops it: each frame adds speed × deltaTime to the content's
 * y, and once y reaches endY it jumps back to startY. Enabling the object restarts the scroll from
 * startY, and DragStarted/DragEnded pause automatic motion while the user drags.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditsWindow : MonoBehaviour {
	public GameObject myGameObject;
	public RectTransform contentTransform;

	public float startY;
	public float endY;

	public float speed;
	private bool isDragging = false;
	// Use this for initialization
	void Start () {
		
	}

	public void Activate(){
		myGameObject.SetActive (true);
	}

	void OnEnable(){
		contentTransform.anchoredPosition = new Vector2 (0f, startY);
	}

	public void Deactivate(){
		myGameObject.SetActive (false);
	}

	// Update is called once per frame
	void Update () {
		if (isDragging) {
			return;
		}

		Vector2 addValue = new Vector2 (0f, speed * Time.deltaTime);
		contentTransform.anchoredPosition += addValue;

		// The wrap only happens if speed is positive and endY is above startY; otherwise the
		// content drifts without ever resetting.
		if (contentTransform.anchoredPosition.y >= endY) {
			contentTransform.anchoredPosition = new Vector2 (0f, startY);
		}
	}

	public void DragStarted(){
		isDragging = true;
	}

	public void DragEnded(){
		isDragging = false;
	}
}
