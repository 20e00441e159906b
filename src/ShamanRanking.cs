/*
 * Shows the user pref's shaman rank as "Mask <rank>" on txtMask when that field is set, and logs
 * it with the UI tag given through SetForUI.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShamanRanking : MonoBehaviour
{
    public GameObject txtMask;
    private string ui = string.Empty;

    public void SetForUI(string where)
    {
        ui = where;
    }

    public void WearMask()
    {
        int rank = GameData.SingleInstance.CurrentUserPref.ShamanRank;
        if (txtMask != null)
            txtMask.GetComponent<Text>().text = "Mask " + rank;
        Debug.Log("Shaman (" + ui + ") wears the mask of rank " + rank);
    }
}
