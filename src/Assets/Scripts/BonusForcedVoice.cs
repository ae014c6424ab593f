/*
 * Sets the static GameController.VoicePowerFactor to 2.
 */
using UnityEngine;

public class BonusForcedVoice : MonoBehaviour {

	public void SetForcedVoice() {
		GameController.VoicePowerFactor = 2;
	}
}
