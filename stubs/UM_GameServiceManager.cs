// Stand-in for Ultimate Mobile's game service manager: IsConnected mirrors Social.localUser.authenticated.
public class UM_GameServiceManager
{
    public static readonly UM_GameServiceManager Instance = new UM_GameServiceManager();

    public bool IsConnected { get { return UnityEngine.Social.localUser.authenticated; } }
}
