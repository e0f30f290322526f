/*
 * Wraps Google Play Games sign-in, leaderboard, achievements and score reporting through Unity's
 * Social API on a persistent object. InitializeGPGS configures and activates PlayGamesPlatform,
 * then attempts sign-in one second later. The result goes to LoginCallBackGPGS, which sets bLogin,
 * forwards the result to the stored login_Result callback and, on success, loads achievements two
 * seconds later. Loginout and ShowLeaderBoard initialize on first use and otherwise act on the
 * current authentication state. useGooglePlayGame gates the leaderboard, the achievement UI and
 * score reporting.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GooglePlayGame : MonoBehaviourSingleton<GooglePlayGame>
{
    public bool useGooglePlayGame = true;

	/// <summary>
	/// Set in InitializeGPGS before sign-in is attempted; Loginout and ShowLeaderBoard use it to
	/// decide whether to initialize first.
	/// </summary>
	bool initGooglePlayGame = false;

    /// <summary>
    /// Mirrors the last sign-in result and is cleared on sign-out. The methods here check
    /// Social.localUser.authenticated rather than this value.
    /// </summary>
    public bool bLogin { get; set; }

    void Start ()
    {
        DontDestroyOnLoad(this.gameObject);
	}

    /// <summary>
    /// Callback from the latest LoginGPGS call. LoginCallBackGPGS invokes it on every later
    /// authentication result until ClearCallback runs.
    /// </summary>
    Action<bool> login_Result;

    public void ClearCallback()
    {
        login_Result = null;
    }

    /// <summary>
    /// Resets bLogin, builds a default client configuration and activates Play Games as
    /// Social.Active, which the PlayGamesPlatform casts in LogoutGPGS and Loginout rely on.
    /// </summary>
    public void InitializeGPGS(Action<bool> callback)
    {
        bLogin = false;

        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
            .Build();


        GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);
        // recommended for debugging:
        GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
        // Activate the Google Play Games platform
        GooglePlayGames.PlayGamesPlatform.Activate();

        Debug.Log("PilayGamesPlatform Init ");

        initGooglePlayGame = true;

        StartCoroutine(Login(callback));           
    }

    /// <summary>
    /// The one-second wait separates the sign-in attempt from platform activation.
    /// </summary>
    IEnumerator Login(Action<bool> result)
    {
        yield return new WaitForSeconds(1f);

        LoginGPGS(result);
    }

    /// <summary>
    /// If the user is already signed in, reports true at once without calling Authenticate, so
    /// neither bLogin nor the achievement cache is refreshed on that path.
    /// </summary>
    public void LoginGPGS(Action<bool> result)
    {
        login_Result = result;

        if (Social.localUser.authenticated == false)
            Social.localUser.Authenticate(LoginCallBackGPGS);
        else
        {
            if (login_Result != null)
                login_Result(true);
        }
    }

    /// <summary>
    /// Shared result handler for every Authenticate call in this class.
    /// </summary>
    public void LoginCallBackGPGS(bool result, string str)
    {
        bLogin = result;
        Debug.Log("LoginCallBackGPGS " + result + " " + str);

        if (login_Result != null)
            login_Result(result);


        if (result == true)
            StartCoroutine(LoadAchievements());
    }

    public void LogoutGPGS()
    {
        if (Social.localUser.authenticated)
        {
            PlayGamesPlatform activeInstance = (PlayGamesPlatform)Social.Active;
            activeInstance.SignOut();
            bLogin = false;
        }
    }

    /// <summary>
    /// Toggles sign-in: signs out if signed in, otherwise signs in. Before the first
    /// initialization, it initializes instead.
    /// </summary>
    public void Loginout()
    {
        if (initGooglePlayGame)
        {
            if (Social.localUser.authenticated)
            {
                PlayGamesPlatform activeInstance = (PlayGamesPlatform)Social.Active;
                activeInstance.SignOut();
                bLogin = false;
            }
            else
            {
                Social.localUser.Authenticate(LoginCallBackGPGS);
            }
        }
        else
        {
            // The first sign-in attempt is the sign-in asked for; a refused one is tried once more.
            InitializeGPGS((bool result) =>
            {
                // Clearing first keeps the retry below, which reports through LoginCallBackGPGS,
                // from invoking this lambda a second time.
                ClearCallback();
                if (Social.localUser.authenticated == false)
                {
                    Social.localUser.Authenticate(LoginCallBackGPGS);
                }
            });
        }
    }

    /// <summary>
    /// Returns null when the user is not signed in.
    /// </summary>
    public Texture2D GetImageGPGS()
    {
        if (Social.localUser.authenticated)
        {
            return Social.localUser.image;
        }
        return null;
    }

    public string GetNameGPGS()
    {
        if (Social.localUser.authenticated)
           return Social.localUser.userName;
        return null;
    }

    public void ShowLeaderBoard()
    {
        if (useGooglePlayGame == false)
            return;

        if (initGooglePlayGame)
        {
            if (Social.localUser.authenticated)
            {
                Social.ShowLeaderboardUI();
            }
            else
            {
                Social.localUser.Authenticate(LoginCallBackGPGS);
            }
        }
        else
        {
            // Runs once the first sign-in attempt has reported; the leaderboard opens only if it
            // succeeded, and a refused sign-in is tried once more.
            InitializeGPGS((bool result) =>
            {
                // Cleared for the same reason as in Loginout: the retry reports through
                // LoginCallBackGPGS.
                ClearCallback();
                if (Social.localUser.authenticated)
                {
                    Social.ShowLeaderboardUI();
                }
                else
                {
                    Social.localUser.Authenticate(LoginCallBackGPGS);
                }
            });
        }
    }

    public void ShowAchievementUI()
    {
        if (useGooglePlayGame == false)
            return;

        Social.ShowAchievementsUI();
    }

    IAchievement[] achievementData;
    /// <summary>
    /// Waits two seconds after sign-in, then caches the achievements. An empty result leaves any
    /// earlier cache unchanged.
    /// </summary>
    IEnumerator LoadAchievements()
    {
        yield return new WaitForSeconds(2f);

        Social.LoadAchievements(achievements =>
        {
            if (achievements.Length == 0)
            {
                Debug.Log("No achievements returned");
            }
            else
            {
                achievementData = achievements;
            }
        });
    }

    public void SpecialShowLeaderBoard()
    {
    }

    /// <summary>
    /// Returns silently when disabled or not signed in; only a successful report is logged.
    /// </summary>
    public void SendBoardScore(long score)
    {
        if (useGooglePlayGame == false)
            return;

        if (Social.localUser.authenticated == false)
            return;
        

        Social.ReportScore(score, "LEADERBOARD_ID", (bool success) => {
            if (success)
            {
                Debug.Log("ReportScore");
            }
        });
    }

    public void SetAchievemntGame(int score)
    {
    }

    const string saveFileName = "jumpingninja_groth_save";
    int saveLoadType = 0;
    
    public string loadedData { get; private set; }

    /// <summary>
    /// UTF-8 conversion between strings and byte arrays, paired with BytesToString below.
    /// </summary>
    byte[] StringToBytes(string stringToConvert)
    {
        return System.Text.Encoding.UTF8.GetBytes(stringToConvert);
    }

    string BytesToString(byte[] bytes)
    {
        return System.Text.Encoding.UTF8.GetString(bytes);
    }
}
