using UnityEngine;

public class FinalAboutScript : MonoBehaviour {
	private float ReloadTime;
	public float LoadMenuTime;

	// Use this for initialization
	void Start () {
		ReloadTime = Time.time+LoadMenuTime;
	}
	
	// Update is called once per frame
	void Update () {
		// Returns to the main menu after LoadMenuTime seconds or while the left mouse button is
		// held.
		if (Time.time > ReloadTime) {
			Application.LoadLevel("MainMenu");
		}
		if (Input.GetMouseButton(0)) {
			Application.LoadLevel("MainMenu");
		}
	}

	void OnApplicationQuit() {
		PlayerPrefs.SetInt("SoomlaState",0);
	}
}
