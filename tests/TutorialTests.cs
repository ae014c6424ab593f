/*
 * A Unity scene test that builds a canvas with a cursor, a play button and a skip panel, plus two
 * tutorial stage objects, then runs the engine and checks the cursor, the button, the coin balance
 * and the panel after each stage.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TutorialTests : SceneTest
{
    [Fact]
    public void TheCursorLeadsThroughTheStagesAndTheSkipButtonShowsAtTheEnd()
    {
        var level = new Level();
        var cursor = Level.Make("Cursor", level.Canvas, typeof(RectTransform), typeof(Button), typeof(training_script));
        cursor.GetComponent<RectTransform>().anchoredPosition = new Vector2(300, 200);
        var click = Level.Make("ClickImage", cursor);
        int pressed = 0;
        var play = Level.Make("TutorialPlay", level.Canvas, new Vector3(-100, 50, 0), typeof(RectTransform), typeof(Button));
        // The counter shows whether the first stage has clicked play for the player.
        play.GetComponent<Button>().onClick.AddListener(() => pressed++);
        var skip = Level.Make("SkipPanel", level.Canvas, typeof(ButtonScript), typeof(Animator));
        var press = Make("PressStage", typeof(training_animationScript)).GetComponent<training_animationScript>();
        press.CursorButton = cursor;
        press.EmulatedButtons = new[] { play };
        press.AddGold = 100;
        var move = Make("MoveStage", new Vector3(2, 0, -8), typeof(training_animationScript)).GetComponent<training_animationScript>();
        move.Stage = 1;
        move.Player = level.Platform;
        move.finalStage = true;
        // After one second the cursor sits under play at an x below 20, with its click image
        // shown, but play is not yet pressed.
        Engine.Run(1);
        Assert.Equal(play.transform, cursor.transform.parent);
        Assert.True(cursor.GetComponent<RectTransform>().anchoredPosition.x < 20);
        Assert.True(click.activeSelf);
        Assert.Equal(0, pressed);

        // Changing stage clicks play once, adds the 100 AddGold coins and destroys the press
        // stage, so the cursor goes back to the canvas.
        cursor.GetComponent<training_script>().ChangeStage();
        Engine.Frame();
        Assert.Equal(1, pressed);
        Assert.Equal(100, Soomla.Store.StoreInventory.GetItemBalance("currency_coins"));
        Assert.True(press == null);
        Assert.Equal(level.Canvas.transform, cursor.transform.parent);

        // The move stage runs under the Windows editor platform with the right arrow held.
        Application.platform = RuntimePlatform.WindowsEditor;
        Input.keys.Add(KeyCode.RightArrow);
        Engine.Run(0.1f);
        Assert.Equal(1, training_script.TrainingStage);
        Assert.False(skip.GetComponent<Animator>().GetBool("isHidden"));
        // At 0.6 seconds in all, the final stage has ended: the stage is 2, its object is
        // destroyed and isHidden is true.
        Engine.Run(0.5f);
        Assert.Equal(2, training_script.TrainingStage);
        Assert.True(move == null);
        Assert.True(skip.GetComponent<Animator>().GetBool("isHidden"));
    }
}
