using UnityEngine;

public class GuiEventListener : MonoBehaviour
{
    private GameObject gameCenter;

    public GameObject ScriptGameObjectGameCenter
    {
        get
        {
            // Cached once found. Looked up again while null, e.g. after the object is destroyed.
            if (gameCenter == null)
            {
                GameCenterUtil util = FindObjectOfType<GameCenterUtil>();
                gameCenter = util != null ? util.gameObject : GameObject.Find("GameCenter");
            }
            return gameCenter;
        }
    }
}
