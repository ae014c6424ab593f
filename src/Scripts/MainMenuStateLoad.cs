/*
 * Restores the submenu depth saved in the MainMenuState PlayerPref. On Start, state 1 or more
 * replays the Play click, state 2 or 3 also replays the first Next click, and state 3 replays the
 * second, so the player returns to the same screen. Update restarts the main panel animation
 * whenever the state is 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuStateLoad : MonoBehaviour {

	public Button PlayButton;
	public Button NextButton;
	public Button NextButtonSecond;
	public GameObject BackButtonObject;
	public GameObject MainButtonsPanel;

    // Use this for initialization
	void Start () {
		int state = PlayerPrefs.GetInt("MainMenuState");
		if (state > 0)
		{
			MainButtonsPanel.GetComponent<Animator>().SetBool("isStoped", true);
			BackButtonObject.gameObject.SetActive(true);
			BackButtonObject.GetComponent<Animator>().SetBool("isHidden", false);
			PlayButton.onClick.Invoke();
		}
		
		if (state == 2 || state == 3)
			NextButton.onClick.Invoke();
		
		if (state == 3)
			NextButtonSecond.onClick.Invoke();
	}
	
	void Update()
	{
		int state = PlayerPrefs.GetInt("MainMenuState");
		
		if (state == 0)
			MainButtonsPanel.GetComponent<Animator>().SetBool("isStoped", false);
	}
	
	public void changeMenuState(int state)
	{
		PlayerPrefs.SetInt("MainMenuState", state);
	}
}
