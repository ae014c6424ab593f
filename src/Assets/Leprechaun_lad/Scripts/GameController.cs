/*
 * Holds level state in static fields that other scripts read and write, such as PlayerHealth,
 * StopGame, isDefeat, FlowerOfDeathCount and AddMoney. Awake copies per-level settings and hides
 * named UI, and Start resets the statics for a fresh level. Each frame Update drives the
 * ball-ability reload dial and the health icons. It also scans for enemies once a second to decide
 * victory or defeat, runs the end-of-level cleanup and analytics once, shows the play panel when
 * StopGame is raised, and handles taps on bonuses.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour {

	private GameObject[] Bloks;
	public static int BonusMoney;
	public int LevelBonusMoney=2;
	public static bool StopGame;
	public static bool isVictory;
	public static bool isDefeat;
	public string NextLevel;
	public static string NextLevelName;
	public static int PlayerHealth;
	public static int LevelStars;
	public static int FlowerOfDeathCount;
	public static int VoicePowerFactor;
	public static int AddMoney;
	public static string BonusesText;
	public static Color BonusesColor;
	private bool isEndGame;
	private float StartPlayTime;
	private bool SlowTime=false;
	private GameObject StartButton;
	private GameObject[] HealthObjects;
	private GameObject BallsDialImage;
	public float BallsReloadTime;
	private float EndReloadTime;
	public GameObject Platform;
	public Vector2 PlatformMinMax;
	private int BaseHealth;
	public int startFlowerOfDeathCount;
	private float StartFindTime=0;
	public GoogleAnalyticsV3 GoogleAnalytics;

	// Use this for initialization
	void Awake () {
		BonusMoney = LevelBonusMoney;
		NextLevelName = string.Empty;
		// The static copy stays empty unless NextLevel is set.
		if (NextLevel!=string.Empty && NextLevel!=null && NextLevel.Length>0) NextLevelName = NextLevel;
		StartButton = GameObject.Find("PlayPanel");
		// Each named object must exist and be active at Awake, because Find only sees active
		// objects and a null result breaks SetActive.
		HideObjectWithName("PlayerBallChain");
		HideObjectWithName("Bonuses");
		if (Platform!=null)
		{
			PlatformScript PS = Platform.GetComponent<PlatformScript>();
			if (PS!=null) PS.MinMaxPosition = PlatformMinMax;
		}
	}

	void Start () {
		BonusesText = string.Empty;
		AddMoney = 0;
		VoicePowerFactor = 1;
		FlowerOfDeathCount = startFlowerOfDeathCount;
		StartPlayTime = Time.time;
		EndReloadTime = Time.time;
		Bloks = GameObject.FindGameObjectsWithTag("Enemy");
		// Health starts at 2 while BaseHealth starts at 0, so the first Update redraws the icons.
		PlayerHealth = 2;
		// LifeObjectsPanel must have exactly six children: more overflows this array, and fewer
		// leaves nulls that Update calls SetActive on.
		HealthObjects = new GameObject[6];
		int i=0;
		foreach (Transform child in GameObject.Find("LifeObjectsPanel").transform) 
		{
			HealthObjects[i] = child.gameObject;
			i++;
		}
		// Type 0 starts no reload, and EndReloadTime already equals Time.time, so the dial starts
		// empty.
		ChangeBallType(0);
		BallsDialImage = GameObject.Find("BallsDialImage");
		isVictory = false;
		isDefeat = false;
		LevelStars = 0;
	}
	
	// Update is called once per frame
	void Update () {
		// Eleven or more flowers of death end the level in defeat.
		if (FlowerOfDeathCount > 10)
		{
			isDefeat = true;
		}
		Image BallsImg = BallsDialImage.GetComponent<Image>();
		Button BallsButton = BallsDialImage.transform.parent.gameObject.GetComponent<Button>();
		if (Time.time >= EndReloadTime)
		{
			if (BallsButton!=null && BallsButton.interactable == false)
			{
				BallsButton.interactable = true;
			}
			if (BallsImg!=null) BallsImg.fillAmount = 0.0f;
		}
		else
		{
			if (BallsButton.interactable == true)
			{
				BallsButton.interactable = false;
			}
			// The dial fills as the reload runs out. With a 10 s reload and 4 s left, the fill is
			// 1 - 0.4 = 0.6.
			BallsImg.fillAmount = 1-((EndReloadTime - Time.time)/BallsReloadTime);
		}
		if (BaseHealth != PlayerHealth)
		{
			for(int i=0;i<HealthObjects.Length;i++)
			{
				if (i >= PlayerHealth) HealthObjects[i].SetActive(false);
				else HealthObjects[i].SetActive(true);
			}
			BaseHealth = PlayerHealth;
		}
		// RemoveLevel stays true only on a once-a-second scan that finds no enemies, so the
		// victory check below runs only on scan frames.
		bool RemoveLevel = true;
		if ((Time.time - StartFindTime)>1)
		{
			Bloks = GameObject.FindGameObjectsWithTag("Enemy");
			StartFindTime = Time.time;
			foreach (GameObject blok in Bloks)
			{
				if (blok!=null) RemoveLevel = false;
			}
			GameObject[] BonusesObj = GameObject.FindGameObjectsWithTag("Bonus");
			if (RemoveLevel == true)
			{
				// No enemies, no bonuses left and no stars means defeat.
				if (BonusesObj.Length == 0 && LevelStars == 0) isDefeat = true;
			}
		}
		else RemoveLevel = false;
		// Victory needs no enemies, at least one star and health above 0.
		if (RemoveLevel && GameObject.FindGameObjectsWithTag("Enemy").Length == 0 && LevelStars > 0 && PlayerHealth > 0){
			isVictory = true;
		}
		if (PlayerHealth <= 0)
		{
			isDefeat = true;
		}
		if (isVictory || isDefeat)
		{
			// isEndGame latches, so obstacle removal, analytics and ball freezing happen once per
			// level.
			if (isEndGame == false)
			{
				isEndGame = true;
				GameObject[] Obstacles = GameObject.FindGameObjectsWithTag("Obstacle");
				foreach (GameObject obstacle in Obstacles)
				{
					Destroy(obstacle);
				}
				
				string resultText = "Level Complete";
				if (isDefeat) resultText = "Level Defeate";
				GameObject[] Bonuses = GameObject.FindGameObjectsWithTag("Bonus");
				int BonusesStars = 0;
				foreach (GameObject bonus in Bonuses)
				{
					BonusMoveScript BonusMs = bonus.GetComponent<BonusMoveScript>();
					if (BonusMs!=null)
					{
						// Only star bonuses at or below y = 0 add to the reported stars.
						if (bonus.transform.position.y <= 0 && BonusMs.isStar) BonusesStars += 1;
					}
				}
				SendAnalytics(resultText,LevelStars+BonusesStars,Time.time-StartPlayTime);
				GameObject[] balls = GameObject.FindGameObjectsWithTag("Ball");
				foreach (GameObject ball in balls)
				{
					Rigidbody rBall = ball.GetComponent<Rigidbody>();
					if (rBall!=null) rBall.isKinematic = true;
				}
			}
		}
		if (StopGame)
		{
			// StopGame is cleared here, so the play panel is shown once per lost ball.
			StopGame = false;
			StartButton.GetComponent<ButtonScript>().HiddenState(false);
		}
		if(Input.GetMouseButtonDown(0))
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			// Taps reach only 30 units, and wandering bonuses cannot be collected by tapping.
			if (Physics.Raycast(ray, out hit, 30)) 
			{
				if (hit.transform.gameObject.tag == "Bonus") 
				{
					BonusMoveScript BonusMs = hit.transform.gameObject.GetComponent<BonusMoveScript>();
					if (BonusMs!=null && !BonusMs.isWandering) BonusMs.DestroyBonus(true);
				}
			}
		}
	}
	public void ChangeBallType(int type)
	{
		GameObject[] balls;
		// Type 3 goes to a single ball and other types go to every ball. Any nonzero type starts
		// the reload timer.
		if (type == 3) balls = new GameObject[]{GameObject.FindGameObjectWithTag("Ball")};
		else balls = GameObject.FindGameObjectsWithTag("Ball");

		foreach (GameObject ball in balls) {
			BallScript Bscript = ball.GetComponent<BallScript>();
			if (Bscript!=null) Bscript.Balltype(type);
		}
		if (type!=0) EndReloadTime = Time.time + BallsReloadTime;
	}
	public void HideObjectWithName(string name)
	{
		GameObject currentObject = GameObject.Find(name);
		currentObject.SetActive(false);
	}
	public void SendAnalytics(string Name, int StarsNm, float InGameTime)
	{
		// Sent only on Android with a tracker assigned, keyed by scene index, with the play time
		// truncated to whole seconds.
		if (Application.platform == RuntimePlatform.Android && GoogleAnalytics != null) GoogleAnalytics.LogEvent("Level " + Application.loadedLevel.ToString(), Name, "Stars " + StarsNm.ToString(), (long)InGameTime);
	}
}
