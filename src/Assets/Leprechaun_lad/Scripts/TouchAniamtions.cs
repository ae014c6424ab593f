/*
 * Toggles two hint effects every frame from game state. The health effect appears when one health
 * is left and its parent's CanvasRenderer alpha is 1, and hides when health rises above 1. The
 * money effect appears at 100 coins or fewer in scenes with an index above 10, and hides
 * otherwise.
 */
using UnityEngine;

public class TouchAniamtions : MonoBehaviour {

	public GameObject TouchHealthEffect;
	public GameObject TouchMoneyEffect;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// At 0 health neither branch runs, so the effect keeps its current state.
		if (TouchHealthEffect!=null && GameController.PlayerHealth==1 && TouchHealthEffect.transform.parent.gameObject.GetComponent<CanvasRenderer>().GetAlpha()==1)
		{
			if (TouchHealthEffect.activeSelf==false) TouchHealthEffect.SetActive(true);
		}
		else if (TouchHealthEffect!=null && GameController.PlayerHealth>1 && TouchHealthEffect.activeSelf==true)
		{
			TouchHealthEffect.SetActive(false);
		}
		int WallMoney = Soomla.Store.StoreInventory.GetItemBalance("currency_coins");
		if (TouchMoneyEffect!=null && WallMoney<=100)
		{
			if (TouchMoneyEffect.activeSelf==false && Application.loadedLevel > 10) TouchMoneyEffect.SetActive(true);
		}
		else if (TouchMoneyEffect!=null && WallMoney>100 && TouchMoneyEffect.activeSelf==true && Application.loadedLevel > 10)
		{
			TouchMoneyEffect.SetActive(false);
		}
		// Scenes with index 10 or below always hide the money effect, overriding the branches
		// above.
		if (TouchMoneyEffect!=null && Application.loadedLevel <= 10) TouchMoneyEffect.SetActive(false);
	}
}
