/*
 * Creates one UpSellDecisionMaker on first request. It opens the welcome pack gem offer at most
 * once while the process runs; the flag is held only in memory, so a new launch starts with it
 * cleared.
 */
using UnityEngine;

public class UpSellDecisionMaker
{
    private static UpSellDecisionMaker singleInstance;
    public static UpSellDecisionMaker SingleInstance { get { if (singleInstance == null) singleInstance = new UpSellDecisionMaker(); return singleInstance; } }

    private bool welcomePackShown;

    public void DecideToShowWelcomePackPopup_OnHomeScreen()
    {
        if (welcomePackShown)
            return;
        welcomePackShown = true;
        Debug.Log("Welcome pack offer shown");
        SingletonManager.Instance.CanvasManager.ShowBuyGemModal("WelcomePack");
    }
}
