/*
 * Creates one SyncManager on first request. When a Facebook id arrives, it writes the id to the
 * live game data and to the user preferences, then saves the preferences.
 */
using UnityEngine;

public class SyncManager {
    private static SyncManager singleInstance;

    public static SyncManager instance() {
        if (singleInstance == null) singleInstance = new SyncManager();
        return singleInstance;
    }

    public void OnFacebookId(string id) {
        GameData.SingleInstance.CurrentUserGSFacebookId = id;
        // The preference is set before SaveUserPref, so the saved copy already holds the new id.
        GameData.SingleInstance.CurrentUserPref.UserFacebookId = id;
        IOManager.SingleInstance.SaveUserPref(GameData.SingleInstance.CurrentUserPref);
        Debug.Log("SyncManager: Facebook id " + id);
    }
}
