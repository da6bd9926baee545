/*
 * Turns a mode button's number into GameManager's static isTimeMode and isSnakeMode flags and then
 * loads "GamePlay". Static fields outlive the scene change, so GameManager and Enemy read them in
 * the new scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class ModeSelection : MonoBehaviour
{
    public GameObject Loading;
    public static int ModeNumber;
    public void SelectMode(int modeNumber)
    {
        ModeNumber = modeNumber;
        // 0 clears both flags, 1 selects time mode and 2 selects snake mode. Any other number
        // behaves like 0.
        switch (modeNumber)
        {
            case 0:
                {
                    GameManager.isSnakeMode = false;
                    GameManager.isTimeMode = false;
                    break;
                }
            case 1:
                {
                    GameManager.isSnakeMode = false;
                    GameManager.isTimeMode = true;     
                    break;
                }
            case 2:
                {
                    GameManager.isSnakeMode = true;
                    GameManager.isTimeMode = false;
                    break;
                }

            default:
                {
                    GameManager.isSnakeMode = false;
                    GameManager.isTimeMode = false;
                    break;
                }

        }
        Loading.SetActive(true);
        SceneManager.LoadScene("GamePlay");
    }

    public void Back()
    {
        // This returns to the scene named "MM".
        SceneManager.LoadScene("MM");
    }
}
