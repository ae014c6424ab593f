/*
 * Holds the shared tutorial stage, reset to 0 in Awake and advanced by ChangeStage.
 */
using UnityEngine;

public class training_script : MonoBehaviour {

	public static int TrainingStage;

	void Awake() {
		TrainingStage = 0;
	}

	public void ChangeStage() {
		TrainingStage++;
	}
}
