/*
 * Connects the game to Google Play Games and its leaderboard. Start runs init, which builds a
 * default client configuration and activates the Play Games platform so that the later Social
 * calls go through it. Sign-in and leaderboard calls therefore depend on init having run. A
 * successful signin leads straight into ShowLeaderBoard, which reports the level XP as the score
 * before opening the leaderboard UI.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class Config : MonoBehaviour {

	public int Score;
	void Start () {
		this.init();
	}

	public void init()
	{
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
		PlayGamesPlatform.InitializeInstance(config);
		PlayGamesPlatform.Activate ();
	}
    
	public void signin()
	{
		Social.localUser.Authenticate ((bool success)=>{
			if(success)
			{
				ShowLeaderBoard();
			}
			else
			{
				Debug.Log("Error Sign-in to LeaderBoard");
			}
		});
	}
    
    public static void signinFromMainMenu()
    {
        Social.localUser.Authenticate((bool success) => {
            if (success)
            {
                SingletonForScripts<GAManager>.Instance.LogDesignEvent("MainMenu:SigninSuccess");
            }
            else
            {
                Debug.Log("Error Sign-in to LeaderBoard");
            }
        });
    }

    public static void UpdateScore() {
        Social.ReportScore((int)UserPrefs.CurrentLevelXP, "LEADERBOARD_ID", (bool success) => {
            if (success)
            {
            }
        });
	}


	public void ShowLeaderBoard()
	{
        SingletonForScripts<GAManager>.Instance.LogDesignEvent("MainMenu:LeaderBoard");
        // Without an authenticated user, nothing is reported or shown; only the analytics event is
        // logged.
        if (Social.localUser.authenticated)
        {
            UpdateScore();
            PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID");
		}
	}
}
