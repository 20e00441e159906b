/// <summary>
/// Panel names that UILoader.PushDialog compares against; they are mutable static fields, not
/// constants.
/// </summary>
public static class UIPrefabs
{
    public static string panelInfo = "panelInfo";
    public static string panelPolicyUpdate = "panelPolicyUpdate";
    public static string panelRate = "panelRate";
    public static string panelTutorialSkinSelect = "panelTutorialSkinSelect";
}
