/*
 * Checks decorative scripts: river texture scrolling and bubbles, ball scratch trails, shadows by
 * height and HUD hints. Each test builds bare objects, runs the loop and reads transforms, line
 * points, colors and active flags.
 */
using UnityEngine;
using Xunit;

public class SceneryTests : SceneTest
{
    [Fact]
    public void TheRiverFlowsAndBubbles()
    {
        var river = Make("River", typeof(Renderer), typeof(RiverFlow)).GetComponent<RiverFlow>();
        river.FlowSpeed = 1;
        river.BubbleEffect = Prefab("Bubble");
        river.BubblePeriod = 1;
        Engine.Run(1.3f);
        // At FlowSpeed 1, 1.3 seconds scroll the texture offset to -1.3.
        Assert.Equal(-1.3f, river.GetComponent<Renderer>().material.GetTextureOffset("_MainTex").x, 1);
        var bubble = GameObject.Find("Bubble(Clone)");
        Assert.Equal(river.transform, bubble.transform.parent);
        // With BubblePeriod 1, one bubble has spawned by 1.3 seconds, as a child of the river at
        // local z 0.5.
        Assert.Equal(0.5f, bubble.transform.localPosition.z);
    }

    [Fact]
    public void AFastBallNearTheGroundScratchesATrailThatFades()
    {
        var ball = Make("Ball", typeof(Rigidbody), typeof(BoxCollider), typeof(AudioSource));
        var scratches = Level.Make("Scratches", ball, typeof(BallScratchesScript)).GetComponent<BallScratchesScript>();
        scratches.ScratchEffect = Prefab("Scratch", typeof(LineRenderer), typeof(LineRendereAttenuation));
        scratches.ScratchEffect.GetComponent<LineRendereAttenuation>().MyColor = Color.white;
        scratches.ScratchEffect.GetComponent<LineRendereAttenuation>().LifeTime = 5;
        scratches.MinMaxStartTime = new Vector2(0, 0.1f);
        ball.GetComponent<Rigidbody>().velocity = new Vector3(10, 0, 0);
        Engine.Run(0.3f);
        Assert.True(ball.GetComponent<AudioSource>().isPlaying);
        var line = GameObject.Find("Scratch(Clone)").GetComponent<LineRenderer>();
        // At 10 units a second the two-point scratch spans more than 0.9 in x, and its end sits at
        // y -0.4.
        Assert.Equal(2, line.positionCount);
        Assert.Equal(-0.4f, line.GetPosition(1).y);
        Assert.True(line.GetPosition(1).x > line.GetPosition(0).x + 0.9f);
        Engine.Run(0.2f);
        Assert.True(line == null);
        // The live scratch is replaced by a copy that keeps the same points.
        var trail = GameObject.Find("Scratch(Clone)(Clone)").GetComponent<LineRenderer>();
        Assert.Equal(line.positionCount, trail.positionCount);
        Assert.Equal(line.GetPosition(1), trail.GetPosition(1));
        Assert.Equal(-0.4f, trail.GetPosition(1).y);
        ball.GetComponent<Rigidbody>().velocity = new Vector3(1, 0, 0);
        Engine.Run(1);
        // At 1 unit a second the ball is too slow to scratch, so its sound stops.
        Assert.False(ball.GetComponent<AudioSource>().isPlaying);
        // The trail is partly faded after a second and gone after ten, well past its LifeTime of
        // 5.
        Assert.InRange(trail.startColor.a, 0.05f, 0.95f);
        Engine.Run(10);
        Assert.True(trail == null);
    }

    [Fact]
    public void ShadowsFollowHeightAndTheHudHintsAtLowHealthAndMoney()
    {
        var shadow = Make("Ball", typeof(ShadowController)).GetComponent<ShadowController>();
        shadow.byHeight = true;
        shadow.Shadow = Make("Shadow");
        Engine.Frame();
        Assert.True(shadow.Shadow.activeSelf);
        shadow.transform.position = new Vector3(0, 1, 0);
        Engine.Frame();
        // Raised to a height of 1, the object's shadow is hidden.
        Assert.False(shadow.Shadow.activeSelf);

        var hints = Make("Hud", typeof(TouchAniamtions)).GetComponent<TouchAniamtions>();
        hints.TouchHealthEffect = Level.Make("HealthHint", Make("HealthButton", typeof(CanvasRenderer)));
        hints.TouchMoneyEffect = Make("MoneyHint");
        Application.loadedLevel = 11;
        GameController.PlayerHealth = 1;
        Soomla.Store.StoreInventory.GiveItem("currency_coins", 100);
        Engine.Frame();
        // On level 11, with 1 health and 100 coins, both hints show; 2 health and 101 coins hide
        // both.
        Assert.True(hints.TouchHealthEffect.activeSelf);
        Assert.True(hints.TouchMoneyEffect.activeSelf);
        GameController.PlayerHealth = 2;
        Soomla.Store.StoreInventory.GiveItem("currency_coins", 1);
        Engine.Frame();
        Assert.False(hints.TouchHealthEffect.activeSelf);
        Assert.False(hints.TouchMoneyEffect.activeSelf);
        Soomla.Store.StoreInventory.GiveItem("currency_coins", -101);
        Application.loadedLevel = 10;
        Engine.Frame();
        // On level 10 with the coins spent, the money hint stays hidden.
        Assert.False(hints.TouchMoneyEffect.activeSelf);
    }
}
