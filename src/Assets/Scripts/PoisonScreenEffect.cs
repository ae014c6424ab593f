using UnityEngine;

public class PoisonScreenEffect : MonoBehaviour {

	public Color EffectColor;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		Color temp = EffectColor;
		// Each flower of death adds 0.1 alpha; ten make the tint opaque.
		temp.a = GameController.FlowerOfDeathCount*0.1f;
		GetComponent<Renderer>().material.color = temp;
	}
}
