/*
 * Keeps one persistent SocialManager and wraps Unity's Social API for Google Play Games sign-in,
 * profile lookup, achievements and leaderboards. Login configures and activates the Play Games
 * platform, then starts an asynchronous sign-in. Its result arrives in AuthenticateHandler, which
 * sets m_bLoginFlag and m_bConnectCompleteFlag. The show and report methods act only while
 * m_bLoginFlag is true, while the profile getters check Social.localUser.authenticated directly.
 * Where a method switches on the social type, only the GooglePlay case does any work.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace TorsaZa
{
public class SocialManager : MonoBehaviour
{
    /// <summary>
    /// Cached singleton, filled on the first read of instance.
    /// </summary>
    private static SocialManager _instance = null;

    /// <summary>
    /// Set from the sign-in result by AuthenticateHandler and cleared by Initialize; it gates the
    /// achievement and leaderboard calls.
    /// </summary>
    public bool m_bLoginFlag = false;
    /// <summary>
    /// Becomes true once a sign-in attempt has returned, whether it succeeded or not, so a caller
    /// can wait on it and then read m_bLoginFlag.
    /// </summary>
    public bool m_bConnectCompleteFlag = false;

    public bool ShadowSaveFlag = false;

    /// <summary>
    /// Returns a SocialManager already in the scene if there is one; otherwise it creates one on a
    /// new GameObject that is kept across scene loads.
    /// </summary>
    public static SocialManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<SocialManager>();
                if (_instance == null)
                {
                    var go = new GameObject("SocialManager");
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<SocialManager>();
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// Clears the login flag so the gated calls stay off until a later sign-in succeeds; the chosen
    /// social type selects no further work.
    /// </summary>
    public void Initialize(DefineEnum.SocialType eSocialType = DefineEnum.SocialType.GooglePlay)
    {
        m_bLoginFlag = false;

        switch (eSocialType)
        {
            case DefineEnum.SocialType.GooglePlay:
                break;
            case DefineEnum.SocialType.GameCenter:
                break;
            case DefineEnum.SocialType.Facebook:
                break;
            case DefineEnum.SocialType.Kakao:
                break;
        }
    }

    public void InitializeCallback()
    {

    }


    public void Login(DefineEnum.SocialType eSocialType = DefineEnum.SocialType.GooglePlay)
    {
        switch (eSocialType)
        {
            case DefineEnum.SocialType.GooglePlay:
                // Signing out first keeps an earlier session from carrying into this attempt. The
                // configuration asks for no server auth code. Activate runs after
                // InitializeInstance and before Authenticate, so that Social.localUser goes to
                // Play Games rather than Unity's default platform.
                GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
                GooglePlayGames.BasicApi.PlayGamesClientConfiguration Configuration 
                    = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder().RequestServerAuthCode(false)
                    .Build();
                GooglePlayGames.PlayGamesPlatform.InitializeInstance(Configuration);
                GooglePlayGames.PlayGamesPlatform.Activate();
                Debug.Log("TelviNo Login Start");
                // Authentication is asynchronous: this returns at once and the outcome arrives
                // later in AuthenticateHandler.
                Social.localUser.Authenticate(AuthenticateHandler);
                break;
            case DefineEnum.SocialType.GameCenter:
                break;
            case DefineEnum.SocialType.Facebook:
                break;
            case DefineEnum.SocialType.Kakao:
                break;
        }
    }

    public void Logout(DefineEnum.SocialType eSocialType = DefineEnum.SocialType.GooglePlay)
    {
        switch (eSocialType)
        {
            case DefineEnum.SocialType.GooglePlay:
                if (Social.localUser.authenticated == true)
                {
                }
                break;
            case DefineEnum.SocialType.GameCenter:
                break;
            case DefineEnum.SocialType.Facebook:
                break;
            case DefineEnum.SocialType.Kakao:
                break;
        }
    }

    /// <summary>
    /// Callback for Authenticate: records success or failure in m_bLoginFlag, then marks the
    /// attempt finished in both cases. The error message is not read.
    /// </summary>
    void AuthenticateHandler(bool result, string errorMessage)
    {
        if(result == true)
        {
            Debug.Log("TelviNo Login Success");
            m_bLoginFlag = true;
        }
        else
        {
            Debug.Log("TelviNo Login Failed");
            m_bLoginFlag = false;
        }
        m_bConnectCompleteFlag = true;
    }



    public Texture2D GetProfileImage(DefineEnum.SocialType eSocialType = DefineEnum.SocialType.GooglePlay)
    {
        switch (eSocialType)
        {
            case DefineEnum.SocialType.GooglePlay:
                // Returns the signed-in user's image, or null when no one is authenticated or the
                // type isn't GooglePlay; this tests the platform's authenticated state rather than
                // m_bLoginFlag.
                if (Social.localUser.authenticated == true)
                {
                    return Social.localUser.image;
                }
                else
                    return null;
            case DefineEnum.SocialType.GameCenter:
                break;
            case DefineEnum.SocialType.Facebook:
                break;
            case DefineEnum.SocialType.Kakao:
                break;
        }

        return null;
    }

    public string GetProfileName(DefineEnum.SocialType eSocialType = DefineEnum.SocialType.GooglePlay)
    {
        switch (eSocialType)
        {
            case DefineEnum.SocialType.GooglePlay:
                // Same rule as GetProfileImage: the user name only while authenticated, otherwise
                // null.
                if (Social.localUser.authenticated == true)
                {
                    return Social.localUser.userName;
                }
                else
                    return null;
            case DefineEnum.SocialType.GameCenter:
                break;
            case DefineEnum.SocialType.Facebook:
                break;
            case DefineEnum.SocialType.Kakao:
                break;
        }

        return null;
    }

    public void ShowAchievement(DefineEnum.SocialType eSocialType = DefineEnum.SocialType.GooglePlay)
    {
        switch (eSocialType)
        {
            case DefineEnum.SocialType.GooglePlay:
                // Opens the platform's achievement UI only after a successful Login.
                if (m_bLoginFlag == true)
                {
                    Social.ShowAchievementsUI();
                }
                break;
            case DefineEnum.SocialType.GameCenter:
                break;
            case DefineEnum.SocialType.Facebook:
                break;
            case DefineEnum.SocialType.Kakao:
                break;
        }
    }

    public void ShowLeaderboard(DefineEnum.SocialType eSocialType = DefineEnum.SocialType.GooglePlay)
    {
        switch (eSocialType)
        {
            case DefineEnum.SocialType.GooglePlay:

                if (m_bLoginFlag == true)
                {
                    Social.ShowLeaderboardUI();
                }
                break;
            case DefineEnum.SocialType.GameCenter:
                break;
            case DefineEnum.SocialType.Facebook:
                break;
            case DefineEnum.SocialType.Kakao:
                break;
        }
    }

    public void SetLeaderBoardScore(string key, int score)
    {
        if (m_bLoginFlag == true)
        {
            // The int score is widened to the long that ReportScore takes, and key is the
            // leaderboard id. Nothing is sent unless signed in, and the result is only logged.
            Social.ReportScore((long)score, key, callbackLeaderBoard);
        }
    }

    void callbackLeaderBoard(bool result)
    {
        Debug.Log("TelviNo Leaderboard Report : " + result);
    }


    public void SetAchievement(string Key, DefineEnum.SocialType eSocialType = DefineEnum.SocialType.GooglePlay)
    {
        if (m_bLoginFlag == true)
        {
            // Progress 100 reports the achievement as fully unlocked.
            Social.ReportProgress(Key, 100, callbackAchievement);
        }
    }

    void callbackAchievement(bool result)
    {
        Debug.Log("TelviNo Achievement Report : " + result);
    }
}
}
