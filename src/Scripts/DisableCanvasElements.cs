/*
 * In-level UI controller driven by static GameController flags. Awake keeps only the Walls and
 * Ballisats bonus matching the stars saved for the previous scene index, and hides the panels.
 * Each frame, Update shows health gain or loss indicators and handles Escape. On victory it shows
 * the panel, saves the best stars, recomputes star totals over all levels and highlights one
 * next-level bonus. Buttons call LoadLevel, LoadMenu, PauseGame, OpenURL and OnOffSounds.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisableCanvasElements : MonoBehaviour {
	
	public GameObject[] HideOnStart;
	public GameObject[] Walls;
	public GameObject[] Ballisats;

	public GameObject VictoryPanel;
	
	public GameObject[] NextLevelBonuses;
	public GameObject DefeatPanel;
	
	public GameObject[] LevelStarsImages;
	public GameObject[] VictoryStars;
	public GameObject PauseButton;
	
	public GameObject[] ArrowsInputElements;
	
	public GameObject[] AddAndMinusHealth;
	
	float StopViewHealthTime;
	public GameObject GoToMarketObj;
	int BaseHealth;
	
	string NextLevelName;
	public GoogleAnalyticsV3 GoogleAnalytics;
	
	void Awake () {
		// Reads the key of the scene one index lower; an unset key reads as 0, which
		// SetStarBonuses treats as 1.
		int SetBonus = PlayerPrefs.GetInt("LevelStars_" + (Application.loadedLevel - 1).ToString());
		
		SetStarBonuses(Walls, SetBonus);
		SetStarBonuses(Ballisats, SetBonus);
		
		foreach (GameObject obj in HideOnStart)
			if (obj != null) obj.SetActive(false);
		
		foreach (GameObject obj in AddAndMinusHealth)
			obj.SetActive(false);
		
		VictoryPanel.SetActive(false);
		DefeatPanel.SetActive(false);
		
		StopViewHealthTime = Time.time;
	
		//INPUT ARROWS!!!
		if (PlayerPrefs.GetInt("Input") != 1)
		{
			foreach (GameObject obj in ArrowsInputElements)
				obj.SetActive(false);
		}
	}
	
	void Start()
	{
		if (PlayerPrefs.GetInt("GoToMarket") > 0)
			GoToMarketObj.SetActive(false);

		if ( Application.platform == RuntimePlatform.Android )
		{
			string screenName = "Level " + Application.loadedLevel.ToString() + " loaded";
			GoogleAnalytics.LogScreen(screenName);
			GoogleAnalytics.LogScreen(new AppViewHitBuilder().SetScreenName(screenName));	
		}

		NextLevelName = GameController.NextLevelName;
	}
	
	void Update () {
		if (Time.time >= StopViewHealthTime)
		{
			// Every second, or 0.95 s after a change is shown, the indicators are hidden and the
			// health baseline is resynced; in between, any health change shows a plus or minus
			// indicator.
			StopViewHealthTime += 1.0f;
			foreach (GameObject obj in AddAndMinusHealth)
				obj.SetActive(false);
			
			BaseHealth = GameController.PlayerHealth;
		}
		
		else if(BaseHealth != GameController.PlayerHealth)
		{
			ViewAddOrMinusHealth(BaseHealth, GameController.PlayerHealth);
		}
		
		if (Time.timeScale > 0.0f && PauseButton.activeSelf == false)
			PauseButton.SetActive(true);
		
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			// Escape clicks the pause button while it is shown; when it is hidden, Escape resets
			// timeScale and returns to MainMenu.
			if (PauseButton.activeSelf)
			{
				PauseButton.GetComponent<Button>().onClick.Invoke();
			}
			
			else 
			{
				Time.timeScale = 1.0f;
				Application.LoadLevel("MainMenu");
			}
		}
		
		if (GameController.isVictory)
		{
			if (VictoryPanel.activeSelf == false)
			{
				VictoryPanel.SetActive(true);
				
				// A saved value of zero means this level was never won, so CompletedLevels is
				// raised once. The check must run before SetLevelStars below writes the new count.
				if (PlayerPrefs.GetInt("LevelStars_" + Application.loadedLevel.ToString()) == 0)
					PlayerPrefs.SetInt("CompletedLevels", PlayerPrefs.GetInt("CompletedLevels") + 1);
			}
			
			SetLevelStars(GameController.LevelStars);
			
			int TotalStars = 0;
			int LevelsThreeStars = 0;
			
			// Sums saved stars from scene index 1 upward, so scene 0 is never counted.
			for (int i = 1; i < Application.levelCount; i++)
			{
				int ThisLvlStars = PlayerPrefs.GetInt("LevelStars_" + i.ToString());
				TotalStars += ThisLvlStars;
				
				if (ThisLvlStars == 3)
					LevelsThreeStars += 1;
			}
			
			PlayerPrefs.SetInt("AllStarsCount", TotalStars);
			PlayerPrefs.SetInt("LevelsThreeStars", LevelsThreeStars);
			
			int CurressStars = GameController.LevelStars;
			
			int Old = PlayerPrefs.GetInt("LevelStars_" + Application.loadedLevel.ToString());
			
			// Old already holds the maximum after SetLevelStars, so this picks the best result.
			// For example, 2 stars now after an earlier 3 activates only NextLevelBonuses[2].
			if (CurressStars < Old)
				CurressStars = Old;
			
			for (int i = 1; i <= 3; i++)
			{
				if (i == CurressStars)
					NextLevelBonuses[i - 1].SetActive(true);

				else
					NextLevelBonuses[i - 1].SetActive(false);
			}
		}
		
		if (GameController.isDefeat && !GameController.isVictory)
		{
			DefeatPanel.SetActive(true);
		}
		
		if (GameController.isDefeat || GameController.isVictory)
		{
			// Once the game ends, hides every direct child except the two result panels and
			// children named EventSystem or Market.
			foreach (Transform child in transform)
			{
				if (child.gameObject != VictoryPanel && child.gameObject != DefeatPanel && child.name != "EventSystem" && child.name != "Market")
				child.gameObject.SetActive(false);
			}
		}
		
		for (int i = 0; i < LevelStarsImages.Length; i++)
		{
			if (i < GameController.LevelStars)
			{
				Image ImageStar = LevelStarsImages[i].GetComponent<Image>();
				Image Star = VictoryStars[i].GetComponent<Image>();
				Color NewColor = new Color(1, 1, 1, 0.5f);
				
				ImageStar.color = NewColor; 
				ImageStar.color = Color.yellow;
				
				Star.color = Color.yellow;
			}
		}
	}
	
	public void LoadLevel(int nm)
	{
		int LastLevel = Application.loadedLevel;
		
		// With no NextLevelName, nm is an index offset (1 for the next level, 0 to replay);
		// otherwise any nonzero nm loads the named level.
		if (NextLevelName.Length == 0)
			Application.LoadLevel(LastLevel + nm);
		
		else
		{
			if (nm != 0)
			Application.LoadLevel(NextLevelName);
			
			else 
				Application.LoadLevel(LastLevel);
		}
		
		
	}

	public void LoadMenu()
	{
		Application.LoadLevel("MainMenu");
	}
	
	public void SetLevelStars(int nm)
	{
		int thislvlNm = Application.loadedLevel;

		int oldStars = PlayerPrefs.GetInt("LevelStars_" + thislvlNm.ToString());
		
		// Keeps only the best star count; a lower result never overwrites it.
		if (nm > oldStars)
			PlayerPrefs.SetInt("LevelStars_" + thislvlNm.ToString(), nm);
	}
	
	public void PauseGame()
	{
		if (Time.timeScale == 1.0f)
			Time.timeScale = 0.0f;
		
		else 
			Time.timeScale = 1.0f;
	}

	public void OpenURL(string url)
	{
		PlayerPrefs.SetInt("GoToMarket", 1);
		Application.OpenURL(url);
	}
	
	void ViewAddOrMinusHealth(int Old, int New)
	{
		if (New > Old && AddAndMinusHealth[0].activeSelf == false)
		{
			AddAndMinusHealth[0].SetActive(true);
			AddAndMinusHealth[1].SetActive(false);
			
			// The indicator stays up for 0.95 s before Update's one-second check hides it.
			StopViewHealthTime = Time.time + 0.95f;
		}
		
		if (New < Old && AddAndMinusHealth[1].activeSelf == false)
		{
			AddAndMinusHealth[1].SetActive(true);
			AddAndMinusHealth[0].SetActive(false);
			
			StopViewHealthTime = Time.time + 0.95f;
		}
		
		BaseHealth = GameController.PlayerHealth;
	}
	//SOUND ON OFF!!!!
	public void OnOffSounds(bool isMusic)
	{
		// SoundState cycles. The music call toggles between 0 and 1, and the effects call moves 0
		// or 1 to 2 and 2 back to 1; a music call while in state 2 changes nothing.
		int stateNm = PlayerPrefs.GetInt("SoundState");

		if (isMusic)
		{
			if (stateNm == 0)
				PlayerPrefs.SetInt("SoundState", 1);
			
			else if (stateNm == 1)
			{
				PlayerPrefs.SetInt("SoundState", 0);
			}
		}
		
		//Fx
		else 
		{
			if (stateNm == 1 || stateNm == 0)
			{
				PlayerPrefs.SetInt("SoundState", 2);
			}
			
			else if (stateNm == 2)
				PlayerPrefs.SetInt("SoundState", 1);
		}
	}
	
	void SetStarBonuses(GameObject[] objects, int stars)
	{
		// Zero stars count as one. Every object except the one at position stars is destroyed; for
		// example, stars 2 over three objects keeps only objects[1].
		if (stars == 0)
			stars = 1;
		
		for (int i = 1; i <= objects.Length; i++)
		{
			if (i != stars)
				Object.Destroy(objects[i - 1]);
		}
	}
}
