/*
 * Sets up the Soomla store only in the Windows editor and only once per run. Awake uses the
 * SoomlaState preference as a flag, spawning the store and core event objects the first time and
 * destroying this object on later loads or other platforms. Start subscribes the empty handlers
 * and initializes SoomlaStore; OnApplicationQuit clears the flag so the next run sets up again.
 */
using UnityEngine;
using Soomla;
using Soomla.Store;

// NOTE: WE USE THIS SCRIPT FOR INITIALIZATION ONLY.
namespace Soomla.Store.Example
{
	public class SoomlaEditorInitialization : MonoBehaviour 
	{
        public GameObject StoreEvent;
        public GameObject CoreEvent;

		void Awake()
		{
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                // The flag is set here and cleared only on quit, so later loads of this object in
                // the same run skip setup.
                if (PlayerPrefs.GetInt("SoomlaState") == 0)
                {
                    PlayerPrefs.SetInt("SoomlaState", 1);
                    Instantiate(StoreEvent, Vector3.zero, Quaternion.identity);
                    Instantiate(CoreEvent, Vector3.zero, Quaternion.identity);
                }
                else
                {
                    Destroy(gameObject);
                }
            }
            else
            {
                Destroy(gameObject);
            }
        }

		void Start() 
		{
            StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
            StoreEvents.OnCurrencyBalanceChanged += onCurrencyBalanceChanged;
            SoomlaStore.Initialize(new SoomlaMarket());
		}
		
		// Update is called once per frame
		void Update() 
		{
		}

        public void onSoomlaStoreInitialized()
        {

        }

        public void onCurrencyBalanceChanged(VirtualCurrency virtualCurrency, int balance, int amountAdded)
        {
        }

        void OnApplicationQuit()
        {
            PlayerPrefs.SetInt("SoomlaState", 0);
        }
    }
}
