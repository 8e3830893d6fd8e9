// Stand-in for Google Play Games Services: sign-in, leaderboards, achievements and events for one
// local player, kept in memory, among other players' scores that a test sets. Like the real service
// it answers on a later frame, never inside the call; signed out, it answers false or with no data.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Events;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser, IEventsClient
    {
        class Achievement : IAchievement
        {
            public string id { get; set; }
            public bool completed { get; set; }
            public int steps;
        }

        class Score : IScore
        {
            public long value { get; set; }
            public string formattedValue => value.ToString();
            public int rank { get; set; }
        }

        static PlayGamesPlatform instance;

        readonly Dictionary<string, long> boards = new Dictionary<string, long>();
        readonly Dictionary<string, Achievement> achievements = new Dictionary<string, Achievement>();

        /// <summary>Each event's count, as the service keeps it.</summary>
        public readonly Dictionary<string, ulong> EventCounts = new Dictionary<string, ulong>();

        /// <summary>Other players' scores, on every leaderboard.</summary>
        public readonly List<long> OtherScores = new List<long>();

        public static PlayGamesPlatform Instance => instance ?? (instance = new PlayGamesPlatform());

        internal static void Reset() => instance = null;

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser => this;
        public bool authenticated { get; private set; }
        public IEventsClient Events => this;

        /// <summary>
        /// Sign-in here always succeeds on the next frame; the real service can fail or be
        /// cancelled and then answers false.
        /// </summary>
        public void Authenticate(Action<bool> callback) => Engine.Later(() =>
        {
            authenticated = true;
            callback(true);
        });

        public void SignOut() => authenticated = false;

        void Answer(Action<bool> callback, Action work) => Engine.Later(() =>
        {
            if (authenticated) work();
            callback?.Invoke(authenticated);
        });

        Achievement Told(string id) =>
            achievements.TryGetValue(id, out Achievement a) ? a : achievements[id] = new Achievement { id = id };

        public void ReportScore(long score, string board, Action<bool> callback) => Answer(callback, () =>
        {
            if (!boards.TryGetValue(board, out long best) || score < best) boards[board] = score;
        });

        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback) =>
            Answer(callback, () => Told(achievementID).steps += steps);

        public void ReportProgress(string achievementID, double progress, Action<bool> callback) =>
            Answer(callback, () => Told(achievementID).completed |= progress >= 100);

        public void LoadAchievements(Action<IAchievement[]> callback) =>
            Engine.Later(() => callback(authenticated ? achievements.Values.ToArray() : new IAchievement[0]));

        /// <summary>
        /// Only the board id and rowCount are used; start, collection and timeSpan are ignored,
        /// while the real service selects rows by them.
        /// </summary>
        public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection,
            LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback) => Engine.Later(() =>
        {
            var data = new LeaderboardScoreData();
            if (authenticated && boards.TryGetValue(leaderboardId, out long best))
            {
                long[] all = OtherScores.Append(best).OrderBy(v => v).ToArray();
                data.PlayerScore = new Score { value = best, rank = Array.IndexOf(all, best) + 1 };
                data.Scores = all.Take(rowCount).Select((v, i) => (IScore)new Score { value = v, rank = i + 1 }).ToArray();
                data.ApproximateCount = (ulong)all.Length;
            }
            callback(data);
        });

        public void IncrementEvent(string eventId, uint stepsToIncrement)
        {
            if (!authenticated) return;
            EventCounts.TryGetValue(eventId, out ulong count);
            EventCounts[eventId] = count + stepsToIncrement;
        }

        /// <summary>
        /// Writes a log line instead of opening the leaderboard screen that the real platform
        /// shows.
        /// </summary>
        public void ShowLeaderboardUI(string leaderboardId)
        {
            if (authenticated) Debug.Log("Leaderboard " + leaderboardId + ": " + (boards.TryGetValue(leaderboardId, out long best) ? best.ToString() : "-"));
        }

        public void ShowAchievementsUI()
        {
            if (!authenticated) return;
            foreach (Achievement a in achievements.Values) Debug.Log("Achievement " + a.id + ": " + (a.completed ? "unlocked" : a.steps + " steps"));
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardStart { TopScores, PlayerCentered }

    public enum LeaderboardCollection { Public }

    public enum LeaderboardTimeSpan { AllTime }

    public class LeaderboardScoreData
    {
        public IScore[] Scores { get; internal set; } = new IScore[0];
        public ulong ApproximateCount { get; internal set; }
        public IScore PlayerScore { get; internal set; }
    }
}

namespace GooglePlayGames.BasicApi.Events
{
    public interface IEventsClient
    {
        void IncrementEvent(string eventId, uint stepsToIncrement);
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Empty here, unlike the real interface, which declares the saved-game calls.
    /// </summary>
    public interface ISavedGameClient
    {
    }
}
