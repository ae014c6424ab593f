/*
 * Typewriter effect: Start takes the Text's initial string and clears it, then every updateTime
 * seconds Update shows one more character. For example, with 0.1 s and "Hello", "H" appears at 0.1
 * s and the full word by 0.5 s.
 */
using UnityEngine;
using UnityEngine.UI;


public class PrintTextScript : MonoBehaviour {

	string MainText; 
	int StringCounter = 0;

	float NextUpdateTime;
	public float updateTime = 0.1f;

	// Use this for initialization
	void Start () {
		MainText = GetComponent<Text>().text;
		GetComponent<Text>().text = string.Empty;
		
		NextUpdateTime = Time.time + updateTime;
	}
	
	// Update is called once per frame
	void Update () {
		if (Time.time >= NextUpdateTime)
		{
			char[] StringToChar = MainText.ToCharArray();
			string NewText = string.Empty;
			
			for (int i = 0; i < StringToChar.Length; i++)
			{
				if (i <= StringCounter)
				NewText += StringToChar[i];
			}

			StringCounter += 1;

			GetComponent<Text>().text = NewText;

			NextUpdateTime = Time.time + updateTime;
		}
	}
}
