/*
 * Buy methods, called from UI buttons, pass item IDs to Soomla's StoreInventory. FixedUpdate hides
 * the market panel whenever the game is not paused and moves coins queued in
 * GameController.AddMoney into the coin currency. Update polls both pot balances until either is
 * positive, then hides the leprechaun panel and stops polling for good.
 */
using UnityEngine;
using Soomla.Store;

namespace Soomla.Store.Example {
    public class MarketScript : MonoBehaviour
    {
        public GameObject MarketPanel;
        public GameObject LeprechaunPanel;
        private bool pot = false;

        /// <summary>
        /// realMoney picks between two store item IDs for the same pot, one bought with real money
        /// and one with coins.
        /// </summary>
        public void BuyPotOfGold(bool realMoney)
        {
            if (realMoney)
            {
                StoreInventory.BuyItem("Pot_of_gold");
            }
            else
            {
                StoreInventory.BuyItem("Pot_of_gold_coins");
            }
        }
        public void buy500()
        {
            StoreInventory.BuyItem("coins_500");
        }
        public void buy3000()
        {
            StoreInventory.BuyItem("coins_3000");
        }
        // Use this for initialization
        void Start()
        {

        }

        void FixedUpdate()
        {
            if (Time.timeScale > 0)
            {
                MarketPanel.SetActive(false);
            }
            if (GameController.AddMoney != 0)
            {
                StoreInventory.GiveItem("currency_coins", GameController.AddMoney);
                // Clearing the queue right after granting it keeps the same amount from being
                // given again on the next step.
                GameController.AddMoney = 0;
            }
        }

        void Update()
        {
            if (!pot)
            {
                if (StoreInventory.GetItemBalance("Pot_of_gold") > 0)
                {
                    pot = true;
                }
                if (StoreInventory.GetItemBalance("Pot_of_gold_coins") > 0)
                {
                    pot = true;
                }
                if (pot)
                {
                    LeprechaunPanel.SetActive(false);
                }
            }
        }

        void OnApplicationQuit()
        {
            // Clearing this flag lets SoomlaEditorInitialization set the store up again on the
            // next editor run.
            PlayerPrefs.SetInt("SoomlaState", 0);
        }
    }
}
