/*
 * Shows one level's button on the level-select screen with its death and time statistics, and
 * opens that level when pressed. Start builds per-level PlayerPrefs keys from txtLevel. UpdateAll
 * and a 60-second repeating coroutine then pull the level's Google Play Games leaderboards and
 * store the top and average values under those keys. Update reads the keys every frame to fill the
 * Lider, World and Player texts, enables the button by the level's saved state and may swap the
 * image sprite. txtLevel must hold a level number from 1, since it indexes Achive.Levels and
 * Achive.LevelsTime as number minus one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using LitJson;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames;
using GooglePlayGames.BasicApi.Events;

public class ButtonLevelStory : MonoBehaviour
{
    public string txtLevel;         //Название кнопки
    [Space(20)]
    public Text Level;        //Кнопка
    public Text Lider, World, Player;

    public Image img;

    /// <summary>
    /// Only the prefix: Start appends txtLevel, so for level 3 the key becomes "Statistic_Lider_3",
    /// and the time variant adds "Time" to give "Statistic_Lider_3Time".
    /// </summary>
    private string textLider = gp.Prefs.Statistic_Lider_.ToString();       //Проверка количества смертей лучшего игрока
    private string textWorld = gp.Prefs.Statistic_World_.ToString();          //Проверка количества смертей средне
    private string textPlayer = gp.Prefs.Statistic_Player_.ToString(); //Проверка количества смертей каждого игрока

    public Sprite newSprite;
    Button button;

    private void Start()
    {
        button = GetComponentInChildren<Button>();
        Level.text = txtLevel;
        textLider += txtLevel;
        textWorld += txtLevel;
        textPlayer += txtLevel;
        UpdateAll();
        StartCoroutine(upd());
        
    }
    /// <summary>
    /// Waits 60 seconds, refreshes, then starts a fresh copy of itself, so refreshes repeat every
    /// minute while the object stays active.
    /// </summary>
    IEnumerator upd()
    {
        yield return new WaitForSeconds(60);
        UpdateAll();
        StartCoroutine(upd());
    }
    public void UpdateAll()
    {
        UpdateData();
        UpdateDataTime();
    }
    private void UpdateData()
    {
        if (!GooglePlayGames.PlayGamesPlatform.Instance.localUser.authenticated)
            return;

        // Asks for up to 1000 public all-time top scores; the callback runs later, so PlayerPrefs
        // change only after the response arrives. Level "1" reads Achive.Levels[0].
        GooglePlayGames.PlayGamesPlatform.Instance.LoadScores(
            Achive.Levels[int.Parse(txtLevel) - 1],
            GooglePlayGames.BasicApi.LeaderboardStart.TopScores,
            1000,
            GooglePlayGames.BasicApi.LeaderboardCollection.Public,
            GooglePlayGames.BasicApi.LeaderboardTimeSpan.AllTime,
            (data) =>
            {
                if (data.Scores == null || data.Scores.Length == 0)
                    return;
                PlayerPrefs.SetInt(textLider, int.Parse(data.Scores[0].formattedValue));
                long sum = 0;
                // The average is integer division of the summed values of the entries returned.
                for (int i = 0; i < data.Scores.Length; i++)
                {
                    sum += data.Scores[i].value;
                }
                // For entries 10, 20 and 31, the sum 61 divided by 3 stores 20.
                PlayerPrefs.SetInt(textWorld, (int)(sum / data.Scores.Length));
            });
    }
    private void UpdateDataTime()
    {
        if (!GooglePlayGames.PlayGamesPlatform.Instance.localUser.authenticated)
            return;

        GooglePlayGames.PlayGamesPlatform.Instance.LoadScores(
            Achive.LevelsTime[int.Parse(txtLevel) - 1],
            GooglePlayGames.BasicApi.LeaderboardStart.TopScores,
            1000,
            GooglePlayGames.BasicApi.LeaderboardCollection.Public,
            GooglePlayGames.BasicApi.LeaderboardTimeSpan.AllTime,
            (data) =>
            {
                if (data.Scores == null || data.Scores.Length == 0)
                    return;
                PlayerPrefs.SetInt(textLider + "Time", int.Parse(data.Scores[0].formattedValue));
                long sum = 0;
                for (int i = 0; i < data.Scores.Length; i++)
                {
                    sum += data.Scores[i].value;
                }
                PlayerPrefs.SetInt(textWorld + "Time", (int)(sum / data.Scores.Length));
            });
    }

    public void GetLiderLevel()
    {
        print("Лидеры смерти");
        if (!GooglePlayGames.PlayGamesPlatform.Instance.localUser.authenticated)
            return;
        GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI(
            Achive.Levels[int.Parse(txtLevel) - 1]);
    }
    public void GetLiderLevelTime()
    {
        print("Лидеры времени");
        if (!GooglePlayGames.PlayGamesPlatform.Instance.localUser.authenticated)
            return;
        GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI(
            Achive.LevelsTime[int.Parse(txtLevel) - 1]);
    }
    private void Update()
    {
        // Time values are read as milliseconds: 125000 gives 125000/1000/60 = 2 minutes and 125 %
        // 60 = 5 seconds, shown as "(2:5)" with no zero padding; a missing key shows "(?:?)".
        int minTim = PlayerPrefs.GetInt(textLider + "Time") / 1000 / 60;
        int secTim = PlayerPrefs.GetInt(textLider + "Time") / 1000 % 60;
        int minWTim = PlayerPrefs.GetInt(textWorld + "Time") / 1000 / 60;
        int secWTim = PlayerPrefs.GetInt(textWorld + "Time") / 1000 % 60;
        int minPTim = PlayerPrefs.GetInt(textPlayer + "Time") / 1000 / 60;
        int secPTim = PlayerPrefs.GetInt(textPlayer + "Time") / 1000 % 60;
        string timeText = PlayerPrefs.HasKey(textLider + "Time") ? "(" + minTim + ":" + secTim + ")" : "(?:?)";
        string WtimeText = PlayerPrefs.HasKey(textWorld + "Time") ? "(" + minWTim + ":" + secWTim + ")" : "(?:?)";
        string PtimeText = PlayerPrefs.HasKey (textPlayer + "Time") ? "(" + minPTim + ":" + secPTim + ")" : "(?:?)" ;
        Lider.text = PlayerPrefs.HasKey(textLider) ? "x" + PlayerPrefs.GetInt(textLider).ToString() + timeText : "-";
        World.text = PlayerPrefs.HasKey(textWorld) ? "x" + PlayerPrefs.GetInt(textWorld).ToString() + WtimeText : "-";
        Player.text = PlayerPrefs.HasKey(textPlayer) ? "x" + PlayerPrefs.GetInt(textPlayer).ToString() + PtimeText : "-";

        string levelState = PlayerPrefs.GetString(gp.PLoad + txtLevel);
        // Compares the saved string with the enum names "open" and "passed", stored under "Level_"
        // plus the level number; level "1" is always playable.
        button.interactable = levelState == gp.Prefs.open.ToString() || levelState == gp.Prefs.passed.ToString() || txtLevel == "1";
        // An absent player count reads as 100 and an absent leader count as 0, so the sprite
        // changes only once the player's count is no higher than the leader's; nothing here
        // restores the previous sprite.
        if (PlayerPrefs.GetInt(textPlayer, 100) <= PlayerPrefs.GetInt(textLider))
        {
            img.sprite = newSprite;
        }
    }
    public void LoadScene()
    {
        gp.Level = int.Parse(txtLevel);
        print(gp.NameLevelEn + " : " + Achive.Levels[gp.Level - 1]);
        FindObjectOfType<LoadLevel>().LoadScene(gp.NameLevelEn);
    }
}
