/*
 * Animates a river. The material's main texture scrolls by FlowSpeed per second. Bubble effects
 * are spawned as children at jittered intervals and random local positions, and each is destroyed
 * after 3 s.
 */
using UnityEngine;

public class RiverFlow : MonoBehaviour {

	public float FlowSpeed;
	private float offset;
	public GameObject BubbleEffect;
	public float BubblePeriod;
	private float NextBubbleTime;
	public Vector2 BubbleHorizontalVec;
	public Vector2 BubbleVerticalVec;

	// Use this for initialization
	void Start () {
		changeBubbleTime();
	}
	
	// Update is called once per frame
	void Update () {
	
		// create FlowEffect
		offset = Time.deltaTime * FlowSpeed + offset;
		// The offset is negated, so the texture scrolls toward negative x.
		GetComponent<Renderer>().material.SetTextureOffset ("_MainTex", new Vector2(offset*-1,0));

		// create BubbleEffect
		if (BubbleEffect != null && Time.time > NextBubbleTime) {
			GameObject Bubble = Instantiate(BubbleEffect, transform.position, transform.rotation) as GameObject;
			Bubble.transform.parent = transform;
			Vector3 temp = Vector3.zero;
			temp.x = Random.Range(BubbleHorizontalVec.x, BubbleHorizontalVec.y);
			temp.y = Random.Range(BubbleVerticalVec.x, BubbleVerticalVec.y);
			temp.z = 0.5f;
			// Bubbles are set at z 0.5 in local space, with x and y drawn from the two ranges.
			Bubble.transform.localPosition = temp;
			Destroy(Bubble, 3);
			changeBubbleTime();
		}
	}

	private void changeBubbleTime() {
		// The interval varies by up to 20 % either way. For example, a period of 2 s gives 1.6 to
		// 2.4 s.
		NextBubbleTime = Time.time + BubblePeriod + Random.Range(-BubblePeriod*0.2f, BubblePeriod*0.2f);
	}

}
