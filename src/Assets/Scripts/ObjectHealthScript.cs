/*
 * Tracks an object's Health, which other scripts lower, and reacts to it every frame. When Health
 * reaches zero while the collider is still enabled, it turns off the collider and gravity. It then
 * either spawns ReplacingObject at the same pose or, for a pre-placed ReplacingObject, poses that
 * object's limbs from Bones and shows it. In both cases the original is destroyed shortly after.
 * Separately, it swaps meshes or toggles Objects to show damage stages.
 */
using UnityEngine;

public class ObjectHealthScript : MonoBehaviour {
	
	public float Health;
	public bool DestroyParent;
	public bool DontDestroyThis;
	public float DestroyTime = 2f;
	public GameObject ReplacingObject;
	public GameObject AdditionalReplacingObject;
	public bool DestroyAfterReplacing;
	public bool isBurning;
	public bool ItsTNT;
	public bool StaticEnemy;
	public GameObject[] Bones;
	public GameObject[] BonusObjects;
	public Mesh[] Meshes;
	public GameObject[] Objects;
	private float lifeStep;
	private bool animated;
	public bool isFlowerOfDeath;

	void Awake() {
		
		// An already active ReplacingObject is treated as pre-placed: it is hidden now and
		// revealed on death instead of being instantiated.
		if (ReplacingObject != null && ReplacingObject.activeInHierarchy) {
			animated = true;
			ReplacingObject.SetActive(false);
		}
		if (Objects.Length > 0) {
			// Health per visual stage, fixed from the starting Health; e.g. Health 9 with 3
			// Objects gives lifeStep 3.
			lifeStep = Health / Objects.Length;
		}
	}
	
	void Update () {
		
		if (transform.position.y > 1f) {
		 	Rigidbody rd = GetComponent<Rigidbody>();
		  	if (rd != null && !rd.isKinematic) {
				rd.WakeUp();
		  	}
		}
		
		// Requiring the collider to be enabled makes this branch run once, because its first step
		// disables the collider.
		if (Health <= 0 && gameObject.GetComponent<Collider>().enabled) {
		
			gameObject.GetComponent<Collider>().enabled = false;
			Rigidbody rigidbody = gameObject.GetComponent<Rigidbody>();
			if (rigidbody != null) {
				rigidbody.useGravity = false;
			}
		
			if (!animated) {			
				// simple object destroyed
				GameObject replacement = Instantiate(ReplacingObject, transform.position, transform.rotation) as GameObject;
				if (AdditionalReplacingObject != null) {
					Instantiate(AdditionalReplacingObject, transform.position, transform.rotation);
				}
				
				if (DestroyAfterReplacing) {
					Destroy(replacement, DestroyTime);
				} else {
					// Without DestroyAfterReplacing, the bonuses are handed to the replacement's
					// own ObjectHealthScript instead of being spawned below.
					ObjectHealthScript ohs = replacement.GetComponent<ObjectHealthScript>();
					if (ohs != null) {
						ohs.BonusObjects = BonusObjects;
					}
				}
					
				if (!DontDestroyThis) {
				
					if (DestroyParent && transform.parent != null) {
						Destroy(transform.parent.gameObject, 0.075f);
					} else {
						Destroy(gameObject, 0.075f);
						//special for flower of death
						if (isFlowerOfDeath) {
							GameController.FlowerOfDeathCount--;
							cloneBonusObject(0);
						}
					}
				}
				
			} else {
				
				// animated object destroyed
				ReplacingObject.transform.parent = null;
				foreach (Transform child in ReplacingObject.transform) {
					int num = 0;
		
					if (child.gameObject.name == "Left_hand") {
						num = 1;
					}
					
					if (child.gameObject.name == "Right_hand") {
						num = 2;
					}
					
					if (child.gameObject.name == "Left_leg") {
						num = 3;
					}
					
					if (child.gameObject.name == "Right_leg") {
						num = 4;
					}
						
					// Children with any other name take the pose of Bones[0].
					child.position = Bones[num].transform.position;
					child.rotation = Bones[num].transform.rotation;
				}
				ReplacingObject.SetActive(true);
				
				if (DestroyAfterReplacing) {
					Destroy(ReplacingObject, DestroyTime);
				}
				Destroy(gameObject, 0.075f); // to set up bones		
			}
			
			// Bonuses spawn here only when DestroyAfterReplacing is set.
			for (int index = 0; index < BonusObjects.Length; index++) {
				if (BonusObjects[index] != null && DestroyAfterReplacing) {
					cloneBonusObject(index);
				}
			}
		}
		
		if (Meshes.Length > 0) {
			MeshFilter mf = gameObject.GetComponent<MeshFilter>();
			// With 3 meshes, Health 3 shows Meshes[0], Health 2.5 truncates to 2 and shows
			// Meshes[1], and Health 1 shows Meshes[2]. Health 0 or above 3 falls outside the range
			// and keeps the current mesh.
			int index = Meshes.Length - (int)(Health);
		
			if (mf != null && index >= 0 && index < Meshes.Length) {
				mf.mesh = Meshes[index];
			}
		}

		if (Objects.Length > 0) {
			for (int index = 0; index < Objects.Length; index++) {
				GameObject obj = Objects[index];
				float indexLife = (index + 1) * lifeStep;
				
				// With lifeStep 3 and 3 Objects, Health in [3,6) activates Objects[0], [6,9)
				// Objects[1] and [9,12) Objects[2]. Below 3 only Objects[0] is active, and
				// Objects[0] is never hidden here.
				if ((Health >= indexLife) && (Health < indexLife + lifeStep)) {
					if (!obj.activeSelf) {
						obj.SetActive(true);
					}
				} else if ((Health >= lifeStep) && (index != 0)) {
					obj.SetActive(false);
				} else if (Health < lifeStep) {
					if (index == 0) {
						obj.SetActive(true);
					} else {
						obj.SetActive(false);
					}
				}
			}
		}
	}
	
	private void cloneBonusObject(int i) {
		Vector3 vect = transform.position;
		// Bonuses are spaced 2 units apart along z by their index.
		vect.z = transform.position.z + (i * 2);
		
		Quaternion quat = new Quaternion();
		// Clones face world up and are removed after 15 seconds.
		quat.SetLookRotation(Vector3.up);
		
		GameObject GO = Instantiate(BonusObjects[i], vect, quat) as GameObject; 
		Destroy(GO, 15.0f);
	}
}
