/*
 * Saves and loads the user pref as XML in UserPref.xml under the persistent data path, and reads a
 * saved game's raw text from GameInProgress.xml. Every failure is logged instead of thrown. A
 * missing or unreadable pref file yields a fresh default UserPref, and a missing or unreadable
 * saved game yields null.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public class IOManager {
    private static IOManager singleInstance;
    public static IOManager SingleInstance { get { if (singleInstance == null) singleInstance = new IOManager(); return singleInstance; } }

    private static string UserPrefPath { get { return Path.Combine(Application.persistentDataPath, "UserPref.xml"); } }

    /// <summary>
    /// The one-argument overload always asks for a sync.
    /// </summary>
    public void SaveUserPref(UserPref pref) {
        SaveUserPref(pref, true);
    }

    // syncToServer: the pref holds a change worth sending to the game server. There is no server
    // in this build, so it is only logged; the file is written either way.
    public void SaveUserPref(UserPref pref, bool syncToServer) {
        try {
            // The directory may not exist on first run; CreateDirectory does nothing when it does,
            // and the StreamWriter replaces the whole file.
            Directory.CreateDirectory(Application.persistentDataPath);
            using (StreamWriter writer = new StreamWriter(UserPrefPath)) {
                new XmlSerializer(typeof(UserPref)).Serialize(writer, pref);
            }
            if (syncToServer) Debug.Log("IOManager: UserPref saved, server sync requested (no server here), gems " + pref.Gems);
        } catch (Exception ex) {
            Debug.LogError("IOManager: UserPref could not be saved: " + ex.Message);
        }
    }

    public UserPref LoadUserPref() {
        if (!File.Exists(UserPrefPath)) {
            Debug.Log("IOManager: no saved UserPref at " + UserPrefPath + ", using defaults");
            return new UserPref();
        }
        try {
            using (StreamReader reader = new StreamReader(UserPrefPath)) {
                return (UserPref)new XmlSerializer(typeof(UserPref)).Deserialize(reader);
            }
        } catch (Exception ex) {
            // The inner exception is preferred because XmlSerializer wraps parse errors in an
            // InvalidOperationException.
            Debug.Log("IOManager: saved UserPref can't be read (" + (ex.InnerException ?? ex).Message + "), using defaults");
            return new UserPref();
        }
    }

    public string LoadGameInProgress() {
        string path = Path.Combine(Application.persistentDataPath, "GameInProgress.xml");
        try {
            return File.Exists(path) ? File.ReadAllText(path) : null;
        } catch (Exception ex) {
            Debug.Log("IOManager: saved game can't be read: " + ex.Message);
            return null;
        }
    }
}
