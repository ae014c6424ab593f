/*
 * Drives whole levels through Play or a fresh Level and checks the ball, the blocks, lives and the
 * knight's movement under each input mode. Steer runs the loop for a given time and returns the
 * platform's x, so movement can be sampled across many short runs. Input mode comes from the Input
 * PlayerPref together with the platform and the faked keys, mouse, acceleration or selected UI
 * button.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class PlayTests : SceneTest
{
    [Fact]
    public void PlayBreaksBlocksAndAStarCaughtWinsTheLevel()
    {
        var level = Play();
        GameObject ball = GameObject.FindGameObjectWithTag("Ball");
        Assert.Null(ball.transform.parent);
        var middle = level.Blocks[1].GetComponent<ObjectHealthScript>();
        Engine.Run(1.5f);
        // After 1.5 seconds the middle block has been hit down to 1 health, and it is gone 3
        // seconds later.
        Assert.Equal(1, middle.Health);
        Engine.Run(3);
        Assert.True(level.Blocks[1] == null);
        Assert.NotNull(GameObject.Find("Rubble(Clone)"));
        GameObject star = GameObject.FindGameObjectWithTag("Bonus");
        Assert.True(star.GetComponent<BonusMoveScript>().isStar);

        // Tapping the falling star adds it to the level's star count.
        Tap(star.transform.position);
        Assert.Equal(1, GameController.LevelStars);
        Assert.Equal(3, GameController.PlayerHealth);
        level.Blocks[0].GetComponent<ObjectHealthScript>().Health = 0;
        Engine.Run(1);
        // One block is still left standing, so there is no victory yet.
        Assert.False(GameController.isVictory);
        level.Blocks[2].GetComponent<ObjectHealthScript>().Health = 0;
        Engine.Run(2.5f);
        Assert.True(GameController.isVictory);
        foreach (var coins in Tagged("Bonus")) Tap(coins.transform.position);
        Engine.Run(1.5f);
        Assert.False(GameController.isDefeat);
    }

    [Fact]
    public void ALostBallCostsALifeAndNoLivesIsDefeat()
    {
        var level = Play();
        var ball = GameObject.FindGameObjectWithTag("Ball");
        var playPanel = level.PlayPanel.GetComponent<Animator>();
        Assert.True(playPanel.GetBool("isHidden"));
        for (int life = 1; life >= 0; life--)
        {
            // Two rounds, life 1 then 0: the ball is dropped behind the field at x 4 and then at
            // -4, moving away at 10 units a second.
            ball.transform.position = new Vector3(8 * life - 4, 0, -15);
            ball.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, -10);
            Engine.Run(0.5f);
            Assert.Equal(life, GameController.PlayerHealth);
            // A lost ball goes back under the start point as a kinematic body, and the play panel
            // is shown again.
            Assert.Equal(level.Player.BallStartPosition, ball.transform.parent);
            Assert.True(ball.GetComponent<Rigidbody>().isKinematic);
            Assert.False(playPanel.GetBool("isHidden"));
            Click(level.PlayButton);
            Engine.Run(0.5f);
        }
        // Losing the second ball brings health to 0, which is defeat.
        Assert.True(GameController.isDefeat);
        Assert.False(GameController.isVictory);
    }

    float Steer(float seconds)
    {
        Engine.Run(seconds);
        return GameObject.Find("Platform").transform.position.x;
    }

    [Fact]
    public void TheKnightSteersWithinItsBoundsAndNotWhileStunned()
    {
        var level = new Level();
        PlayerPrefs.SetInt("Input", 1);
        Application.platform = RuntimePlatform.WindowsEditor;
        Input.keys.Add(KeyCode.RightArrow);
        float x = Steer(0.2f);
        Assert.InRange(x, 0.5f, 3.9f);
        // Over 100 short steps the platform never moves back left and never passes 4.5, the right
        // bound.
        for (int i = 0; i < 100; i++) Assert.InRange(Steer(0.02f), x, 4.5f);
        Input.keys.Clear();
        Input.keys.Add(KeyCode.LeftArrow);
        // Six seconds to the left pin it against the left bound near -4.5.
        Assert.InRange(Steer(6), -4.5f, -3.9f);
        Input.keys.Clear();

        Application.platform = RuntimePlatform.WindowsPlayer;
        Input.mouseButton = true;
        EventSystem.current.currentSelectedGameObject = GameObject.Find("RightButton");
        // Holding the mouse with the right button selected moves it right from the left bound
        // within 0.3 seconds.
        Assert.InRange(Steer(0.3f), -3.5f, 0);
        Input.mouseButton = false;

        PlayerPrefs.SetInt("Input", 3);
        Input.acceleration = new Vector3(0.5f, 0, 0);
        x = Steer(1);
        Assert.InRange(x, 0.5f, 3);
        Input.acceleration = new Vector3(-0.05f, 0, 0);
        // A tilt of -0.05 is expected to leave x unchanged to one decimal place.
        Assert.Equal(x, Steer(1), 1);

        PlayerPrefs.SetInt("Input", 2);
        Input.mouseButton = true;
        for (int i = 0; i < 20; i++)
        {
            // The mouse is kept 0.5 to the right of the platform every frame, so dragging carries
            // it more than 1 unit right.
            Input.mousePosition = Level.ScreenPoint(level.Platform.transform.position + new Vector3(0.5f, 0, -0.4f));
            Engine.Frame();
        }
        Assert.True(level.Platform.transform.position.x > x + 1);
        Input.mouseButton = false;

        Application.platform = RuntimePlatform.WindowsEditor;
        Input.keys.Add(KeyCode.LeftArrow);
        Steer(0.2f);
        for (int i = 0; i < 25; i++)
        {
            // Clearing MovePlatform every step for 25 steps is expected to stun the knight.
            level.Player.MovePlatform = false;
            x = Steer(0.02f);
        }
        Assert.True(level.Player.StunEffect.activeSelf);
        level.Player.MovePlatform = false;
        // While stunned the platform holds its x to three decimals even with the left arrow held.
        Assert.Equal(x, Steer(0.02f), 3);
    }

    [Fact]
    public void ASlowLerpFactorMakesTheKnightDrunken()
    {
        var level = new Level();
        Engine.Frame();
        level.Player.ChangeSpeed(5, 0.5f, 0.3f);
        float x = Steer(2);
        // After the speed change the platform has drifted off 0 and the knight is tilted.
        Assert.NotEqual(0, x, 1);
        Assert.NotEqual(Quaternion.identity, level.Player.KnightObj.transform.localRotation);
        x = Steer(4);
        // After four more seconds the platform has settled and moves less than 0.01 in one more
        // second.
        Assert.Equal(x, Steer(1), 2);
    }
}
