/*
 * Plays the game through Program's text commands and checks what each scene shows and sets. Each
 * test begins with Play, which resets the statics that outlive a load, starts at a build index and
 * runs the commands. Helper properties find scene objects by name and bundle their values into
 * tuples, so one Assert.Equal checks several at once. Neutrals pins the spawned neutrals in place
 * and tags them, and Body drops in a tagged rigidbody to set off a touch.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The tests share the engine stand-in's world, so they stay in one class and run one at a time.
public class GameTests
{
    const string Red = "NeutralToEnemy", Green = "NeutralToPlayer";

    // Starts the game at a scene, as a new run does, and plays the commands.
    static void Play(int scene, params string[] commands)
    {
        (Time.timeScale, Host.HasQuit, AdManager.Instance.AdsShown) = (1, false, 0);
        // Time scale, the quit flag and the ad count are statics that survive a load, so they are
        // reset just before this call; Start then rebuilds the build order, loads the scene and
        // runs one frame.
        Program.Start(scene);
        Do(commands);
    }

    /// <summary>
    /// Each command goes through Program.Do, which ends with one frame, or with two when a scene
    /// loads.
    /// </summary>
    static void Do(params string[] commands) => commands.ToList().ForEach(Program.Do);
    static string Scene => SceneManager.GetActiveScene().name;
    static GameManager Game => GameObject.Find("GameManager").GetComponent<GameManager>();
    static MainMenu Menu => GameObject.Find("MainMenu").GetComponent<MainMenu>();
    static Transform Player => GameObject.Find("Player").transform;
    static Transform Enemy => GameObject.Find("Enemy").transform;
    static (string, bool, bool) Mode => (Scene, GameManager.isSnakeMode, GameManager.isTimeMode);
    static (string, string, string) Hud => (Game.RedsCount.text, Game.GreensCount.text, Game.TotalCount.text);
    static (float, string) Sound => (AudioListener.volume, Menu.SoundButton.GetComponent<Image>().sprite.name);
    static (bool, int) Result(GameObject panel) => (panel.activeSelf, AdManager.Instance.AdsShown);
    /// <summary>
    /// The colour is read per neutral: Instantiate gives each copy's renderer its own material, so
    /// claiming one neutral does not recolour the others.
    /// </summary>
    static (string, string, Color) Claim(Transform n) => (n.tag, n.GetComponent<MapMarker>().markerSprite.name, n.GetChild(0).GetComponent<SkinnedMeshRenderer>().material.color);

    // The neutrals in play, held still, the first ones given the tags.
    static Transform[] Neutrals(params string[] tags)
    {
        // The neutrals come in Host's object order. Disabling the agent stops its Move, so
        // positions a test sets stay put, and any neutral beyond the given tags is set back to
        // Neutral.
        Transform[] neutrals = GameObject.FindGameObjectsWithTag("Neutral").Select(n => n.transform).ToArray();
        for (int i = 0; i < neutrals.Length; i++)
        {
            neutrals[i].GetComponent<NavMeshAgent>().enabled = false;
            neutrals[i].tag = i < tags.Length ? tags[i] : "Neutral";
        }
        return neutrals;
    }

    // A body with the tag, put where it touches what stands there.
    static void Body(string tag, Vector3 at)
    {
        // The new object shares its name with the real side, but Find still returns the original,
        // because that one was made earlier.
        var o = new GameObject(tag) { tag = tag };
        o.AddComponent<Rigidbody>();
        o.transform.position = at;
    }

    [Fact]
    public void SplashFadesInAndOutThenOpensTheMenu()
    {
        Play(0, "wait 5");
        Image splash = GameObject.Find("SplashImage").GetComponent<Image>();
        Assert.True(splash.color.a > 0.9f);
        Do("wait 4");
        Assert.Equal(("Splash", true), (Scene, splash.color.a < 0.5f));
        Do("wait 2");
        Assert.Equal("MM", Scene);
    }

    [Fact]
    public void PlayTapsShowsLoadingAndOpensModeSelection()
    {
        Play(1);
        MainMenu menu = Menu;
        Do("Play");
        Assert.Equal((true, true, "MS"), (menu.buttontap.isPlaying, menu.LoadingImage.activeSelf, Scene));
    }

    [Fact]
    public void SettingsOpensAndCloses()
    {
        Play(1, "Settings");
        GameObject panel = Menu.SettingsPannel;
        Assert.True(panel.activeSelf);
        Do("Close");
        Assert.False(panel.activeSelf);
    }

    [Fact]
    public void LinksOpenTheirOwnAddresses()
    {
        var output = new System.IO.StringWriter();
        System.Console.SetOut(output);
        Play(1, "Rate", "More", "Privacy");
        Assert.Equal(3, output.ToString().Split('\n').Where(l => l.StartsWith("Opens https://")).Distinct().Count());
    }

    [Fact]
    public void ExitDialogHidesOnNoAndQuitsOnYes()
    {
        Play(1, "Exit", "No");
        Assert.False(Menu.ExitPanel.activeSelf);
        Do("Exit", "Yes");
        Assert.True(Host.HasQuit);
    }

    [Fact]
    public void SoundToggleIsSavedAndReadBack()
    {
        // Deleting the preferences file makes every GetInt return 0, which the first Play(1) is
        // expected to show as sound off.
        PlayerPrefs.DeleteAll();
        Play(1);
        Assert.Equal((0f, "SoundOff"), Sound);
        Do("Sound");
        Play(1);
        Assert.Equal((1f, "SoundOn"), Sound);
    }

    [Fact]
    public void ModesSetTheirFlagsAndOpenGamePlay()
    {
        Play(2, "Snake");
        Assert.Equal(("GamePlay", true, false), Mode);
        Play(2, "Time");
        Assert.Equal(("GamePlay", false, true), Mode);
        Play(2);
        // An index outside 0 to 2 is called directly and is expected to leave the scene and both
        // flags unchanged.
        GameObject.Find("ModeSelection").GetComponent<ModeSelection>().SelectMode(7);
        Assert.Equal(("MS", false, false), Mode);
        Play(2, "Back");
        Assert.Equal("MM", Scene);
    }

    [Fact]
    public void SetupSpawnsTheTypedCountAtSpawnPointsAndSetsSpeeds()
    {
        Play(2, "Free", "type 7", "slider Player 2.6", "slider Enemy 3.4", "Start");
        Assert.Equal(7, GameObject.Find("Pool").transform.childCount);
        Assert.All(Neutrals(), n => Assert.Contains(Game.spawnPositions, s => (s.transform.position - n.position).magnitude < 0.1f));
        Assert.Equal((3, 3, false), (GameManager.PlayerSpeed, GameManager.EnemySpeed, Game.InputPanel.activeSelf));
        // "type " leaves an empty text after Substring and Trim, and "type x" a non-number; after
        // both, the test expects 5 neutrals.
        Play(2, "Free", "type ", "type x", "Start");
        Assert.Equal(5, Neutrals().Length);
    }

    [Fact]
    public void PlayerTurnsMovesJumpsOnlyWhenGroundedAndIsKnockedBack()
    {
        Play(3);
        GameManager.PlayerSpeed = 4;
        // Every command adds a frame: the frame after Vertical is set, the 50 waited and the
        // wait's closing frame make 52, and 52 × 0.02 s × speed 4 = 4.16 along x.
        Do("axis Horizontal 1", "wait 0.86", "axis Horizontal 0", "axis Vertical 1", "wait 1", "axis Vertical 0");
        Assert.Equal(90f, Player.eulerAngles.y, 3);
        Assert.Equal(4.16f, Player.position.x, 3);
        Rigidbody body = Player.GetComponent<Rigidbody>();
        Do("press Jump", "wait 0.3");
        Assert.True(Player.position.y > 1.75f);
        Do("press Jump");
        Assert.True(body.velocity.y < 7);
        Do("wait 3");
        // A second Player-tagged body half a unit away: 0.5 is under the mean scale of 1, so the
        // next frame sends OnCollisionEnter to both.
        Body("Player", Player.position + new Vector3(0.5f, 0, 0));
        // wait 0 rounds to zero frames, so only the command's closing frame runs.
        Do("wait 0");
        Assert.Equal(-10f, body.velocity.x, 3);
    }

    [Fact]
    public void TouchClaimsANeutralForEachSideAndSnakeModeAbsorbs()
    {
        Play(2, "Free", "type 2", "Start");
        Transform[] n = Neutrals();
        n[0].position = Player.position;
        Do("wait 0");
        Assert.Equal(((Green, "PlayerMarker", Color.green), "Neutral"), (Claim(n[0]), n[1].tag));
        Assert.Contains("isConvert", Player.GetChild(0).GetComponent<Animator>().triggers);
        n[0].position = Enemy.position;
        // A body tagged Boundry placed on the second neutral, which is then expected to face yaw
        // 180.
        Body("Boundry", n[1].position);
        Do("wait 0");
        Assert.Equal(((Red, "EnemyMarker", Color.red), 180f), (Claim(n[0]), n[1].eulerAngles.y));

        Play(2, "Snake", "type 2", "Start");
        Neutrals()[0].position = Player.position;
        Do("wait 0");
        Assert.Single(Neutrals());
        Assert.Equal((1, 1.1f, 0.1f), (GameManager.totalAddedToPlayer, Player.localScale.x, Player.position.y));
    }

    [Fact]
    public void RivalHeadsForTheClosestNeutralNotItsOwnAtItsSliderSpeed()
    {
        Play(2, "Free", "type 3", "slider Enemy 5", "Start");
        // Red is the enemy's own, at 2 units; Green is at 3 and the free one at 5. The expected
        // target is the Green one, the closest once the enemy's own neutrals are skipped.
        Transform[] n = Neutrals(Red, Green);
        n[0].position = Enemy.position + new Vector3(0, 0, -2);
        n[1].position = Enemy.position + new Vector3(3, 0, 0);
        n[2].position = Enemy.position + new Vector3(0, 0, 5);
        Do("wait 0");
        NavMeshAgent agent = Enemy.GetComponent<NavMeshAgent>();
        Assert.Equal((n[1].position, 5f), (agent.destination, agent.speed));
    }

    [Fact]
    public void HudCountsSidesAndFreeAndSnakeSizes()
    {
        Play(2, "Free", "type 4", "Start");
        // Four are spawned and three tagged, so Reds 2, Greens 1 and one still free are expected.
        Neutrals(Green, Red, Red);
        Do("wait 0");
        Assert.Equal(("2", "1", "1"), Hud);
        Play(2, "Snake", "type 3", "Start");
        GameManager.totalAddedToPlayer = 2;
        Do("wait 0");
        Assert.Equal(("1x", "3x", "3"), Hud);
    }

    [Fact]
    public void FreeModeEndsInGameOverWithOneAdOrVictoryWithNone()
    {
        Play(2, "Free", "type 2", "Start");
        Neutrals(Red, Red);
        Do("wait 1");
        // Game over is expected to freeze time and show exactly one ad.
        Assert.Equal(((true, 1), 0f), (Result(Game.GameOverPanel), Time.timeScale));
        Play(2, "Free", "type 2", "Start");
        Neutrals(Green, Green);
        Do("wait 0");
        Assert.Equal((true, 0), Result(Game.VictoryPanel));
    }

    [Fact]
    public void TimedModeCountsDownThenGivesOneResult()
    {
        Play(2, "Time", "type 2", "Start");
        Neutrals(Red, Red);
        Do("wait 20");
        Assert.Equal("99 s", Game.timerText.text);
        Do("wait 110");
        Assert.Equal((true, 1), Result(Game.GameOverPanel));
        Play(2, "Time", "type 2", "Start");
        Neutrals(Red, Green);
        // The enemy is held still, and a split of one neutral each at time out is expected to end
        // in victory with no ad.
        Enemy.GetComponent<NavMeshAgent>().enabled = false;
        Do("wait 121");
        Assert.Equal((true, 0), Result(Game.VictoryPanel));
    }

    [Fact]
    public void SnakeModeEndsWhenAllAreAbsorbed()
    {
        Play(2, "Snake", "type 1", "Start");
        Neutrals()[0].position = Enemy.position;
        Do("wait 1");
        Assert.Equal((true, 1), Result(Game.GameOverPanel));
        Play(2, "Snake", "type 0", "Start");
        // With zero neutrals, snake mode is expected to end in victory at once.
        Assert.True(Game.VictoryPanel.activeSelf);
    }

    [Fact]
    public void PauseFreezesTimeAndContinueRunsIt()
    {
        Play(2, "Free", "Start", "Pause");
        Vector3 enemy = Enemy.position;
        Do("wait 1");
        // timeScale 0 makes deltaTime 0 and skips Step, so the enemy cannot move.
        Assert.Equal((true, 0f, enemy), (Game.PausePanel.activeSelf, Time.timeScale, Enemy.position));
        Do("Continue");
        Assert.Equal((false, 1f), (Game.PausePanel.activeSelf, Time.timeScale));
    }

    [Fact]
    public void ReplayKeepsTheModeAndHomeOpensTheMenuWithTimeRunning()
    {
        Play(2, "Snake", "type 0", "Start", "Replay");
        Assert.Equal(("GamePlay", true, true), (Scene, GameManager.isSnakeMode, Game.InputPanel.activeSelf));
        Play(2, "Free", "type 0", "Start", "Home", "wait 1");
        Assert.Equal(("MM", 1f), (Scene, Time.timeScale));
    }
}
