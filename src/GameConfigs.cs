/*
 * Holds tunable game numbers as static properties that other code can read without a reference to
 * this component. Start copies the private defaults into those properties and subscribes to
 * RemoteSettings.Updated. Each update then re-reads every value from remote settings, falling back
 * to the local default when a key is absent. The same handler writes remote character prices into
 * PlayerManager's item array and records the remote build number in PlayerPrefs. Until Start runs,
 * the static properties hold 0.
 */
using UnityEngine;
public class GameConfigs : MonoBehaviour
{
    private int _achievementPotentialNinja = 20;
    private int _achievementGoodNinja = 40;
    private int _achievementRoadToMastery = 100;
    private int _achievementMustBeACheater = 1000;

    private int _maxScoreToShowAd = 30;
    private int _maxScoreToShowRevive = 6;

    private int _storeMoreGems = 20;

    /// <summary>
    /// These plain static fields are set at type initialization, and the remote handler does not
    /// touch them.
    /// </summary>
    public static int initialGems = 2;
    public static int stepsToAchieveNinjaWannabe = 3;
    public static int stepsToAchieveNinjaApprentice = 10;
    public static int stepsToAchievePracticeMakesPerfect = 100;

    public static int achievementPotentialNinja { get; private set;}
    public static int achievementGoodNinja{ get; private set; }
    public static int achievementRoadToMastery { get; private set; }
    public static int achievementMustBeACheater { get; private set; }

    public static int maxScoreToShowAd { get; private set; }
    public static int maxScoreToShowRevive { get; private set; }

    public static int storeMoreGems { get; private set; }

    private void Start()
    {
        achievementPotentialNinja = _achievementPotentialNinja;
        achievementGoodNinja = _achievementGoodNinja;
        achievementRoadToMastery = _achievementRoadToMastery;
        achievementMustBeACheater = _achievementMustBeACheater;

        maxScoreToShowAd = _maxScoreToShowAd;
        maxScoreToShowRevive = _maxScoreToShowRevive;

        storeMoreGems = _storeMoreGems;
        // Values reach the properties only through this subscription, so the defaults copied above
        // stay in force until the first remote update arrives.
        RemoteSettings.Updated += HandleRemoteUpdate;
    }

    void HandleRemoteUpdate()
    {
        achievementPotentialNinja = RemoteSettings.GetInt("achievementPotentialNinja", _achievementPotentialNinja);
        achievementGoodNinja = RemoteSettings.GetInt("achievementGoodNinja", _achievementGoodNinja);
        achievementRoadToMastery = RemoteSettings.GetInt("achievementRoadToMastery", _achievementRoadToMastery);
        achievementMustBeACheater = RemoteSettings.GetInt("achievementMustBeACheater", _achievementMustBeACheater);

        maxScoreToShowAd = RemoteSettings.GetInt("maxScoreToShowAd", _maxScoreToShowAd);
        maxScoreToShowRevive = RemoteSettings.GetInt("maxScoreToShowRevive", _maxScoreToShowRevive);

        // Each price key is the field name taken through nameof, for example "priceIronBoy". The
        // fallback is the manager's field, so a missing key restores the local price. Indexes 1 to
        // 4 match the order PlayerManager.Start fills: Robot, Cowboy, Pig, Panda.
        PlayerManager.Instance.playerItems[1].diamondPrice = RemoteSettings.GetInt(nameof(PlayerManager.Instance.priceIronBoy),PlayerManager.Instance.priceIronBoy);
        PlayerManager.Instance.playerItems[2].diamondPrice = RemoteSettings.GetInt(nameof(PlayerManager.Instance.priceCowman),PlayerManager.Instance.priceCowman);
        PlayerManager.Instance.playerItems[3].diamondPrice = RemoteSettings.GetInt(nameof(PlayerManager.Instance.pricePiggySensei), PlayerManager.Instance.pricePiggySensei);
        PlayerManager.Instance.playerItems[4].diamondPrice = RemoteSettings.GetInt(nameof(PlayerManager.Instance.pricePandaSama), PlayerManager.Instance.pricePandaSama);

        storeMoreGems = RemoteSettings.GetInt("storeMoreGems", _storeMoreGems);

        // GetInt without a default yields 0 when the key is missing, and that 0 is stored as well.
        // The value goes under a lowercase PlayerPrefs key, and Save writes PlayerPrefs out right
        // away.
        int buildnumber = RemoteSettings.GetInt("latestBuildNumber");

        PlayerPrefs.SetInt("latestbuildnumber", buildnumber);
        PlayerPrefs.Save();
    }
}
