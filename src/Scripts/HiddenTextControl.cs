/*
 * Animates the bonus message from GameController.BonusesText. Update applies BonusesColor, calls
 * AnimateHiddenText whenever the text changes, and feeds state 0–2 into the Animator, resetting it
 * to 0 after 3 s without a new message.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HiddenTextControl : MonoBehaviour {
	
	string oldMessage;
	int state = 0;
	float LatestUpdateTime;
	
	public Image EffectImage;

	void Awake()
	{
		GetComponent<Text>().color = Color.green;
		GameController.BonusesText = oldMessage = string.Empty;
	}

	void Update()
	{
		GetComponent<Text>().color = GameController.BonusesColor;
		EffectImage.color = GameController.BonusesColor;
		
		if (GameController.BonusesText != oldMessage)
		{
			AnimateHiddenText(GameController.BonusesText);
		}
		
		oldMessage = GameController.BonusesText;
		
		if (Time.time - LatestUpdateTime > 3.0f)
			state = 0;
		
		GetComponent<Animator>().SetInteger("State", state);
	}
	
	public void AnimateHiddenText(string text)
	{	
		// A new message in state 0 falls through to state 2 in the same call. The coroutines then
		// set the state to 1 after 0.05 s (only if more than 1 s passed since the last message)
		// and to 0 after 1.5 s.
		if (state == 0)
		{
			state = 1;
			StartCoroutine(WaitCorutine(0, 1.5f));
		}
		
		if (state == 1)
		{
			state = 2;
			if (Time.time - LatestUpdateTime > 1.0f)
				StartCoroutine(WaitCorutine(1, 0.05f));
		}
		
		Text textComponent = GetComponent<Text>();
		textComponent.text = text;

		LatestUpdateTime = Time.time;
	}
	
	private IEnumerator WaitCorutine(int MyState, float time)
	{
		yield return new WaitForSeconds(time);
		state = MyState;
	}
}
