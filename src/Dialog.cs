/*
 * Hides a dialog once, either at once or after a 0.2-second iTween shrink that ignores time scale.
 * It then deactivates the dialog, destroys it when HideAndCleanUp asked for that, and runs the
 * queued callbacks.
 */
using System;
using UnityEngine;

public class Dialog : MonoBehaviour
{
    public enum AnimationType { None, Scale, Modal }

    public AnimationType animationType;

    private Action onHideComplete;
    private bool hiding;
    private bool cleanUpAfterHide;

    public void SetOnHideCompleteAction(Action action)
    {
        onHideComplete = action;
    }

    public void AddOnHideCompleteAction(Action action)
    {
        onHideComplete += action;
    }

    public void Hide()
    {
        // Further calls during the shrink are ignored, so the callbacks run once.
        if (hiding)
            return;
        hiding = true;
        if (animationType == AnimationType.Scale && gameObject.activeInHierarchy)
        {
            // The original scale is put back after the tween, so the dialog shows at full size
            // when reactivated.
            Vector3 scale = transform.localScale;
            iTween.ScaleTo(gameObject, iTween.Hash("x", 0f, "y", 0f, "time", 0.2f, "ignoretimescale", true,
                "easetype", iTween.EaseType.easeInBack,
                "oncomplete", (Action<object>)(o => { transform.localScale = scale; HideComplete(); })));
        }
        else
        {
            HideComplete();
        }
    }

    public void HideAndCleanUp()
    {
        cleanUpAfterHide = true;
        Hide();
    }

    private void HideComplete()
    {
        hiding = false;
        gameObject.SetActive(false);
        if (cleanUpAfterHide)
            Destroy(gameObject);
        // The callbacks are cleared before they run, so a callback queued from inside one is kept
        // for the next hide.
        Action actions = onHideComplete;
        onHideComplete = null;
        if (actions != null)
            actions();
    }
}
