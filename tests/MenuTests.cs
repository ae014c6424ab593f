/*
 * Checks menu scripts by wiring them to plain buttons and text objects and reading PlayerPrefs,
 * click counts and animator flags. Counted adds a listener to each button it makes, so clicks
 * records every press any script makes on them. Console writes a command into the debug console's
 * input field and returns what the field holds afterwards, and that is the reply.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest
{
    /// <summary>
    /// Shared by every button made through Counted, and read in assertions as a running total.
    /// </summary>
    int clicks;

    GameObject Counted(string name)
    {
        var button = Make(name, typeof(RectTransform), typeof(Button), typeof(Animator));
        button.GetComponent<Button>().onClick.AddListener(() => clicks++);
        return button;
    }

    [Fact]
    public void TheMenuReplaysItsStateAndASwipePressesTheArrow()
    {
        // A saved menu state of 3 is expected to be replayed as three button presses on the first
        // frame.
        PlayerPrefs.SetInt("MainMenuState", 3);
        var state = Make("MenuState", typeof(MainMenuStateLoad)).GetComponent<MainMenuStateLoad>();
        state.PlayButton = Counted("Play").GetComponent<Button>();
        state.NextButton = Counted("Next").GetComponent<Button>();
        state.NextButtonSecond = Counted("NextSecond").GetComponent<Button>();
        state.BackButtonObject = Counted("Back");
        state.BackButtonObject.SetActive(false);
        state.MainButtonsPanel = Counted("MainButtons");
        Engine.Frame();
        Assert.Equal(3, clicks);
        Assert.True(state.BackButtonObject.activeSelf);
        Assert.True(state.MainButtonsPanel.GetComponent<Animator>().GetBool("isStoped"));
        state.changeMenuState(0);
        Engine.Frame();
        // State 0 clears the stopped flag on the main buttons panel.
        Assert.False(state.MainButtonsPanel.GetComponent<Animator>().GetBool("isStoped"));

        var swipe = Make("Swipe", typeof(SwipeDetector)).GetComponent<SwipeDetector>();
        swipe.minSwipeDistX = 100;
        swipe.LeftButton = Make("LeftArrow", typeof(RectTransform), typeof(Button));
        swipe.RightButton = Counted("RightArrow");
        swipe.RightButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 10);
        // The touch begins at x 500 and ends at 200, a 300 pixel swipe, which clears minSwipeDistX
        // of 100.
        Input.touches = new[] { new Touch { phase = TouchPhase.Began, position = new Vector2(500, 300) } };
        Engine.Frame();
        Input.touches = new[] { new Touch { phase = TouchPhase.Ended, position = new Vector2(200, 300) } };
        Engine.Frame();
        // The swipe is expected to press the right arrow, so the count goes from 3 to 4.
        Assert.Equal(4, clicks);
    }

    ButtonScript LevelButton(int number)
    {
        var button = Make("Level" + number, typeof(Button), typeof(ButtonScript)).GetComponent<ButtonScript>();
        button.isLoadLevelButton = true;
        button.LevelNumber = number;
        button.stars = new[] { Make("Star", typeof(Image)), Make("Star", typeof(Image)), Make("Star", typeof(Image)) };
        button.Text = Make("Number", typeof(Text));
        return button;
    }

    [Fact]
    public void ALevelButtonIsLockedUntilTheLevelBeforeHasAStar()
    {
        // Level 1 has no saved stars, so level 2 stays locked; level 2 has one, so level 3 opens.
        // Level 1 is expected to be open regardless.
        PlayerPrefs.SetInt("LevelStars_2", 1);
        PlayerPrefs.SetInt("LevelStars_3", 2);
        var locked = LevelButton(2);
        var open = LevelButton(3);
        var first = LevelButton(1);
        Engine.Frame();
        Assert.False(locked.GetComponent<Button>().interactable);
        Assert.True(open.GetComponent<Button>().interactable);
        Assert.True(first.GetComponent<Button>().interactable);
        // Two stars on level 3 turn stars 0 and 1 yellow and leave star 2 half-transparent white.
        Assert.Equal(Color.yellow, open.stars[1].GetComponent<Image>().color);
        Assert.Equal(new Color(1, 1, 1, 0.5f), open.stars[2].GetComponent<Image>().color);
        Assert.Equal("3", open.Text.GetComponent<Text>().text);
        open.LoadLevel();
        Engine.Run(1.4f);
        // The level request comes late: nothing is asked at 1.4 seconds, and it is there by 1.6.
        Assert.Null(Application.levelAsked);
        Engine.Run(0.2f);
        Assert.Equal("3", Application.levelAsked);
    }

    [Fact]
    public void LanguageSoundsAndExit()
    {
        var menu = Make("Menu", typeof(MainMenu), typeof(AudioSource), typeof(AudioController));
        menu.GetComponent<MainMenu>().ChangeLanguage("ESP");
        menu.GetComponent<MainMenu>().ChangeInput(3);
        Assert.Equal(3, PlayerPrefs.GetInt("Input"));
        var label = Make("Label", typeof(Text), typeof(LocalizationScript)).GetComponent<LocalizationScript>();
        // ESP is the third entry in each array, so after the language change the label should read
        // Jugar at size 12.
        label.Text_RU_ENG_ESP_BLR = new[] { "Играть", "Play", "Jugar", "Гуляць" };
        label.Font_RU_ENG_ESP_BLR = new[] { new Font(), new Font(), new Font(), new Font() };
        label.Size_RU_ENG_ESP_BLR = new[] { 10, 11, 12, 13 };
        Engine.Frame();
        var text = label.GetComponent<Text>();
        Assert.Equal("Jugar", text.text);
        Assert.Equal(12, text.fontSize);
        Assert.True(menu.GetComponent<AudioSource>().isPlaying);

        var sounds = menu.GetComponent<AudioController>();
        sounds.OnOffSounds(true);
        Engine.Frame();
        Assert.Equal(1, PlayerPrefs.GetInt("SoundState"));
        Assert.False(menu.GetComponent<AudioSource>().isPlaying);
        // Switching sounds off mutes and pauses the audio listener.
        sounds.OnOffSounds(false);
        Engine.Frame();
        Assert.Equal(0, AudioListener.volume);
        Assert.True(AudioListener.pause);
        // Calling off and then on again restores full volume and restarts the menu's audio source.
        sounds.OnOffSounds(false);
        sounds.OnOffSounds(true);
        Engine.Frame();
        Assert.Equal(1, AudioListener.volume);
        Assert.True(menu.GetComponent<AudioSource>().isPlaying);

        PlayerPrefs.SetInt("SoomlaState", 1);
        // The quit waits too: it is not asked at 1.4 seconds and is asked by 1.6, and SoomlaState
        // is reset to 0.
        menu.GetComponent<MainMenu>().ExitGame(true);
        Engine.Run(1.4f);
        Assert.False(Application.quitAsked);
        Engine.Run(0.2f);
        Assert.True(Application.quitAsked);
        Assert.Equal(0, PlayerPrefs.GetInt("SoomlaState"));
    }

    static string Console(string command)
    {
        var input = GameObject.Find("Console").GetComponent<InputField>();
        input.text = command;
        GameObject.Find("Console").GetComponent<DebugConsole>().ReadConsole(0);
        return input.text;
    }

    [Fact]
    public void TheDebugConsoleGivesMoneyLoadsLevelsAndSetsStars()
    {
        Make("Console", typeof(InputField), typeof(DebugConsole)).GetComponent<DebugConsole>().console = GameObject.Find("Console");
        Application.loadedLevel = 2;
        Application.levelCount = 4;
        Engine.Frame();
        Assert.Equal("complete", Console("money 500"));
        Assert.Equal(500, Soomla.Store.StoreInventory.GetItemBalance("currency_coins"));
        foreach (var level in new[] { "3", "MainMenu", "TestLevel" })
        {
            Console("loadlevel " + level);
            Assert.Equal(level, Application.levelAsked);
        }
        // With level 2 loaded, the stars are written to the LevelStars_2 key.
        Assert.Equal("complete", Console("levelstars 2"));
        Assert.Equal(2, PlayerPrefs.GetInt("LevelStars_2"));
        PlayerPrefs.SetInt("LevelStars_1", 3);
        PlayerPrefs.SetInt("LevelStars_3", 3);
        Assert.Equal("not valid", Console("levelstars all"));
        // Zero clears the current level and every later one: level 1 keeps its 3, while levels 2
        // and 3 drop to 0.
        Assert.Equal("Cleared stars after", Console("levelstars 0"));
        Assert.Equal(new[] { 3, 0, 0 }, new[] { 1, 2, 3 }.Select(i => PlayerPrefs.GetInt("LevelStars_" + i)));
        Assert.Equal("not valid", Console("jump 2"));
        // An unknown command and a zero amount both answer not valid, and the balance stays at
        // 500.
        Assert.Equal("not valid", Console("money 0"));
        Assert.Equal(500, Soomla.Store.StoreInventory.GetItemBalance("currency_coins"));

        Application.platform = RuntimePlatform.Android;
        // On Android the command comes from the touch screen keyboard's text rather than the input
        // field, and 100 more coins makes 600.
        GameObject.Find("Console").GetComponent<DebugConsole>().ViewKeyBoard(false);
        TouchScreenKeyboard.opened.text = "money 100";
        Engine.Frame();
        GameObject.Find("Console").GetComponent<DebugConsole>().ReadConsole(0);
        Assert.Equal(600, Soomla.Store.StoreInventory.GetItemBalance("currency_coins"));
    }
}
