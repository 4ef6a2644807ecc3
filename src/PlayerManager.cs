/*
 * Keeps the character catalog and the selected character, and buys characters with diamonds held
 * in PlayerData. Start builds five entries priced from the fields below, which GameConfigs may
 * later replace with remote values at indexes 1 to 4, and marks the first entry unlocked. Lookups
 * by skin scan the array in order. Unlock status lives in PlayerData, keyed by the skin's name
 * from Enums._PlayerSkin.
 */
using UnityEngine;
public class PlayerManager : Singleton<PlayerManager>
{
    public PlayerItems[] playerItems;
    public PlayerItems CurrentPlayer;
    public string currentCharacterName;
    public int priceIronBoy = 8;
    public int priceCowman = 15;
    public int pricePiggySensei = 35;
    public int pricePandaSama = 75;
    public void Start()
    {
        playerItems = new PlayerItems[5];
        playerItems[0].playerSkin = Enums.PlayerSkin.Ninja;
        playerItems[0].diamondPrice = 0;

        playerItems[1].playerSkin = Enums.PlayerSkin.Robot;
        playerItems[1].diamondPrice = priceIronBoy;

        playerItems[2].playerSkin = Enums.PlayerSkin.Cowboy;
        playerItems[2].diamondPrice = priceCowman;

        playerItems[3].playerSkin = Enums.PlayerSkin.Pig;
        playerItems[3].diamondPrice = pricePiggySensei;

        playerItems[4].playerSkin = Enums.PlayerSkin.Panda;
        playerItems[4].diamondPrice = pricePandaSama;

        CurrentPlayer = playerItems[0];
        PlayerData.SetUnlockPlayerSkin(Enums._PlayerSkin[(int)CurrentPlayer.playerSkin]);
    }

    /// <summary>
    /// A skin not in the catalog leaves CurrentPlayer unchanged.
    /// </summary>
    public void SetCurrentPlayer(Enums.PlayerSkin playerSkin)
    {
        for (int i = 0; i < playerItems.Length; i++)
        {
            if (playerItems[i].playerSkin == playerSkin)
            {
                CurrentPlayer = playerItems[i];
                break;
            }
        }
    }
    /// <summary>
    /// Returns 0 for a skin not in the catalog, and UnlockCharacter would treat that as free.
    /// </summary>
    public int GetPrice(Enums.PlayerSkin playerSkin)
    {
        for (int i = 0; i < playerItems.Length; i++)
        {
            if (playerItems[i].playerSkin == playerSkin)
            {
                return playerItems[i].diamondPrice;
            }
        }
        return 0;
    }
    public bool IsUnlockPlayer(Enums.PlayerSkin playerSkin)
    {
        return PlayerData.IsUnlocked(Enums._PlayerSkin[(int)playerSkin]);
    }

    public void UnlockCharacter(Enums.PlayerSkin playerSkin)
    {
        int priceCharacter = GetPrice(playerSkin);
        // Example: 20 diamonds and a price of 15 leave 5. With 10 diamonds nothing changes, yet
        // the data is still saved below.
        if (priceCharacter <= PlayerData.currentDiamonds)
        {
            PlayerData.currentDiamonds -= priceCharacter;
            PlayerData.SetUnlockPlayerSkin(Enums._PlayerSkin[(int)playerSkin]);
        }
        PlayerData.SaveData();
    }
    public int GetNextUnlockableCharacter()
    {
        int next = 0;
        // Starts after the free Ninja entry and stops at the first locked skin the player can
        // afford, returning 0 when none qualifies. It also writes that skin into
        // CurrentPlayer.playerSkin but leaves CurrentPlayer's price as it was.
        for (int i = (int)Enums.PlayerSkin.Robot; i < Enums._PlayerSkin.Length; i++)
        {
            Enums.PlayerSkin playerSkin = (Enums.PlayerSkin)i;
            if (!IsUnlockPlayer(playerSkin))
            {
                int price = GetPrice(playerSkin);
                if(price <= PlayerData.currentDiamonds)
                {
                    next = i;
                    CurrentPlayer.playerSkin = playerSkin;
                    break;
                }
            }
        }

        return next;
    }
}
