/*
 * Shows and pays the two-star and three-star money bonuses for a level. Start uses the
 * LevelOldStars_ key to mark tiers already earned as COMPLETE, or to show the amounts. On victory,
 * Update compares the new stars with that key and pays only newly reached tiers through
 * MoneyScript. It then stores the new count so the same tiers are not paid twice.
 */
using UnityEngine;
using UnityEngine.UI;
public class FinalMomeyBonuses : MonoBehaviour {

	public GameObject[] TwoStarsObjects;
	public GameObject[] ThreeStarsOblects;
	
	public Text TwoStarText;
	public Text ThreeStarText;
	
	public SpecialObjectsScript MoneyScript;

	void Start () {
		string LevelStars = "LevelOldStars_" + Application.loadedLevel.ToString();
		int OldStars = PlayerPrefs.GetInt(LevelStars);
		
		if (OldStars == 2 || OldStars == 3)
			SetStarsUIData(TwoStarsObjects, TwoStarText, "COMPLETE");
		
		if (OldStars == 3)
			SetStarsUIData(ThreeStarsOblects, ThreeStarText, "COMPLETE");
		
		if (OldStars <= 1)
		{
			int Bonus = GameController.BonusMoney;
			
			// Two stars pay half of BonusMoney, truncated; for example, a bonus of 25 shows 12.
			TwoStarText.text = ((int)(Bonus * 0.5)).ToString();
			ThreeStarText.text = Bonus.ToString();
		}
	}
	
	void Update ()
	{
		if (GameController.isVictory == true)
		{
			string LevelStars = "LevelOldStars_" + Application.loadedLevel.ToString();
			int OldStars = PlayerPrefs.GetInt(LevelStars);
			int CurStars = GameController.LevelStars;
			
			if (CurStars > OldStars)
			{
				if (CurStars == 3 && OldStars <= 1)
					SetStarsBonuses(true, true, false);
				
				else if (CurStars == 3 && OldStars == 2)
					SetStarsBonuses(false, true, false);
				
				else if (CurStars == 2 && OldStars <= 1)
					SetStarsBonuses(true, false, false);
				
				// Saving here makes later frames take the else branch, so the payout runs once per
				// improvement.
				PlayerPrefs.SetInt(LevelStars, CurStars);
			}
			
			else 
			{
				if (OldStars == 2)
					SetStarsBonuses(false, false, false);
				
				else if (OldStars == 3)
					SetStarsBonuses(false, false, true);
			}
			
		}
	}
	
	void SetStarsBonuses(bool isTwo, bool isThree, bool isThreeComplete)
	{
		int Bonus = GameController.BonusMoney;
		
		if (isTwo)
		{
			SetStarsUIData(TwoStarsObjects, TwoStarText, "+" + ((int)(Bonus * 0.5f)).ToString());
			// The amount is passed negated, for example -12 for a bonus of 25.
			MoneyScript.SpecObjControl((int)(Bonus * -0.5));
		}
		
		if (isThree)
		{
			SetStarsUIData(ThreeStarsOblects, ThreeStarText, "+" + Bonus.ToString());
			MoneyScript.SpecObjControl(Bonus * -1);
		}
	}
	
	void SetStarsUIData(GameObject[] stars, Text text, string newText)
	{
		foreach (GameObject star in stars)
		{
			star.GetComponent<Image>().color = Color.yellow;
			text.color = Color.yellow;
			text.text = newText;
		}
	}
}
