using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// First scene: loads the saved progress and routes a first launch to the name screen, an
/// unanswered consent to the GDPR screen, and everyone else to the game's init scene.
/// </summary>
public class Startup : Singleton<Startup>
{
    public bool completedNinjaScreen;
    public bool startWithNinjaNameScreen;

    void Start()
    {
        PlayerData.LoadData();
        completedNinjaScreen = PlayerPrefs.GetInt("completedninjascreen", 0) == 1;

        if (PlayerData.numberOfSessions == 0 && !completedNinjaScreen)
        {
            startWithNinjaNameScreen = true;
            SceneManager.LoadSceneAsync(Enums._Scene[(int)Enums.Scene.NinjaName]);
        }
        else if (PlayerPrefs.GetInt("GDPR") == 0)
        {
            SceneManager.LoadSceneAsync(Enums._Scene[(int)Enums.Scene.GDPR]);
        }
        else
        {
            SceneManager.LoadSceneAsync(Enums._Scene[(int)Enums.Scene.GameInit]);
        }
    }
}
