/*
 * Radial reload indicator. OnEnableDialImage starts a countdown of ReloadTime seconds on this
 * Image and resets each listed dial, and Update shrinks fillAmount from 1 to 0 as the countdown
 * runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialImageScript : MonoBehaviour {
	
	public float EndReloadTime;
	public float ReloadTime;
	public GameObject[] DisabledObjects;
	
	void Start () {
		gameObject.GetComponent<Image>().fillAmount = 0;
	}
	
	public void OnEnableDialImage()
	{
		EndReloadTime = Time.time + ReloadTime;
		
		foreach(GameObject obj in DisabledObjects)
		{
			obj.GetComponent<Image>().fillAmount = 0;
			obj.GetComponent<DialImageScript>().EndReloadTime = Time.time;
		}
	}
	
	
	void Update () {
		Image img = GetComponent<Image>();
		
		if (Time.time >= EndReloadTime)
			img.fillAmount = 0;
		
		else
			img.fillAmount = (EndReloadTime - Time.time) / ReloadTime;
	}
}
