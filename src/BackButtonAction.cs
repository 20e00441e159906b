/*
 * Runs one Escape-key handler per press. An override, when set, wins over the default, so a screen
 * can take the back key for a while and hand it back with DeleteOverrideAction. With neither set,
 * the press is only logged.
 */
using System;
using UnityEngine;

public class BackButtonAction : MonoBehaviour
{
    private Action defaultAction;
    private Action overrideAction;

    public void SetDefaultAction(Action action)
    {
        defaultAction = action;
    }

    public void SetOverrideAction(Action action)
    {
        overrideAction = action;
    }

    public void DeleteOverrideAction()
    {
        overrideAction = null;
    }

    void Update()
    {
        if (!Input.GetKeyDown(KeyCode.Escape))
            return;
        if (overrideAction != null)
        {
            Debug.Log("Back button: override action");
            overrideAction();
        }
        else if (defaultAction != null)
        {
            Debug.Log("Back button: default action");
            defaultAction();
        }
        else
        {
            Debug.Log("Back button: no action set");
        }
    }
}
