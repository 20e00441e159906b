/*
 * Shows the winter home panel when the saved theme is exactly "winter", and the classic panel for
 * any other value, including empty. Start applies it once; ChangeTheme can be called again after a
 * switch.
 */
using UnityEngine;

public class ThemeOrganizerHome : MonoBehaviour
{
    public static bool hasShamanGhost;
    public GameObject imgLockIcon;
    public GameObject pnlHomeClassic;
    public GameObject pnlHomeWinter;

    void Start()
    {
        ChangeTheme();
    }

    public void ChangeTheme()
    {
        bool winter = GameData.SingleInstance.CurrentUserPref.CurrentActiveTheme == "winter";
        if (pnlHomeClassic != null)
            pnlHomeClassic.SetActive(!winter);
        if (pnlHomeWinter != null)
            pnlHomeWinter.SetActive(winter);
        Debug.Log("Home theme: " + (winter ? "winter" : "classic"));
    }
}
