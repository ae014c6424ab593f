/*
 * Checks what happens after a level ends: result panels, saved stars and totals, health marks,
 * pause and scene changes, and coin payouts. Victory and defeat are triggered by setting the
 * static GameController flags directly and then running frames. Wallet reads the coin balance,
 * which the payout assertions follow step by step.
 */
using UnityEngine;
using UnityEngine.UI;
using Soomla.Store;
using Xunit;

public class ResultTests : SceneTest
{
    static int Wallet => StoreInventory.GetItemBalance("currency_coins");

    [Fact]
    public void VictorySavesTheStarsNeverFewerAndCountsTheTotals()
    {
        var level = new Level();
        // Level 2 is loaded out of 4, so the result is saved under LevelStars_2.
        Application.loadedLevel = 2;
        Application.levelCount = 4;
        PlayerPrefs.SetInt("LevelStars_1", 3);
        PlayerPrefs.SetInt("LevelStars_3", 1);
        Engine.Frame();
        GameController.LevelStars = 2;
        GameController.isVictory = true;
        Engine.Run(0.1f);
        var canvas = level.CanvasElements;
        Assert.True(canvas.VictoryPanel.activeSelf);
        Assert.False(canvas.DefeatPanel.activeSelf);
        Assert.False(level.PlayPanel.activeSelf);
        Assert.True(level.Market.activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("LevelStars_2"));
        Assert.Equal(1, PlayerPrefs.GetInt("CompletedLevels"));
        // The star total is 3 + 2 + 1 = 6, and only level 1 has three stars.
        Assert.Equal(6, PlayerPrefs.GetInt("AllStarsCount"));
        Assert.Equal(1, PlayerPrefs.GetInt("LevelsThreeStars"));
        // With two stars only the second of the three next-level bonuses is shown.
        Assert.Equal(new[] { false, true, false }, System.Array.ConvertAll(canvas.NextLevelBonuses, b => b.activeSelf));
        Assert.Equal(Color.yellow, canvas.VictoryStars[1].GetComponent<Image>().color);
        Assert.Equal(Color.white, canvas.VictoryStars[2].GetComponent<Image>().color);

        canvas.VictoryPanel.SetActive(false);
        // A worse rerun must keep the saved 2 stars and not count the level as completed twice.
        GameController.LevelStars = 1;
        Engine.Run(0.1f);
        Assert.Equal(2, PlayerPrefs.GetInt("LevelStars_2"));
        Assert.Equal(1, PlayerPrefs.GetInt("CompletedLevels"));
        Assert.True(canvas.NextLevelBonuses[1].activeSelf);
    }

    [Fact]
    public void DefeatAndTheHealthMarksShow()
    {
        var level = Play();
        var marks = level.CanvasElements.AddAndMinusHealth;
        GameController.PlayerHealth--;
        Engine.Frame();
        // Losing a life shows the minus mark, which is hidden again within a second; gaining a
        // life shows the plus mark.
        Assert.True(marks[1].activeSelf);
        Assert.False(marks[0].activeSelf);
        Engine.Run(1);
        Assert.False(marks[1].activeSelf);
        GameController.PlayerHealth += 2;
        Engine.Frame();
        Assert.True(marks[0].activeSelf);
        GameController.isDefeat = true;
        Engine.Frame();
        Assert.True(level.CanvasElements.DefeatPanel.activeSelf);
        Assert.False(level.CanvasElements.VictoryPanel.activeSelf);
    }

    /// <summary>
    /// The key is held for one frame and released on the next, so it counts as one single press.
    /// </summary>
    static void Escape()
    {
        Input.keys.Add(KeyCode.Escape);
        Engine.Frame();
        Input.keys.Clear();
        Engine.Frame();
    }

    [Fact]
    public void PauseEscapeAndTheNextScene()
    {
        var level = new Level();
        Application.loadedLevel = 2;
        Engine.Frame();
        var canvas = level.CanvasElements;
        Escape();
        Assert.Equal(0, Time.timeScale);
        float time = Time.time;
        Engine.Run(1);
        // With timeScale at 0, game time does not advance during the run.
        Assert.Equal(time, Time.time);
        canvas.PauseGame();
        Assert.Equal(1, Time.timeScale);
        canvas.LoadLevel(1);
        // LoadLevel(1) asks for the level after the loaded level 2, and LoadLevel(0) reloads level
        // 2.
        Assert.Equal("3", Application.levelAsked);
        canvas.LoadLevel(0);
        Assert.Equal("2", Application.levelAsked);
        canvas.LoadMenu();
        Assert.Equal("MainMenu", Application.levelAsked);
        Application.levelAsked = null;
        Time.timeScale = 0;
        canvas.PauseButton.SetActive(false);
        // While paused with the pause button hidden, Escape leaves for the main menu and sets
        // timeScale back to 1.
        Escape();
        Assert.Equal("MainMenu", Application.levelAsked);
        Assert.Equal(1, Time.timeScale);

        Engine.Clear();
        level = new Level();
        level.Controller.NextLevel = "Bonus1";
        Engine.Frame();
        level.CanvasElements.LoadLevel(1);
        // A NextLevel name set on the controller replaces the numbered next level.
        Assert.Equal("Bonus1", Application.levelAsked);
        level.CanvasElements.LoadLevel(0);
        Assert.Equal("2", Application.levelAsked);
    }

    [Fact]
    public void StarMoneyAchievementsAndSpecialObjectsArePaidInCoins()
    {
        var level = new Level();
        level.Controller.LevelBonusMoney = 100;
        var wallet = Make("Wallet", typeof(SpecialObjectsScript)).GetComponent<SpecialObjectsScript>();
        var bonuses = Make("StarBonuses", typeof(FinalMomeyBonuses)).GetComponent<FinalMomeyBonuses>();
        bonuses.MoneyScript = wallet;
        bonuses.TwoStarText = Make("TwoStarText", typeof(Text)).GetComponent<Text>();
        bonuses.ThreeStarText = Make("ThreeStarText", typeof(Text)).GetComponent<Text>();
        bonuses.TwoStarsObjects = new[] { Make("TwoStars", typeof(Image)) };
        bonuses.ThreeStarsOblects = new[] { Make("ThreeStars", typeof(Image)) };
        Engine.Frame();
        // The two-star reward text shows half of LevelBonusMoney: 100 gives 50.
        Assert.Equal("50", bonuses.TwoStarText.text);
        GameController.LevelStars = 3;
        GameController.isVictory = true;
        Engine.Run(0.5f);
        Assert.Equal(150, Wallet);
        Assert.Equal("+100", bonuses.ThreeStarText.text);

        PlayerPrefs.SetInt("Kills", 5);
        var achievement = Make("Achievement", typeof(Achievements_script)).GetComponent<Achievements_script>();
        achievement.AchievementPlayerPref = "Kills";
        achievement.AchMaxCount = new[] { 1, 5, 10 };
        achievement.MoneyBonus = new[] { 10, 20, 30 };
        achievement.AchivText = Make("AchivText", typeof(Text)).GetComponent<Text>();
        achievement.MoneyScript = wallet;
        Engine.Run(0.5f);
        // Five kills meet the thresholds 1 and 5, so 10 + 20 = 30 is paid and 150 becomes 180.
        Assert.Equal(180, Wallet);
        Assert.Equal("NEW ACHIVEMENT COMPLETE!!!", achievement.AchivText.text);

        var placed = new[] { Make("Barrel"), Make("Crate") };
        Make("SpecialObjects", typeof(SetSpecialObjects)).GetComponent<SetSpecialObjects>().SpecObjects = placed;
        var shop = Make("ShopButton", typeof(Button), typeof(SpecialObjectsScript)).GetComponent<SpecialObjectsScript>();
        shop.RefObjectsParentName = "SpecialObjects";
        shop.FirstAndLastNumbers = new Vector2(0, 1);
        shop.MoneyLimit = 200;
        Engine.Frame();
        // 180 coins is below the MoneyLimit of 200, so the button stays disabled until 100 more
        // makes 280.
        Assert.False(shop.GetComponent<Button>().interactable);
        StoreInventory.GiveItem("currency_coins", 100);
        Engine.Frame();
        Assert.True(shop.GetComponent<Button>().interactable);
        shop.SpecObjControl(200);
        Engine.Run(0.1f);
        // Spending 200 leaves 80, and a clone of the first object is placed while the original is
        // hidden.
        Assert.Equal(80, Wallet);
        Assert.True(GameObject.Find("Barrel(Clone)").activeSelf);
        Assert.False(placed[0].activeSelf);
    }
}
