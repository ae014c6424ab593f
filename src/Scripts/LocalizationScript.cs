/*
 * Sets this Text's string, font and size from parallel arrays indexed by the Language PlayerPref:
 * RU 0, ENG 1, ESP 2, BLR 3. Ordinary texts apply it once in Awake, while main menu texts reapply
 * it every frame so a language change shows at once. An unknown or empty language leaves the text
 * unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizationScript : MonoBehaviour {

	public enum Localization
	{
		All,
		CHN
	}
	
	public bool isMainMenu;
	
	public Localization localization;
	public string[] Text_RU_ENG_ESP_BLR;
	public Font[] Font_RU_ENG_ESP_BLR;
	
	public int[] Size_RU_ENG_ESP_BLR;
	
	void Awake () {
		// RU uses the BLR font and size.
		Font_RU_ENG_ESP_BLR[0] = Font_RU_ENG_ESP_BLR[3];
		Size_RU_ENG_ESP_BLR[0] = Size_RU_ENG_ESP_BLR[3];
		
		if (!isMainMenu)
		{
			string lang = PlayerPrefs.GetString("Language");
			
			switch (lang)
			{
			case "RU":
				changeText(0);
				break;
			case "ENG":
				changeText(1);
				break;
			case "ESP":
				changeText(2);
				break;
			case "BLR":
				changeText(3);
				break;
			}
		}
	}
	
	void Update () {
		if (isMainMenu)
		{
			string lang = PlayerPrefs.GetString("Language");
			
			switch (lang)
			{
			case "RU":
				changeText(0);
				break;
			case "ENG":
				changeText(1);
				break;
			case "ESP":
				changeText(2);
				break;
			case "BLR":
				changeText(3);
				break;
			}
		}
	}
	
	void changeText(int nm)
	{
		Text textUI = GetComponent<Text>();
		
		textUI.text = Text_RU_ENG_ESP_BLR[nm];
		textUI.font = Font_RU_ENG_ESP_BLR[nm];
		
		textUI.fontSize = Size_RU_ENG_ESP_BLR[nm];
	}
}
