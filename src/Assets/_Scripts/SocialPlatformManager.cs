/*
 * Keeps one persistent instance that activates the Google Play Games platform on start and signs
 * the user in, then reports leaderboard scores and achievement unlocks. Report calls do nothing
 * while the user is not authenticated, whereas the two UI entry points start a sign-in instead.
 * The score helpers scale a value by a power of ten before reporting. The achievement helpers map
 * a boss or a stage number to a fixed achievement id and report full progress.
 */
using System.Text;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class SocialPlatformManager : MonoBehaviour
{

    /// <summary>
    /// Returns the instance set in Awake, which is null until one has run Awake; the setter is
    /// empty, so assigning to it does nothing.
    /// </summary>
    public static SocialPlatformManager Instance
    {
        get
        {
            return sInstance;
        }
        private set { }
    }

    private static SocialPlatformManager sInstance = null;

    public const string BEST_SCORE_LEADER_BOARD = "LEADERBOARD_ID_PLACEHOLDER";
    public const string ACHIEVEMENT_CLEARBOSS_PROTEIN = "ACHIEVEMENT_ID_PLACEHOLDER_1";
    public const string ACHIEVEMENT_CLEARBOSS_GUNSLINGER = "ACHIEVEMENT_ID_PLACEHOLDER_2";
    public const string ACHIEVEMENT_BESTSTAGE_10 = "ACHIEVEMENT_ID_PLACEHOLDER_3";
    public const string ACHIEVEMENT_BESTSTAGE_50 = "ACHIEVEMENT_ID_PLACEHOLDER_4";
    public const string ACHIEVEMENT_BESTSTAGE_100 = "ACHIEVEMENT_ID_PLACEHOLDER_5";

    private StringBuilder sb = new StringBuilder();

	void Awake() {
		// The first instance survives scene loads; any later copy, for example from reloading its
		// scene, destroys its own GameObject.
		if(sInstance == null) {
			sInstance = this;
			DontDestroyOnLoad(gameObject);
		} else {
			Destroy(gameObject);
		}
	}

    void Start()
    {
        PlayGamesClientConfiguration clientConfig = new PlayGamesClientConfiguration.Builder().Build();

        //Initialize and activate platform
        PlayGamesPlatform.Activate();

		
        // The sign-in result is only logged; nothing retries after a failure.
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    Debug.Log("GPGS Login yesyes");
                }
                else
                {
                    Debug.Log("GPGS Login nonono");
                }
            });
        }
    }

    void HandleAuthenticated(bool success)
    {
        if (success)
        {
            Debug.Log("**** Handle Authenticated Success" + success);
        }
        else
        {
            Debug.Log("**** Handle Authenticated FAILED" + success);
        }
    }

    public void StageReport(int score)
    {
        LeaderBoardReport(score);
    }

    /// <summary>
    /// Multiplies by ten to the power demical, then truncates to long. For example, 12.345 with
    /// demical 2 reports 1234.
    /// </summary>
    public void LeaderBoardReport(float score, int demical = 0)
    {
        int p = 1;
        for (int i = 0; i < demical; ++i)
        {
            p *= 10;
        }
        Debug.Log("LeaderBoard Report Score: " + score);
        ReportLeaderBoardScore(BEST_SCORE_LEADER_BOARD, (long)(score * p));
    }

	/// <summary>
	/// Integer overload: 7 with demical 1 reports 70. StageReport lands here with demical 0.
	/// </summary>
	public void LeaderBoardReport(int score, int demical = 0)
	{
		int p = 1;
		for (int i = 0; i < demical; ++i)
		{
			p *= 10;
		}
		Debug.Log("LeaderBoard Report Score: " + score);
		ReportLeaderBoardScore(BEST_SCORE_LEADER_BOARD, score * p);
	}

	/// <summary>
	/// While the user is unauthenticated the score is dropped, not queued.
	/// </summary>
	public void ReportLeaderBoardScore(string leaderboardID, long score)
    {
        if (Social.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.ReportScore(score, leaderboardID,
                (bool success) => {
                    if (success)
                    {
                        Debug.Log("****GoogleplayService Leaderboard Report Success****");
                    }
                    else
                    {
                        Debug.Log("****GoogleplayService Leaderboard Report Failed****");
                    }
                });
        }
    }

    public void ClearBossAchievement(EEnemy id)
    {
        string key = string.Empty;
        // Only the Protein and Gunslinger bosses map to an achievement; any other id leaves key
        // empty and returns without reporting.
        switch (id)
        {
            case EEnemy.Protein:
                key = ACHIEVEMENT_CLEARBOSS_PROTEIN;
                break;
            case EEnemy.Gunslinger:
                key = ACHIEVEMENT_CLEARBOSS_GUNSLINGER;
                break;
        }

        if(key == string.Empty)
        {
            return;
        }
        ReportAchievementProgress(key, 100.0f);
    }

    public void BestStageAchievement(int num)
    {
        string key = string.Empty;
        // Only the exact stages 10, 50 and 100 unlock anything; for example, 51 reports nothing,
        // so callers must pass these values exactly.
        switch (num)
        {
            case 10:
                key = ACHIEVEMENT_BESTSTAGE_10;
                break;
            case 50:
                key = ACHIEVEMENT_BESTSTAGE_50;
                break;
            case 100:
                key = ACHIEVEMENT_BESTSTAGE_100;
                break;
        }
        if(key == string.Empty)
        {
            return;
        }
        ReportAchievementProgress(key, 100.0f);

    }

    /// <summary>
    /// Progress 100 marks the achievement complete; the callback ignores the result.
    /// </summary>
    public void ReportAchievementProgress(string achievementId, double progress)
    {
        if (Social.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.ReportProgress(achievementId, progress,
                (bool success) => {
                });
        }
    }

    void HandleAchieVEmentReported(bool success)
    {
        if (success)
        {
            Debug.Log("**** HandleAchieVEmentReported Success" + success);

        }
        else
        {
            Debug.Log("**** HandleAchieVEmentReported FAILED" + success);
        }
    }

    void HandleProgressReported(bool success)
    {
    }

    /// <summary>
    /// An unauthenticated tap starts sign-in instead of opening the UI, so the user has to tap
    /// again once signed in.
    /// </summary>
    public void ShowAchievements()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        }
        else
        {
            Social.localUser.Authenticate(HandleAuthenticated);
        }
    }

    /// <summary>
    /// Behaves like ShowAchievements: when unauthenticated it signs in rather than showing the
    /// board.
    /// </summary>
    public void ShowLeaderBoard()
    {
        if(Social.localUser.authenticated)
        {
            Social.ShowLeaderboardUI();
        }
        else
        {
            Social.localUser.Authenticate(HandleAuthenticated);
        }
    }
}
