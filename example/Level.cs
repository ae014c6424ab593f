// The engine's part, as Unity's scene files would do it: the objects of the first scene and of one level,
// made with the engine stand-in and linked as the scripts look them up. No scene file is written.
using System;
using UnityEngine;
using UnityEngine.UI;
using Soomla.Store.Example;

/// <summary>
/// Holds the objects of one level. A new Level builds them all at once, and its public fields are
/// the handles the host presses, moves and reads afterwards.
/// </summary>
public class Level
{
    public GameObject Platform, Camera, Canvas, PlayPanel, PlayButton, EndTrigger, Lattice, Market, Money, BonusText;
    /// <summary>
    /// These are passed through Engine.Prefab, so the host's FindGameObjectWithTag("Ball") or
    /// ("Bonus") finds only copies made from them, never the prefabs themselves.
    /// </summary>
    public GameObject BallPrefab, StarPrefab, CoinsPrefab, PotOfGoldPrefab;
    public GameObject[] Blocks;
    public GameController Controller;
    public PlatformScript Player;
    public DisableCanvasElements CanvasElements;
    public MarketScript MarketScript;

    /// <summary>
    /// Creates an object with the given component types and hangs it under parent when one is
    /// given; all objects in this file come from here. The position is set after parenting, so it
    /// is local to the parent, or the world position when there is no parent.
    /// </summary>
    public static GameObject Make(string name, GameObject parent, Vector3 position, params Type[] components)
    {
        var obj = new GameObject(name, components);
        if (parent != null) obj.transform.parent = parent.transform;
        obj.transform.localPosition = position;
        return obj;
    }

    public static GameObject Make(string name, GameObject parent, params Type[] components) => Make(name, parent, Vector3.zero, components);

    /// <summary>
    /// A UI button is a RectTransform, a Button that carries onClick, and an Image; callers add the
    /// listeners.
    /// </summary>
    static GameObject Button(string name, GameObject parent) => Make(name, parent, typeof(RectTransform), typeof(Button), typeof(Image));

    // The camera looks down on the field: 20 pixels a unit, the screen's centre over (0, 0, -2).
    public static Vector3 ScreenPoint(Vector3 world) => new Vector3(Screen.width / 2f + 20 * world.x, Screen.height / 2f + 20 * (world.z + 2));

    // The first scene: FirstScene with its language and input panels and the Next button.
    public static FirstScene FirstScene()
    {
        var scene = Make("FirstScene", null, typeof(FirstScene)).GetComponent<FirstScene>();
        scene.isFirstScene = true;
        scene.LanguagePanel = Make("LanguagePanel", null);
        scene.InputPanel = Make("InputPanel", null);
        scene.NextButton = Button("NextButton", null);
        scene.NextButton.GetComponent<Button>().onClick.AddListener(scene.LoadMainMenu);
        return scene;
    }

    public Level()
    {
        // The camera hangs 20 units above the field at z -2, the point that ScreenPoint puts at
        // the screen's centre.
        Camera = Make("Main Camera", null, new Vector3(0, 20, -2), typeof(Camera));
        Camera.tag = "MainCamera";
        // Looks straight down (-y) with the screen's up along world +z, so screen x follows world
        // x and screen y follows world z.
        Camera.transform.rotation = Quaternion.LookRotation(new Vector3(0, -1, 0), Vector3.forward);
        // This is half the view's height in units, so h pixels span h/20 units, or 20 pixels a
        // unit, as ScreenPoint assumes. ScreenPoint of (3, 0, 5) is (w/2 + 60, h/2 + 140), which
        // the stub camera turns back into a ray straight down over x 3, z 5.
        Camera.GetComponent<Camera>().orthographicSize = Screen.height / 40f;

        // Prefabs come first because MakePlatform gives the ball prefab to the player and
        // MakeField gives the star, coins and pot of gold to the blocks and end trigger. MakeHud
        // comes last because the controller is given the platform.
        MakePrefabs();
        MakePlatform();
        MakeField();
        MakeHud();
    }

    void MakePrefabs()
    {
        BallPrefab = Make("Ball", null, typeof(BallScript), typeof(Rigidbody), typeof(BoxCollider), typeof(BurningFireScript), typeof(AudioSource));
        BallPrefab.tag = "Ball";
        BallPrefab.transform.localScale = Vector3.one * 0.5f;
        var ball = BallPrefab.GetComponent<BallScript>();
        ball.NormalSpeed = 10;
        ball.Damage = 1;
        // There is one child per ball type, in the order of the names below, so the index is the
        // type number: 4 SlowBall, 5 SpeedBall, 6 GhostBall, as the bonus scripts pass them to
        // Balltype.
        ball.BallTypes = new GameObject[7];
        string[] types = { "NormalBall", "BigBall", "FireBall", "ChainBall", "SlowBall", "SpeedBall", "GhostBall" };
        for (int i = 0; i < types.Length; i++)
        {
            ball.BallTypes[i] = Make(types[i], BallPrefab);
            ball.BallTypes[i].SetActive(i == 0);
        }
        var fire = BallPrefab.GetComponent<BurningFireScript>();
        fire.enabled = false;
        fire.isFireRaiser = true;
        fire.BurningRadius = 1.5f;
        fire.SecondBurningEffect = Engine.Prefab(Make("BurningEffect", null, typeof(BurningFireScript)));
        // The ball becomes a prefab only after its children and settings are in place, because
        // Engine.Prefab takes the tree as it stands at the call out of the scene.
        Engine.Prefab(BallPrefab);

        StarPrefab = Bonus("Star", 0, "Star!");
        StarPrefab.GetComponent<BonusMoveScript>().isStar = true;
        CoinsPrefab = Bonus("Coins", 5, "+5 coins");

        PotOfGoldPrefab = Make("PotOfGold", null, typeof(PotOfGold_script), typeof(BoxCollider), typeof(Rigidbody));
        PotOfGoldPrefab.GetComponent<BoxCollider>().isTrigger = true;
        PotOfGoldPrefab.GetComponent<Rigidbody>().isKinematic = true;
        // The three rainbow children are made before the pot becomes a prefab, so they leave the
        // scene with it.
        var rainbows = PotOfGoldPrefab.GetComponent<PotOfGold_script>().RainbowObjects = new GameObject[3];
        for (int i = 0; i < 3; i++) rainbows[i] = Make("Rainbow", PotOfGoldPrefab, typeof(LineRenderer));
        Engine.Prefab(PotOfGoldPrefab);
    }

    /// <summary>
    /// Makes a bonus drop: a trigger collider on a gravity-free Rigidbody, tagged Bonus so the host
    /// can find and tap it, with BonusID equal to the object's name. The object is returned already
    /// made a prefab.
    /// </summary>
    static GameObject Bonus(string name, int money, string text)
    {
        var bonus = Make(name, null, typeof(BonusMoveScript), typeof(Rigidbody), typeof(BoxCollider), typeof(AudioSource));
        bonus.tag = "Bonus";
        bonus.GetComponent<BoxCollider>().isTrigger = true;
        bonus.GetComponent<Rigidbody>().useGravity = false;
        var move = bonus.GetComponent<BonusMoveScript>();
        move.BonusID = name;
        move.AddMoney = money;
        move.MoveSpeed = 0;
        move.EnglishText = text;
        return Engine.Prefab(bonus);
    }

    void MakePlatform()
    {
        // The platform sits at z -8, below the blocks at z 5, centred on x 0 and 2 units wide by
        // its scale.
        Platform = Make("Platform", null, new Vector3(0, 0, -8), typeof(PlatformScript), typeof(BoxCollider), typeof(Rigidbody));
        Platform.tag = "Player";
        Platform.transform.localScale = new Vector3(2, 1, 1);
        Platform.GetComponent<BoxCollider>().isTrigger = true;
        Platform.GetComponent<Rigidbody>().isKinematic = true;
        Player = Platform.GetComponent<PlatformScript>();
        Player.BallPrefab = BallPrefab;
        Player.KnightObj = Make("Knight", Platform, typeof(Animator), typeof(AudioSource));
        // Child positions are local: BallStartPosition 1.2 ahead lands at world z -6.8, and
        // StartChainPosition 0.5 ahead lands at z -7.5.
        Player.BallStartPosition = Make("BallStartPosition", Platform, new Vector3(0, 0, 1.2f)).transform;
        Player.StartChainPosition = Make("StartChainPosition", Platform, new Vector3(0, 0, 0.5f)).transform;
        Player.StunEffect = Make("StunEffect", Platform);
        Player.BaseShield = Make("BaseShield", Platform);
        Player.BigShield = Make("BigShield", Platform);
        Player.HelmetVings = Make("HelmetVings", Platform);
        Player.ShieldCollider = Make("ShieldCollider", Platform, new Vector3(0, 0, 0.6f), typeof(MeshCollider));
        Player.ShieldCollider.transform.localScale = new Vector3(1, 2, 2);
    }

    void MakeField()
    {
        var rubble = Engine.Prefab(Make("Rubble", null));
        Blocks = new GameObject[3];
        for (int i = 0; i < Blocks.Length; i++)
        {
            // The blocks stand in a row at z 5, with x = 2i - 2 giving -2, 0 and 2.
            Blocks[i] = Make("Block", null, new Vector3(2 * i - 2, 0, 5), typeof(ObjectHealthScript), typeof(BoxCollider), typeof(AudioSource));
            Blocks[i].tag = "Enemy";
            var health = Blocks[i].GetComponent<ObjectHealthScript>();
            health.Health = 2;
            health.StaticEnemy = true;
            health.ReplacingObject = rubble;
            health.DestroyAfterReplacing = true;
            // Only the middle block (i = 1, x 0) drops the star; the outer two drop coins.
            health.BonusObjects = new[] { i == 1 ? StarPrefab : CoinsPrefab };
        }
        // These are 100-unit cubes. The far one, centred at z 62, has its inner face at z 12, and
        // the side ones at x ±55 have theirs at x ±5. The near side stays open towards the end
        // trigger at z -20.
        foreach (var wall in new[] { new Vector3(0, 0, 62), new Vector3(-55, 0, 0), new Vector3(55, 0, 0) })
        {
            var border = Make("Wall", null, wall, typeof(BoxCollider));
            border.tag = "Border";
            border.transform.localScale = Vector3.one * 100;
        }
        Lattice = Make("Lattice", null, new Vector3(0, 0, 10));
        Lattice.tag = "Finish";

        EndTrigger = Make("EndTrigger", null, new Vector3(0, 0, -20), typeof(EndGameTrigger), typeof(BoxCollider), typeof(AudioSource));
        // A thin trigger 20 units wide lies across the open near side, behind the platform.
        EndTrigger.transform.localScale = new Vector3(20, 20, 1);
        EndTrigger.GetComponent<BoxCollider>().isTrigger = true;
        var end = EndTrigger.GetComponent<EndGameTrigger>();
        end.FinalPLatformPosition = Make("FinalPlatformPosition", null, new Vector3(0, 0, 30)).transform;
        end.FinalLatticePrefab = Engine.Prefab(Make("FinalLattice", null));
        end.PotOfGold = PotOfGoldPrefab;

        Make("PlayerBallChain", null, typeof(ChainScript), typeof(LineRenderer));
    }

    void MakeHud()
    {
        Controller = Make("GameController", null, typeof(GameController)).GetComponent<GameController>();
        Controller.Platform = Platform;
        Controller.PlatformMinMax = new Vector2(-4, 4);
        Controller.BallsReloadTime = 10;
        // One analytics object is shared by the controller and the canvas elements.
        var analytics = Make("GAv3", null, typeof(GoogleAnalyticsV3)).GetComponent<GoogleAnalyticsV3>();
        Controller.GoogleAnalytics = analytics;

        Canvas = Make("Canvas", null, typeof(RectTransform), typeof(DisableCanvasElements));
        CanvasElements = Canvas.GetComponent<DisableCanvasElements>();
        CanvasElements.GoogleAnalytics = analytics;
        // The host reads the isHidden bool on this panel's Animator to decide when to press Play.
        PlayPanel = Make("PlayPanel", Canvas, typeof(RectTransform), typeof(ButtonScript), typeof(Animator));
        PlayButton = Button("PlayButton", PlayPanel);
        PlayButton.AddComponent<ButtonScript>();
        var play = PlayButton.GetComponent<Button>().onClick;
        play.AddListener(PlayButton.GetComponent<ButtonScript>().StartGame);
        // This listener looks up the panel's ButtonScript only when clicked and calls
        // HiddenState(true) on it, while StartGame is bound to the button's own script.
        play.AddListener(() => PlayPanel.GetComponent<ButtonScript>().HiddenState(true));

        var lives = Make("LifeObjectsPanel", Canvas, typeof(RectTransform));
        for (int i = 0; i < 6; i++) Make("Life", lives, typeof(RectTransform), typeof(Image));
        Make("BallsDialImage", Button("BallsButton", Canvas), typeof(RectTransform), typeof(Image));
        Make("Bonuses", Canvas, typeof(RectTransform));

        BonusText = Make("BonusText", Canvas, typeof(RectTransform), typeof(Text), typeof(Animator), typeof(HiddenTextControl));
        BonusText.GetComponent<HiddenTextControl>().EffectImage = Make("BonusEffect", BonusText, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        Money = Make("Money", Canvas, typeof(RectTransform), typeof(Text), typeof(GUIMoneyView));

        var victory = Make("VictoryPanel", Canvas, typeof(RectTransform));
        CanvasElements.VictoryPanel = victory;
        CanvasElements.DefeatPanel = Make("DefeatPanel", Canvas, typeof(RectTransform));
        CanvasElements.NextLevelBonuses = Images("NextLevelBonus", victory, 3);
        CanvasElements.VictoryStars = Images("VictoryStar", victory, 3);
        CanvasElements.LevelStarsImages = Images("LevelStar", Canvas, 3);
        CanvasElements.AddAndMinusHealth = Images("Health", Canvas, 2);
        CanvasElements.PauseButton = Button("PauseButton", Canvas);
        CanvasElements.PauseButton.GetComponent<Button>().onClick.AddListener(CanvasElements.PauseGame);
        CanvasElements.ArrowsInputElements = new[] { Button("LeftButton", Canvas), Button("RightButton", Canvas) };
        CanvasElements.GoToMarketObj = Button("GoToMarket", Canvas);

        Market = Make("Market", Canvas, typeof(RectTransform), typeof(MarketScript));
        MarketScript = Market.GetComponent<MarketScript>();
        MarketScript.MarketPanel = Make("MarketPanel", Market, typeof(RectTransform));
        MarketScript.LeprechaunPanel = Make("LeprechaunPanel", Market, typeof(RectTransform));
    }

    /// <summary>
    /// Makes count objects that share one name, each a RectTransform and Image under parent,
    /// returned in creation order; a count of 0 gives an empty array.
    /// </summary>
    static GameObject[] Images(string name, GameObject parent, int count)
    {
        var images = new GameObject[count];
        for (int i = 0; i < count; i++) images[i] = Make(name, parent, typeof(RectTransform), typeof(Image));
        return images;
    }
}
