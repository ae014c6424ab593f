/*
 * Checks how each ball type changes the ball in a scene from SceneTest's Play: its model, damage,
 * speed and burning, the chain pull, and the ghost layer that spares borders. It also checks how
 * the balls button and its dial lock and come back. Each test switches the type through the
 * controller, runs the engine for some seconds, then reads component state.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BallTests : SceneTest
{
    [Fact]
    public void SpecialBallsLockTheButtonAndTurnBackAfterTheirTime()
    {
        var level = Play();
        var ball = GameObject.FindGameObjectWithTag("Ball").GetComponent<BallScript>();
        var button = GameObject.Find("BallsButton").GetComponent<Button>();
        var dial = GameObject.Find("BallsDialImage").GetComponent<Image>();
        float[] speeds = { 10, 5, 10, 10, 6, 15 };
        // Steps through types 1, 2, 4 and 5: after 2 the step is 2, so type 3, the chain with its
        // own test, is skipped and speeds[3] is never read.
        for (int type = 1; type <= 5; type += type == 2 ? 2 : 1)
        {
            level.Controller.ChangeBallType(type);
            Engine.Run(0.1f);
            Assert.True(ball.BallTypes[type].activeSelf);
            Assert.False(ball.BallTypes[0].activeSelf);
            Assert.Equal(type == 1 ? 2 : 1, ball.Damage);
            Assert.Equal(speeds[type], ball.NormalSpeed);
            Assert.Equal(type == 2, ball.GetComponent<BurningFireScript>().enabled);
        }
        // At 0.1 s after the last switch the button is locked and the dial has barely filled. By
        // 10.1 s the button works while type 5 still shows, and by 20.1 s the ball is back to type
        // 0 with damage 1 and speed 10.
        Assert.False(button.interactable);
        Assert.InRange(dial.fillAmount, 0.001f, 0.1f);
        Engine.Run(10);
        Assert.True(button.interactable);
        Assert.True(ball.BallTypes[5].activeSelf);
        Engine.Run(10);
        Assert.True(ball.BallTypes[0].activeSelf);
        Assert.Equal(1, ball.Damage);
        Assert.Equal(10, ball.NormalSpeed);
    }

    [Fact]
    public void TheFireBallSetsBurnableObjectsOnFire()
    {
        var level = Play();
        var ball = GameObject.FindGameObjectWithTag("Ball");
        // Only the bush is marked burnable, 1 unit to one side of the ball, with the stone 1 unit
        // to the other, so only the bush should catch fire.
        var bush = Make("Bush", ball.transform.position + new Vector3(1, 0, 0), typeof(ObjectHealthScript), typeof(BoxCollider));
        var health = bush.GetComponent<ObjectHealthScript>();
        health.Health = 3;
        health.isBurning = true;
        var stone = Make("Stone", ball.transform.position + new Vector3(-1, 0, 0), typeof(ObjectHealthScript), typeof(BoxCollider));
        stone.GetComponent<ObjectHealthScript>().Health = 3;
        level.Controller.ChangeBallType(2);
        Engine.Run(1);
        Assert.NotNull(GameObject.Find("BurningEffect(Clone)"));
        Assert.Equal(bush.transform, GameObject.Find("BurningEffect(Clone)").transform.parent);
        Assert.InRange(health.Health, 1.5f, 2.5f);
        Assert.Equal(3, stone.GetComponent<ObjectHealthScript>().Health);
    }

    [Fact]
    public void TheChainPullsTheBallBackToTheKnight()
    {
        var level = Play();
        var ball = GameObject.FindGameObjectWithTag("Ball");
        level.Controller.ChangeBallType(3);
        Engine.Run(2);
        Assert.Equal(level.Player.BallStartPosition, ball.transform.parent);
        Assert.True(Vector3.Distance(ball.transform.position, level.Player.BallStartPosition.position) < 0.3f);
        Assert.False(level.PlayPanel.GetComponent<Animator>().GetBool("isHidden"));
        Assert.Equal(2, GameController.PlayerHealth);
    }

    [Fact]
    public void TheGhostBallDoesNotHarmABorder()
    {
        var level = Play();
        var wall = Make("Fence", new Vector3(0, 0, 1), typeof(ObjectHealthScript), typeof(BoxCollider));
        wall.tag = "Border";
        var health = wall.GetComponent<ObjectHealthScript>();
        health.Health = 5;
        // Type 6 puts the ball on layer 8 and leaves the Border-tagged fence at 5 health; back on
        // type 0, it takes the fence to 4.
        level.Controller.ChangeBallType(6);
        Engine.Run(1.5f);
        Assert.Equal(8, GameObject.FindGameObjectWithTag("Ball").layer);
        Assert.Equal(5, health.Health);
        level.Controller.ChangeBallType(0);
        Engine.Run(1.5f);
        Assert.Equal(4, health.Health);
    }
}
