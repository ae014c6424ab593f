/*
 * Applies fire damage. A fire raiser damages objects in a sphere around itself. A fire attached to
 * an object drains that object's health, ignites TNT, or stops the player's platform. A loose fire
 * touching the player attaches a short burn effect to the player and removes itself.
 */
using UnityEngine;

public class BurningFireScript : MonoBehaviour {

	public bool isFireRaiser;
	public float BurningRadius;
	public GameObject SecondBurningEffect;
	public float BurningTime = 2;
	public float DamagePerSecond = 1;
	
	// Use this for initialization
	void Start () {
		// Unparented fires are placed at ground level (y 0).
		if (transform.parent == null) {
			Vector3 temp = transform.position;
			temp.y = 0.0f;
			transform.position = temp;
		}
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		if (isFireRaiser) {
			// Damage is per physics step, e.g. 1 per second with a 0.02 s step is 0.02 per step.
			ExplosionDamage(transform.position, BurningRadius, DamagePerSecond*Time.fixedDeltaTime);
		} else {
			ObjectHealthScript health = gameObject.transform.parent.GetComponent<ObjectHealthScript>();
			if (health != null) {
				// TNT takes no gradual damage; it is flagged to burn and this fire is removed.
				if (!health.ItsTNT) {
					health.Health -= DamagePerSecond*Time.fixedDeltaTime;
				} else {
					gameObject.transform.parent.GetComponent<TNTScript>().SetFire = true;
					Destroy(gameObject);
				}
			} else {
				// With no health component, a parent tagged Player has its platform movement
				// turned off on every step while the fire stays attached.
				if (transform.parent.tag == "Player") {
					PlatformScript platform = transform.parent.gameObject.GetComponent<PlatformScript>();
					if (platform != null) {
						platform.MovePlatform = false;
					}
				}
			}
		}
	}

	void ExplosionDamage(Vector3 center, float radius, float damage) {
		Collider[] hitColliders = Physics.OverlapSphere(center, radius);
		for (int i = 0; i < hitColliders.Length; i++) {
			ObjectHealthScript Health = hitColliders[i].GetComponent<ObjectHealthScript>();
			// Only objects flagged isBurning are hit. The flag is cleared after one hit, so each
			// gets a single step of damage and one attached burn effect per flag.
			if (Health != null && Health.isBurning == true) {
				Health.Health -= damage;
				GameObject BurnEffect = Instantiate(SecondBurningEffect,hitColliders[i].gameObject.transform.position,hitColliders[i].gameObject.transform.rotation)as GameObject;
				BurnEffect.transform.parent = Health.transform;
				Health.isBurning = false;
			}
		}
	}

	void OnTriggerEnter(Collider other) {
		// Objects tagged Ball never trigger this. The burn effect lasts 4 s on the player, and the
		// collider is disabled so the 0.3 s before destruction cannot retrigger.
		if (other.tag == "Player" && gameObject.tag != "Ball") {
			GameObject BurnEffect = Instantiate(SecondBurningEffect,other.gameObject.transform.position,other.gameObject.transform.rotation)as GameObject;
			BurnEffect.transform.parent = other.gameObject.transform;
			Destroy(BurnEffect, 4);
			gameObject.GetComponent<Collider>().enabled = false;
			Destroy(gameObject, 0.3f);
		}
	}

}
