/*
 * Sells boosters for gems. It pays through FinancialHelper, then raises the count of the matching
 * booster in the user pref and saves it.
 */
using UnityEngine;

public class BoosterManager {
    private static BoosterManager singleInstance;
    public static BoosterManager SingleInstance { get { if (singleInstance == null) singleInstance = new BoosterManager(); return singleInstance; } }

    /// <summary>
    /// A price of zero or less skips the gem check. On a failed payment nothing changes and false
    /// is returned; for example, 3 boosters at 30 gems with 20 gems held returns false.
    /// </summary>
    public bool BuyBooster(BoosterName name, int count, int price) {
        if (price > 0 && !FinancialHelper.SingleInstance.UsePlayerGems(price, GemSinkSources.Booster)) {
            Debug.Log("BoosterManager: not enough gems for " + count + " " + name + " at " + price);
            return false;
        }
        // CurrentGameBoosters wraps the pref's own list and adds any missing kind, so Find returns
        // the pref's booster object and the increment is saved with the pref.
        Booster booster = GameData.SingleInstance.CurrentGameBoosters.BoosterList.Find(b => b.BoosterName == name);
        booster.Count += count;
        IOManager.SingleInstance.SaveUserPref(GameData.SingleInstance.CurrentUserPref, false);
        Debug.Log("BoosterManager: bought " + count + " " + name + " for " + price + " gems, now " + booster.Count);
        return true;
    }
}
