/*
 * Drives the startup scene, the cut scene and per-level cut scenes, chosen by isFirstScene and
 * isLevelCutScene. The first scene initialises the Soomla store and the ad cache and seeds the
 * Language and Input PlayerPrefs. Other scenes play a timed sequence in Update, switching cameras
 * by time windows, showing captions between StartTextTime entries and swapping frames. Each mode
 * ends when Time.time passes LoadMainMenuTime, which Start sets per mode and LoadMainMenu turns
 * into the next scene.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Soomla.Store.Example
{
	public class FirstScene : MonoBehaviour {

		public bool isFirstScene;
		public bool isLevelCutScene;
		public int NextLevel;
		
		string isLanguage;
		int isInput;

		public bool debug;

		public GameObject LanguagePanel;
		public GameObject InputPanel;
		public GameObject NextButton;

		public float LoadMainMenuTime;
		
		public int FirstStartInteger;

		//End Scene sequence
		public GameObject MainCamera;
		public GameObject[] Cameras;
		
		public GameObject[] TextLabels;
		public float[] StartTextTime;
		
		public GameObject[] Frames;
		
		float startAnimTime;
		
		public GameObject Culc;

		//Animation Camera Disable Time
		public Vector2[] FirstCameraDisabletime;
	    public Vector2[] SecondCameraDisabletime;
	    public Vector2[] ThirdCameraDisabletime;
	
		public GoogleAnalyticsV3 GoogleAnalytics;

	    // Use this for initialization
	    void Start () {
			if (!isFirstScene)
			{
				for (int i = 0; i < TextLabels.Length; i++)
				{
					TextLabels[i].SetActive(false);
					
					// Frames needs at least as many entries as TextLabels for this loop, and only
					// frames past index 3 start hidden.
					if (i > 3 && Frames[i] != null)
						Frames[i].SetActive(false);
				}
			}
	
			if ( Application.platform == RuntimePlatform.Android && GoogleAnalytics != null)
	        {
	            string screenName = "First Menu";
				
				if (!isFirstScene)
					screenName = "Cut Scene";
					
	            GoogleAnalytics.LogScreen(screenName);
	            GoogleAnalytics.LogScreen( new AppViewHitBuilder().SetScreenName( screenName ) );
	        }
			
			
			if ( Application.platform == RuntimePlatform.Android)
				Screen.sleepTimeout = SleepTimeout.NeverSleep;

			startAnimTime = Time.time;
			
			// This 80 s default is overridden below for the first scene, for level cut scenes and
			// for a hidden NextButton.
			LoadMainMenuTime = Time.time + 80;
			
			if (isFirstScene)
			{
				StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
				StoreEvents.OnCurrencyBalanceChanged += onCurrencyBalanceChanged;
				
				SoomlaStore.Initialize(new SoomlaMarket());
				PlayerPrefs.SetInt("SoomlaState", 1);

				if ( Application.platform == RuntimePlatform.Android)
				{
					AdBuddizBinding.SetAndroidPublisherKey("YOUR_ADBUDDIZ_PUBLISHER_KEY");
		 			AdBuddizBinding.CacheAds();
				}
				
				if (debug)
				{
					ChangeLanguage(string.Empty);
					ChangeInput(0);
				}
					
					
					isLanguage = PlayerPrefs.GetString("Language");
					isInput = PlayerPrefs.GetInt("Input");
					
					// On a first run, with no language or input saved, the defaults are ENG and
					// input 1 and the choice panels stay visible; otherwise the panels are hidden.
					if (isLanguage == string.Empty || isInput == 0)
					{
						ChangeLanguage("ENG");
						ChangeInput(1);
					}
					
					else
					{
						LanguagePanel.SetActive(false);
						InputPanel.SetActive(false);
						NextButton.SetActive(false);
					}

				// 999 s effectively leaves the exit to the public LoadMainMenu or
				// ChangeLoadMenyTime, unless the check below shortens it to 1 s.
				LoadMainMenuTime = Time.time + 999;
			}
			
			if (isLevelCutScene)
				LoadMainMenuTime = Time.time + 9.3f;
			
			if (NextButton != null && NextButton.activeSelf == false)
				LoadMainMenuTime = Time.time + 1.0f;
	    }

		public void onSoomlaStoreInitialized()
		{

		}
		
		public void onCurrencyBalanceChanged(VirtualCurrency virtualCurrency, int balance, int amountAdded)
		{

		}
		
		void OnApplicationQuit()
		{
			PlayerPrefs.SetInt("SoomlaState", 0);
		}
	    // Update is called once per frame
	    void Update () {

			
			if (!isFirstScene)
			{
				if (Input.GetMouseButton(0))
				{
					// Holding the mouse button keeps pushing the exit 0.5 s ahead, so the scene
					// leaves half a second after the last held frame.
					LoadMainMenuTime = Time.time + 0.5f;
				}
				float CurTime = Time.time - startAnimTime;
				
				if (Frames.Length > 0 )
				{
					// Each camera is off while CurTime lies strictly inside any of its (x, y)
					// windows.
					if (DisableCumeras(FirstCameraDisabletime, CurTime))
						Cameras[0].SetActive(false);
					
					else 
						Cameras[0].SetActive(true);
					
					if (DisableCumeras(SecondCameraDisabletime, CurTime))
						Cameras[1].SetActive(false);
					
					else 
						Cameras[1].SetActive(true);
					
					if (DisableCumeras(ThirdCameraDisabletime, CurTime))
						Cameras[2].SetActive(false);
					
					else 
						Cameras[2].SetActive(true);
					
					if (Culc != null)
						Culc.GetComponent<Text>().text = CurTime.ToString();
					
					// StartTextTime needs one more entry than TextLabels, so that label i shows
					// from StartTextTime[i] up to StartTextTime[i+1]; after the last entry all
					// labels hide. For example, times {0, 5, 9} show label 0 for 0–5 s and label 1
					// for 5–9 s.
					if (StartTextTime.Length - TextLabels.Length == 1)
					{
						for (int i = 0; i < TextLabels.Length; i++)
						{
							if (CurTime >= StartTextTime[i] && CurTime < StartTextTime[i + 1])
								TextLabels[i].SetActive(true);
							
							else if (TextLabels[i].activeSelf == true)
								TextLabels[i].SetActive(false);
							
							if (CurTime >= StartTextTime[StartTextTime.Length - 1] && TextLabels[i].activeSelf == true)
								TextLabels[i].SetActive(false);
						}
					}
					
					// Only one swap happens per frame, in this order: frame 0 to 3 after 16 s, 1
					// to 4 after 31 s, 2 to 5 after 42 s, and 3 to 6 after 60 s.
					if (CurTime > 16.0f && Frames[0].activeSelf)
					{
						Frames[0].SetActive(false);
						Frames[3].SetActive(true);
					}
					
					else if (CurTime > 31.0f && Frames[1].activeSelf)
					{
						Frames[1].SetActive(false);
						Frames[4].SetActive(true);
					}
					
					else if (CurTime > 42.0f && Frames[2].activeSelf)
					{
						Frames[2].SetActive(false);
						Frames[5].SetActive(true);
					}
					
					else if (CurTime > 60.0f && Frames[3].activeSelf)
					{
						Frames[3].SetActive(false);
						Frames[6].SetActive(true);
					}
				}
				
				//CAMERA ROTATION
				foreach (GameObject cam in Cameras)
				{
					// Copies the main camera's rotation to all scene cameras every frame.
					cam.transform.localRotation = MainCamera.transform.localRotation;
				}
			}
			
			if (Time.time >= LoadMainMenuTime)
			{
				LoadMainMenu();
			}
	    }
	
		public void LoadMainMenu()
		{
			// The first scene goes to CutScene, the plain cut scene to MainMenu, and a level cut
			// scene to NextLevel by index.
			if (isFirstScene && !isLevelCutScene)
			{
				Application.LoadLevel("CutScene");
			}
			
			else if (!isFirstScene && !isLevelCutScene)
			{			
				Application.LoadLevel("MainMenu");
			}
				
			if (isLevelCutScene)
				Application.LoadLevel(NextLevel);
		}
		
		public void ChangeLoadMenyTime(float time)
		{
			LoadMainMenuTime = Time.time + time;
		}
		
		public void ChangeLanguage(string Lang)
		{
			PlayerPrefs.SetString("Language", Lang);
		}
		
		public void ChangeInput(int nm)
		{
			PlayerPrefs.SetInt("Input", nm);
		}

		void SetLevelStars(int thislvlNm, int nm)
		{
			PlayerPrefs.SetInt("LevelStars_" + thislvlNm.ToString(), nm); //Set new stars
			PlayerPrefs.SetInt("LevelOldStars_" + thislvlNm.ToString(), nm);
		}
		
		bool DisableCumeras(Vector2 [] times, float curTime)
		{
			bool isDisable = false;
			
			for (int i = 0; i < times.Length; i++)
			{
				if (curTime > times[i].x && curTime < times[i].y)
					isDisable = true;
			}
			
			return isDisable;
		}
	}
}
