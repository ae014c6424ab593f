/*
 * Reads an achievement progress count from PlayerPrefs under AchievementPlayerPref and compares it
 * with three tier thresholds. With medal images it colours reached tiers blue, green and red,
 * greys the rest, and shows progress toward the next tier with that tier's bonus. Without medals
 * it rechecks every frame, flags each newly reached tier once in PlayerPrefs and pays its bonus
 * through SpecialObjectsScript.
 */
using UnityEngine;
using UnityEngine.UI;

public class Achievements_script : MonoBehaviour {

	public RawImage[] Medals;
	public string AchievementPlayerPref;
	private int AchState;
	public int[] AchMaxCount;
	public int[] MoneyBonus;
	
	public Text AchivText;
	public SpecialObjectsScript MoneyScript;

	// Use this for initialization
	void Start () {
		CheckAchievements();
	}
	
	// Update is called once per frame
	void Update () {
		// Without medals the check runs every frame, so a tier is rewarded as soon as the stored
		// count reaches it.
		if (Medals.Length==0) CheckAchievements();
	}

	void CheckAchievements()
	{
		AchState = PlayerPrefs.GetInt(AchievementPlayerPref);
		if (Medals.Length>0) AchivText.text = AchState.ToString()+"/"+AchMaxCount[0].ToString()+" +"+MoneyBonus[0].ToString();
		// Assumes three tiers, so AchMaxCount and MoneyBonus need three entries, and Medals too
		// when it is not empty. Example: thresholds {5,10,20} and a count of 12 give tiers 0 and
		// 1, with the text "12/20 +" and MoneyBonus[2].
		for (int i=0; i<3;i++)
		{
			if (AchState >= AchMaxCount[i])
			{
				if (Medals.Length>0) 
				{
					Medals[i].color = Color.blue;
					if (i==1) Medals[i].color = Color.green;
					else if (i==2) Medals[i].color = Color.red;
					if (i==2) AchivText.text = "COMPLETE";
					else AchivText.text = AchState.ToString()+"/"+AchMaxCount[i+1].ToString()+" +"+MoneyBonus[(i+1)].ToString();
				}
				else 
				{
					// The per-tier flag makes each reward one-time, and a missing key reads as 0,
					// meaning not yet paid.
					string nameAchiv = AchievementPlayerPref+"_complete"+i.ToString();
					if (PlayerPrefs.GetInt(nameAchiv)==0)
					{
						PlayerPrefs.SetInt(nameAchiv,1);
						AchivText.text = "NEW ACHIVEMENT COMPLETE!!!";
						// The bonus is negated because TakeTheMoney subtracts its sum, so AddMoney
						// ends up higher by MoneyBonus[i].
						MoneyScript.SpecObjControl(-1*MoneyBonus[i]);
					}
				}
			}
			else
			{
				if (Medals.Length>0) Medals[i].color = Color.gray;
			}
		}
	}
}
