/*
 * Builds enemies, shouts, a generator, a golem quake and a flower of death by hand, then runs game
 * time. It checks shout damage scaled by VoicePowerFactor, the shout button's reload and dial, the
 * angel shout's stun, spawning and walking with step sounds, the knight's health and defeat, the
 * quake stun, and flowers counting toward defeat. Enemy and Shout give each object the components
 * the game scripts read.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EnemyTests : SceneTest
{
    /// <summary>
    /// A kinematic body, a collider, a stun effect child named EnemyStun, a Bones replacement and
    /// 10 health by default, facing -z toward where the tests put the platform.
    /// </summary>
    static GameObject Enemy(string name, Vector3 position, float health = 10)
    {
        var enemy = Make(name, position, typeof(NPC_AI), typeof(ObjectHealthScript), typeof(BoxCollider), typeof(Rigidbody));
        enemy.tag = "Enemy";
        enemy.transform.rotation = Quaternion.LookRotation(Vector3.back);
        enemy.GetComponent<Rigidbody>().isKinematic = true;
        enemy.GetComponent<NPC_AI>().Speed = 2;
        enemy.GetComponent<NPC_AI>().StunEffect = Level.Make("EnemyStun", enemy);
        enemy.GetComponent<ObjectHealthScript>().Health = health;
        enemy.GetComponent<ObjectHealthScript>().ReplacingObject = Prefab("Bones");
        return enemy;
    }

    /// <summary>
    /// A trigger BallScript object with the given damage, handed to Engine.Prefab so that
    /// ShoutsScript spawns clones of it.
    /// </summary>
    static GameObject Shout(string name, float damage)
    {
        var shout = Make(name, typeof(BallScript), typeof(Rigidbody), typeof(BoxCollider));
        shout.GetComponent<BoxCollider>().isTrigger = true;
        shout.GetComponent<BallScript>().Damage = damage;
        return Engine.Prefab(shout);
    }

    [Fact]
    public void ShoutsDamageByTheVoicePowerAndTheAngelStunsEveryEnemy()
    {
        new Level();
        var shouts = Make("ShoutButton", typeof(Button), typeof(ShoutsScript)).GetComponent<ShoutsScript>();
        shouts.Shout = Shout("Shout", 1);
        shouts.AngelShout = Shout("AngelShout", 0);
        shouts.ThunderShout = Shout("ThunderShout", 3);
        shouts.StunTime = 2;
        shouts.ReloadTime = 4;
        shouts.DialImage = Make("ShoutDial", typeof(Image));
        shouts.ShoutImage = Make("ShoutImage", typeof(Image)).GetComponent<Image>();
        foreach (var name in new[] { "ShoutSound", "AngelShoutSound", "ThunderShoutSound" }) Make(name, typeof(AudioSource)).tag = "Sound";
        var enemy = Enemy("Skeleton", new Vector3(0, 0, 0));
        var health = enemy.GetComponent<ObjectHealthScript>();
        var button = shouts.GetComponent<Button>();
        Engine.Frame();

        shouts.GiveShout(0);
        // The plain shout appears at (0, 0, -6) and locks the button. After 1 s it has taken 1 of
        // the enemy's 10 health and the dial is about half full; the button returns by 2.1 s.
        Assert.Equal(new Vector3(0, 0, -6), GameObject.Find("Shout(Clone)").transform.position);
        Assert.True(GameObject.Find("ShoutSound").GetComponent<AudioSource>().isPlaying);
        Assert.False(button.interactable);
        Engine.Run(1);
        Assert.Equal(9, health.Health);
        Assert.InRange(shouts.DialImage.GetComponent<Image>().fillAmount, 0.4f, 0.6f);
        Engine.Run(1.1f);
        Assert.True(button.interactable);

        // With VoicePowerFactor 2, the thunder shout's damage of 3 becomes 6, taking health from 9
        // to 3 within 0.5 s, and it tints the shout image red.
        GameController.VoicePowerFactor = 2;
        shouts.GiveShout(2);
        Engine.Run(0.5f);
        Assert.Equal(3, health.Health);
        Assert.Equal(Color.red, shouts.ShoutImage.color);
        Engine.Run(7.6f);
        Assert.True(button.interactable);

        var near = Enemy("Skeleton", new Vector3(-3, 0, 8));
        var far = Enemy("Skeleton", new Vector3(3, 0, 8));
        Engine.Frame();
        shouts.GiveShout(1);
        // The angel shout holds both new enemies still with a stun effect, and they walk again
        // between 3.9 and 4.1 s with no stun effect left.
        Vector3 at = near.transform.position;
        Engine.Run(3.9f);
        Assert.False(far.GetComponent<NPC_AI>().Walking);
        Assert.True(GameObject.Find("EnemyStun") != null);
        Assert.Equal(at, near.transform.position);
        Engine.Run(0.2f);
        Assert.True(near.GetComponent<NPC_AI>().Walking);
        Assert.NotEqual(at, near.transform.position);
        Assert.Null(GameObject.Find("EnemyStun"));
    }

    [Fact]
    public void EnemiesSpawnWalkAndReachTheKnightOrTheEnd()
    {
        var level = new Level();
        var npc = Enemy("Skeleton", Vector3.zero, 1);
        var steps = Level.Make("Steps", npc, typeof(AudioSource), typeof(SkeletonStepsSound));
        steps.GetComponent<SkeletonStepsSound>().PitchFactor = 1.2f;
        var generator = Make("Generator", typeof(NPC_Generator)).GetComponent<NPC_Generator>();
        generator.NPC = Engine.Prefab(npc);
        generator.ReloadTime = 1;
        generator.in_A_Row = true;
        generator.StartPoints = new[] { new Vector3(-2, 0, 8), new Vector3(2, 0, 8) }
            .Select(p => { var t = Make("Start", p).transform; t.rotation = Quaternion.LookRotation(Vector3.back); return t; }).ToArray();
        level.Platform.transform.position = new Vector3(2, 0, -8);
        Engine.Run(1.1f);
        var first = GameObject.Find("Skeleton(Clone)");
        Assert.Equal(-2, first.transform.position.x);
        Assert.InRange(first.transform.position.z, 7.5f, 8);
        Engine.Run(1);
        // The 3 taken off counts tagged enemies that are not the generator's spawns, so two spawns
        // are expected by 2.1 s.
        Assert.Equal(2, Tagged("Enemy").Length - 3);
        Engine.Run(2);
        var sound = GameObject.Find("Steps").GetComponent<AudioSource>();
        Assert.True(first.GetComponent<NPC_AI>().Walking);
        Assert.True(sound.isPlaying);
        Assert.Equal(1.2f, sound.pitch);
        first.GetComponent<NPC_AI>().StunEnemy(1, false);
        Engine.Frame();
        // The walking enemy's steps play at PitchFactor 1.2, and stunning it drops the pitch to 0
        // within a frame.
        Assert.Equal(0, sound.pitch);

        Engine.Run(5.5f);
        // About 9.6 s in, PlayerHealth is 1 and the knight is stunned but not yet defeated; defeat
        // follows within 2 s.
        Assert.Equal(1, GameController.PlayerHealth);
        Assert.True(level.Player.StunEffect.activeSelf);
        Assert.False(GameController.isDefeat);
        Engine.Run(2);
        Assert.True(GameController.isDefeat);
    }

    [Fact]
    public void TheQuakeStunsTheKnightAndElevenFlowersAreDefeat()
    {
        var level = new Level();
        level.Controller.startFlowerOfDeathCount = 10;
        var quake = Make("Quake", new Vector3(0, 0, -8), typeof(GolemQuake), typeof(BoxCollider)).GetComponent<GolemQuake>();
        quake.GetComponent<BoxCollider>().isTrigger = true;
        quake.QuakeEffect = Level.Make("QuakeEffect", quake.gameObject, typeof(ParticleSystem));
        quake.StunPlayerTime = 2;
        quake.LifeTime = 5;
        Application.platform = RuntimePlatform.WindowsEditor;
        // With the editor platform and RightArrow held, the platform stays within 0.1 of x 0 while
        // the quake's 2 s stun lasts, then passes x 1 once it ends.
        Input.keys.Add(KeyCode.RightArrow);
        Engine.Run(1);
        Assert.Equal(level.Platform.transform, quake.transform.parent);
        Assert.True(level.Player.StunEffect.activeSelf);
        Assert.InRange(level.Platform.transform.position.x, -0.1f, 0.1f);
        Engine.Run(1.5f);
        Assert.False(level.Player.StunEffect.activeSelf);
        Assert.True(level.Platform.transform.position.x > 1);

        var pot = Make("FlowerPot", new Vector3(-3, 0, 0));
        var flower = Level.Make("Flower", pot, typeof(FlowerOfDeath), typeof(Rigidbody), typeof(BoxCollider), typeof(Renderer)).GetComponent<FlowerOfDeath>();
        flower.Sprout = Level.Make("Sprout", flower.gameObject);
        flower.Leafs = Level.Make("Leafs", flower.gameObject);
        flower.DebrisEffect = Prefab("Debris");
        flower.FlowerOfDeathPrefab = Prefab("NewFlower");
        Make("Ground", new Vector3(-3, -0.6f, 1), typeof(BoxCollider));
        var poison = Make("Poison", typeof(Renderer), typeof(PoisonScreenEffect)).GetComponent<Renderer>();
        // With ground just below, within 1 s the pot is gone, the sprout shows, the flower has
        // lost its Rigidbody and the poison screen's alpha is 1.
        Engine.Run(1);
        Assert.True(pot == null);
        Assert.True(flower.Sprout.activeSelf);
        Assert.Null(flower.GetComponent<Rigidbody>());
        Assert.False(GameController.isDefeat);
        Assert.Equal(1, poison.material.color.a, 3);
        Engine.Run(25);
        Assert.NotNull(GameObject.Find("NewFlower(Clone)"));
        // From the starting count of 10, the new flower spawned within 25 s makes 11, and the test
        // expects defeat at that count.
        Assert.Equal(11, GameController.FlowerOfDeathCount);
        Assert.True(GameController.isDefeat);
    }
}
