/*
 * Reports achievements, events and leaderboard scores to Google Play Games, and skips the report
 * whenever the local user isn't signed in. The two arrays hold 34 leaderboard ids each by level
 * position: index 0 has leaderboard__1 and leaderboard__1_2, and index 33 has the ones ending in
 * 34. Achievement progress goes into PlayerPrefs before any report and is deleted only in the
 * success callback, so it outlives a signed-out session or a failed report. Events and scores
 * store nothing and are lost while signed out.
 */
using GooglePlayGames;
using UnityEngine;

/// <summary>
/// Достижения, события и таблицы лидеров Google Play Games.
/// Пока игрок не подключён, прогресс копится в PlayerPrefs под id ачивки (шаги или -1 за разблокировку),
/// MenuManager.UpdateAchive отправляет его позже.
/// </summary>
public static class Achive
{
    /// <summary>
    /// Таблицы смертей по уровням
    /// </summary>
    public static readonly string[] Levels =
    {
        GPGSIds.leaderboard__1,
        GPGSIds.leaderboard__2,
        GPGSIds.leaderboard__3,
        GPGSIds.leaderboard__4,
        GPGSIds.leaderboard__5,
        GPGSIds.leaderboard__6,
        GPGSIds.leaderboard__7,
        GPGSIds.leaderboard__8,
        GPGSIds.leaderboard__9,
        GPGSIds.leaderboard__10,
        GPGSIds.leaderboard__11,
        GPGSIds.leaderboard__12,
        GPGSIds.leaderboard__13,
        GPGSIds.leaderboard__14,
        GPGSIds.leaderboard__15,
        GPGSIds.leaderboard__16,
        GPGSIds.leaderboard__17,
        GPGSIds.leaderboard__18,
        GPGSIds.leaderboard__19,
        GPGSIds.leaderboard__20,
        GPGSIds.leaderboard__21,
        GPGSIds.leaderboard__22,
        GPGSIds.leaderboard__23,
        GPGSIds.leaderboard__24,
        GPGSIds.leaderboard__25,
        GPGSIds.leaderboard__26,
        GPGSIds.leaderboard__27,
        GPGSIds.leaderboard__28,
        GPGSIds.leaderboard__29,
        GPGSIds.leaderboard__30,
        GPGSIds.leaderboard__31,
        GPGSIds.leaderboard__32,
        GPGSIds.leaderboard__33,
        GPGSIds.leaderboard__34
    };

    /// <summary>
    /// Таблицы времени по уровням
    /// </summary>
    public static readonly string[] LevelsTime =
    {
        GPGSIds.leaderboard__1_2,
        GPGSIds.leaderboard__2_2,
        GPGSIds.leaderboard__3_2,
        GPGSIds.leaderboard__4_2,
        GPGSIds.leaderboard__5_2,
        GPGSIds.leaderboard__6_2,
        GPGSIds.leaderboard__7_2,
        GPGSIds.leaderboard__8_2,
        GPGSIds.leaderboard__9_2,
        GPGSIds.leaderboard__10_2,
        GPGSIds.leaderboard__11_2,
        GPGSIds.leaderboard__12_2,
        GPGSIds.leaderboard__13_2,
        GPGSIds.leaderboard__14_2,
        GPGSIds.leaderboard__15_2,
        GPGSIds.leaderboard__16_2,
        GPGSIds.leaderboard__17_2,
        GPGSIds.leaderboard__18_2,
        GPGSIds.leaderboard__19_2,
        GPGSIds.leaderboard__20_2,
        GPGSIds.leaderboard__21_2,
        GPGSIds.leaderboard__22_2,
        GPGSIds.leaderboard__23_2,
        GPGSIds.leaderboard__24_2,
        GPGSIds.leaderboard__25_2,
        GPGSIds.leaderboard__26_2,
        GPGSIds.leaderboard__27_2,
        GPGSIds.leaderboard__28_2,
        GPGSIds.leaderboard__29_2,
        GPGSIds.leaderboard__30_2,
        GPGSIds.leaderboard__31_2,
        GPGSIds.leaderboard__32_2,
        GPGSIds.leaderboard__33_2,
        GPGSIds.leaderboard__34_2
    };

    /// <summary>
    /// Read on every call, so signing in during a session takes effect at once.
    /// </summary>
    static bool Authenticated
        { get { return PlayGamesPlatform.Instance.localUser.authenticated; } }

    /// <summary>
    /// Разблокировать ачивку
    /// </summary>
    public static void SetAchiv(string id)
    {
        // -1 is written even when signed in, so a report that fails or never answers leaves the
        // mark in place.
        PlayerPrefs.SetInt(id, -1);
        if (!Authenticated) return;
        Social.ReportProgress(id, 100, (bool success) =>
        {
            if (success) PlayerPrefs.DeleteKey(id);
        });
    }

    /// <summary>
    /// Добавить шаги пошаговой ачивке
    /// </summary>
    public static void SetAchiv(string id, int steps)
    {
        gp.SetPrefsInt(id, steps);
        if (!Authenticated) return;
        // The whole stored count is sent, not only this call's steps, and the key is deleted on
        // success so the same steps are not sent twice.
        PlayGamesPlatform.Instance.IncrementAchievement(id, PlayerPrefs.GetInt(id), (bool success) =>
        {
            if (success) PlayerPrefs.DeleteKey(id);
        });
    }

    public static void SetEvent(string id, uint steps)
    {
        // With no stored copy, a call made while signed out counts for nothing.
        if (Authenticated) PlayGamesPlatform.Instance.Events.IncrementEvent(id, steps);
    }

    public static void SetLider(string board, long score)
    {
        // The success flag is ignored, so a failed score report is neither retried nor stored.
        if (Authenticated) Social.ReportScore(score, board, (bool success) => { });
    }
}
