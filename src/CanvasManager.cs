/*
 * Builds the gem shop at run time and shows or hides it. The first ShowBuyGemModal call creates
 * the pnlBuyGems tree of buttons and cost texts, hands them to a Purchaser component and hooks
 * each button to one of its click handlers. Later calls reuse the panel, set the welcome-pack
 * section by the caller's tag and tell the Purchaser the shop was viewed.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CanvasManager : MonoBehaviour
{
    private GameObject pnlBuyGems;
    private GameObject pnlWelcomePack;

    // The gem shop is a scene object: it is built the first time in a scene and goes with the scene.
    public void ShowBuyGemModal(string from)
    {
        Debug.Log("Gem shop opened from " + from);
        // On the first call the new panel is already active, since new GameObjects start active,
        // and ShopViewTriggered is not called on this path.
        if (pnlBuyGems == null)
        {
            BuildGemShop();
            // Only the exact tag "WelcomePack" shows the welcome-pack section; any other source
            // hides it.
            pnlWelcomePack.SetActive(from == "WelcomePack");
            return;
        }
        pnlWelcomePack.SetActive(from == "WelcomePack");
        pnlBuyGems.SetActive(true);
        pnlBuyGems.GetComponent<Purchaser>().ShopViewTriggered();
    }

    public void HideBuyGemModal()
    {
        if (pnlBuyGems != null)
            pnlBuyGems.SetActive(false);
    }

    public void ShowRevivalMessage()
    {
        Debug.Log("Revived! The game continues.");
    }

    /// <summary>
    /// The six numbered pack buttons, the piggy-bank button and the two welcome-pack buttons each
    /// get a cost Text child, which is stored on the Purchaser. The remove-ads button gets no cost
    /// text, and the close button is not stored.
    /// </summary>
    private void BuildGemShop()
    {
        pnlBuyGems = new GameObject("pnlBuyGems");
        Purchaser shop = pnlBuyGems.AddComponent<Purchaser>();
        GameObject gemsPack = AddChild(pnlBuyGems, "pnlGemsPack");
        shop.pnlGemsPack = gemsPack;
        shop.btnBuyGemPack1 = AddButton(gemsPack, "btnBuyGemPack1", shop.BtnGemBuyPack1_Clicked);
        shop.btnBuyGemPack2 = AddButton(gemsPack, "btnBuyGemPack2", shop.BtnGemBuyPack2_Clicked);
        shop.btnBuyGemPack3 = AddButton(gemsPack, "btnBuyGemPack3", shop.BtnGemBuyPack3_Clicked);
        shop.btnBuyGemPack4 = AddButton(gemsPack, "btnBuyGemPack4", shop.BtnGemBuyPack4_Clicked);
        shop.btnBuyGemPack5 = AddButton(gemsPack, "btnBuyGemPack5", shop.BtnGemBuyPack5_Clicked);
        shop.btnBuyGemPack6 = AddButton(gemsPack, "btnBuyGemPack6", shop.BtnGemBuyPack6_Clicked);
        shop.txtGemCostPack1 = AddText(shop.btnBuyGemPack1, "txtGemCostPack1");
        shop.txtGemCostPack2 = AddText(shop.btnBuyGemPack2, "txtGemCostPack2");
        shop.txtGemCostPack3 = AddText(shop.btnBuyGemPack3, "txtGemCostPack3");
        shop.txtGemCostPack4 = AddText(shop.btnBuyGemPack4, "txtGemCostPack4");
        shop.txtGemCostPack5 = AddText(shop.btnBuyGemPack5, "txtGemCostPack5");
        shop.txtGemCostPack6 = AddText(shop.btnBuyGemPack6, "txtGemCostPack6");

        shop.pnlPiggyBank = AddChild(pnlBuyGems, "pnlPiggyBank");
        shop.txtGemCostPiggyBank = AddText(AddButton(shop.pnlPiggyBank, "btnBuyPiggyBank", shop.BtnGemBuyPiggyBank_Clicked), "txtGemCostPiggyBank");

        pnlWelcomePack = AddChild(pnlBuyGems, "pnlWelcomePack");
        shop.txtGemCostPack_S = AddText(AddButton(pnlWelcomePack, "btnBuyGemPack_S", shop.BtnGemBuyPack_S_Clicked), "txtGemCostPack_S");
        shop.txtGemCostPack_M = AddText(AddButton(pnlWelcomePack, "btnBuyGemPack_M", shop.BtnGemBuyPack_M_Clicked), "txtGemCostPack_M");

        shop.btnRemoveAds = AddButton(AddChild(pnlBuyGems, "pnlRemoveAds"), "btnRemoveAds", shop.BtnRemoveAds_Clicked);
        AddButton(pnlBuyGems, "btnCloseBuyGems", HideBuyGemModal);
    }

    /// <summary>
    /// worldPositionStays is false, so the child keeps its local position, rotation and scale under
    /// the parent.
    /// </summary>
    public static GameObject AddChild(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    /// <summary>
    /// Adds an Image as the button's graphic; the returned button object is what AddText then uses
    /// as a parent.
    /// </summary>
    private static GameObject AddButton(GameObject parent, string name, UnityAction onClick)
    {
        GameObject button = AddChild(parent, name);
        button.AddComponent<Image>();
        button.AddComponent<Button>().onClick.AddListener(onClick);
        return button;
    }

    private static GameObject AddText(GameObject parent, string name)
    {
        GameObject text = AddChild(parent, name);
        text.AddComponent<Text>();
        return text;
    }
}
