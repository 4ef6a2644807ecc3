using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Consent screen: the answer is stored under "GDPR" (1 accepted, 2 declined).
/// </summary>
public class UIGDPR : MonoBehaviour
{
    public void DoPressAccept()
    {
        SaveConsent(true);
    }

    public void DoPressDecline()
    {
        SaveConsent(false);
    }

    void SaveConsent(bool accepted)
    {
        PlayerPrefs.SetInt("GDPR", accepted ? 1 : 2);
        PlayerPrefs.Save();

        // With a GameManager already alive the menu loads directly; otherwise the init scene
        // creates it first.
        if (Singleton<GameManager>.Instance)
        {
            Singleton<GameManager>.Instance.isConsentGiven = accepted;
            SceneManager.LoadSceneAsync(Enums._Scene[(int)Enums.Scene.GameMenu]);
        }
        else
        {
            SceneManager.LoadSceneAsync(Enums._Scene[(int)Enums.Scene.GameInit]);
        }
    }
}
