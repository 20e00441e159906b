using UnityEngine;

/// <summary>
/// Has no behaviour of its own; Update is empty.
/// </summary>
public class LobbyScene : MonoBehaviour {

	// Update is called once per frame
	void Update () {
	
	}
}
