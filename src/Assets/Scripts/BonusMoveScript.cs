/*
 * Drives a collectible pickup. It drifts along its local back axis each physics step and can
 * optionally spin, wander, expire, or blink in and out as a ghost. DestroyBonus handles
 * collection. It shows a localized message for the first few pickups of each bonus ID. Then it
 * pays money, applies the effect component attached to the same object, or counts a star, and
 * finally the pickup floats up and is destroyed.
 */
using UnityEngine;

public class BonusMoveScript : MonoBehaviour {

	public float MoveSpeed = 0.1f;
	public string BonusID;
	public int AddMoney = 1;
	public bool rotate; 
	public bool isStar;
	public bool isNegative;
	public GameObject Defender;
	public bool isGhost;
	public bool isWandering;
	public float LifeTime;
	private float HideTime;
	private bool translateUp;
	public string RussianText;
	public string EnglishText;
	public string EspanolText;
	public string BelarussianText;

	void Start() {
		// Pickups without gravity are snapped to ground level (y 0).
		if (GetComponent<Rigidbody>() && !GetComponent<Rigidbody>().useGravity) {
			Vector3 temp = transform.position;
            temp.y = 0;
            transform.position = temp; 
		}
		HideTime = Time.time + LifeTime;
		if (isWandering) {
			Rigidbody temp = GetComponent<Rigidbody>();
			// The impulse scales with mass, so every wandering pickup starts at 5 units/s along
			// its forward axis whatever its mass.
			temp.AddForce(transform.forward*temp.mass*5, ForceMode.Impulse);
		}
	}
	
	void FixedUpdate() {
		if (isStar && LifeTime != 0) {
			if (Time.time > HideTime) {
				Destroy(gameObject);
			}
		}
		// Ghost cycle: once HideTime passes, the children and collider turn off and HideTime moves
		// 10 s ahead. They come back for the last 1.5 s before it, so the pickup is hidden 8.5 s
		// and visible 1.5 s.
		if (isGhost) {
			if (Time.time > HideTime) {
				HideTime = Time.time + 10f;
				foreach(Transform child in transform) {
					child.gameObject.SetActive(false);
			 }
				GetComponent<Collider>().enabled = false;
			} else if (Time.time > HideTime-1.5f) {
				foreach(Transform child in transform) {
					child.gameObject.SetActive(true);
			 }
				GetComponent<Collider>().enabled = true;
			}
		}
		if (rotate == true) {
			transform.RotateAround(transform.position, Vector3.up, 1);
		}

		// Moving object
		Transform t = transform;
		if (translateUp == false) {
			t.Translate(Vector3.back*MoveSpeed);
		} else {
			t.Translate(Vector3.up*0.4f);
		}
		transform.position = Vector3.Lerp(transform.position, t.position, Time.deltaTime);
	}

	public void DestroyBonus(bool destroy) {
		// An active Defender blocks collection entirely.
		if (Defender == null || !Defender.activeSelf) {
			gameObject.GetComponent<Collider>().enabled = false;
			translateUp = true;
		
			// The count is stored per BonusID, so the message shows while the count is 0 to 5,
			// which covers the first six pickups of that kind.
			int BonusViewCount = PlayerPrefs.GetInt(BonusID + "_BonusViewCount");
			if (BonusViewCount <= 5) {
				// English is the fallback for an unknown language or an empty translation.
				string localeText = EnglishText;
				string lang = PlayerPrefs.GetString("Language");
				switch (lang) {
				case "RU":
					if (RussianText != string.Empty) {
						localeText = RussianText;
					}
					break;
				case "ESP":
					if (EspanolText != string.Empty) {
						localeText = EspanolText;
					}
					break;
				case "BLR":
					if (BelarussianText != string.Empty) {
						localeText = BelarussianText;
					}
					break;
				}
				// Appending "!" makes the text differ from the message already shown when the same
				// bonus is picked twice.
				if (localeText == GameController.BonusesText) {
					localeText += "!";
				}
				GameController.BonusesText = localeText;
				Color tx = Color.green;
				if (isStar) {
					tx = Color.yellow;
				}
				// Red for negative bonuses overrides yellow for stars.
				if (isNegative) {
					tx = Color.red;
				}
				GameController.BonusesColor = tx;
				PlayerPrefs.SetInt(BonusID + "_BonusViewCount", BonusViewCount + 1);
			}

			GetComponent<AudioSource>().Play();
	
			// A positive AddMoney pays out when the game is not in defeat. Otherwise a non-star
			// runs whichever effect components are present on this object, and a star adds one
			// level star and one health.
			if (AddMoney > 0 && !GameController.isDefeat) {
				GameController.AddMoney += AddMoney;
			} else if (!isStar) {
				// Pebble
				ChangeShieldScript ChangeShield = GetComponent<ChangeShieldScript>();
				if (ChangeShield != null) {
					bool big = true;
					// Picks the shield that is not currently active, so each pebble toggles
					// between the base and big shield.
					if (ChangeShield.BaseShield.activeSelf) {
						big = false;
					}
					ChangeShield.ChangeShield(big);
				}
				// Shuttlecock
				BonusCloneShield CloneShield = GetComponent<BonusCloneShield>();
				if (CloneShield != null) {
					CloneShield.CloneBall(6);
				}
				// Beer
				BonusBallSpeed ChangeBallSpeed = GetComponent<BonusBallSpeed>();
				if (ChangeBallSpeed != null) {
					ChangeBallSpeed.ChangeBallSpeed();
				}
				// Cocktail
				BonusPlatformSpeed ChangePlatformSpeed = GetComponent<BonusPlatformSpeed>();
				if (ChangePlatformSpeed != null) {
					ChangePlatformSpeed.ChangePlatformSpeed();
				}
				// Gorlum's phone
				BonusGhostBall GhostBall = GetComponent<BonusGhostBall>();
				if (GhostBall != null) {
					GhostBall.GhostBalls();
				}
				// Megaphone
				BonusForcedVoice ForcedVoice = GetComponent<BonusForcedVoice>();
				if (ForcedVoice != null) {
					ForcedVoice.SetForcedVoice();
				}
			} else if (isStar) {
				GameController.LevelStars++;
				GameController.PlayerHealth++;
			}

			// The 1 s delay lets the pickup sound and the upward float play before removal.
			Destroy(gameObject, 1f);
		}
	}
}
