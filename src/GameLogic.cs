public class GameLogic {
    private static GameLogic singleInstance;
    public static GameLogic SingleInstance { get { if (singleInstance == null) singleInstance = new GameLogic(); return singleInstance; } }

    public bool isRevival;
    /// <summary>
    /// Three states. Declining revival sets true, continuing after revival sets null.
    /// </summary>
    public bool? levelOver;
}
