// Receiver of the "ShowNativePopup" message. On the phone this opened a native dialog; no native
// dialog exists here, so the title and message are shown in the game's own info dialog.
using UnityEngine;

public class NativePopup : MonoBehaviour
{
    public void ShowNativePopup(string text)
    {
        int split = text.IndexOf('_');
        string message = split < 0 ? text.Trim() : text.Substring(0, split).Trim() + "\n" + text.Substring(split + 1).Trim();
        GameObject popup = UILoader.Instance.PushDialog(UIPrefabs.panelInfo);
        popup.GetComponent<DialogInfo>().SetText(message);
    }
}
