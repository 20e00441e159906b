/// <summary>
/// Holds two integer weights, one for rewarded-ad revivals and one for IAP revivals.
/// </summary>
public class RevivalProb {
    public int RewardedWeight;
    public int IapWeight;

    public RevivalProb(int rewardedWeight, int iapWeight) {
        RewardedWeight = rewardedWeight;
        IapWeight = iapWeight;
    }
}
