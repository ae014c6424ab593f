/*
 * Builds small scenes out of health-carrying targets, a mine, TNT and a ballista, runs the frame
 * loop for set times and checks health, fuses, flags and destruction. Target and Tnt are the
 * shared builders: every target starts at 10 health with a Debris replacement, and Tnt adds the
 * TNT parts on top of one. Each test moves objects or health between runs so that the next stretch
 * of frames meets a new case.
 */
using UnityEngine;
using Xunit;

public class ExplosiveTests : SceneTest
{
    static ObjectHealthScript Target(string name, Vector3 position, string tag = "Enemy")
    {
        var target = Make(name, position, typeof(ObjectHealthScript), typeof(BoxCollider), typeof(Rigidbody));
        target.tag = tag;
        // Kinematic bodies keep physics from moving the targets, so the distances set in each test
        // stay exact.
        target.GetComponent<Rigidbody>().isKinematic = true;
        var health = target.GetComponent<ObjectHealthScript>();
        // Every damage check below counts down from this 10, e.g. a 5-damage blast leaves 5.
        health.Health = 10;
        health.ReplacingObject = Prefab("Debris");
        return health;
    }

    static TNTScript Tnt(Vector3 position)
    {
        var health = Target("TNT", position);
        health.ItsTNT = true;
        var tnt = health.gameObject.AddComponent<TNTScript>();
        health.gameObject.AddComponent<Animator>();
        // The sparks object is a child of the TNT object.
        tnt.SparksEffect = Level.Make("Sparks", tnt.gameObject);
        tnt.ExplosionEffect = Prefab("Explosion");
        tnt.ExplosionRadius = 3;
        tnt.Damage = 4;
        return tnt;
    }

    [Fact]
    public void AMineTouchedExplodesOnItsRadiusAndSetsOffTnt()
    {
        // Measured from the mine at the origin: enemy 2 and fence 2 lie inside radius 3, the far
        // skeleton at 5 is outside, the TNT at 2.5 is inside, and the Player-tagged platform at 3
        // sits right on the radius.
        var mine = Target("Mine", Vector3.zero);
        mine.gameObject.AddComponent<MineScript>();
        mine.GetComponent<MineScript>().Damage = 5;
        mine.GetComponent<MineScript>().ExplosionRadius = 3;
        mine.GetComponent<MineScript>().ExplosionEffect = Prefab("Explosion");
        mine.GetComponent<BoxCollider>().isTrigger = true;
        var enemy = Target("Skeleton", new Vector3(2, 0, 0));
        var border = Target("Fence", new Vector3(-2, 0, 0), "Border");
        var far = Target("Skeleton", new Vector3(5, 0, 0));
        var tnt = Tnt(new Vector3(0, 0, 2.5f));
        Make("Platform", new Vector3(0, 0, -3), typeof(BoxCollider)).tag = "Player";
        Engine.Run(1.2f);
        Assert.False(GameController.isDefeat);
        // The mine must still be standing after 1.2 seconds, and its health is expected at 1.
        Assert.Equal(1, mine.Health);
        // At 0.8 the two unit boxes overlap, so the enemy now touches the mine's trigger.
        enemy.transform.position = new Vector3(0.8f, 0, 0);
        Engine.Run(0.1f);
        Assert.True(mine == null);
        Assert.Equal(5, enemy.Health);
        Assert.Equal(5, border.Health);
        Assert.Equal(10, far.Health);
        Assert.True(tnt.SetFire);
        Assert.True(GameController.isDefeat);

        // The second TNT is 2.5 from the first, inside its radius of 3, so the first blast should
        // light it.
        var second = Tnt(new Vector3(2.5f, 0, 2.5f));
        Engine.Run(3.1f);
        Assert.True(tnt == null);
        Assert.True(second.SetFire);
        Assert.True(second.GetComponent<Animator>().GetBool("isFireWick"));
        // The fuse must still be burning right after it is lit; the next 3 seconds let it finish.
        Assert.NotNull(second);
        Engine.Run(3);
        Assert.True(second == null);
    }

    [Fact]
    public void TheBallistaShootsTheNearestEnemyUntilItUnmounts()
    {
        var ballista = Make("Ballista", new Vector3(0, 0, -5), typeof(Ballista_Shoot), typeof(BallistaScript), typeof(ObjectHealthScript), typeof(Animator));
        var shoot = ballista.GetComponent<Ballista_Shoot>();
        shoot.FirePoint = Level.Make("FirePoint", ballista, new Vector3(0, 0, 1)).transform;
        shoot.AimEffect = Make("Aim").transform;
        var bolt = Make("Bolt", typeof(BallistaBallScript), typeof(Rigidbody), typeof(BoxCollider));
        bolt.transform.localScale = Vector3.one * 0.3f;
        bolt.GetComponent<BallistaBallScript>().Damage = 2;
        shoot.bullet = Engine.Prefab(bolt);
        shoot.bulletImpulse = 20;
        // A mask of -1 has every bit set, so every layer counts as hit.
        shoot.HitLayers = -1;
        var life = ballista.GetComponent<BallistaScript>();
        life.LifeTime = 10;
        life.LifeBarEmptyName = "LifeEmpty";
        life.LifeBarFullName = "LifeFull";
        Make("LifeEmpty", typeof(RectTransform)).GetComponent<RectTransform>().sizeDelta = new Vector2(10, 100);
        var bar = Make("LifeFull", typeof(RectTransform)).GetComponent<RectTransform>();
        ballista.GetComponent<ObjectHealthScript>().Health = 10;
        // Seen from the ballista at (0, 0, -5): tooNear is 1.5 away, target about 5.8 away and
        // farther 12 away; only target is expected to be shot.
        var tooNear = Target("Skeleton", new Vector3(-1.5f, 0, -5));
        var target = Target("Skeleton", new Vector3(3, 0, 0));
        var farther = Target("Skeleton", new Vector3(0, 0, 7));
        Engine.Run(5);
        Assert.Equal(target.gameObject, shoot.curTarget);
        Assert.True(Vector3.Distance(shoot.AimEffect.position, target.transform.position) < 0.1f);
        // With 2 damage per bolt, 2 to 8 health means one to four hits landed.
        Assert.InRange(target.Health, 2, 8);
        Assert.Equal(10, tooNear.Health);
        // LifeTime is 10, so after 5 seconds the bar should be near half of the 100-high empty
        // bar.
        Assert.InRange(bar.sizeDelta.y, 45, 55);
        ballista.GetComponent<ObjectHealthScript>().Health = 5;
        Engine.Run(0.1f);
        Assert.InRange(bar.sizeDelta.y, 0, 1);
        Assert.True(ballista.GetComponent<Animator>().GetBool("isUnmount"));
        Engine.Run(0.6f);
        Assert.True(ballista == null);
    }
}
