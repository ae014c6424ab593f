/*
 * Captures console output while running ads and analytics on Android and then on Windows, then
 * checks the logged lines; the finally block restores the console writer even when an assertion
 * fails.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class ServiceTests : SceneTest
{
    [Fact]
    public void OnAndroidAnAdGivesALifeAndScreensAndResultsAreLogged()
    {
        var log = new StringWriter();
        var output = Console.Out;
        Console.SetOut(log);
        try
        {
            Application.platform = RuntimePlatform.Android;
            Application.loadedLevel = 1;
            Level.FirstScene();
            var level = new Level();
            var ads = Make("Ads", typeof(ADsScript)).GetComponent<ADsScript>();
            Engine.Frame();
            ads.AddLifeAndViewADs();
            Assert.Equal(3, GameController.PlayerHealth);
            GameController.LevelStars = 1;
            GameController.isVictory = true;
            Engine.Frame();
            Application.platform = RuntimePlatform.WindowsPlayer;
            ads.AddLifeAndViewADs();
            Assert.Equal(3, GameController.PlayerHealth);
        }
        finally
        {
            Console.SetOut(output);
        }
        string text = log.ToString();
        Assert.Contains("AdBuddiz: cache ads", text);
        Assert.Contains("Analytics: screen Level 1 loaded", text);
        Assert.Contains("Analytics: event Level 1 / Level Complete / Stars 1 / 0", text);
        // Splitting into two parts means exactly one ad was shown, so the Windows call showed
        // none.
        Assert.Equal(2, text.Split("AdBuddiz: show ad").Length);
    }
}
