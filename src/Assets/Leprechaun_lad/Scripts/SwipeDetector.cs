/*
 * Turns horizontal swipes of the first touch into presses of on-screen buttons. The touch position
 * is stored when it begins, and when it ends the horizontal travel is compared with minSwipeDistX.
 * A leftward swipe presses the right button and a rightward swipe presses the left one.
 * MainMenuState 2 and 3 select alternate buttons, and a button fires only if it is active and
 * anchored above y = 0.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SwipeDetector : MonoBehaviour {

	public float minSwipeDistY;
	public float minSwipeDistX;
	public GameObject LeftButton;
	public GameObject RightButton;
	public GameObject LeftButtonSecond;
	public GameObject RightButtonSecond;
	
	private Vector2 startPos;

	// Update is called once per frame
	void Update () {

		if (Input.touchCount > 0) {
			Touch touch = Input.touches[0];
			
			switch (touch.phase)
			{
			case TouchPhase.Began:
				startPos = touch.position;
				break;
			case TouchPhase.Ended:
				// Only x travel counts; vertical movement is ignored.
				float swipeDistHorizontal = (new Vector3(touch.position.x, 0, 0) - new Vector3(startPos.x, 0, 0)).magnitude;

				if (swipeDistHorizontal > minSwipeDistX){
					int number = PlayerPrefs.GetInt("MainMenuState");
					RectTransform rect = LeftButton.GetComponent<RectTransform>();
					RectTransform rectRight = RightButton.GetComponent<RectTransform>();
					GameObject Btn = LeftButton;
					GameObject BtnRight = RightButton;
					// State 2 swaps only the right button and state 3 only the left one.
					if (number == 2)
					{
						rectRight = RightButtonSecond.GetComponent<RectTransform>();
						BtnRight = RightButtonSecond;
					}
					if (number == 3)
					{
						rect = LeftButtonSecond.GetComponent<RectTransform>();
						Btn = LeftButtonSecond;
					}
					// Travel past the threshold is never zero, so the sign is ±1. From x 100 to x
					// 40 gives -1 and presses the right button.
					float swipeValue = Mathf.Sign(touch.position.x - startPos.x);
					if (swipeValue < 0) ClickButton(rectRight,BtnRight);
					else if (swipeValue > 0) ClickButton(rect,Btn);
				}
				break;
			}
		}
	}

	void ClickButton(RectTransform rect, GameObject btn)
	{
		if (rect.anchoredPosition.y > 0 && btn.activeSelf) 
			btn.GetComponent<Button>().onClick.Invoke();
	}
}
