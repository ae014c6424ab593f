/*
 * Applies a timed platform speed change when its bonus is collected. It forwards EffectTime and
 * the factors to the platform, restarts the dial timer with EffectTime, and may also trigger a
 * shout button. The dial object is looked up by name in Start, so it must exist then.
 */
using UnityEngine;

public class BonusPlatformSpeed : MonoBehaviour {

	public float SpeedFactor;
	public float LerpFactor;
	private GameObject dialImage;
	public string DialImageName;
	public float EffectTime = 20;

	void Start() {
		dialImage = GameObject.Find(DialImageName);
	}

	public void ChangePlatformSpeed() {
		GameObject platform = GameObject.Find("Platform");
		if (platform != null) {
			PlatformScript platformScript = platform.GetComponent<PlatformScript>();
			if (platformScript != null) {
				platformScript.ChangeSpeed(EffectTime, SpeedFactor, LerpFactor);
			}
			// Below a lerp factor of 0.5, one of the three buttons is picked at random (the
			// integer range gives index 0 to 2) and its click handler runs; a missing button is
			// skipped.
			if (LerpFactor < 0.5f) {
				GameObject[] Buttons = new GameObject[]{GameObject.Find("SpecBonusBtn_shout"), GameObject.Find("SpecBonusBtn_AngelVoice"), GameObject.Find("SpecBonusBtn_ThunderShout")};
				GameObject button = Buttons[Random.Range(0,3)];
				if (button != null) {
					button.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
				}
			}
			if (dialImage != null) {
				DialImageScript dialImageScript = dialImage.GetComponent<DialImageScript>();
				if (dialImageScript != null) {
					dialImageScript.ReloadTime = EffectTime;
					dialImageScript.OnEnableDialImage();
				}
			}
		}
	}
}
