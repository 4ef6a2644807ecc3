/*
 * Shows the tutorial screen, fitting its canvas to the screen shape the same way the ninja-name
 * screen does, then after three seconds reveals the prompt text and enables the panel's button,
 * whose tap opens the gameplay scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UITutorial : MonoBehaviour
{
    public Transform text;
    public Transform panel;

    public void Awake()
    {
        float screenWidth = Screen.width;
        float screenHeight = Screen.height;
        float aspectRatio = screenHeight / screenWidth;

        if (aspectRatio >= 2.1)
        {
            gameObject.GetComponent<CanvasScaler>().referenceResolution = new Vector2(1125f, 2436f);
        }
        else if (aspectRatio >= 1.6)
        {
            gameObject.GetComponent<CanvasScaler>().referenceResolution = new Vector2(1242f, 2280f);
        }
        else
        {
            gameObject.GetComponent<CanvasScaler>().referenceResolution = new Vector2(1536f, 2048f);
        }

        // A value of 1 makes the canvas scale by height alone.
        gameObject.GetComponent<CanvasScaler>().matchWidthOrHeight = 1f;
    }

    public void Start()
    {
        // Each visit raises the in-memory count, which is written to PlayerPrefs only when the
        // player taps.
        PlayerData.showTutorial += 1;

        Invoke("ReadyForTap", 3f);
    }

    public void ReadyForTap()
    {
        text.gameObject.SetActive(true);
        panel.gameObject.GetComponent<Button>().interactable = true;
    }

    public void OnTapAnyWhere()
    {
        PlayerPrefs.SetInt("showtutorial", PlayerData.showTutorial);
        PlayerPrefs.Save();

        SceneManager.LoadSceneAsync(Enums._Scene[(int)Enums.Scene.GamePlay]);
    }
}
