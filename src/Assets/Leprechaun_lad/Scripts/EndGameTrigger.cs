/*
 * Trigger at the end of the field that settles everything entering it and runs the victory
 * animation. If the last ball in play enters, the player loses one health, StopGame is raised and
 * the ball is parked, kinematic, at the restart point, which is taken from the platform's
 * PlatformScript when one is found. Extra balls are destroyed. Enemies arriving set defeat, and
 * bonuses are collected on victory or otherwise removed after a second. On victory, FixedUpdate
 * moves this object forward and slides the platform until its z reaches 30, swapping the "Finish"
 * lattice for a prefab copy once. A pot of gold is placed once the store holds either pot item.
 */
using UnityEngine;

public class EndGameTrigger : MonoBehaviour {

	public Transform RestartPosition;
	private GameObject platform;
	public Transform FinalPLatformPosition;
	private GameObject Lattice;
	public GameObject FinalLatticePrefab;
	public GameObject PotOfGold;
	private GameObject PotOfGoldObj;

	// Use this for initialization
	void Awake () {
		// Looked up in Awake because FindWithTag only finds active objects, and FixedUpdate later
		// deactivates the lattice.
		Lattice = GameObject.FindWithTag("Finish");
	}

	void Start () {
		platform = GameObject.Find("Platform");
		if (platform!=null)
		{
			PlatformScript ps = platform.GetComponent<PlatformScript>();
			if (ps!=null) RestartPosition = ps.BallStartPosition;
		}
	}
	// Update is called once per frame
	void Update () {
		// The store is polled every frame until the pot is placed, and again only if the pot
		// object is destroyed.
		if (PotOfGoldObj==null)
		{
			bool correctValue = false;
			if (Soomla.Store.StoreInventory.GetItemBalance("Pot_of_gold") > 0) correctValue = true;
			if (Soomla.Store.StoreInventory.GetItemBalance("Pot_of_gold_coins") > 0) correctValue = true;
			if (correctValue) placePotOfGold();
		}
	}

	void FixedUpdate()
	{
		if (GameController.isVictory)
		{
			if (platform.transform.position.z < 30)
			{
				transform.Translate(Vector3.forward * 0.75f);
				Vector3 endPosition = platform.transform.position;
				endPosition.x = 0;
				// The first lerp pulls x toward 0 and the second drifts toward the final position.
				// With a 0.02 s step they close about 2.2% and 0.2% of the remaining gap.
				platform.transform.position = Vector3.Lerp(platform.transform.position, endPosition, Time.deltaTime * 1.1f);
				platform.transform.position = Vector3.Lerp(platform.transform.position, FinalPLatformPosition.position, Time.deltaTime * 0.1f);
				// The activeSelf check makes the prefab copy spawn only once.
				if (Lattice.activeSelf==true)
				{
					Instantiate(FinalLatticePrefab,Lattice.transform.position,Lattice.transform.rotation);
					Lattice.SetActive(false);
				}
			}
		}
	}
	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Ball" && !GameController.isVictory) 
		{
			GameObject[] balls = GameObject.FindGameObjectsWithTag("Ball");
			// The count includes the entering ball, so 1 means it is the last one in play.
			if (balls.Length==1)
			{
				gameObject.GetComponent<AudioSource>().Play();
				GameController.PlayerHealth -= 1;
				GameController.StopGame = true;
				other.transform.position = RestartPosition.position;
				// Parenting makes the parked ball follow the restart point until it is relaunched.
				other.transform.parent = RestartPosition;
				other.GetComponent<Rigidbody>().isKinematic = true;
			}
			else Destroy(other.gameObject);
		}
		else if (other.tag == "Bonus" && GameController.isVictory)
		{
			BonusMoveScript BonusMs = other.gameObject.GetComponent<BonusMoveScript>();
			if (BonusMs!=null) BonusMs.DestroyBonus(true);
		}
		else if (other.tag == "Enemy" && !GameController.isVictory)
		{
			GameController.isDefeat = true;
		}
		else if (other.tag == "Bonus" && !GameController.isVictory && !GameController.isDefeat)
		{
			// Reached only while neither victory nor defeat is set; the bonus is removed after one
			// second.
			Destroy(other.gameObject,1);
		}
	}

	void placePotOfGold()
	{
		Vector3 PotPos = gameObject.transform.position;
		// Places the pot 1.85 units further along world z than the trigger.
		PotPos.z = gameObject.transform.position.z+1.85f;
		PotOfGoldObj = Instantiate(PotOfGold,PotPos,gameObject.transform.rotation) as GameObject;
	}
}
