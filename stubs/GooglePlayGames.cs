// Stand-in for the Play Games sign-in and leaderboard service: no account and no server. Activated,
// it signs the player in on the next frame (unless the host has set refuseSignIn), keeps the scores
// reported to each board and loads the achievements it holds, none at first.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static bool DebugLogEnabled;

        /// <summary>
        /// Set by the host: while true, sign-in is refused.
        /// </summary>
        public static bool refuseSignIn;

        public static PlayGamesPlatform Instance { get; private set; }

        public readonly Dictionary<string, List<long>> scores = new Dictionary<string, List<long>>();
        public readonly List<IAchievement> achievements = new List<IAchievement>();
        public int leaderboardShown;
        public int achievementsShown;

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            Instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser
        {
            get { return this; }
        }

        public bool authenticated { get; private set; }

        public string userName
        {
            get { return authenticated ? "Player" : ""; }
        }

        public Texture2D image { get; } = new Texture2D();

        /// <summary>
        /// Answers on the next frame, as the service does.
        /// </summary>
        public void Authenticate(Action<bool, string> callback)
        {
            Engine.Later(() =>
            {
                authenticated = !refuseSignIn;
                callback(authenticated, authenticated ? "signed in" : "sign-in refused");
            });
        }

        public void SignOut()
        {
            authenticated = false;
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (authenticated)
            {
                if (!scores.ContainsKey(board))
                    scores[board] = new List<long>();
                scores[board].Add(score);
            }
            callback(authenticated);
        }

        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            callback(achievements.ToArray());
        }

        public void ShowLeaderboardUI()
        {
            leaderboardShown++;
        }

        public void ShowAchievementsUI()
        {
            achievementsShown++;
        }
    }
}
