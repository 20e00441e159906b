public class DailyReward {
}
