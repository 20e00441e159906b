/*
 * Connects the player to Google Play Games, shows its leaderboard and sends the stored high score
 * to it. ShowLeaderBoard activates the platform and, when the local user is not yet authenticated,
 * authenticates first and then calls OnPlayerConnectedSaveThisState. That method records the
 * auto-connect status and submits the high score if it has not yet been sent. The submit callback
 * marks the score as sent. All of this state lives in GameData's current user prefs, which are
 * written back through IOManager after each change.
 */
using System;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;
public class GameCenterUtil:MonoBehaviour
{
	bool showLeaderboardTaskComplete;
	bool forceToShowLeaderboardWhenConnected = false;
	System.Action onGameCenterConnected;
	public void SubmitSinglePlayerScore(int score)
	{
		try
		{	
			Social.Active.ReportScore(score, Constants.LeaderboardGooglePlayID, (bool success) => {
				
				if(success)
				{
					Debug.Log( "GPGS Score Submission Success" );
					// The high score counts as sent only once a report of it has succeeded.
					if(score == GameData.SingleInstance.CurrentUserPref.UserHighScore)
					{
						GameData.SingleInstance.CurrentUserPref.UserHighScoreSentToServer = true;
						IOManager.SingleInstance.SaveUserPref(GameData.SingleInstance.CurrentUserPref);
					}
				}
				else
					Debug.Log( "GPGS Score Submission FAILED" );
			} );
		}
		catch(Exception ex)
		{
			Debug.LogException(ex);
		}
	}
	
	public void printSocialID()
	{
		Debug.Log("#### SYNC Social Id : "+Social.localUser.id);
	}
	
	public void ShowLeaderBoard()
	{
		try
		{
			Debug.Log("Trying to Show Leaderboard..");
			printSocialID();
			PlayGamesPlatform.DebugLogEnabled = true;
			PlayGamesPlatform.Activate();
			
			
		if (!Social.localUser.authenticated)
		{
			// The callback ignores the authentication result and runs both calls either way.
			// OnPlayerConnectedSaveThisState then checks authentication itself before submitting.
			Social.localUser.Authenticate((bool obj) => {
				Social.Active.ShowLeaderboardUI();
				OnPlayerConnectedSaveThisState();
			});
		}
		else
		{
			// This path skips OnPlayerConnectedSaveThisState, so no pending high score is
			// submitted here.
			Social.Active.ShowLeaderboardUI();
				
		}
		}
		catch(Exception ex)
		{
			Debug.LogException(ex);
		}
	}
	
	
	public void OnPlayerConnectedSaveThisState()
	{
		try
		{
			printSocialID();
						 
			// Writes and saves only when the status actually changes, avoiding a save on every
			// connect.
			if(GameData.SingleInstance.CurrentUserPref.GameCenterAutoConnectStatus != (int)INGAMEPOPUPSHOW.SHOWN)
			{
				GameData.SingleInstance.CurrentUserPref.GameCenterAutoConnectStatus = (int)INGAMEPOPUPSHOW.SHOWN;
				IOManager.SingleInstance.SaveUserPref(GameData.SingleInstance.CurrentUserPref);
			}
			
			Debug.Log("Checking if highscore already submitted to server..  : "+GameData.SingleInstance.CurrentUserPref.UserHighScoreSentToServer);
			// Submits until a report succeeds; the report's callback sets the stored flag, so a
			// failed report is tried again at the next connect.
			if (!GameData.SingleInstance.CurrentUserPref.UserHighScoreSentToServer && Social.localUser.authenticated)
			{	
				Debug.Log("Submitting highscore...");
				SubmitSinglePlayerScore(GameData.SingleInstance.CurrentUserPref.UserHighScore);
				
				// The sent flag is not set here; it changes later, inside the report callback.
				GameData.SingleInstance.CurrentUserPref.GameCenterAutoConnectStatus = (int)INGAMEPOPUPSHOW.SHOWN;
				IOManager.SingleInstance.SaveUserPref(GameData.SingleInstance.CurrentUserPref);
			}
			else
			{
				Debug.Log("Did not submit, Local user state: "+Social.Active.localUser.state);
			}
			
		}
		catch(Exception ex)
		{Debug.LogException(ex);}
	}
	
	
		
	
	public void RateClicked()
	{
		Application.OpenURL(GameData.SingleInstance.GameRateUrlUnified);
	}
}
