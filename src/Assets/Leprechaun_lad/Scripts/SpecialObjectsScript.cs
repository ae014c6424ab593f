/*
 * Runs a purchase button that places special objects. It takes an inclusive index range from a
 * parent's SetSpecialObjects list and hides those objects as templates. SpecObjControl clones the
 * first template that has no live clone and no "Border" object nearby, and charges once per clone.
 * With no templates it just charges. Update shows the price and disables the button while the coin
 * balance is below MoneyLimit.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpecialObjectsScript : MonoBehaviour {

	public string RefObjectsParentName;
	public string AlternativeName;
	public Vector2 FirstAndLastNumbers;
	public float MoneyLimit = 10;
	public float MinDistanceToClone=0.1f;

	private GameObject[] RefObjects;
	private GameObject[] PlacedObj;
	
	public GameObject TextObj;

	// Use this for initialization
	void Awake () {
		RefObjects = new GameObject[]{};
		if (RefObjectsParentName!=string.Empty) FindSpecObjects();
	}
	
	// Update is called once per frame
	void Update () {
		// The lookup is retried every frame until templates are found.
		if (RefObjects.Length==0 && RefObjectsParentName!=string.Empty) FindSpecObjects();
		if (TextObj!=null)
		{
			Text tx = TextObj.GetComponent<Text>();
			if (tx!=null) tx.text = "-"+MoneyLimit.ToString();
		}
		int WallMoney = Soomla.Store.StoreInventory.GetItemBalance("currency_coins");
		Button bt = gameObject.GetComponent<Button>();
		if (bt!=null && WallMoney < MoneyLimit)
		{
			bt.interactable = false;
		}
		else if (bt!=null)
		{
			bt.interactable = true;
		}
	}
	
	public void SpecObjControl(int money)
	{
		if (RefObjects.Length>0)
		{
			for (int i=0;i<RefObjects.Length;i++)
			{
				// Each template has one slot, so it has at most one live clone.
				if (PlacedObj[i]==null)
				{
					GameObject[] borders = GameObject.FindGameObjectsWithTag("Border");
					bool IsBorderesPlace = true;
					foreach (GameObject CObj in borders)
					{
						if (CObj!=null && RefObjects[i]!=null)
						{
							// A border closer than MinDistanceToClone blocks this template.
							if (Vector3.Distance(CObj.transform.position,RefObjects[i].transform.position) < MinDistanceToClone)
							{
								IsBorderesPlace = false;
							}
						}
					}
					if (IsBorderesPlace && RefObjects[i]!=null)
					{
						PlacedObj[i] = Instantiate(RefObjects[i],RefObjects[i].transform.position,RefObjects[i].transform.rotation) as GameObject;
						TakeTheMoney(money);
						PlacedObj[i].SetActive(true);
						// Only one object is placed per call.
						break;
					}
				}
			}
		}
		else TakeTheMoney(money);
	}
	
	void TakeTheMoney(int Sum)
	{
		// The sum is negated, so SpecObjControl(30) lowers AddMoney by 30. Nothing is recorded
		// after defeat.
		if (GameController.isDefeat==false) GameController.AddMoney += Sum*-1;
	}
	
	public void SetLeprechaun(int state)
	{
		PlayerPrefs.SetInt("LeprechaunState",state);
	}

	void FindSpecObjects()
	{
		GameObject SetObj = GameObject.Find(RefObjectsParentName);
		if (SetObj==null) SetObj = GameObject.Find(AlternativeName);
		SetSpecialObjects CBT = SetObj.GetComponent<SetSpecialObjects>();

		// Example: x = 2 and y = 5 give size 4, covering SpecObjects 2 to 5.
		int size = (int)(FirstAndLastNumbers.y - FirstAndLastNumbers.x + 1f);
		RefObjects = new GameObject[size];
		for (int i=0; i<size;i++)
		{
			RefObjects[i] = CBT.SpecObjects[i+(int)FirstAndLastNumbers.x];
		}
		PlacedObj = new GameObject[size];
		foreach (GameObject ch in RefObjects)
		{
			// Templates are hidden, and only their clones are activated.
			if (ch!=null) ch.SetActive(false);
		}
	}
	
}
