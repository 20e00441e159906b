/// <summary>
/// Names scene-change commands and who issued them. A SceneCommand pairs a command with its
/// referrer, which defaults to None, and GameData holds the current one.
/// </summary>
public enum SceneCommandEnum { None, LoadHomeScene, LoadGameSingle, LoadChallengeHome, LoadGameChallenge, LoadSettings, LoadLevelChallenge }

public enum SceneCommandReferrer { None, FromGameplay }

public class SceneCommand {
    public SceneCommandEnum Command;
    public SceneCommandReferrer commandReferrer;

    public SceneCommand(SceneCommandEnum command, SceneCommandReferrer referrer = SceneCommandReferrer.None) {
        Command = command;
        commandReferrer = referrer;
    }
}
