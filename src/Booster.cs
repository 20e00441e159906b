/// <summary>
/// Names the three booster kinds, and holds one booster's unlock flag and owned count.
/// </summary>
public enum BoosterName { CleanBoard, CleanColor, BlowingBrick }

public class Booster {
    public BoosterName BoosterName;
    public bool Unlocked;
    public int Count;

    public Booster() { }

    public Booster(BoosterName name) {
        BoosterName = name;
    }
}
