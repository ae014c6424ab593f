/*
 * A projectile that attaches to the player and halts its PlatformScript movement. It damages
 * Border objects and, if HitEnemy is set, non-static enemies through ObjectHealthScript.Health.
 * With isKiller, it zeroes the health of anything else it touches. Its lifetime is the deadline in
 * DestroyTime, which FixedUpdate checks and each kind of hit resets.
 */
using UnityEngine;

public class WizardBall : MonoBehaviour {
	
	public float StunPlayerTime;
	public float AdditionalLifeTime;
	public float Damage;
	public bool HitEnemy;
	public bool StopAferHit;
	private bool onPlayer;
	private float DestroyTime;
	public bool isKiller;
	
	void Start() {
		onPlayer = false;
		// Lifetime before any hit; e.g. StunPlayerTime 1 and AdditionalLifeTime 0.5 give 2.5
		// seconds.
		DestroyTime = Time.time + StunPlayerTime * 2 + AdditionalLifeTime;
	}
	
	void FixedUpdate() {
		if (onPlayer && transform.parent != null) {
			PlatformScript PS = transform.parent.gameObject.GetComponent<PlatformScript>();
			
			if (PS != null) {
				// Reapplied every physics step while attached, so the platform stays stopped until
				// the ball is destroyed.
				PS.MovePlatform = false;
			}
		}
		
		if (Time.time > DestroyTime) {
			Destroy (gameObject);
		}
	}
	
	void OnTriggerEnter(Collider other) {
		AudioSource aSource = other.gameObject.GetComponent<AudioSource>();
             		 
		if (aSource != null && other.tag == "Border") {
			aSource.Play();
		}
		
		if (other.tag == "Player") {
			// Parenting carries the ball with the player and also rules out the Enemy branch,
			// which requires no parent.
			transform.parent = other.transform;
			if (Damage > 0 && StopAferHit){
				GetComponent<Rigidbody>().isKinematic = true;
			}
			onPlayer = true;
			// The stun deadline replaces the start deadline, counting from contact.
			DestroyTime = Time.time + StunPlayerTime;
		} else if (other.tag == "Border" && Damage > 0) {
			ObjectHealthScript objectHealth = other.transform.gameObject.GetComponent<ObjectHealthScript>();
			
			if (objectHealth != null) {
				objectHealth.Health -= Damage;
			} else {
				Destroy (gameObject);
			}
			
			if (StopAferHit) {
				GetComponent<Rigidbody>().isKinematic = true;
				Destroy (gameObject);
			} else {
				// A ball that keeps going gets AdditionalLifeTime more from this hit.
				DestroyTime = Time.time + AdditionalLifeTime;
			}
		} else if (other.tag == "Enemy" && transform.parent == null && HitEnemy) {
			ObjectHealthScript objectHealth = other.gameObject.GetComponent<ObjectHealthScript>();
			
			if (objectHealth != null && !objectHealth.StaticEnemy) {
				objectHealth.Health -= Damage;
				Destroy (gameObject);
			}
		} else if (isKiller) {
			ObjectHealthScript objectHealth = other.gameObject.GetComponent<ObjectHealthScript>();
			if (objectHealth != null) {
				objectHealth.Health = 0;
			}
		}
	}
}
