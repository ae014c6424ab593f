/*
 * Spawns copies of the level's coin prefab, adding a bonus script where needed, and checks what
 * catching each does. Coins reach the store balance with a coloured message in the chosen
 * language. The shield, clone, speed, ghost, platform speed and voice bonuses change the knight,
 * the balls or GameController.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BonusTests : SceneTest
{
    /// <summary>
    /// AddMoney is 0 unless a sum is given, so the bonus scripts added to a copy are tested with no
    /// money on it.
    /// </summary>
    static GameObject Bonus(Level level, Vector3 position, int money = 0)
    {
        var bonus = (GameObject)Object.Instantiate(level.CoinsPrefab, position, Quaternion.identity);
        bonus.GetComponent<BonusMoveScript>().AddMoney = money;
        return bonus;
    }

    /// <summary>
    /// One frame before DestroyBonus(true) lets the new bonus run a first update, and one frame
    /// after lets the catch's effects land before the asserts.
    /// </summary>
    static void Catch(GameObject bonus)
    {
        Engine.Frame();
        bonus.GetComponent<BonusMoveScript>().DestroyBonus(true);
        Engine.Frame();
    }

    [Fact]
    public void CoinsCaughtByTheKnightReachTheWalletAndShowTheirText()
    {
        var level = Play();
        var text = level.BonusText.GetComponent<Text>();
        Bonus(level, level.Platform.transform.position, 5);
        Engine.Run(0.1f);
        Assert.Equal(5, Soomla.Store.StoreInventory.GetItemBalance("currency_coins"));
        // A coin falling on the platform shows "+5 coins" in green, while one caught through Catch
        // shows "+5 coins!"; with Language set to RU, the bonus's RussianText is shown instead.
        Assert.Equal("+5 coins", text.text);
        Assert.Equal(Color.green, text.color);
        Catch(Bonus(level, Vector3.zero, 5));
        Assert.Equal("+5 coins!", text.text);

        PlayerPrefs.SetString("Language", "RU");
        var russian = Bonus(level, Vector3.zero, 5);
        russian.GetComponent<BonusMoveScript>().RussianText = "+5 монет";
        Catch(russian);
        Assert.Equal("+5 монет", text.text);
    }

    [Fact]
    public void EachBonusDoesItsPart()
    {
        var level = Play();
        var pebble = Bonus(level, Vector3.zero).AddComponent<ChangeShieldScript>();
        pebble.BaseShield = Make("PebbleBase");
        pebble.BigShield = Make("PebbleBig");
        pebble.BigShieldMesh = new Mesh();
        pebble.EnglishText = new[] { "Big shield", "Small shield" };
        PlayerPrefs.SetString("Language", "ENG");
        Catch(pebble.gameObject);
        Assert.True(level.Player.BigShield.activeSelf);
        Assert.False(level.Player.BaseShield.activeSelf);
        Assert.Equal(pebble.BigShieldMesh, level.Player.ShieldCollider.GetComponent<MeshCollider>().sharedMesh);
        Assert.Equal("Big shield", GameController.BonusesText);

        Catch(Bonus(level, Vector3.zero).AddComponent<BonusCloneShield>().gameObject);
        var balls = Tagged("Ball");
        // The clone bonus leaves 7 balls; after 0.2 s the second and seventh found are more than
        // 0.5 apart in x, so the clones spread out.
        Assert.Equal(7, balls.Length);
        Engine.Run(0.2f);
        Assert.True(balls[1].transform.position.x < balls[6].transform.position.x - 0.5f);

        var beer = Bonus(level, Vector3.zero).AddComponent<BonusBallSpeed>();
        beer.BallType = 5;
        Catch(beer.gameObject);
        // Type 5 speed, 15, reaches every ball, clones included, and the ghost bonus puts all 7 on
        // layer 8.
        Assert.All(balls, b => Assert.Equal(15, b.GetComponent<BallScript>().NormalSpeed));
        Catch(Bonus(level, Vector3.zero).AddComponent<BonusGhostBall>().gameObject);
        Assert.All(balls, b => Assert.Equal(8, b.layer));

        var dial = Make("CocktailDial", typeof(Image), typeof(DialImageScript));
        var cocktail = Bonus(level, Vector3.zero).AddComponent<BonusPlatformSpeed>();
        cocktail.SpeedFactor = 2;
        cocktail.LerpFactor = 1;
        // The bonus finds its dial by the name CocktailDial; with SpeedFactor 2, the platform
        // speed must be 0.4 to three decimals and the dial nearly full right after the catch.
        cocktail.DialImageName = "CocktailDial";
        Catch(cocktail.gameObject);
        Assert.Equal(0.4f, level.Player.PlatformSpeed, 3);
        Assert.InRange(dial.GetComponent<Image>().fillAmount, 0.9f, 1);

        Catch(Bonus(level, Vector3.zero).AddComponent<BonusForcedVoice>().gameObject);
        Assert.Equal(2, GameController.VoicePowerFactor);
    }

    [Fact]
    public void ATappedBonusIsCaughtButNotAWanderingOrDefendedOne()
    {
        var level = Play();
        var wandering = Bonus(level, new Vector3(2, 0, 0), 5);
        wandering.GetComponent<BonusMoveScript>().isWandering = true;
        var defended = Bonus(level, new Vector3(-2, 0, 0), 5);
        defended.GetComponent<BonusMoveScript>().Defender = Make("Defender");
        Engine.Frame();
        Tap(wandering.transform.position);
        defended.GetComponent<BonusMoveScript>().DestroyBonus(true);
        Engine.Frame();
        // Neither the tapped wandering bonus nor the defended one caught with DestroyBonus(true)
        // adds coins, while the plain bonus tapped next adds its 5.
        Assert.Equal(0, Soomla.Store.StoreInventory.GetItemBalance("currency_coins"));
        Tap(Bonus(level, new Vector3(0, 0, 1), 5).transform.position);
        Engine.Frame();
        Assert.Equal(5, Soomla.Store.StoreInventory.GetItemBalance("currency_coins"));
    }
}
