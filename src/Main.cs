using UnityEngine;

public class Main : MonoBehaviour
{
    public GameObject FingerGesturesScript;

    // The game scene's revival popup, made hidden by GameStart.
    public RevivalManager RevivalPopup { get; set; }

    // The board game's hand-off at a game over: the score goes to the revival offer.
    public void GameOver(string score)
    {
        GameData.SingleInstance.CurrentScore = int.Parse(score);
        RevivalPopup.gameObject.SetActive(true);
        RevivalPopup.SetupRevivalPopup();
    }
}
