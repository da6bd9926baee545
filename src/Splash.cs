using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades the splash image in and out by alpha, then loads the next scene in build order.
/// </summary>
public class Splash : MonoBehaviour
{
    public Image splash;
    bool isCompleted;
    bool isStop;
    byte alpha = 1;
    // Start is called before the first frame update
    void Start()
    {
    
    }

    // Update is called once per frame
    void Update()
    {
        if (!isStop)
        {
            // Alpha rises 1 per frame up to 255 and then falls.
            if (alpha == 255)
            {
                isCompleted = true;
            }
           
            if (!isCompleted)
            {

                alpha++;

            }
            else
            {
                alpha--;
            }
            splash.color = new Color32(255, 255, 255, alpha);
            // A byte cannot go below 0, so this fires when alpha reaches 0.
            if (alpha <= 0)
            {

                isStop = true;

            }
        }
      
       // Holds at least 6 s after load, even if the fade ends earlier.
       if(isStop && Time.timeSinceLevelLoad > 6)
       {
          Application.LoadLevel(Application.loadedLevel + 1);
       }
    }
}
