/// <summary>
/// Revival price kinds, and one offer's actual and assumed prices with an optional booster.
/// </summary>
public enum RevivalPriceType { Free, IAP, RewardedAd }

public class RevivalObject {
    public RevivalPriceType RevivalOfferPriceType;
    public int RevivalIAPPrice;
    public RevivalPriceType AssumedPriceType;
    public int AssumedIAPPrice;
    public BoosterName? OfferBundledBooster;
}
