/*
 * Drives the first scene, the cut scene, a level cut scene, the crushes, the about screen, the
 * timed loader and the typing text through game time. It checks what each shows and which level it
 * asks for, read from Application.levelAsked. Where a test builds a second scene, it clears the
 * engine and sets levelAsked back to null first.
 */
using Soomla.Store.Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CutSceneTests : SceneTest
{
    /// <summary>
    /// Runs the gap from Time.time to the given time: at Time.time 2, Until(6) runs 4 s. Calls must
    /// rise in time, since a past time gives a negative span.
    /// </summary>
    static void Until(float time) => Engine.Run(time - Time.time);

    [Fact]
    public void TheFirstStartChoosesEnglishAndGoesOnToTheCutScene()
    {
        var first = Level.FirstScene();
        Engine.Run(5);
        Assert.Equal("ENG", PlayerPrefs.GetString("Language"));
        Assert.Equal(1, PlayerPrefs.GetInt("Input"));
        Assert.Equal(1, PlayerPrefs.GetInt("SoomlaState"));
        Assert.Null(Application.levelAsked);
        // The first start stores English, Input 1 and SoomlaState 1, then waits for the next
        // button before asking for the cut scene.
        Click(first.NextButton);
        Assert.Equal("CutScene", Application.levelAsked);

        Engine.Clear();
        Application.levelAsked = null;
        first = Level.FirstScene();
        // Built again, the first scene hides its language panel and next button, then asks for the
        // cut scene by itself between 0.9 and 1.1 s.
        Engine.Run(0.9f);
        Assert.False(first.LanguagePanel.activeSelf);
        Assert.False(first.NextButton.activeSelf);
        Assert.Null(Application.levelAsked);
        Engine.Run(0.2f);
        Assert.Equal("CutScene", Application.levelAsked);
    }

    static FirstScene CutScene()
    {
        var scene = Make("CutScene", typeof(FirstScene)).GetComponent<FirstScene>();
        scene.MainCamera = Make("MainCamera");
        scene.MainCamera.transform.localRotation = Quaternion.LookRotation(Vector3.right);
        scene.Cameras = new[] { Make("Camera1"), Make("Camera2"), Make("Camera3") };
        scene.TextLabels = new[] { Make("Text1"), Make("Text2") };
        // The texts start at 1, 5 and 10 s, each turning off the one before, and camera 0 is off
        // from 10 to 20 s, as the checks at 2, 6, 15 and 21 s show.
        scene.StartTextTime = new[] { 1f, 5, 10 };
        scene.Frames = new GameObject[7];
        for (int i = 0; i < 7; i++) scene.Frames[i] = Make("Frame" + i);
        scene.FirstCameraDisabletime = new[] { new Vector2(10, 20) };
        return scene;
    }

    [Fact]
    public void TheCutSceneShowsItsTextsFramesAndCamerasInTime()
    {
        var scene = CutScene();
        Until(2);
        Assert.True(scene.TextLabels[0].activeSelf);
        Assert.False(scene.TextLabels[1].activeSelf);
        // At 2 s the main camera has exactly the rotation of the last camera.
        Assert.Equal(scene.MainCamera.transform.localRotation, scene.Cameras[2].transform.localRotation);
        Until(6);
        Assert.False(scene.TextLabels[0].activeSelf);
        Assert.True(scene.TextLabels[1].activeSelf);
        Until(15);
        Assert.False(scene.TextLabels[1].activeSelf);
        Assert.False(scene.Cameras[0].activeSelf);
        Assert.True(scene.Cameras[1].activeSelf);
        Until(17);
        Assert.False(scene.Frames[0].activeSelf);
        Assert.True(scene.Frames[3].activeSelf);
        Until(21);
        Assert.True(scene.Cameras[0].activeSelf);
        // The scene asks for MainMenu between 79.9 and 80.1 s; a tap shortens this to between 0.45
        // and 0.55 s.
        Until(79.9f);
        Assert.Null(Application.levelAsked);
        Until(80.1f);
        Assert.Equal("MainMenu", Application.levelAsked);

        Engine.Clear();
        Application.levelAsked = null;
        CutScene();
        Tap(Vector3.zero);
        Engine.Run(0.45f);
        Assert.Null(Application.levelAsked);
        Engine.Run(0.1f);
        Assert.Equal("MainMenu", Application.levelAsked);
    }

    [Fact]
    public void ALevelCutSceneGoesOnToItsLevel()
    {
        var scene = Make("LevelCutScene", typeof(FirstScene)).GetComponent<FirstScene>();
        scene.isLevelCutScene = true;
        scene.NextLevel = 5;
        // A level cut scene asks for NextLevel, recorded as the text "5", between 9.2 and 9.4 s.
        Engine.Run(9.2f);
        Assert.Null(Application.levelAsked);
        Engine.Run(0.2f);
        Assert.Equal("5", Application.levelAsked);
    }

    [Fact]
    public void TheCrushesThrowTheirObjectsAndTheBlackScreenFades()
    {
        var crushes = Make("Crushes", typeof(CutSceneCrushes)).GetComponent<CutSceneCrushes>();
        crushes.CrushObjectsParent = Make("Crush");
        var stone = Level.Make("Stone", crushes.CrushObjectsParent, new Vector3(0, 5, 0));
        crushes.LogoParent = Make("Logo");
        var letter = Level.Make("Letter", crushes.LogoParent, new Vector3(0, -5, 0));
        crushes.Ball = Make("Ball");
        crushes.BlackScreen = Make("BlackScreen", typeof(Image));
        crushes.BlackScreen.GetComponent<Image>().color = Color.clear;
        // The stone and the ball are thrown between 71.4 and 72 s, and the letter by 74 s. The
        // black screen comes on after 74 s and fades in from clear to an alpha of 0.5 to 1 by 77
        // s.
        Until(71.4f);
        Assert.Null(stone.GetComponent<Rigidbody>());
        Until(72);
        Assert.True(stone.transform.position.x > 1);
        Assert.True(crushes.Ball.transform.position.x > 1);
        Assert.Null(letter.GetComponent<Rigidbody>());
        Until(74);
        Assert.True(letter.transform.position.x > 1);
        Assert.False(crushes.BlackScreen.activeSelf);
        Until(77);
        Assert.True(crushes.BlackScreen.activeSelf);
        Assert.InRange(crushes.BlackScreen.GetComponent<Image>().color.a, 0.5f, 1);
    }

    [Fact]
    public void TheAboutScreenAndTheTimedLoaderGoOnAndTextIsTyped()
    {
        Make("About", typeof(FinalAboutScript)).GetComponent<FinalAboutScript>().LoadMenuTime = 3;
        var loader = Make("Loader", typeof(LoadLevelTimer)).GetComponent<LoadLevelTimer>();
        loader.LoadTime = 2;
        loader.LoadedLevelName = "Level5";
        var text = Make("Typed", typeof(Text), typeof(PrintTextScript)).GetComponent<Text>();
        text.text = "Hero";
        Engine.Frame();
        // Typing starts from empty and adds about one letter per 0.1 s: "H" at 0.15 s, "He" at
        // 0.25 s, all of "Hero" by 2.1 s.
        Assert.Equal("", text.text);
        Until(0.15f);
        Assert.Equal("H", text.text);
        Until(0.25f);
        Assert.Equal("He", text.text);
        Until(2.1f);
        Assert.Equal("Level5", Application.levelAsked);
        Assert.Equal("Hero", text.text);
        // The loader is turned off after asking for Level5, so the MainMenu request by 3.1 s can
        // only come from the about screen.
        loader.enabled = false;
        Until(3.1f);
        Assert.Equal("MainMenu", Application.levelAsked);
    }
}
