/*
 * Fades a line renderer's alpha toward zero each frame and destroys the object once alpha is under
 * 0.05.
 */
using UnityEngine;

public class LineRendereAttenuation : MonoBehaviour {

	public float LifeTime;
	private Color LerpColor;
	public Color MyColor;

	// Use this for initialization
	void Start () {
		GetComponent<LineRenderer>().SetColors(MyColor,MyColor);
		LerpColor = MyColor;
	}

	// Update is called once per frame
	void Update () {
		// Each frame keeps 1 − 0.03/LifeTime of the alpha. With LifeTime 4.5, that is about 448
		// frames from full alpha to removal.
		LerpColor = Color.Lerp(LerpColor, new Color(MyColor.r, MyColor.g, MyColor.b, 0), 0.03f/LifeTime );
		GetComponent<LineRenderer>().SetColors(LerpColor,LerpColor);
		if (LerpColor.a < 0.05f) {
			Destroy(gameObject);
		}
	}
}
