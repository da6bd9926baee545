/*
 * Builds every scene of the build order from code. Register puts Splash, MM, MS and GamePlay at
 * indexes 0 to 3 in Host.BuildOrder. Each entry is wrapped so that a load first empties Buttons
 * and makes a fresh Canvas, and only then runs the scene's own builder. The builders create the
 * objects, names and tags the game's scripts look up, fill the scripts' public fields with them,
 * and record each clickable object in Buttons together with the action a click runs. Program reads
 * Buttons, Canvas, SpawnField and the two sliders to carry out typed commands.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

// Builds the scenes in build order with the objects, names, tags and wiring that their scripts use,
// and the buttons each puts on screen under its canvas.
public static class Scenes
{
    /// <summary>
    /// A command's name is matched against these entries, and the object's activeInHierarchy
    /// decides whether the click is on screen. Names repeat: Replay and Home sit on three panels,
    /// and Program's lookup takes the first active match.
    /// </summary>
    public static readonly List<(string name, GameObject button, Action click)> Buttons = new();
    public static Transform Canvas;
    public static InputField SpawnField;
    public static Slider PlayerSlider, EnemySlider;

    public static void Register()
    {
        // Cleared first, so repeated Start calls (one per test) leave exactly four entries instead
        // of piling up copies.
        Host.BuildOrder.Clear();
        foreach ((string name, Action build) in new (string, Action)[] { ("Splash", Splash), ("MM", Menu), ("MS", Modes), ("GamePlay", GamePlay) })
        {
            Host.BuildOrder.Add((name, () =>
            {
                // Emptied before the builder runs, so buttons from the previous scene, which
                // Host.Load has just marked destroyed, can no longer be clicked.
                Buttons.Clear();
                Canvas = Make("Canvas", null).transform;
                build();
            }));
        }
    }

    /// <summary>
    /// The GameObject constructor adds each object made here to Host's object list. An inactive
    /// object is left out of Find, FindGameObjectsWithTag and the script messages.
    /// </summary>
    static GameObject Make(string name, Transform parent, string tag = "Untagged", bool active = true)
    {
        var o = new GameObject(name) { tag = tag };
        o.transform.SetParent(parent);
        o.SetActive(active);
        return o;
    }

    static T Add<T>(string name, Transform parent) where T : Component, new() => Make(name, parent).AddComponent<T>();

    static GameObject Button(string name, Transform parent, Action click)
    {
        Buttons.Add((name, Make(name, parent), click));
        // Buttons[^1] is the entry just added, so the caller gets the new button object to keep or
        // decorate.
        return Buttons[^1].button;
    }

    static void Splash()
    {
        Image logo = Add<Image>("SplashImage", Canvas);
        logo.sprite = new Sprite("Logo");
        Add<Splash>("Splash", null).splash = logo;
    }

    static void Menu()
    {
        MainMenu menu = Add<MainMenu>("MainMenu", null);
        menu.buttontap = Add<AudioSource>("TapSound", null);
        (menu.SoundOnSprite, menu.SoundOffSprite) = (new Sprite("SoundOn"), new Sprite("SoundOff"));
        // The loading image and the panels start inactive, so buttons under them stay off screen
        // until a script shows their parent.
        menu.LoadingImage = Make("LoadingImage", Canvas, active: false);
        menu.LoadingImage.AddComponent<Image>().sprite = new Sprite("Loading");
        Button("Play", Canvas, menu.PlayButtonMethod);
        Button("Settings", Canvas, menu.SettingPannelMethod);
        Button("Rate", Canvas, menu.RateUS);
        Button("More", Canvas, menu.MoreGames);
        Button("Privacy", Canvas, menu.PP);
        // Exit has no script method behind it: the click only shows ExitPanel, and that panel's
        // Yes and No go to the menu.
        Button("Exit", Canvas, () => menu.ExitPanel.SetActive(true));
        menu.SoundButton = Button("Sound", Canvas, menu.Sounds);
        menu.SoundButton.AddComponent<Image>();
        menu.SettingsPannel = Make("SettingsPanel", Canvas, active: false);
        Button("Close", menu.SettingsPannel.transform, () => menu.CloseDailogue(menu.SettingsPannel));
        menu.ExitPanel = Make("ExitPanel", Canvas, active: false);
        Button("Yes", menu.ExitPanel.transform, menu.YesButton);
        Button("No", menu.ExitPanel.transform, menu.NoButton);
    }

    static void Modes()
    {
        ModeSelection modes = Add<ModeSelection>("ModeSelection", null);
        modes.Loading = Make("Loading", Canvas, active: false);
        Button("Free", Canvas, () => modes.SelectMode(0));
        Button("Time", Canvas, () => modes.SelectMode(1));
        Button("Snake", Canvas, () => modes.SelectMode(2));
        Button("Back", Canvas, modes.Back);
    }

    static void GamePlay()
    {
        GameManager game = Add<GameManager>("GameManager", null);
        game.RedsCount = Add<Text>("Reds", Canvas);
        game.GreensCount = Add<Text>("Greens", Canvas);
        game.TotalCount = Add<Text>("Free", Canvas);
        game.TimerParent = Make("Timer", Canvas);
        game.timerText = Add<Text>("TimerText", game.TimerParent.transform);
        Button("Pause", Canvas, game.Pause);
        game.InputPanel = Make("InputPanel", Canvas);
        // The field is both the script's inputF and Program's SpawnField, so a type command writes
        // the very field the script reads.
        game.inputF = SpawnField = Add<InputField>("SpawnField", game.InputPanel.transform);
        SpawnField.placeholder = Add<Text>("Placeholder", SpawnField.transform);
        // Ending an edit of the field calls GetSpawnNumber.
        Buttons.Add(("type", SpawnField.gameObject, () => game.GetSpawnNumber(SpawnField.text)));
        // The sliders are shared with Program the same way; their starting values of 2 and 3 are
        // what the script reads if no slider command changes them.
        game.PlayerSlider = PlayerSlider = Add<Slider>("PlayerSlider", game.InputPanel.transform);
        game.EnemySlider = EnemySlider = Add<Slider>("EnemySlider", game.InputPanel.transform);
        (PlayerSlider.value, EnemySlider.value) = (2, 3);
        Button("Start", game.InputPanel.transform, game.HideInputPanel);
        game.PausePanel = Panel("PausePanel", game);
        Button("Continue", game.PausePanel.transform, game.Continue);
        game.GameOverPanel = Panel("GameOverPanel", game);
        game.VictoryPanel = Panel("VictoryPanel", game);

        Side("Player").AddComponent<Player>();
        GameObject enemy = Side("Enemy");
        enemy.transform.position = new Vector3(0, 0, -4);
        enemy.AddComponent<NavMeshAgent>();
        enemy.AddComponent<Enemy>().gameManager = game;
        // Four spawn points at the corners of a 16 by 16 square: i = 0 gives (-8, 0, -8), 1 gives
        // (-8, 0, 8), 2 gives (8, 0, -8) and 3 gives (8, 0, 8).
        game.spawnPositions = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            game.spawnPositions[i] = Make("SpawnPoint", null, "SpawnPosition");
            game.spawnPositions[i].transform.position = new Vector3(i < 2 ? -8 : 8, 0, i % 2 == 0 ? -8 : 8);
        }
        game.Pool = Make("Pool", null);

        // The prefab stays under an inactive holder, out of play.
        game.NeutralPrefab = Make("Neutral", Make("Prefabs", null, active: false).transform, "Neutral");
        game.NeutralPrefab.AddComponent<Rigidbody>();
        game.NeutralPrefab.AddComponent<NavMeshAgent>();
        game.NeutralPrefab.AddComponent<MapMarker>();
        Neutral neutral = game.NeutralPrefab.AddComponent<Neutral>();
        neutral.MapMarkerSprites = new[] { new Sprite("FreeMarker"), new Sprite("PlayerMarker"), new Sprite("EnemyMarker") };
        // Body must be the neutral's first child, because the tests read its SkinnedMeshRenderer
        // through GetChild(0).
        neutral.body = Make("Body", neutral.transform);
        neutral.body.AddComponent<SkinnedMeshRenderer>();
    }

    // Player or Enemy: tagged with its name, with a body and an Animator on its first child.
    static GameObject Side(string name)
    {
        GameObject side = Make(name, null, name);
        side.AddComponent<Rigidbody>();
        // The model is the side's first child, and the tests read the Animator triggers from
        // there.
        Add<Animator>(name + "Model", side.transform);
        return side;
    }

    static GameObject Panel(string name, GameManager game)
    {
        GameObject panel = Make(name, Canvas, active: false);
        Button("Replay", panel.transform, game.Replay);
        Button("Home", panel.transform, game.Home);
        return panel;
    }
}
