/// <summary>
/// An empty class with no fields or members, so it carries no data.
/// </summary>
public class DailyReward {
}
