/*
 * Plays the game through Example.Do, one typed line at a time, and checks both the printed screen
 * and the objects' state, against a Dreamlo board served on a free local port. xUnit makes a new
 * instance for each test: the constructor starts a board, sends the console into a StringWriter
 * and loads the menu, and Dispose stops the board. The engine's state is static and shared, so
 * tests run one at a time and Start clears what an earlier test left behind.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The jobs played from typed lines, as a player plays them, against a leaderboard replacement of the test's own.
public class JobTests : IDisposable
{
    /// <summary>
    /// Do clears this before each call, so every call returns only the text its own lines printed.
    /// </summary>
    readonly StringWriter output = new();
    readonly HttpListener board;
    readonly string url;

    public JobTests()
    {
        // Port 0 makes the system pick a free port; it is released at once so the board can take
        // it.
        int port = FreePort();
        // The same two codes appear in Add's URL and in the submit test's pipe request.
        board = Dreamlo.Serve(port, "YOUR_DREAMLO_PRIVATE_CODE", "YOUR_DREAMLO_PUBLIC_CODE");
        url = "http://127.0.0.1:" + port + "/lb/";
        Console.SetOut(output);
        Start(url);
    }

    public void Dispose() => board.Stop();

    static int FreePort()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    // a new start: the kept ad manager and the sound go too
    static void Start(string leaderboardURL)
    {
        // The ad manager was kept by DontDestroyOnLoad, so LoadLevel alone would leave it in
        // place.
        if (DisplayAdsManager.instance != null) Object.Destroy(DisplayAdsManager.instance.gameObject);
        // Without this, a mute set by an earlier test would silence this one.
        AudioListener.pause = false;
        Example.Register(leaderboardURL);
        Application.LoadLevel("Main");
    }

    string Do(params string[] lines)
    {
        output.GetStringBuilder().Clear();
        Array.ForEach(lines, Example.Do);
        return output.ToString();
    }

    // closes the umbrella and swipes into the left obstacles until the game is over
    string Crash()
    {
        // The tap closes the umbrella and the swipe pushes left, toward the rock column at x = -2;
        // the loop waits at most 50 × 0.1 = 5 s for the game-over screen.
        string said = Do("tap", "swipe left");
        for (int i = 0; i < 50 && !Game.gameOverScreen.activeSelf; i++) said += Do("wait 0.1");
        return said;
    }

    /// <summary>
    /// WWW blocks, so the entry is on the board when Add returns; name and score travel as path
    /// segments.
    /// </summary>
    void Add(string name, int score) => new WWW(url + "YOUR_DREAMLO_PRIVATE_CODE/add/" + name + "/" + score);

    static GameManager Game => GameManager.instance;
    static Vector3 Player => Game.player.transform.position;
    static Vector2 Background => BackgroundScroller.current.GetComponent<Renderer>().material.mainTextureOffset;
    static TrailRenderer[] Trails => Object.FindObjectsOfType<TrailRenderer>();

    [Fact]
    public void MenuPlayShowsTheLoadingImageAndLoadsTheLevel()
    {
        MenuPlayScript menu = Object.FindObjectsOfType<MenuPlayScript>().Single();
        // The frame after the click already shows the level's score line.
        Assert.Contains("Score: 0", Do("play"));
        Assert.True(menu.loadingImage.activeSelf);
    }

    [Fact]
    public void FallScoresTheDepthWhileCameraAndBackgroundFollow()
    {
        Do("play", "wait 2");
        // The score is the depth fallen, truncated: y = -3.7 gives 3.
        Assert.Equal("Score: " + (int)-Player.y, Game.scoreText.text);
        // The camera stays 3 units below the player, compared to 4 decimals.
        Assert.Equal(Player.y - 3, Camera.main.transform.position.y, 4);
        Assert.Equal(Game.Rb.velocity.y * -0.0005f, BackgroundScroller.current.speed);
        Assert.True(Player.y < -1 && Background.y > 0);
        // UpdateScore adds to the depth score: +5 here.
        Game.UpdateScore(5);
        Assert.Equal("Score: " + ((int)-Player.y + 5), Game.scoreText.text);
    }

    [Fact]
    public void TapClosesAndOpensTheUmbrella()
    {
        Assert.Matches("sound: umbrellaClose\n.*umbrella closed", Do("play", "tap"));
        // While closed, gravity is scaled up from 0.09 to 3; opening again restores 0.09 and stops
        // the player dead.
        Assert.Equal(3, Game.Rb.gravityScale);
        Assert.Matches("sound: umbrellaOpen\n.*umbrella open", Do("wait 0.5", "tap"));
        Assert.True(Game.Rb.gravityScale == .09f && Game.Rb.velocity.magnitude == 0);
    }

    [Fact]
    public void SwipePushesThePlayerWithinTheScreenAndTheSpeedCap()
    {
        Do("play", "swipe right", "wait 1");
        // One right swipe ends at x = 2; two left swipes from there end at -2.
        Assert.Equal(2, Player.x, 4);
        Do("swipe left", "swipe left", "wait 1");
        Assert.Equal(-2, Player.x, 4);
        Game.player.GetComponent<PlayerScript>().maxSpeed = 1;
        // With gravityScale 0.09, one physics step adds 9.81 × 0.09 / 60 ≈ 0.0147 after the cap,
        // keeping the speed under 1.02.
        Do("wait 0.1");
        Assert.InRange(Game.Rb.velocity.magnitude, 1, 1.02f); //capped before the physics step adds its gravity
    }

    [Fact]
    public void TrailStartsAtTheTouchFollowsItAndGoesItsTimeAfter()
    {
        Do("play", "tap");
        // The screen centre maps to the camera's x, which is 0.
        Assert.Equal(0, Trails.Single().transform.position.x); //the centre
        Do("wait 0.4");
        // The trail's time is 0.5 s, so it is still there at 0.4 s and gone by 0.6 s.
        Assert.Single(Trails);
        Do("wait 0.2");
        Assert.Empty(Trails);
        Do("swipe right");
        // A 100-pixel swipe at 0.0125 units per pixel gives 1.25.
        Assert.Equal(1.25f, Trails.Single().transform.position.x, 4);
    }

    [Fact]
    public void SpawnersDropObstaclesAndTheDestroyerRemovesThem()
    {
        Do("play", "wait 4");
        // A branch's collider sits on its Leaf child, so the parent stands for the obstacle; only
        // spawned clones count, highest first.
        GameObject[] obstacles = Object.FindObjectsOfType<BoxCollider2D>().Select(c => c.transform.parent == null ? c.gameObject : c.transform.parent.gameObject)
            .Where(o => o.name.EndsWith("(Clone)")).OrderByDescending(o => o.transform.position.y).ToArray();
        foreach (GameObject[] side in obstacles.GroupBy(o => o.name).Select(g => g.ToArray()))
        {
            Assert.All(side, o => Assert.Equal(o.name == "Rock(Clone)" ? 1 : -1, o.transform.localScale.x)); //the right one flipped
            // Consecutive obstacles in one column are spaced 1 to 2.1 units apart.
            for (int i = 1; i < side.Length; i++) Assert.InRange(side[i - 1].transform.position.y - side[i].transform.position.y, 1, 2.1f);
        }
        Do("tap", "wait 1");
        // Destroyed objects compare equal to null, so each one now converts to false.
        Assert.All(obstacles, o => Assert.False(o));
    }

    [Fact]
    public void CrashEndsTheGameButTheSpawnerWallDoesNot()
    {
        Do("play");
        // Puts the player right on the left spawner's wall collider.
        Game.player.transform.position = Object.FindObjectsOfType<SpawnScript>()[0].transform.position;
        Do("wait 0.1");
        Assert.False(Game.gameOverScreen.activeSelf);
        string crash = Crash();
        // The player's own AudioSource plays on the crash.
        Assert.Contains("sound: Player", crash);
        Assert.Contains("game over", crash);
        // The final score is shown quoted on the game-over screen.
        Assert.Contains("\"" + Game.scoreText.text + "\"", crash);
    }

    [Fact]
    public void PauseStopsEverythingButNotAfterGameOver()
    {
        Assert.Contains("pause screen", Do("play", "wait 1", "pause"));
        Vector3 player = Player;
        Vector2 background = Background;
        Do("wait 1");
        // With timeScale 0, Step skips FixedUpdate and physics, and engine time does not advance.
        Assert.True(Time.timeScale == 0 && Player.Equals(player) && Background.Equals(background));
        Assert.DoesNotContain("pause screen", Do("pause", "wait 0.5"));
        // After unpausing, the player falls again.
        Assert.True(Player.y < player.y);
        Crash();
        Assert.DoesNotContain("pause screen", Do("pause"));
    }

    [Fact]
    public void MuteSilencesAllSoundAndSwapsTheSprite()
    {
        Assert.Contains("sound button mute", Do("play", "mute"));
        // While muted, a tap prints no sound line.
        Assert.DoesNotContain("sound:", Do("tap"));
        Assert.Contains("sound button unmute", Do("mute"));
        Assert.Contains("sound: umbrellaOpen", Do("tap"));
    }

    [Fact]
    public void RestartPlaysAgainAndQuitGoesToTheMenu()
    {
        Do("play");
        GameManager first = Game;
        Crash();
        Do("restart");
        // Restart reloads the level: a new GameManager, and the old one now counts as destroyed.
        Assert.True(Game && Game != first);
        Assert.Contains("game over", Crash());
        Assert.Contains("menu: Play", Do("quit"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void AdShowsHalfARealSecondAfterEverySecondGameOver()
    {
        Do("play");
        Assert.DoesNotContain("advertisement shown", Crash() + Do("wait 1"));
        Do("restart");
        Crash();
        // Game over freezes scaled time, so the ad's half-second delay must be counted in
        // realtimeSinceStartup, which Step advances by 1/60 per frame regardless.
        Assert.Equal(0, Time.timeScale);
        Assert.DoesNotContain("advertisement shown", Do("wait 0.3"));
        Assert.Contains("advertisement shown", Do("wait 0.3"));
    }

    [Fact]
    public void HighScoreListShowsTheBoardAndRefreshesEvery30Seconds()
    {
        Add("ann-1", 50);
        Assert.Contains("1. Fetching...", Do("play"));
        // The board entry ann-1 is listed as ann; the second row is empty.
        Assert.Contains("1. ann - 50 | 2.  |", Do("wait 0.1"));
        Add("bob-2", 80);
        // No refetch before 30 s have passed; the one-second wait below crosses that mark.
        Assert.DoesNotContain("bob", Do("wait 29"));
        Assert.Contains("1. bob - 80 | 2. ann - 50 |", Do("wait 1"));
    }

    [Fact]
    public void SubmitAsksForANameThenUploadsAndHighlightsThePlayersRow()
    {
        Add("ann-1", 1000);
        Do("play", "wait 0.1");
        // With only one entry on the board, any score has room, so the alert and submit button
        // appear.
        Assert.Contains("highscore alert, submit button", Crash());
        // An empty name shows the placeholder, and the board still holds only ann's entry.
        Assert.Contains("Enter username", Do("name "));
        Assert.Equal("ann-1|1000\n", new WWW(url + "YOUR_DREAMLO_PUBLIC_CODE/pipe/").text);
        string screen = Do("name zoe", "wait 0.1");
        Assert.Contains("highscore screen", screen);
        Assert.DoesNotContain("submit-score screen", screen);
        // The player's own row is coloured blue, which Show marks with *.
        Assert.Contains("*2. zoe - " + Game.Score, screen);
        Assert.Equal(.99f, Game.hiscoreScroller.value, 4);
    }

    [Fact]
    public void NoAlertWhenTheBoardIsDownOrFullOfBetterScores()
    {
        // Nothing listens on this fresh port, so the fetch fails; the game still plays and the
        // player falls.
        Start("http://127.0.0.1:" + FreePort() + "/lb/");
        Assert.Contains("Error Downloading", Do("play", "wait 1"));
        Assert.True(Player.y < -0.3f);
        Assert.Contains("1. Fetching...", Do("wait 0.1"));
        Assert.DoesNotContain("highscore alert", Crash());
        // A hundred scores of 1000 fill the board's 100 places, so a lower crash score cannot
        // enter.
        for (int i = 0; i < 100; i++) Add("p" + i + "-1", 1000);
        Start(url);
        Do("play", "wait 0.1");
        Assert.DoesNotContain("highscore alert", Crash());
    }
}
