// The start: the first scene as the game starts it, then one level played as a player would,
// with the arrow keys in the editor, Play after a lost ball and a tap on each bonus that drops.
using System;
using UnityEngine;
using Soomla.Store;

// Starts from an empty run, so PlayerPrefs hold only what the first scene writes.
Engine.Reset();
Application.platform = RuntimePlatform.WindowsEditor;
var first = Level.FirstScene();
// A tenth of a game second of frames lets the scene's behaviours wake and start before Next is
// pressed.
Engine.Run(0.1f);
first.NextButton.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
Console.WriteLine($"First scene: language {PlayerPrefs.GetString("Language")}, input {PlayerPrefs.GetInt("Input")}, Next asks for {Application.levelAsked}");

// Clear keeps PlayerPrefs and time, so the first scene's choices reach the level.
Engine.Clear();
Application.loadedLevel = 1;
Application.levelCount = 3;
var level = new Level();
Engine.Frame();
int blocks = level.Blocks.Length, lives = GameController.PlayerHealth, stars = 0, broken = 0;
var playHidden = level.PlayPanel.GetComponent<Animator>();
while (Time.time < 180 && !GameController.isVictory && !GameController.isDefeat)
{
    // Play is pressed whenever the panel's isHidden is unset or false, which includes the first
    // pass, since the stub Animator reads an unset bool as false.
    if (!playHidden.GetBool("isHidden"))
    {
        Console.WriteLine($"{Time.time,6:F1}s Play");
        level.PlayButton.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
    }
    var ball = GameObject.FindGameObjectWithTag("Ball");
    var block = GameObject.FindGameObjectWithTag("Enemy");
    // Chases a ball with no parent, else the first block found, else x 0.
    float target = ball != null && ball.transform.parent == null ? ball.transform.position.x : block != null ? block.transform.position.x : 0;
    float x = level.Platform.transform.position.x;
    Input.keys.Clear();
    // There is a dead zone of 0.2: at x 1, a target of 1.5 holds Right and a target of 1.1 holds
    // nothing.
    if (x < target - 0.2f) Input.keys.Add(KeyCode.RightArrow);
    if (x > target + 0.2f) Input.keys.Add(KeyCode.LeftArrow);
    var bonus = GameObject.FindGameObjectWithTag("Bonus");
    // While a bonus is present the button flips each frame, pressed on one frame and released on
    // the next, so every press starts anew; with no bonus it stays released.
    Input.mouseButton = bonus != null && !Input.mouseButton;
    if (bonus != null) Input.mousePosition = Level.ScreenPoint(bonus.transform.position);
    Engine.Frame();

    int left = GameObject.FindGameObjectsWithTag("Enemy").Length;
    if (left < blocks - broken) Console.WriteLine($"{Time.time,6:F1}s block broken ({++broken} of {blocks})");
    if (GameController.LevelStars > stars) Console.WriteLine($"{Time.time,6:F1}s star caught ({stars = GameController.LevelStars})");
    if (GameController.PlayerHealth != lives) Console.WriteLine($"{Time.time,6:F1}s lives {lives = GameController.PlayerHealth}");
}
// One more game second runs before the level is left.
Engine.Run(1);
level.CanvasElements.LoadLevel(GameController.isVictory ? 1 : 0);
Console.WriteLine($"Blocks broken: {broken} of {blocks}; stars caught: {GameController.LevelStars}; lives: {GameController.PlayerHealth}");
Console.WriteLine($"Coins in the wallet: {StoreInventory.GetItemBalance("currency_coins")}");
Console.WriteLine(GameController.isVictory ? "Victory" : GameController.isDefeat ? "Defeat" : "Time is up");
Console.WriteLine($"Stars saved for level 1: {PlayerPrefs.GetInt("LevelStars_1")}; the game asks for scene {Application.levelAsked}");
