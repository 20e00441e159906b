/*
 * Writes gem and booster counts to scene Text objects found by name. It also settles a game at the
 * revival offer by setting shared flags on GameLogic and GameData and hiding the scene's
 * RevivalManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIManager
{
    private static GUIManager singleInstance;
    public static GUIManager SingleInstance { get { if (singleInstance == null) singleInstance = new GUIManager(); return singleInstance; } }

    public void WriteBoostersGemsToGUI()
    {
        UserPref pref = GameData.SingleInstance.CurrentUserPref;
        SetText("txtGems", pref.Gems.ToString());
        // Each booster's count goes to a Text named txtBooster_ plus its kind, for example
        // txtBooster_CleanColor.
        if (GameData.SingleInstance.CurrentGameBoosters != null)
        {
            foreach (Booster booster in GameData.SingleInstance.CurrentGameBoosters.BoosterList)
                SetText("txtBooster_" + booster.BoosterName, booster.Count.ToString());
        }
        Debug.Log("Gems: " + pref.Gems);
    }

    public void CancelRevivalOption()
    {
        // Ending the game marks the level over, drops the revival, counts one more finished game
        // and saves without a sync request.
        GameLogic.SingleInstance.levelOver = true;
        GameLogic.SingleInstance.isRevival = false;
        GameData.SingleInstance.GameOverActive = true;
        UserPref pref = GameData.SingleInstance.CurrentUserPref;
        pref.Count_TotalGameEnd++;
        IOManager.SingleInstance.SaveUserPref(pref, false);
        HideRevivalDialog();
        Debug.Log("Game over");
    }

    public void HideRevivalPopupAndContinueGameFlow()
    {
        GameData.SingleInstance.GameOverActive = false;
        // Resuming sets the nullable levelOver back to null rather than to false.
        GameLogic.SingleInstance.levelOver = null;
        HideRevivalDialog();
        Debug.Log("Game continues");
    }

    private static void HideRevivalDialog()
    {
        RevivalManager revival = Object.FindObjectOfType<RevivalManager>();
        if (revival != null)
            revival.Hide();
    }

    /// <summary>
    /// A missing object, or one without a Text component, is skipped.
    /// </summary>
    private static void SetText(string name, string value)
    {
        GameObject go = GameObject.Find(name);
        if (go != null && go.GetComponent<Text>() != null)
            go.GetComponent<Text>().text = value;
    }
}
