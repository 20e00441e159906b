/*
 * Writes the rank and XP numbers into the linked Text objects, skipping any link left unset, and
 * logs both.
 */
using UnityEngine;
using UnityEngine.UI;

public class XPRankCircle : MonoBehaviour
{
    public GameObject txtRank;
    public GameObject txtXP;

    public void InitiateHome(int fromXp, int toXp, int rank, int xp, bool animate)
    {
        if (txtRank != null)
            txtRank.GetComponent<Text>().text = rank.ToString();
        if (txtXP != null)
            txtXP.GetComponent<Text>().text = xp.ToString();
        Debug.Log("Rank " + rank + ", XP " + xp);
    }
}
