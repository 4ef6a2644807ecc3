/*
 * Holds the player's saved progress and settings in static fields that other screens read and
 * change directly. LoadData must run first: it fills every field from PlayerPrefs, with defaults
 * for missing keys, and builds the unlocked-skin list that IsUnlocked and SetUnlockPlayerSkin use.
 * SaveData writes the fields back and flushes PlayerPrefs to disk, though the tutorial counter and
 * the Japanese name are written by their own screens instead.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public static class PlayerData
{
    public static int showTutorial;
    public static int currentScore;
    public static int currentBestScore;
    public static int currentDiamonds;
    public static int lastPlayedCharacter;
    public static int removeAds;
    public static int cumulativeScore;
    public static int numberOfSessions;
    public static int alreadyReviewed;
    public static string playDate;
    public static int notificationsAccepted;
    public static string japaneseName;

    public static List<string> playerCharacter;

    public static void LoadData()
    {
        showTutorial = PlayerPrefs.GetInt("showtutorial", 0);
        currentBestScore = PlayerPrefs.GetInt("bestscore", 0);
        // A first launch starts with GameConfigs.initialGems.
        currentDiamonds = PlayerPrefs.GetInt("gems", GameConfigs.initialGems);
        lastPlayedCharacter = PlayerPrefs.GetInt("lastplayedcharacter", 1);
        removeAds = PlayerPrefs.GetInt("removeads", 0);
        cumulativeScore = PlayerPrefs.GetInt("cumulativescore", 0);
        numberOfSessions = PlayerPrefs.GetInt("numberofsessions", 0);
        alreadyReviewed = PlayerPrefs.GetInt("alreadyreviewed", 0);
        // A missing key yields the current time, turned to text in the current culture's format.
        playDate = PlayerPrefs.GetString("playdate", Convert.ToString(DateTime.Now));
        notificationsAccepted = PlayerPrefs.GetInt("notificationsaccepted", 0);
        japaneseName = PlayerPrefs.GetString("japanesename", string.Empty);

        if (playerCharacter == null)
        {
            playerCharacter = new List<string>();
        }

        for (int i = 0; i < Enums._PlayerSkin.Length; i++)
        {
            string _playerSkin = Enums._PlayerSkin[i];

            // A skin counts as unlocked only if its character-<skin> key exists; SaveData stores
            // the skin name itself as that key's value.
            if (PlayerPrefs.HasKey(string.Format("character-{0}", _playerSkin)))
            {
                playerCharacter.Add(PlayerPrefs.GetString(string.Format("character-{0}", _playerSkin), _playerSkin));
            }
        }
    }

    public static bool IsUnlocked(string playerSkin)
    {
        // Throws if LoadData has not yet created the list.
        return playerCharacter.Contains(playerSkin);
    }

    public static void SetUnlockPlayerSkin(string playerSkin)
    {
        if(!playerCharacter.Contains(playerSkin))
        {
            playerCharacter.Add(playerSkin);
        }
    }

    public static void SaveData()
    {
        PlayerPrefs.SetInt("bestscore", currentBestScore);
        PlayerPrefs.SetInt("gems", currentDiamonds);
        PlayerPrefs.SetInt("lastplayedcharacter", lastPlayedCharacter);
        PlayerPrefs.SetInt("removeads", removeAds);
        PlayerPrefs.SetInt("cumulativescore", cumulativeScore);
        PlayerPrefs.SetInt("numberofsessions", numberOfSessions);
        PlayerPrefs.SetInt("alreadyreviewed", alreadyReviewed);
        PlayerPrefs.SetString("playdate", playDate);
        PlayerPrefs.SetInt("notificationsaccepted", notificationsAccepted);

        if (playerCharacter == null)
        {
            playerCharacter = new List<string>();
        }
        // Each unlocked skin gets its own key, and nothing here deletes keys, so unlocks persist
        // across saves.
        for (int i = 0; i < playerCharacter.Count; i++)
        {
            PlayerPrefs.SetString(string.Format("character-{0}", playerCharacter[i]), playerCharacter[i]);
        }

        PlayerPrefs.Save();
    }
}
