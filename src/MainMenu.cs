/*
 * Runs the main menu. It restores the saved sound setting, plays a tap sound on each button, loads
 * the mode-selection scene "MS", opens the settings panel and external store and privacy pages,
 * and quits on confirmation. Sound is a global on/off switch on AudioListener.volume, stored in
 * PlayerPrefs under "Sounds".
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    public bool IsDevelopmentComplete;
    public GameObject LoadingImage, SoundButton;
    public Slider MusicSlider, SoundSlider;
    public AudioSource BGMusic, buttontap;
    public GameObject SettingsPannel, ExitPanel;
    public Sprite SoundOnSprite, SoundOffSprite;


    void Start()
    {
        // Arriving from a frozen gameplay scene would otherwise leave the time scale at 0.
        Time.timeScale = 1;
        // GetInt returns 0 when the key is missing, so the first launch starts muted.
        if (PlayerPrefs.GetInt("Sounds") == 0)
        {
            SoundButton.GetComponent<Image>().sprite = SoundOffSprite;
            AudioListener.volume = 0;
        }
        else
        {
            SoundButton.GetComponent<Image>().sprite = SoundOnSprite;
            AudioListener.volume = 1;
        }
    }

    void Update()
    {
    }

    public void PlayButtonMethod()           //On Play Button
    {
        buttontap.Play();
        // Unity's object bool check skips this when the reference is unassigned.
        if (LoadingImage)
        {
            LoadingImage.SetActive(true);
        }
        // LoadScene is synchronous, so the loading image only appears if a frame renders before
        // the switch.
        SceneManager.LoadScene("MS");
    }

    public void SettingPannelMethod()         //On Setting Click
    {
        buttontap.Play();
        SettingsPannel.SetActive(true);
    }

    /// <summary>
    /// This is a shared close handler: the UI event passes in whichever panel should be hidden.
    /// </summary>
    public void CloseDailogue(GameObject gm)       //For Closing Dailogue Boxes
    {
        buttontap.Play();
        gm.SetActive(false);
    }

    public void RateUS()
    {
        buttontap.Play();
        Application.OpenURL("https://play.google.com/store/apps/developer?id=com.examplestudio.app");
    }

    public void MoreGames()
    {
        buttontap.Play();
        Application.OpenURL("https://play.google.com/store/apps/developer?id=examplestudio");
    }

    public void YesButton()
    {
        Application.Quit();
    }

    public void NoButton()
    {
        ExitPanel.SetActive(false);
    }

    public void PP()
    {
        buttontap.Play();
        Application.OpenURL("https://examplestudio.example/privacy-policy/");
    }

    public void Sounds()
    {
        // Any volume other than exactly 1 is treated as off, so the toggle turns sound on.
        if (AudioListener.volume == 1)
        {
            PlayerPrefs.SetInt("Sounds", 0);
            SoundButton.GetComponent<Image>().sprite = SoundOffSprite;
            AudioListener.volume = 0;
        }
        else
        {
            PlayerPrefs.SetInt("Sounds", 1);
            SoundButton.GetComponent<Image>().sprite = SoundOnSprite;
            AudioListener.volume = 1;
        }

    }
}
