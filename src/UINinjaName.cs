/*
 * Runs the ninja-name screen: a typed name is checked, turned letter by letter into a
 * Japanese-style name in katakana and romaji, shown with a typewriter effect, and saved. The input
 * field's end-edit handler drives the main path, hiding the intro panel, showing the result panel
 * and starting a Megacool recording that OnShareReady stops. The How and back buttons swap the
 * result and explanation panels, and the final back button picks the next scene from the GDPR flag
 * and from Startup's startWithNinjaNameScreen flag. Megacool's LastFrameDelay is raised to 2000 in
 * Start and set back to 1000 when leaving.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UINinjaName : Singleton<UINinjaName>
{
    [SerializeField] Transform UIScreenIntro;
    [SerializeField] Transform UIScreenResult;
    [SerializeField] Transform UIScreenExplanation;
    [SerializeField] Transform LoadingScreen;

    [SerializeField] Text ResultText;
    [SerializeField] Text ResultNameKatakana;
    [SerializeField] Text ResultNameRomaji;

    [SerializeField] Spine.Unity.SkeletonGraphic Ninja;


    protected override void Awake()
    {
        // Screen sizes are taken as floats so the ratio keeps its fraction; for example 1080x2340
        // gives 2.17 and the 1125x2436 reference, 1080x1920 gives 1.78 and 1242x2280, and
        // 1536x2048 gives 1.33 and the 1536x2048 reference.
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
    }

    void Start()
    {
        // Random.Range with int bounds excludes the maximum, so the first skin in
        // Enums._PlayerSkin is never chosen and any other can be.
        Ninja.Skeleton.SetSkin(Enums._PlayerSkin[Random.Range(1, Enums._PlayerSkin.Length)]);

        Megacool.Instance.LastFrameDelay = 2000;
    }

    /// <summary>
    /// Accepts only a non-empty string of ASCII letters, so spaces, digits and accented letters
    /// fail; the tables below cover exactly these letters in upper case.
    /// </summary>
    private bool ValidateName(string name)
    {
        if (name.Length == 0)
        {
            return false;
        }
        foreach (char character in name)
        {
            if (character < 'a' || character > 'z')
            {
                if (character < 'A' || character > 'Z')
                {
                    return false;
                }
            }
        }
        return true;
    }

    public void OnNinjaNameEditEnded(InputField input)
    {
        // Reads the field's whole value; its text component shows only the part that fits.
        string name = input.text;

        if (!ValidateName(name))
        {
            // The empty callback adds no action when the dialog is dismissed.
            Singleton<DialogMessage>.Instance.ShowMessage("Please enter <color=red>one word</color> containing Latin alphabet letters <color=red>(A-Z)</color> only.", "TRY AGAIN", () => { });
        }
        else
        {

            // Both tables give each letter A-Z one syllable, the romaji and katakana entries
            // matching letter for letter; several letters share a syllable, such as B and J.
            Dictionary<char, string> alphabetsRomaji = new Dictionary<char, string>()
            {
                {'A', "KA"},
                {'B', "ZU"},
                {'C', "MI"},
                {'D', "TE"},
                {'E', "KU"},
                {'F', "RA"},
                {'G', "JI"},
                {'H', "RI"},
                {'I', "KI"},
                {'J', "ZU"},
                {'K', "ME"},
                {'L', "TA"},
                {'M', "RIN"},
                {'N', "TO"},
                {'O', "MO"},
                {'P', "NO"},
                {'Q', "KE"},
                {'R', "SHI"},
                {'S', "ARI"},
                {'T', "CHI"},
                {'U', "DO"},
                {'V', "RU"},
                {'W', "MEI"},
                {'X', "NA"},
                {'Y', "FU"},
                {'Z', "ZI"}
            };

            Dictionary<char, string> alphabetsKatakana = new Dictionary<char, string>()
            {
                {'A', "カ"},
                {'B', "ズ"},
                {'C', "ミ"},
                {'D', "テ"},
                {'E', "ク"},
                {'F', "ラ"},
                {'G', "ジ"},
                {'H', "リ"},
                {'I', "キ"},
                {'J', "ズ"},
                {'K', "メ"},
                {'L', "タ"},
                {'M', "リン"},
                {'N', "ト"},
                {'O', "モ"},
                {'P', "ノ"},
                {'Q', "ケ"},
                {'R', "シ"},
                {'S', "アリ"},
                {'T', "チ"},
                {'U', "ド"},
                {'V', "ル"},
                {'W', "メイ"},
                {'X', "ナ"},
                {'Y', "フ"},
                {'Z', "ジ"}
            };


            string newInputNameConvertedKatakana = string.Empty;
            string newInputNameConvertedRomaji = string.Empty;
            string newInputNameConvertedRomajiNoSpaces = string.Empty;


            // limit counts the letters handled so far, and comparing it with the length puts a
            // space after every letter but the last. For example, Ken gives katakana メクト, romaji
            // (ME KU TO) after wrapping, and MEKUTO for the saved form.
            int sizeOfName = name.Length;
            int limit = 0;
            
            foreach (char ch in name)
            {
                char c = char.ToUpper(ch);

                newInputNameConvertedKatakana += alphabetsKatakana[c];

                newInputNameConvertedRomaji += alphabetsRomaji[c];
                newInputNameConvertedRomajiNoSpaces += alphabetsRomaji[c];

                limit += 1;
                if (limit != sizeOfName)
                {
                    newInputNameConvertedRomaji += " ";
                }
            }

            newInputNameConvertedRomaji = "(" + newInputNameConvertedRomaji + ")";

            ResultText.text = "My name (" + name + ") in Japanese is...";
            ResultNameKatakana.text = newInputNameConvertedKatakana;
            ResultNameRomaji.text = newInputNameConvertedRomaji;

            // Each text is registered with its own rate value before the result panel appears; the
            // effect itself starts only after the panel is shown below.
            Singleton<UITextTypeWriter>.Instance.AddComponent(ResultText, 0.01f);
            Singleton<UITextTypeWriter>.Instance.AddComponent(ResultNameKatakana, 0.1f);
            Singleton<UITextTypeWriter>.Instance.AddComponent(ResultNameRomaji, 0.01f);

            //Saving on playerprefs
            PlayerData.japaneseName = newInputNameConvertedRomajiNoSpaces;

            // completedninjascreen marks the screen as done, and japanesename is the same key
            // PlayerData.LoadData reads, so the name survives restarts.
            PlayerPrefs.SetInt("completedninjascreen", 1);
            PlayerPrefs.SetString("japanesename", newInputNameConvertedRomajiNoSpaces);
            PlayerPrefs.Save();

            //Saving on Startup
            Singleton<Startup>.Instance.completedNinjaScreen = true;

            UIScreenIntro.gameObject.SetActive(false);

            Transform ninjaTransform = Ninja.transform;
            // Moves the ninja to a fixed local height of -430 for the result layout, keeping its x
            // and z.
            ninjaTransform.localPosition = new Vector3(ninjaTransform.localPosition.x, -430f, ninjaTransform.localPosition.z);

            UIScreenResult.gameObject.SetActive(true);

            Singleton<UITextTypeWriter>.Instance.StartEffect();

            // Recording runs from the moment the result shows until OnShareReady stops it.
            Megacool.Instance.StartRecording();
        }
    }

    public void OnShareReady()
    {
        Megacool.Instance.StopRecording();
    }

    public void OnPressHow()
    {
        // The ninja is hidden together with the result panel and brought back with it in
        // OnPressExplanationBack.
        Ninja.gameObject.SetActive(false);
        UIScreenResult.gameObject.SetActive(false);
        UIScreenExplanation.gameObject.SetActive(true);
    }

    public void OnPressExplanationBack()
    {
        UIScreenExplanation.gameObject.SetActive(false);
        UIScreenResult.gameObject.SetActive(true);
        Ninja.gameObject.SetActive(true);
    }

    public void OnPressNinjaNameShare()
    {
        // SharingText is set before Share so this share uses it; the URL passed is relative, not a
        // full address.
        Megacool.Instance.SharingText = "My name in #Japanese is: ";
        
        Megacool.Instance.Share(new MegacoolShareConfig() { Url = new System.Uri("myninjaname", System.UriKind.Relative) });
    }

    public void OnPressNinjaNameBack()
    {
        Megacool.Instance.LastFrameDelay = 1000;

        // A zero or missing GDPR key sends the player to the GDPR scene instead of the game.
        if (PlayerPrefs.GetInt("GDPR") == 0)
        {
            //Save on startup
            Singleton<Startup>.Instance.startWithNinjaNameScreen = false;

            SceneManager.LoadSceneAsync(Enums._Scene[(int)Enums.Scene.GDPR]);
        }
        else
        {
            // Hides this screen while the next scene loads asynchronously.
            gameObject.SetActive(false);

            // When the app opened on this screen, the flag is cleared once so later returns go
            // straight to the menu scene.
            if (Singleton<Startup>.Instance.startWithNinjaNameScreen)
            {
                Singleton<Startup>.Instance.startWithNinjaNameScreen = false;
                // With a GameManager already alive the menu scene loads directly; otherwise the
                // init scene loads behind a loading screen.
                if (Singleton<GameManager>.Instance)
                {
                    SceneManager.LoadSceneAsync(Enums._Scene[(int)Enums.Scene.GameMenu]);
                }
                else
                {
                    LoadingScreen.gameObject.SetActive(true);

                    SceneManager.LoadSceneAsync(Enums._Scene[(int)Enums.Scene.GameInit]);
                }
            }
            else
            {
                SceneManager.LoadSceneAsync(Enums._Scene[(int)Enums.Scene.GameMenu]);
            }
        }
    }
}
