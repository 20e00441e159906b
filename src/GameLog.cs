/*
 * Logs game events to the console. Only the home-screen load also changes state: it raises a
 * counter in the user pref and saves it without a server-sync request.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class GameLog {
    private static GameLog singleInstance;
    public static GameLog SingleInstance { get { if (singleInstance == null) singleInstance = new GameLog(); return singleInstance; } }

    public void LogHomeScreenLoad() {
        UserPref pref = GameData.SingleInstance.CurrentUserPref;
        pref.Count_HomeScreenLoad++;
        IOManager.SingleInstance.SaveUserPref(pref, false);
        Debug.Log("GameLog: home screen load #" + pref.Count_HomeScreenLoad);
    }

    public void LogTutorialStarted() {
        Debug.Log("GameLog: tutorial started");
    }

    public void LogRateWindowShow() {
        Debug.Log("GameLog: rate window shown");
    }

    public void LogInAppValidPurchase(Product product) {
        // A null product is logged as unknown instead of being read.
        Debug.Log("GameLog: valid in-app purchase " + (product != null ? product.definition.id : "(unknown product)"));
    }

    /// <summary>
    /// Only logs the start of a gem buy; no gems are added here.
    /// </summary>
    public void LogGemBuy(string productId, int gems) {
        Debug.Log("GameLog: gem buy started " + productId + " (" + gems + " gems)");
    }
}
