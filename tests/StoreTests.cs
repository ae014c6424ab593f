/*
 * Checks coin purchases and the pot of gold through the store inventory and its events, with
 * purchases either failing or going through depending on Market.answersPaid.
 */
using UnityEngine;
using UnityEngine.UI;
using Soomla.Store;
using Xunit;

public class StoreTests : SceneTest
{
    static int Balance(string item) => StoreInventory.GetItemBalance(item);

    [Fact]
    public void CoinsBuyThePotOfGoldAndTheAppStoreAnswersUnpaid()
    {
        bool started = false;
        int changed = 0;
        // The handlers are attached before the first scene starts, so both the store start and
        // balance changes are caught.
        StoreEvents.OnSoomlaStoreInitialized += () => started = true;
        StoreEvents.OnCurrencyBalanceChanged += (currency, balance, added) => changed = balance;
        Level.FirstScene();
        Engine.Frame();
        Assert.True(started);

        Engine.Clear();
        var level = new Level();
        Engine.Frame();
        GameController.AddMoney = 2999;
        Engine.Frame();
        Assert.Equal("2999", level.Money.GetComponent<Text>().text);
        Assert.Equal(2999, changed);
        level.MarketScript.BuyPotOfGold(false);
        Engine.Frame();
        // At 2999 coins the pot is not bought; one more coin makes 3000, which buys it and leaves
        // 0.
        Assert.Equal(2999, Balance("currency_coins"));
        Assert.Null(GameObject.Find("PotOfGold(Clone)"));

        StoreInventory.GiveItem("currency_coins", 1);
        level.MarketScript.BuyPotOfGold(false);
        Engine.Frame();
        Assert.Equal(0, Balance("currency_coins"));
        Assert.Equal(1, Balance("Pot_of_gold_coins"));
        Assert.Equal(new Vector3(0, 0, -18.15f), GameObject.Find("PotOfGold(Clone)").transform.position);
        Assert.False(level.MarketScript.LeprechaunPanel.activeSelf);

        level.MarketScript.BuyPotOfGold(true);
        level.MarketScript.buy500();
        level.MarketScript.buy3000();
        // While the store answers unpaid, none of these purchases changes any balance.
        Assert.Equal(0, Balance("currency_coins"));
        Assert.Equal(0, Balance("Pot_of_gold"));
        Market.answersPaid = true;
        level.MarketScript.buy500();
        Market.answersPaid = false;
        Assert.Equal(500, Balance("currency_coins"));
    }

    [Fact]
    public void ThePotOfGoldAtTheLevelsEndPullsInTheCoinsOnTheField()
    {
        StoreInventory.GiveItem("Pot_of_gold_coins", 1);
        var level = new Level();
        Engine.Frame();
        var coin = (GameObject)Object.Instantiate(level.CoinsPrefab, new Vector3(3, 0, -12), Quaternion.identity);
        Engine.Run(1.5f);
        // The coin at x 3 is drawn toward the pot, ending between 1 and 2.9, and by the end the
        // balance reaches 5.
        Assert.InRange(coin.transform.position.x, 1, 2.9f);
        Engine.Run(2);
        Assert.Equal(5, Balance("currency_coins"));
    }
}
