/*
 * Holds match setup, the shared static state read by Enemy, Neutral and ModeSelection, and the
 * end-of-match screens. Start resets the counters and the time scale. HideInputPanel, run from the
 * setup panel, reads the speed sliders, sets isGameStarted and spawns the neutrals. Each frame,
 * Update either runs the countdown in time mode or refreshes the tag counts. GameOver, Victory and
 * Pause freeze play through Time.timeScale = 0, Continue restores it, and Replay or Home reload a
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public GameObject NeutralPrefab, Pool, GameOverPanel, VictoryPanel, PausePanel, TimerParent;
    public int totalSpawns = 5;
    public InputField inputF;
    public GameObject InputPanel;
    public Slider PlayerSlider, EnemySlider;
    public static int PlayerSpeed = 2, EnemySpeed = 3;
    public Text RedsCount, GreensCount, TotalCount;
    public static int totalAddedToPlayer, totalAddedToEnemy;
    public static bool isGameStarted;

    public Toggle freeToggle, timeToggle, snakeToggle;
    public static bool isTimeMode, isSnakeMode;
    public GameObject[] spawnPositions;
    public Text timerText;
    /// <summary>
    /// The 120-second countdown for time mode is restored only because a scene reload creates a new
    /// instance with this initializer.
    /// </summary>
    private float secondsCount = 120.0f;

    GameObject[] greens, reds, free;

    private void Awake()
    {
    }

    // Start is called before the first frame update
    void Start()
    {
        
        // Static fields survive scene reloads, so the snake-mode counters must be zeroed for each
        // new match.
        totalAddedToEnemy = totalAddedToPlayer = 0;
        inputF.placeholder.GetComponent<Text>().text = totalSpawns + "";
        isGameStarted = false;
        // GameOver, Victory and Pause leave the time scale at 0, and that value carries over into
        // a reloaded scene.
        Time.timeScale = 1;

    }

    // Update is called once per frame
    void Update()
    {
        if (isTimeMode && isGameStarted)
        {
            UpdateTimerUI();
            TimerParent.SetActive(true);

        }
        else
        {
            CountObjects();
            TimerParent.SetActive(false);
        }

    }

    public void UpdateTimerUI()
    {
        // Scaled deltaTime stops while paused. The display truncates, so 119.6 is shown as "119
        // s".
        secondsCount -= Time.deltaTime;
        timerText.text = (int)secondsCount + " s";
        CountObjects();
        if (secondsCount <= 0f)
        {
            // Clearing isGameStarted sends Update to the other branch, so this end check runs only
            // once. A tie counts as a victory.
            isGameStarted = false;
            if (greens.Length>= reds.Length)
            {
                Victory();
            }
            else
            {
                GameOver();
            }
           
        }

    }

    void CountObjects()
    {
        greens = GameObject.FindGameObjectsWithTag("NeutralToPlayer");
        reds = GameObject.FindGameObjectsWithTag("NeutralToEnemy");
        free = GameObject.FindGameObjectsWithTag("Neutral");
        RedsCount.text = reds.Length + "";
        GreensCount.text = greens.Length + "";
        if (!isSnakeMode)
        {
            // The remaining count is neutrals not yet claimed, for example 5 spawns minus 2 greens
            // and 1 red gives 2.
            TotalCount.text = (totalSpawns - (greens.Length + reds.Length)) + "";
        }
        else
        {
            // In snake mode, Neutral destroys captured characters and grows the capturer, so the
            // display shows a size multiplier that starts at "1x".
            RedsCount.text = (totalAddedToEnemy + 1) + "x";
            GreensCount.text = (totalAddedToPlayer + 1) + "x";
            TotalCount.text = free.Length + "";
        }
       

    }

    public void GetSpawnNumber(string inputData)
    {
        // The value is read from the field's text rather than the parameter. int.Parse throws on
        // empty or non-numeric text, which leaves totalSpawns unchanged.
        totalSpawns = int.Parse(inputF.text);
    }





    public void HideInputPanel()
    {
        PlayerSpeed = Mathf.RoundToInt(PlayerSlider.value);
        EnemySpeed = Mathf.RoundToInt(EnemySlider.value);
        isGameStarted = true;

        // Time mode takes priority over snake mode. Otherwise isSnakeMode keeps whatever
        // ModeSelection set before the scene loaded.
        if (isTimeMode)
        {
            isSnakeMode = false;
            timerText.gameObject.SetActive(true);
        }
        else
        {
            isTimeMode = false;
            timerText.gameObject.SetActive(false);
        }

        if (isSnakeMode)
        {
            isSnakeMode = true;
            isTimeMode = false;
        }

        // Spawn points are chosen at random with repeats allowed, so several neutrals can start at
        // the same point.
        for(int i = 0; i < totalSpawns; i++)
        {
            int spawnIndex = Random.Range(0, spawnPositions.Length);
            GameObject ns = Instantiate(NeutralPrefab,Pool.transform);
            // The position is set after Instantiate has already run Neutral.Awake. Neutral
            // therefore keeps its agent disabled until Start.
            ns.transform.position = spawnPositions[spawnIndex].transform.position;
        }
        InputPanel.SetActive(false);
    }

    public void GameOver()
    {
        AdManager.Instance.CallAds(); 
        GameOverPanel.SetActive(true);
        Time.timeScale = 0;
    }
    public void Victory()
    {
        VictoryPanel.SetActive(true);
        Time.timeScale = 0;
    }
    public void Replay()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void Home()
    {
        // This loads by build index, unlike the name-based loads elsewhere.
        SceneManager.LoadScene(1);
    }

    public void Continue()
    {
        PausePanel.SetActive(false);
        Time.timeScale = 1;

    }

    public void Pause()
    {
        PausePanel.SetActive(true);
        Time.timeScale = 0;

    }
}
