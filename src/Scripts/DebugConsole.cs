/*
 * Test console. ReadConsole passes the console InputField's text to ConsoleCommant, which accepts
 * only two-word commands to grant coins, load a scene by index or by name, or write star counts to
 * PlayerPrefs. It reports the outcome by overwriting the same field's text. On Android,
 * ViewKeyBoard opens a touch keyboard whose text Update copies into the field.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugConsole : MonoBehaviour {
	
	public GameObject console;
	TouchScreenKeyboard keyboard; 
	
	void Start () {
		
	}
	
	void Update () {
		InputField inputField = console.GetComponent<InputField>();
		
		// Copies the keyboard text every frame while it is open; once done is true, the field
		// keeps its last value.
		if (Application.platform == RuntimePlatform.Android && inputField != null && keyboard != null && keyboard.done == false)
		{
			inputField.text = keyboard.text;
		}
	}
	
	public void ReadConsole(float time)
	{
		if (console != null)
		{
			InputField inputField = console.GetComponent<InputField>();

			if (inputField != null)
				ConsoleCommant(inputField.text);
		}
	}
	
	void ConsoleCommant(string commandLine)
	{
		InputField inputField = console.GetComponent<InputField>();
		
		bool NotValid = true;
		string[] Commands = commandLine.Split(' ');
		
		// A command of one word, or of three or more words, falls straight through to "not valid".
		if (Commands.Length == 2)
		{
			int IntValue = 0;
			// On a parse failure IntValue stays 0, so "money abc" and "money 0" are both rejected.
			int.TryParse(Commands[1], out IntValue);
			
			if (Commands[0] == "money" && IntValue != 0)
			{
				Soomla.Store.StoreInventory.GiveItem("currency_coins", IntValue);
				
				if (inputField != null)
					inputField.text = "complete";
				
				NotValid = false;
			}

			else if(Commands[0] == "loadlevel")
			{
				if (IntValue >= 0 && int.TryParse(Commands[1], out IntValue))
				{
					Application.LoadLevel(IntValue);
					NotValid = false;
				}
				
				if (Commands[1] == "TestLevel")
				{
					Application.LoadLevel("TestLevel");
					NotValid = false;
				}
				
				if (Commands[1] == "MainMenu")
				{
					Application.LoadLevel("MainMenu");
					NotValid = false;
				}
			}
			
			else if (Commands[0] == "levelstars" && IntValue >= 0 && int.TryParse(Commands[1], out IntValue))
			{
				if (IntValue <= 3 && IntValue != 0)
				{
					SetLevelStars(Application.loadedLevel, IntValue);
					NotValid = false;
					
					if (inputField != null)
						inputField.text = "complete";
				}
				
				else if (IntValue == 0)
				{
					// Zero clears stars from the current level to the last one. For example,
					// "levelstars 0" on level 4 of 10 resets LevelStars_4 through LevelStars_9.
					for (int i = Application.loadedLevel; i < Application.levelCount; i++)
					{
						SetLevelStars(i, 0);
					}
					
					NotValid = false;
					
					if (inputField != null)
						inputField.text = "Cleared stars after";
				}
			}
		}
		
		if (NotValid)
			inputField.text = "not valid";
	}

	public void ViewKeyBoard(bool isHidden)
	{
		if (Application.platform == RuntimePlatform.Android)
			keyboard = TouchScreenKeyboard.Open(" ", TouchScreenKeyboardType.Default);
	}
	
	void SetLevelStars(int thislvlNm, int nm)
	{
		PlayerPrefs.SetInt("LevelStars_" + thislvlNm.ToString(), nm);
	}
}
