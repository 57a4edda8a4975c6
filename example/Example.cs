// The host's part that Unity plays: builds the scenes "Main" and "MainLevel" from the scripts in src/,
// loads "Main", turns typed lines into touches and clicks, steps the frames and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Example
{
    /// <summary>
    /// Every touch begins here. With orthographic size 5, one pixel is 2 × 5 / 800 = 0.0125 world
    /// units, so this point maps onto the camera's own position and a 100-pixel swipe ends 1.25
    /// units to the side.
    /// </summary>
    static readonly Vector2 centre = new Vector2(240, 400);

    // usage: example [LEADERBOARD_URL]
    public static void Main(string[] args)
    {
        // A missing argument passes null, which keeps the address HiScoresScript already holds.
        Register(args.Length > 0 ? args[0] : null);
        // Register must run first, because LoadLevel looks up the scene's builder by name.
        Application.LoadLevel("Main");
        Show();
        for (string line; (line = Console.ReadLine()) != null;) Do(line);
    }

    /// <summary>
    /// The builders are closures run anew on every load, so each load makes fresh objects that use
    /// the same URL.
    /// </summary>
    public static void Register(string leaderboardURL)
    {
        Screen.width = 480;
        Screen.height = 800;
        Engine.scenes["Main"] = () => Add<MenuPlayScript>("Play").loadingImage = Make("Loading image", null, false);
        Engine.scenes["MainLevel"] = () => BuildLevel(leaderboardURL);
    }

    // one typed line: the player's touch or click, the frames it takes, then the screen
    public static void Do(string line)
    {
        line = line.Trim();
        // The text after the first space, such as "zoe" from "name zoe"; empty when there is none.
        string rest = line.Contains(' ') ? line.Substring(line.IndexOf(' ') + 1) : "";
        // Both are looked up again on every line because a load replaces the objects; Show takes a
        // null game to mean the menu.
        GameManager game = GameManager.instance;
        MenuPlayScript menu = Object.FindObjectsOfType<MenuPlayScript>().FirstOrDefault();
        Dictionary<string, Action> buttons = new()
        {
            { "play", () => { menu.OnClicked(); if (menu.loadingImage.activeSelf) Console.WriteLine("(loading image)"); } },
            { "tap", () => Touch(centre) }, { "swipe left", () => Touch(centre - new Vector2(100, 0)) }, { "swipe right", () => Touch(centre + new Vector2(100, 0)) },
            { "pause", () => game.Pause() }, { "mute", () => game.MuteSounds() }, { "restart", () => game.Restart() }, { "quit", () => game.Quit() },
            { "submit", () => { if (game.submitScore.gameObject.activeInHierarchy) game.SubmitScore(); } }, //a hidden button can't be clicked
            { "name", () => { game.usernameInputField.text = rest; game.usernameInputField.onEndEdit.Invoke(rest); } },
        };
        // A known word runs only where it belongs: play needs the menu, the rest need a game, and
        // any line starting with "name " counts as name. Anything else, including an unparseable
        // wait, is refused with no frame and no screen.
        Action action;
        if (line.StartsWith("wait ") && float.TryParse(rest, out float seconds))
        {
            // The total is seconds × 60 frames, truncated: "wait 0.5" gives 30, so this loop steps
            // 29 times and the step below makes the 30th. Any wait shorter than 2/60 s still gets
            // that one step.
            for (int i = (int)(seconds * 60); i > 1; i--) Engine.Step(); //and the last below
        }
        else if ((line == "play" ? menu != null : game != null) && buttons.TryGetValue(line.StartsWith("name ") ? "name" : line, out action)) action();
        else
        {
            Console.WriteLine("unknown here: " + line);
            return;
        }
        // This closing frame delivers whatever Touch left in Input.touches.
        Engine.Step();
        Show();
    }

    // a touch from the screen's centre that moves to the end if that is elsewhere, and ends: a frame each
    static void Touch(Vector2 end)
    {
        // Step empties Input.touches at its end, so each phase is set just before the frame that
        // reads it. A tap takes two frames (Began, Ended) and a swipe three, with Moved in
        // between.
        Input.touches = new[] { new Touch { phase = TouchPhase.Began, position = centre } };
        if (end.x != centre.x)
        {
            Engine.Step();
            Input.touches = new[] { new Touch { phase = TouchPhase.Moved, position = end } };
        }
        Engine.Step();
        Input.touches = new[] { new Touch { phase = TouchPhase.Ended, position = end } };
    }

    public static void Show()
    {
        GameManager game = GameManager.instance;
        if (game == null)
        {
            Console.WriteLine("menu: Play");
            return;
        }
        // Each part is named only when it and all its parents are active, so the game-over
        // screen's children appear only once it does.
        GameObject[] parts = { game.pauseScreen, game.gameOverScreen, game.highscoreAlert.gameObject, game.submitScore.gameObject, game.submitScoreScreen, game.highscoreScreen };
        Text[] texts = { game.gameOverScoreText, (Text)game.usernameInputField.placeholder };
        Console.WriteLine(game.scoreText.text + " | " + string.Join(", ", parts.Where(p => p.activeInHierarchy).Select(p => p.name)
            .Concat(texts.Where(t => t.gameObject.activeInHierarchy).Select(t => "\"" + t.text + "\"")))
            + " | umbrella " + (game.openUmbrella.activeSelf ? "open" : "closed") + " | sound button " + game.soundButton.sprite.name
            + " | player " + game.player.transform.position + " | scroller " + game.hiscoreScroller.value);
        //the high-score list: the first ten rows and any blue one, marked *
        Console.WriteLine("  list: " + string.Join(" | ", HiScoresScript.instance.HighscoresDisplay.highscoreText
            .Select((row, i) => row.color.Equals(Color.blue) ? "*" + row.text : i < 10 ? row.text : null).Where(row => row != null)));
    }

    static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.parent = parent;
        gameObject.SetActive(active);
        return gameObject;
    }

    static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component, new() => Make(name, parent, active).AddComponent<T>();

    /// <summary>
    /// LoadLevel calls Awake only after this returns, and Start runs on the first Step, so all the
    /// wiring below is in place before any script runs.
    /// </summary>
    static void BuildLevel(string leaderboardURL)
    {
        GameObject player = Make("Player");
        // Each physics frame adds 9.81 × 0.09 / 60 ≈ 0.0147 to the downward speed.
        player.AddComponent<Rigidbody2D>().gravityScale = .09f;
        player.AddComponent<BoxCollider2D>();
        player.AddComponent<AudioSource>();
        player.AddComponent<PlayerScript>();

        Camera camera = Add<Camera>("Main Camera");
        camera.gameObject.tag = "MainCamera";
        camera.transform.position = new Vector3(0, -3, -10);
        camera.gameObject.AddComponent<CameraFollowScript>().player = player.transform;

        Add<Renderer>("Background").gameObject.AddComponent<BackgroundScroller>().horizontal = false;

        //obstacles, one with its collider on a child; spawned below the view, destroyed above it
        GameObject branch = Make("Branch");
        Box("Leaf", branch.transform, 0, 0, 2);
        // Prefab takes the template out of the scene, so it neither updates nor collides; the
        // spawner at x = -2 clones it.
        Spawner(camera, -2, Engine.Prefab(Box("Rock", null, 0, 0, 2)));
        Spawner(camera, 2, Engine.Prefab(branch)).flip = true;
        // As a child of the camera it stays 6 units above it, and at 10 wide it spans both spawner
        // columns.
        Box("Destroyer", camera.transform, 0, 6, 10).AddComponent<DestroyerScript>();

        GameManager game = Add<GameManager>("GameManager");
        game.player = player;
        game.velocity = 300;
        game.scoreText = Add<Text>("Score");
        // Everything built under this screen is hidden with it.
        game.gameOverScreen = Make("game over", null, false);
        Transform gameOver = game.gameOverScreen.transform;
        game.gameOverScoreText = Add<Text>("score", gameOver);
        game.hiScoreText = Add<Text>("Hi score", gameOver);
        game.highscoreAlert = Add<Text>("highscore alert", gameOver, false);
        game.submitScore = Add<Button>("submit button", gameOver, false);
        game.submitScoreScreen = Make("submit-score screen", gameOver);
        game.usernameInputField = Add<InputField>("Username", game.submitScoreScreen.transform);
        game.usernameInputField.placeholder = Add<Text>("Placeholder", game.usernameInputField.transform);
        game.highscoreScreen = Make("highscore screen", null, false);
        game.pauseScreen = Make("pause screen", null, false);
        game.soundButton = Add<Image>("Sound");
        game.muteSprite = new Sprite { name = "mute" };
        game.soundButton.sprite = game.unmuteSprite = new Sprite { name = "unmute" };
        game.openUmbrella = Make("openUmbrella", player.transform);
        game.closedUmbrella = Make("closedUmbrella", player.transform, false);
        game.umbrellaOpen = Add<AudioSource>("umbrellaOpen");
        game.umbrellaClose = Add<AudioSource>("umbrellaClose");
        game.hiscoreScroller = Add<Scrollbar>("Scrollbar");
        game.hiscoreScroller.value = 1;

        HiScoresScript hiScores = Add<HiScoresScript>("HiScores");
        hiScores.webURL = leaderboardURL ?? hiScores.webURL;
        // Show prints the first ten of these hundred rows and any blue one.
        hiScores.gameObject.AddComponent<DisplayHighScores>().highscoreText = Enumerable.Range(1, 100).Select(n => Add<Text>("Row " + n, hiScores.transform)).ToArray();

        Add<DisplayAdsManager>("Ads").adCountDown = 2;
        GameObject trail = Make("Trail");
        trail.AddComponent<TrailRenderer>().time = .5f;
        Add<SpecialEffects>("SpecialEffects").trailPrefab = Engine.Prefab(trail);
    }

    // an object with a box collider of width by 1, at (x, y) from its parent
    static GameObject Box(string name, Transform parent, float x, float y, float width)
    {
        GameObject box = Make(name, parent);
        box.transform.localPosition = new Vector3(x, y, 0);
        box.AddComponent<BoxCollider2D>().size = new Vector2(width, 1);
        return box;
    }

    // a spawner below the view that moves with the camera; its collider is a wall that doesn't kill
    static SpawnScript Spawner(Camera camera, float x, GameObject obstacle)
    {
        // It stays 6 units below the camera as the camera follows the player.
        GameObject wall = Box("Spawner", camera.transform, x, -6, 2);
        wall.tag = "wall";
        SpawnScript spawner = wall.AddComponent<SpawnScript>();
        spawner.obj = new[] { obstacle };
        return spawner;
    }
}
