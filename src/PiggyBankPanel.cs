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

    // The purchasers call OnChange when the bank was bought: the panel hides once the offer is over.
    void OnEnable()
    {
        OnChange += Refresh;
    }

    void OnDisable()
    {
        OnChange -= Refresh;
    }

    void Refresh()
    {
        gameObject.SetActive(IsPiggyOfferActive());
    }

    public float AnimatePiggyBank(int gems)
    {
        const float duration = 1f;
        Debug.Log("Piggy bank opens: " + gems + " gems");
        iTween.ShakeRotation(gameObject, iTween.Hash("z", 20f, "time", duration));
        return duration;
    }
}
