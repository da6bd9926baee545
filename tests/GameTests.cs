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
        Program.Start(scene);
        Do(commands);
    }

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
    static (string, string, Color) Claim(Transform n) => (n.tag, n.GetComponent<MapMarker>().markerSprite.name, n.GetChild(0).GetComponent<SkinnedMeshRenderer>().material.color);

    // The neutrals in play, held still, the first ones given the tags.
    static Transform[] Neutrals(params string[] tags)
    {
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
        Enemy.GetComponent<NavMeshAgent>().enabled = false;
        Do("wait 121");
        Assert.Equal((true, 0), Result(Game.VictoryPanel));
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