/*
 * Main menu actions: hides the second-menu objects on load and stores language and input choices
 * in PlayerPrefs. It quits about 1.5 s after ExitGame(true) by timing from StartExitTimer, whose
 * large sentinel value keeps Update idle otherwise.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {

	public GameObject[] SecondMenuObj;
	float StartExitTimer = 999999;
	
	void Awake()
	{
		foreach (GameObject obj in SecondMenuObj)
			obj.SetActive(false);
	}
	
	public void OpenURL(string URL)
	{
		Application.OpenURL(URL);
	}
	
	public void ExitGame(bool ExitThisGame)
	{
		if (ExitThisGame)
			StartExitTimer = Time.time;
	}
	
	void Update()
	{
		if (Time.time - StartExitTimer > 1.50f)
		{
			StartExitTimer = 999999;
			Application.Quit();
		}
	}
	
	public void ChangeLanguage(string Lang)
	{
		PlayerPrefs.SetString("Language", Lang);
	}
	
	public void ChangeInput(int nm)
	{
		PlayerPrefs.SetInt("Input", nm);
	}
	
	void OnApplicationQuit()
	{
		PlayerPrefs.SetInt("SoomlaState", 0);
	}
}
