// Stand-in for the store: every purchase answers unpaid and grants nothing. Only a test's own
// code may set AnswerPaid; no start, command or setting does.
using UnityEngine;
using UnityEngine.UI;

public class IAPManager : Singleton<IAPManager>
{
    public static bool AnswerPaid;

    public void BuyGems()
    {
        Engine.Log("store", "gems " + (AnswerPaid ? "paid" : "declined"));
        if (!AnswerPaid) return;
        PlayerData.currentDiamonds += GameConfigs.storeMoreGems;
        PlayerData.SaveData();
    }

    public void BuyRemoveAds()
    {
        Engine.Log("store", "remove ads " + (AnswerPaid ? "paid" : "declined"));
        if (!AnswerPaid) return;
        PlayerData.removeAds = 1;
        PlayerData.SaveData();
        Singleton<UIMenu>.Instance.UITransformNoAds.GetComponent<Button>().interactable = false;
    }
}
