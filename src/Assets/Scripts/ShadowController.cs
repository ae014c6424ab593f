using UnityEngine;

public class ShadowController : MonoBehaviour {

	public GameObject Shadow;
	public bool byHeight;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// With byHeight set, the shadow shows only at heights up to 0.6.
		if (byHeight) {
			if (transform.position.y <= 0.6f) {
				Shadow.SetActive(true);
			} else {
				Shadow.SetActive(false);
			}
		}
	}
}
