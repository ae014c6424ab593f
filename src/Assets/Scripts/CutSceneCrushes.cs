/*
 * Plays a timed crash at the end of a cut scene. About 71.5 s after Start, the crush objects and
 * the ball get physics and are knocked right. 2 s later the logo pieces are. 2.5 s after that, a
 * screen overlay appears and fades toward white.
 */
using UnityEngine;

public class CutSceneCrushes : MonoBehaviour {

	public GameObject CrushObjectsParent;
	public GameObject LogoParent;
	public GameObject Ball;
	public GameObject BlackScreen;
	private float StartEffectTime;
	private float CrashNameTime;
	private float BlackScreenTime;

	// Use this for initialization
	void Start () {
		StartEffectTime = Time.time + 71.5f;
		CrashNameTime = StartEffectTime + 2f;
		BlackScreenTime = CrashNameTime + 2.5f;
	}
	
	// Update is called once per frame
	void Update () {
		// After firing, the time is pushed 500 s ahead so the components are added only once.
		if (Time.time >= StartEffectTime) {
			foreach (Transform t in CrushObjectsParent.transform) {
				Rigidbody rigidbody = t.gameObject.AddComponent<Rigidbody>();
				t.gameObject.AddComponent<BoxCollider>();
				rigidbody.freezeRotation = true;
				rigidbody.drag = 2.4f;
				Vector3 direction = new Vector3(5,Random.Range(3,6),0);
				rigidbody.AddForce(direction, ForceMode.Impulse);
			}
			Rigidbody temp = Ball.gameObject.AddComponent<Rigidbody>();
			Ball.gameObject.AddComponent<BoxCollider>();
			temp.freezeRotation = true;
			temp.useGravity = false;
			// Gravity is off, so the ball keeps moving sideways.
			temp.AddForce(Vector3.right*8, ForceMode.Impulse);
			StartEffectTime = Time.time + 500;
		}
		if (Time.time >= CrashNameTime) {
			int i = 1;
			foreach (Transform t in LogoParent.transform) {
				Rigidbody rigidbody = t.gameObject.AddComponent<Rigidbody>();
				// Masses rise 1, 2, 3… by child order, so the same impulse range moves later
				// pieces slower. For example, 33 on mass 3 gives 11 units/s.
				rigidbody.mass = i; i++;
				t.gameObject.AddComponent<BoxCollider>();
				rigidbody.drag = 6;
				rigidbody.AddForce(Vector3.right*Random.Range(30f,36f), ForceMode.Impulse);
			}
			CrashNameTime = Time.time + 500;
		}
		if (Time.time > BlackScreenTime) {
			BlackScreen.gameObject.SetActive(true);
			UnityEngine.UI.Image image = BlackScreen.GetComponent<UnityEngine.UI.Image>();
			image.color = Color.Lerp(image.color,Color.white,Time.deltaTime*2);
		} else if (BlackScreen.gameObject.activeSelf){
			BlackScreen.gameObject.SetActive(false);
		}
	}
}
