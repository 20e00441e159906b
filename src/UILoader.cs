/*
 * Builds dialogs in code rather than loading prefabs. PushDialog creates an empty GameObject named
 * after the requested panel. It adds a dialog component plus the named Text and Button children
 * that panel needs, wires the buttons, and remembers the object. HasDialogShowing reports whether
 * any remembered dialog is still active.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UILoader : MonoSingleton<UILoader>
{
    private List<GameObject> dialogs = new List<GameObject>();

    public GameObject PushDialog(string prefab)
    {
        GameObject go = new GameObject(prefab);
        Debug.Log("[Dialog] " + prefab + " shown");
        // Names are compared by string value. Any name that is none of the four UIPrefabs values
        // reaches the last branch, which logs an error but still returns a bare Dialog.
        if (prefab == UIPrefabs.panelInfo)
        {
            DialogInfo dialog = go.AddComponent<DialogInfo>();
            AddText(go, "txtMessage", string.Empty);
            AddButton(go, "btnClose").onClick.AddListener(dialog.HideAndCleanUp);
        }
        else if (prefab == UIPrefabs.panelPolicyUpdate)
        {
            Dialog dialog = go.AddComponent<Dialog>();
            AddText(go, "txtMessage", LocalizationService.Instance.GetTextByKey("txt_PolicyUpdate"));
            GameObject background = CanvasManager.AddChild(go, "pnlPopupBackground");
            // This panel's button sits under a pnlPopupBackground child, not directly under the
            // dialog root.
            AddButton(background, "BtnContinueAfterInterstitialFail").onClick.AddListener(dialog.HideAndCleanUp);
        }
        else if (prefab == UIPrefabs.panelRate)
        {
            Dialog dialog = go.AddComponent<Dialog>();
            // The loader held its command while asking; it goes on once the dialog has closed.
            dialog.SetOnHideCompleteAction(() => SceneManager.LoadScene("LevelLoader"));
            AddText(go, "txtMessage", LocalizationService.Instance.GetTextByKey("txt_RateMessage"));
            AddButton(go, "btnRateNow").onClick.AddListener(() =>
            {
                Application.OpenURL(GameData.SingleInstance.GameRateUrlUnified);
                UserPref pref = GameData.SingleInstance.CurrentUserPref;
                // Clearing RateAskingAllowed and saving it at once keeps the choice across
                // sessions. btnLater only hides the dialog, so asking stays allowed.
                pref.RateAskingAllowed = false;
                IOManager.SingleInstance.SaveUserPref(pref);
                dialog.HideAndCleanUp();
            });
            AddButton(go, "btnLater").onClick.AddListener(dialog.HideAndCleanUp);
        }
        else if (prefab == UIPrefabs.panelTutorialSkinSelect)
        {
            go.AddComponent<Dialog>();
            SkinSelectTutorial tutorial = go.AddComponent<SkinSelectTutorial>();
            AddButton(go, "btnContinue").onClick.AddListener(tutorial.BtnContinue_Clicked);
        }
        else
        {
            Debug.LogError("UILoader: unknown dialog " + prefab);
            go.AddComponent<Dialog>();
        }
        // The dialog is kept here even after it is hidden. Entries leave the list only when
        // HasDialogShowing prunes destroyed ones.
        dialogs.Add(go);
        return go;
    }

    public bool HasDialogShowing()
    {
        // Unity reports destroyed dialogs as null, so they are removed first; reading activeSelf
        // on one of them would throw.
        dialogs.RemoveAll(d => d == null);
        return dialogs.Exists(d => d.activeSelf);
    }

    private void AddText(GameObject parent, string name, string text)
    {
        CanvasManager.AddChild(parent, name).AddComponent<Text>().text = text;
        // An empty text adds no log line, so panelInfo's blank message is not logged.
        if (text.Length > 0)
            Debug.Log("[Dialog] " + text);
    }

    private Button AddButton(GameObject parent, string name)
    {
        return CanvasManager.AddChild(parent, name).AddComponent<Button>();
    }
}
