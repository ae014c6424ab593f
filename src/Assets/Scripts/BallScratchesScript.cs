/*
 * Leaves a scratch trail and plays a scraping sound while the parent rigidbody moves fast near the
 * ground. Each trail segment is spawned after a random delay and grows a point every 0.1 s. After
 * UpdateEffectTime it is copied into a standalone object that fades and is destroyed after a
 * random lifetime. The live effect is then removed, so the delay cycle starts over.
 */
using UnityEngine;

public class BallScratchesScript : MonoBehaviour {

	public GameObject ScratchEffect;
	public Vector2 MinMaxStartTime;
	public Vector2 EffectLifeTime = new Vector2 (4.1f, 5.2f);
	public float UpdateEffectTime = 0.3f;
	
	private float RandStartTime;
	private GameObject Effect;
	private Vector3 StartPos;
	private float StartTime;
	private int PtCount;

	private float UpdateTime;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Scraping counts only when the parent is faster than 8 units/s and this object is below y
		// 0.2; otherwise the sound stops.
		if (transform.parent.gameObject.GetComponent<Rigidbody>().velocity.magnitude > 8 && transform.position.y < 0.2f) {
			if (!transform.parent.gameObject.GetComponent<AudioSource>().isPlaying) {
				transform.parent.gameObject.GetComponent<AudioSource>().Play();
			}
			// Zero marks that no delay has been drawn yet; a draw is made once per wait and
			// cleared after spawning.
			if (RandStartTime == 0) {
				RandStartTime = Random.Range(MinMaxStartTime.x,MinMaxStartTime.y);
			}
			// The delay is measured from StartTime, which is set when the previous segment
			// spawned.
			if (Effect == null && Time.time - StartTime > RandStartTime) {
				Effect = Instantiate(ScratchEffect, transform.position, transform.rotation) as GameObject;
				StartPos = Effect.transform.position;
				LineRenderer line = Effect.GetComponent<LineRenderer>();
				if (line != null) {
					line.SetPosition(0,StartPos);
					line.SetPosition(1,StartPos + transform.forward);
				}
				StartTime = Time.time;
				RandStartTime = 0;
			}
			if (Effect != null) {
				if (Time.time - StartTime > UpdateEffectTime) {
					// Once the segment is older than UpdateEffectTime (0.3 s by default), it is
					// copied and given a random life between 4.1 and 5.2 s. LineRendereAttenuation
					// uses that life as its fade rate, and the live original is destroyed.
					GameObject newEffect = Instantiate(Effect, transform.position, transform.rotation) as GameObject;
					Destroy(Effect);
					float life = Random.Range(EffectLifeTime.x, EffectLifeTime.y);
					Destroy(newEffect, life);
					newEffect.GetComponent<LineRendereAttenuation>().LifeTime = life;
					PtCount = 0;
				} else {
					transform.parent.gameObject.GetComponent<AudioSource>().volume = Mathf.Lerp(transform.parent.gameObject.GetComponent<AudioSource>().volume,1,Time.deltaTime*5);
					// Points are 0.1 s apart and are set 0.4 below this object, so a 0.3 s segment
					// collects about three vertices.
					if (Time.time - UpdateTime > 0.1f) {
						LineRenderer line = Effect.GetComponent<LineRenderer>();
						PtCount++;
						line.SetVertexCount(PtCount);
						Vector3 newPos = transform.position;
						newPos.y = transform.position.y - 0.4f;
						line.SetPosition(PtCount-1, newPos);
						UpdateTime = Time.time;
					}
				}
			} else {
				// While waiting for the next segment, the sound eases toward half volume instead
				// of full.
				transform.parent.gameObject.GetComponent<AudioSource>().volume = Mathf.Lerp(transform.parent.gameObject.GetComponent<AudioSource>().volume,0.5f,Time.deltaTime*5);
			}
		} else {
			transform.parent.gameObject.GetComponent<AudioSource>().Stop();
		}
	}
}
