using UnityEngine;

public class SetSpecialObjects : MonoBehaviour {
	
	public GameObject[] SpecObjects;
	
	/// <summary>
	/// Hides every listed object on load; null slots are skipped.
	/// </summary>
	void Awake () {
		
		foreach(GameObject obj in SpecObjects)
			if (obj != null) obj.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
