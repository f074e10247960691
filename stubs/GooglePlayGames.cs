// Stand-in for the Play Games sign-in and leaderboard service (GooglePlayGames) and the Play
// services types its interface files name (Com.Google.Android.Gms). Sign-in always says yes;
// reported scores are kept per board, the best one, and the board is shown with them.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
        public readonly Dictionary<string, long> Scores = new Dictionary<string, long>();

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser { get { return this; } }

        public void Authenticate(Action<bool> callback)
        {
            Engine.Print("signed in");
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Scores[board] = Math.Max(score, Scores.GetValueOrDefault(board));
            Engine.Print("score " + score + " reported to " + board);
            callback(true);
        }

        public void ShowLeaderboardUI()
        {
            foreach (string board in Scores.Keys) ShowLeaderboardUI(board);
        }

        public void ShowLeaderboardUI(string board)
        {
            Engine.Print("leaderboard " + board + ": " + Scores.GetValueOrDefault(board));
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum CommonStatusCodes { Success = 0, Error = 13 }
    public class PlayerStats { }
}

namespace GooglePlayGames.Native.PInvoke
{
    public class PlatformConfiguration { }
}

namespace Com.Google.Android.Gms.Common.Api
{
    public class Status { }
    public class PendingResult<R> { }
    public class GoogleApiClient { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class PlayerStats { }
    public class Stats_LoadPlayerStatsResultObject { }
}
