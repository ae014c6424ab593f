/*
 * Every frame, copies the store inventory's balance of currency_coins into the Text component on
 * this object, skipping objects without one.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Soomla.Store.Example
{
	public class GUIMoneyView : MonoBehaviour
	{
		// Update is called once per frame
	    void Update () {
			setMoneyText();
	    }
	
		private void setMoneyText() {
			Text moneyText = gameObject.GetComponent<Text>();
			if (moneyText != null) {
				moneyText.text = StoreInventory.GetItemBalance("currency_coins").ToString();
			}
	    }
	}
}
