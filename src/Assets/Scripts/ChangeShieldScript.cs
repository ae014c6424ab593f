/*
 * Swaps the player platform between its base and big shield when the pebble pickup applies it.
 * Start finds the platform and shows on this pickup the shield opposite to the platform's current
 * one. ChangeShield relies on that lookup.
 */
using UnityEngine;

public class ChangeShieldScript : MonoBehaviour {
	public GameObject BaseShield;
	public GameObject BigShield;
	public Mesh BaseShieldMesh;
	public Mesh BigShieldMesh;
	private GameObject platform;

	public string[] RussianText;
	public string[] EnglishText;
	public string[] EspanolText;
	public string[] BelarussianText;

	void Start() {
		platform = GameObject.Find("Platform");
		if (platform != null) {
			PlatformScript platformScript = platform.GetComponent<PlatformScript>();
			if (platformScript != null) {
				bool big = true;
				if (platformScript.BaseShield.activeSelf) {
					big = false;
				}
				BaseShield.SetActive(big);
				BigShield.SetActive(!big);
			}
		}
	}

	/// <summary>
	/// Big selects index 0 with a green message, and base selects index 1 with red. Each text array
	/// therefore needs at least two entries. The collider mesh is switched to match the shield.
	/// </summary>
	public void ChangeShield(bool big) {
		PlatformScript platformScript = platform.GetComponent<PlatformScript>();
		platformScript.BaseShield.SetActive(!big);
		platformScript.BigShield.SetActive(big);

		Mesh shield = BaseShieldMesh;
		int index = 1;
		if (big) {
			shield = BigShieldMesh;
			index = 0;
		}
			if (index == 0) {
				GameController.BonusesColor = Color.green;
			} else {
				GameController.BonusesColor = Color.red;
			}
		platformScript.ShieldCollider.GetComponent<MeshCollider>().sharedMesh = shield;
		string lang = PlayerPrefs.GetString("Language");
		// There is no fallback here: an unrecognised language leaves the previous message text in
		// place.
		switch (lang) {
		case "RU":
			GameController.BonusesText = RussianText[index];
			break;
		case "ENG":
			GameController.BonusesText = EnglishText[index];
			break;
		case "ESP":
			GameController.BonusesText = EspanolText[index];
			break;
		case "BLR":
			GameController.BonusesText = BelarussianText[index];
			break;
		}

	}
}
