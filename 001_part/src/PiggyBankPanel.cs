using System;
using UnityEngine;

public class PiggyBankPanel : MonoBehaviour
{
    public static Action OnChange;

    public static bool IsPiggyOfferActive()
    {
        UserPref pref = GameData.SingleInstance.CurrentUserPref;
        return pref.PiggyBankAmount > 0 && pref.PiggyBankOfferEndDate > DateTime.Now;
    }

    public float AnimatePiggyBank(int gems)
    {
        const float duration = 1f;
        Debug.Log("Piggy bank opens: " + gems + " gems");
        iTween.ShakeRotation(gameObject, iTween.Hash("z", 20f, "time", duration));
        return duration;
    }
}
