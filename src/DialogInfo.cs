/*
 * Writes the message into the dialog's txtMessage child Text and logs it.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogInfo : Dialog
{
    public void SetText(string text)
    {
        transform.Find("txtMessage").GetComponent<Text>().text = text;
        Debug.Log("[Dialog] " + text);
    }
}
