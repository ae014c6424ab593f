using System.Collections.Generic;
using Soomla.Store;

namespace Soomla.Store.Example
{
    /// <summary>
    /// This class defines our game's economy, which includes virtual goods, virtual currencies and virtual currency
    /// packs, and virtual categories. It implements the IStoreAssets interface to provide them to the store.
    /// </summary>
    public class SoomlaMarket : IStoreAssets
    {
        /** Static Final Members **/
        #region Static Final Members

        public const string COINS_CURRENCY_ITEM_ID = "currency_coins";
		/// <summary>
		/// These ids must match the products set up in the app store's market; the prices given
		/// here sit beside them.
		/// </summary>
		public const string FIVEHUNDRED_PACK_PRODUCT_ID = "cob_addmoney500";
		public const string THREETHOUSAND_PACK_PRODUCT_ID = "cob_addmoney3000";

        /// <summary>
        /// Used as the currency's display name, not its id; packs and goods refer to the currency
        /// through COINS_CURRENCY_ITEM_ID.
        /// </summary>
        public const string COINS_ITEM_ID = "coins";
        public const string POTOFGOLD_ITEM_ID = "pot";
        public const string POTOFGOLD_PRODUCT_ID = "cob_leprechaun_pot";

        #endregion

        #region IStoreAssets implementations

        /**
            * see parent
        */
        public int GetVersion()
        {
            // Soomla compares this number with the stored one to decide whether to reload the
            // definitions below, so raise it after changing any of them.
            return 3;
        }

        /**
            * see parent
        */
        public VirtualCurrency[] GetCurrencies()
        {
            // Each getter builds a new array per call, but the items inside are the shared static
            // instances.
            return new VirtualCurrency[]{COINS_CURRENCY};
        }

        /**
            * see parent
        */
        public VirtualGood[] GetGoods()
        {
            return new VirtualGood[]{POTOFGOLD_GOOD, POTOFGOLD_LTVG};
        }

        /**
            * see parent
        */
        public VirtualCurrencyPack[] GetCurrencyPacks()
        {
            return new VirtualCurrencyPack[]{FIVEHUNDRED_PACK, THREETHOUSAND_PACK};
        }

        /**
            * see parent
        */
        public VirtualCategory[] GetCategories()
        {
            return new VirtualCategory[]{GENERAL_CATEGORY};
        }

        #endregion

        /** Virtual Currencies **/
        #region Virtual Currencies

        public static VirtualCurrency COINS_CURRENCY = new VirtualCurrency(
				COINS_ITEM_ID,	// name
			"",				// description
                        COINS_CURRENCY_ITEM_ID // item id
        );

        #endregion

        /** Virtual Currency Packs **/
        #region Virtual Currency Packs

        // the first parameter is the visible name of the pack in the game.
        // the second parameter is the description of the pack.
        // the third, fourth, and fifth parameters define the item id of the pack, the amount of currency in the pack and the currency of the pack,
        // the sixth parameter defines how the pack is purchased.
        public static VirtualCurrencyPack FIVEHUNDRED_PACK = new VirtualCurrencyPack(
                "500 coins", 							// name
                "buy 500 coins",						// description
                "coins_500",							// item id
                500,										// number of currencies in the pack
                COINS_CURRENCY_ITEM_ID, 					// the currency associated with this pack
				 new PurchaseWithMarket
				(FIVEHUNDRED_PACK_PRODUCT_ID, 1.99)	// purchase type
		);
        /// <summary>
        /// 3000 coins is exactly the price of POTOFGOLD_GOOD, so one of these packs buys one
        /// single-use pot.
        /// </summary>
        public static VirtualCurrencyPack THREETHOUSAND_PACK = new VirtualCurrencyPack(
                "3000 coins", 							// name
                "buy 3000 coins",						// description
                "coins_3000",							// item id
                3000,										// number of currencies in the pack
                COINS_CURRENCY_ITEM_ID, 					// the currency associated with this pack
				new PurchaseWithMarket
                (THREETHOUSAND_PACK_PRODUCT_ID, 4.99)	// purchase type
        );

        #endregion

        /** Virtual Goods **/
        #region Virtual Goods

        public static VirtualGood POTOFGOLD_GOOD = new SingleUseVG(
                "Leprechaun pot",								// name
                "Magic pot will collect all your money and find where the hidden stars.",	// description
            "Pot_of_gold_coins",									// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 3000)		// purchasable with coins
        );

		/// <summary>
		/// Static fields initialize in textual order, but these read only constants, never each
		/// other, so their order here does not matter.
		/// </summary>
		public static VirtualCategory GENERAL_CATEGORY = new VirtualCategory(
			"General", new List<string>() { COINS_ITEM_ID, POTOFGOLD_ITEM_ID }
		);
	
		/// <summary>
		/// Same name and description as POTOFGOLD_GOOD but its own item id; bought with real money
		/// instead of 3000 coins.
		/// </summary>
		public static VirtualGood POTOFGOLD_LTVG = new LifetimeVG(
			"Leprechaun pot",								// name
			"Magic pot will collect all your money and find where the hidden stars.",	// description
			"Pot_of_gold",									// item id
			new PurchaseWithMarket(POTOFGOLD_PRODUCT_ID, 2.99)		// purchasable with real money on the market
		);
		
        #endregion
    }
}
