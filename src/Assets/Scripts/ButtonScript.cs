/*
 * Backs menu and level-select buttons. Start locks a level button until the previous level has at
 * least one star, and colours its star icons. It also labels the button with its number. Loading
 * and automatic presses are scheduled by setting a time that Update checks each frame. HiddenState
 * and MenuStatus forward states to the button's animator.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonScript : MonoBehaviour {

	public bool isLoadLevelButton;
	public int LevelNumber;
	public string LevelName;
	public GameObject[] stars;
	public GameObject Text;
	public Color TextColor;
	public bool SkipButton;
	private float LoadLevelTime;
	private GameObject PlayerPlatform;
	private bool AutoPressed;
	private float AutoPressTime;
	public GameObject AutoPressedButton;

	// Use this for initialization
	void Start () {

		PlayerPrefs.SetInt("SkipTutorial", 0);

		if (gameObject.name == "PlayButton") {
			PlayerPlatform = GameObject.FindGameObjectWithTag("Player");
		}
		// A skip button in any scene with a build index above 11 clicks itself at once and is
		// removed.
		if ((SkipButton && PlayerPrefs.GetInt("SkipTutorial") >= 3) || (SkipButton && Application.loadedLevel > 11)) {
			GetComponent<Button>().onClick.Invoke();
			Destroy(gameObject);
		}
		// A negative LoadLevelTime means no load is pending.
		LoadLevelTime = -1;
		if (isLoadLevelButton) {
			int thisLevel = LevelNumber;
			int previousLevel = PlayerPrefs.GetInt("LevelStars_" + (thisLevel-1));
			int levelstar = PlayerPrefs.GetInt("LevelStars_" + thisLevel);
			if (thisLevel > 1) {
				if (previousLevel == 0) {
					Button btn =  GetComponent<Button>();
					btn.interactable = false;
				}
			}
			// The first levelstar icons turn yellow and the rest stay half-transparent white. For
			// example, 2 stars out of 3 icons gives yellow, yellow, faded.
			for(int i = 0; i < stars.Length; i++)
			{
				Image img = stars[i].GetComponent<Image>();
				Color tempCol = new Color(1,1,1,0.5f);
				img.color = tempCol;
				if (i < levelstar) {
					img.color = Color.yellow;
				}
			}
			if (Text != null) {
				ChangeText(LevelNumber.ToString());
			}
		}
	}

	void Update () {
		if (Time.time > LoadLevelTime && LoadLevelTime > 0) {
			// An empty LevelName loads by LevelNumber instead.
			if (LevelName == string.Empty) {
				Application.LoadLevel(LevelNumber);
			} else {
				Application.LoadLevel(LevelName);
			}
		}
		// Fires the linked button's click once, when the time set by AutoPressBtn has passed.
		if (AutoPressed) {
			if (Time.time > AutoPressTime) {
				AutoPressed = false;
				if (AutoPressedButton != null) {
					AutoPressedButton.GetComponent<Button>().onClick.Invoke();
				}
			}
		}
	}

	public void HiddenState(bool Hide) {
		Animator animator = gameObject.GetComponent<Animator>();
		// The animator is driven only while the button is active.
		if (animator != null && gameObject.activeSelf == true) {
			animator.SetBool("isHidden",Hide);
		}
	}

	public void MenuStatus(int status) {
		Animator animator = gameObject.GetComponent<Animator>();
		if (animator != null && gameObject.activeSelf == true) {
			animator.SetInteger("State",status);
		}
	}

	public void LoadLevel() {
		// The load happens 1.5 s later, checked in Update.
		LoadLevelTime = Time.time+1.5f;
	}

	public void ChangeText(string text) {
		Text new_text = Text.GetComponent<Text>();
		new_text.text = text;
		new_text.color = TextColor;
	}

	public void StartGame() {
		if (PlayerPlatform != null) {
			PlayerPlatform.GetComponent<PlatformScript>().StartGame(true);
		}
	}

	public void SetSkipPref() {
		PlayerPrefs.SetInt("SkipTutorial", PlayerPrefs.GetInt("SkipTutorial")+1);
	}

	public void AutoPressBtn (float time) {
		AutoPressTime = Time.time + time;
		AutoPressed = true;
	}

}
