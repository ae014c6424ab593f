/*
 * PlayerPrefs "SoundState" holds three modes: 0 plays music and effects, 1 stops this object's
 * AudioSource but keeps the listener audible, and 2 pauses and mutes the whole AudioListener.
 * Update reapplies the stored mode every frame, while OnOffSounds only writes the new mode, so a
 * toggle takes effect on the next frame. Update also plays the click sound on each left press.
 */
using UnityEngine;

public class AudioController : MonoBehaviour {

	public AudioSource Click;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown(0) && Click != null)
		{
			Click.Play();
		}
		int SoundState = PlayerPrefs.GetInt("SoundState");
		if (SoundState == 0 ) {
			// Volume is restored only when it is exactly 0, which undoes mode 2's mute and leaves
			// any other volume alone.
			if (AudioListener.volume == 0)
			{
				AudioListener.pause = false;
				AudioListener.volume = 1f;
			}
			if (gameObject.GetComponent<AudioSource>()!=null && !gameObject.GetComponent<AudioSource>().isPlaying) gameObject.GetComponent<AudioSource>().Play();
		}
		else if (SoundState == 1) {
			if (AudioListener.volume == 0) {
				AudioListener.pause = false;
				AudioListener.volume = 1f;
			}
			if (gameObject.GetComponent<AudioSource>()!=null && gameObject.GetComponent<AudioSource>().isPlaying) gameObject.GetComponent<AudioSource>().Stop();
		}
		else if (SoundState == 2) {
			// The mute applies only when the listener volume is exactly 1.
			if (AudioListener.volume == 1) {
				AudioListener.pause = true;
				AudioListener.volume = 0f;
			}
			if (gameObject.GetComponent<AudioSource>()!=null && gameObject.GetComponent<AudioSource>().isPlaying) gameObject.GetComponent<AudioSource>().Stop();
		}
	}

	/// <summary>
	/// The music button swaps 0 and 1 and does nothing in mode 2. The other button sends 0 or 1 to
	/// 2, and 2 back to 1.
	/// </summary>
	public void OnOffSounds(bool isMusic)
	{
		int PauseValue = PlayerPrefs.GetInt("SoundState");
		if (isMusic) {
			if (PauseValue == 0) PlayerPrefs.SetInt("SoundState",1);
			else if (PauseValue == 1) PlayerPrefs.SetInt("SoundState",0);
		}
		else
		{
			if (PauseValue == 1 || PauseValue == 0) PlayerPrefs.SetInt("SoundState",2);
			else if (PauseValue == 2) PlayerPrefs.SetInt("SoundState",1);
		}
	}
}
