/*
 * Keeps the player's gem balance in the user pref. Additions and spends change GameData's shared
 * pref, save it with a server-sync request and log the source or sink tag.
 */
using UnityEngine;

public enum GemEarnedSources { WelcomeGift, RewardedAdWatched, GemPurchase, Purchase }

public enum GemSinkSources { Revival, Booster }

public class FinancialHelper {
    private static FinancialHelper singleInstance;
    public static FinancialHelper SingleInstance { get { if (singleInstance == null) singleInstance = new FinancialHelper(); return singleInstance; } }

    public void AddPlayerGems_NoPurchase(int gems, GemEarnedSources source) {
        UserPref pref = GameData.SingleInstance.CurrentUserPref;
        pref.Gems += gems;
        IOManager.SingleInstance.SaveUserPref(pref, true);
        Debug.Log("FinancialHelper: +" + gems + " gems (" + source + "), total " + pref.Gems);
    }

    public bool UsePlayerGems(int gems, GemSinkSources sink) {
        UserPref pref = GameData.SingleInstance.CurrentUserPref;
        // A spend only succeeds with enough gems. For example, spending 30 with 25 held returns
        // false and leaves 25, while spending 25 with 25 held leaves 0.
        if (pref.Gems < gems) {
            Debug.Log("FinancialHelper: can't use " + gems + " gems (" + sink + "), only " + pref.Gems);
            return false;
        }
        pref.Gems -= gems;
        IOManager.SingleInstance.SaveUserPref(pref, true);
        Debug.Log("FinancialHelper: -" + gems + " gems (" + sink + "), total " + pref.Gems);
        return true;
    }
}
