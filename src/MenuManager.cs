/*
 * Drives the main menu: it shows saved counters, builds one level button per level, handles in-app
 * purchase and rewarded-video results, and manages Google Play Games sign-in, leaderboard and
 * achievement sync. Purchase events are subscribed in Awake and removed in OnDestroy, and the
 * Appodeal rewarded-video callbacks are registered in Start. Update re-reads PlayerPrefs and the
 * authentication state every frame, so labels and buttons follow whatever the callbacks wrote
 * without extra wiring. UpdateAchive is the sync entry point: it first pushes the leaderboard
 * score, then flushes the achievement progress saved locally under each achievement id.
 */
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour, IRewardedVideoAdListener
{
    [Header("Левая панель")]
    public Text RAM;
    public Text AllDead;
    public Text Place;

    [Header("Промокод")]
    public Text ResultPromo;

    [Header("GPGS")]
    public Text HeaderGPGS;
    public Text TextButtonConnectGPGS;
    public Button ButtonAchiv;
    public Button ButtonLider;

    [Header("Настройки")]
    public Button ButtonAds;

    [Header("Уровни")]
    public int Levels = 1;

    public Animator ButtonNotepad;

    public GameObject PrefabButtonLevel;
    public Transform ParentButtonLevel;
    public List<ButtonLevelStory> ListButtonLevel;

    /// <summary>
    /// Cached sign-in state, refreshed every Update and by the Authenticate callback; it guards
    /// every leaderboard and achievement call below.
    /// </summary>
    private bool localUser;

    private void Awake()
    {
        // Static events keep a reference to this object, so each += here has a matching -= in
        // OnDestroy; without it, a menu reload would leave handlers running on a destroyed object.
        PurchaseManager.OnPurchaseNonConsumable += OnPurchaseNonConsumable;
        PurchaseManager.OnPurchaseConsumable += OnPurchaseConsumable;
        PurchaseManager.PurchaseFailed += PurchaseFailed;
    }

    private void OnDestroy()
    {
        PurchaseManager.OnPurchaseNonConsumable -= OnPurchaseNonConsumable;
        PurchaseManager.OnPurchaseConsumable -= OnPurchaseConsumable;
        PurchaseManager.PurchaseFailed -= PurchaseFailed;
    }

    void PurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log("Покупка не удалась");
    }

    private void OnPurchaseConsumable(PurchaseEventArgs args)
    {
        // Выдать монетки за монетки ^_^
        if (args.purchasedProduct.definition.id == "gold")
        {
            // Only the "gold" product grants anything: 1000 is passed under the RAM key.
            gp.SetPrefsInt(gp.Prefs.RAM.ToString(), 1000);
        }
    }

    private void OnPurchaseNonConsumable(PurchaseEventArgs args)
    {
        if (args.purchasedProduct.definition.id == "noads")
        {
            // Sets the same "noads" flag that Update reads to hide the ads button.
            PlayerPrefs.SetInt("noads", 1);

            Achive.SetAchiv("YOUR_ACHIEVEMENT_ID_1");
            Achive.SetAchiv("YOUR_ACHIEVEMENT_ID_2", 15);
            Achive.SetAchiv("YOUR_ACHIEVEMENT_ID_3", 50);
        }
    }

    private void Start()
    {
        Appodeal.setRewardedVideoCallbacks(this);

        // Puts the game back at normal speed, whatever time scale the previous scene left.
        Time.timeScale = 1;

        gp.MaxLevelInGlav = Levels;

        // Builds Levels buttons labelled from 1; for example, Levels = 3 gives "1", "2", "3". They
        // are kept in ListButtonLevel so UpdateLider can refresh each one.
        for (int i = 0; i < Levels; i++)
        {
            ButtonLevelStory buttonLevel = Instantiate(PrefabButtonLevel, ParentButtonLevel).GetComponent<ButtonLevelStory>();
            buttonLevel.txtLevel = (i + 1).ToString();
            ListButtonLevel.Add(buttonLevel);
        }

        // A player already signed in when the menu opens is synced at once.
        localUser = PlayGamesPlatform.Instance.localUser.authenticated;
        if (localUser)
        {
            UpdateAchive();
        }
    }

    private void LateUpdate()
    {
        // Обрабатываем покупку
        try
        {
            // Polled every frame; any exception is caught and printed so a failing check never
            // interrupts the frame loop.
            if (PurchaseManager.CheckBuyState("noads"))
            {
                PlayerPrefs.SetInt("noads", 1);
            }
        }
        catch
        {
            print("Неизвестная ошибка при проверке состояния покупки");
        }
    }

    public void ShopBottle(int ram, string path, int score, string ID)
    {
        // The check needs balance ≥ price. For example, balance 150 and ram 100 pass, and -100
        // goes under the RAM key along with score under path.
        if (PlayerPrefs.GetInt(gp.Prefs.RAM.ToString()) >= ram)
        {
            gp.SetPrefsInt(gp.Prefs.RAM.ToString(), -1 * ram);
            gp.SetPrefsInt(path, score);
            Achive.SetEvent(ID, (uint)score);
        }
    }

    private void Update()
    {
        // The ads button shows only while "noads" is 0, which is also what GetInt returns when the
        // key was never set.
        ButtonAds.gameObject.SetActive(PlayerPrefs.GetInt("noads") == 0);

        AllDead.text = PlayerPrefs.GetInt(gp.Prefs.AllDead.ToString()).ToString();
        RAM.text = PlayerPrefs.GetInt(gp.Prefs.RAM.ToString()).ToString();

        // DisconnectGPS never clears localUser itself; this per-frame re-read is what makes a
        // sign-out show up on the next frame.
        localUser = PlayGamesPlatform.Instance.localUser.authenticated;
        ButtonLider.interactable = localUser;
        ButtonAchiv.interactable = localUser;

        HeaderGPGS.text = "Google Play Games Services " + (localUser ? "подключены" : "отключены");
        TextButtonConnectGPGS.text = localUser ? "Отключить" : "Подключить";

        Place.text = PlayerPrefs.GetString("Place", "-");

        // Блокируем анимацию блокнота
        if (ButtonNotepad && ButtonNotepad.enabled && PlayerPrefs.GetInt("ButtonNotepad") == 4)
        {
            ButtonNotepad.enabled = false;
        }
    }

    public void ClickNotepad()
    {
        // Once the key holds 4, clicks no longer change it.
        if (PlayerPrefs.GetInt("ButtonNotepad") != 4)
        {
            gp.SetPrefsInt("ButtonNotepad", 1);
        }
    }

    public void PlayGame()
    {
        gp.Level = 1;
        // Needs a LoadLevel component in the scene; FindObjectOfType returns null otherwise.
        FindObjectOfType<LoadLevel>().LoadScene("Level_1");
    }

    public void Sound()
    {
        gp.Sound = !gp.Sound;
    }

    public void ShowAds()
    {
        print("Показ рекламы на монеты");
        if (Appodeal.isLoaded(Appodeal.REWARDED_VIDEO))
        {
            // The value 3 marks a video started from this menu. onRewardedVideoClosed pays only
            // while it still holds 3 and then sets -1, so a second close event cannot pay twice.
            gp.typeAds = 3;
            Appodeal.show(Appodeal.REWARDED_VIDEO);
        }
    }

    #region rewardad
    public void onRewardedVideoLoaded()
    {
        print("Video loaded");
    }
    public void onRewardedVideoFailedToLoad()
    {
        print("Video failed");
    }

    public void onRewardedVideoShown()
    {
        print("Video shown");
    }

    public void onRewardedVideoClosed(bool finished)
    {
        // A video closed before the end (finished false) gives nothing, and neither does one
        // started with a different typeAds value.
        if (finished && gp.typeAds == 3)
        {
            Achive.SetAchiv("YOUR_ACHIEVEMENT_ID_1");
            Achive.SetAchiv("YOUR_ACHIEVEMENT_ID_2", 1);
            Achive.SetAchiv("YOUR_ACHIEVEMENT_ID_3", 1);
            gp.SetPrefsInt(gp.Prefs.RAM.ToString(), 200);
            print("Показ завершён");
            gp.typeAds = -1;
        }
    }

    public void onRewardedVideoFinished(int amount, string name)
    {
        print("Reward: " + amount + " " + name);
    }
    #endregion

    #region Promocode
    public void CheckPromoCode(InputField field)
    {
        ResultPromo.text = PromoCode.CheckPromoCode(field);
    }
    #endregion

    #region GooglePlayService
    public void LikeGame()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.RenlaFen.TryGpG");
    }

    public void ClickGPS()
    {
        // Acts on the state cached by the last Update or Authenticate callback.
        if (localUser)
        {
            DisconnectGPS();
        }
        else
        {
            ConnectGPS();
        }
    }

    /// Подключение к игровым сервисам
    public void ConnectGPS()
    {
        PlayGamesPlatform.Activate();
        // The callback stores the result. On failure, UpdateAchive still runs but returns at its
        // own guard.
        Social.localUser.Authenticate((bool success) =>
        {
            localUser = success;
            UpdateAchive();
        });
    }

    /// Отключение от игровых сервисов
    public void DisconnectGPS()
    {
        if (localUser)
        {
            PlayGamesPlatform.Instance.SignOut();
        }
    }

    /// Получить таблицу лидеров
    public void GetLeaderboard()
    {
        if (!localUser) { return; }
        PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
    }

    /// Получить достижения
    public void GetAchievements()
    {
        // Unlike GetLeaderboard there is no sign-in check here; Update keeps the achievements
        // button non-interactable while signed out.
        Social.ShowAchievementsUI();
    }

    /// Обновление таблицы лидеров
    public void UpdateLider()
    {
        if (!localUser) { return; }

        try
        {
            // The leaderboard score is the saved AllDead total.
            Achive.SetLider("YOUR_LEADERBOARD_ID", PlayerPrefs.GetInt(gp.Prefs.AllDead.ToString()));

            // Asks for a single player-centred all-time public score. The callback runs later and
            // saves the rank as "Place", which Update then shows.
            PlayGamesPlatform.Instance.LoadScores("YOUR_LEADERBOARD_ID", LeaderboardStart.PlayerCentered, 1, LeaderboardCollection.Public, LeaderboardTimeSpan.AllTime,
                (LeaderboardScoreData data) =>
                {
                    PlayerPrefs.SetString("Place", data.PlayerScore.rank.ToString());
                });

            for (int i = 0; i < ListButtonLevel.Count; i++)
            {
                ListButtonLevel[i].UpdateAll();
            }
        }
        catch
        {
            print("Неизвестная ошибка при обновлении таблицы лидеров");
        }
    }

    /// Обновить достижения
    public void UpdateAchive()
    {
        if (!localUser) { return; }

        // Leaderboard and level buttons are refreshed before achievement progress is flushed.
        UpdateLider();

        Social.LoadAchievements((IAchievement[] achiv) =>
        {
            foreach (var item in achiv)
            {
                string id = item.id; //идентификатор ачивки

                bool complete = item.completed; //выполнена?

                // Saved progress per achievement id: a positive value is a count of pending
                // increments, -1 is a pending unlock, and a missing key reads as 0, so nothing is
                // sent.
                int storedAchiv = PlayerPrefs.GetInt(id); //Получаем кол-во оставшихся действий

                if (complete) //Если выполнено
                {
                    // A completed achievement has its key removed, so leftover progress is never
                    // sent again.
                    PlayerPrefs.DeleteKey(id); //удаляем, чтобы не проверять в дальнейшем
                }
                else
                {
                    if (storedAchiv > 0) //Если осталось какое то действие
                    {
                        //Добавляем к общей ачивке простых
                        PlayGamesPlatform.Instance.IncrementAchievement(id, storedAchiv, (bool success) =>
                        {
                            // The key is deleted only on success, so a failed increment is retried
                            // on the next sync.
                            if (success)
                            {
                                PlayerPrefs.DeleteKey(id);
                            }
                        });
                    }
                    else
                    {
                        // -1 unlocks the achievement by reporting 100% progress; the key is again
                        // kept until the report succeeds.
                        if (storedAchiv == -1)
                        {
                            //Разблокируем онечтвенную ачивку
                            Social.ReportProgress(item.id, 100, (bool success) =>
                            {
                                if (success)
                                {
                                    PlayerPrefs.DeleteKey(item.id);
                                }
                            });
                        }
                    }
                }
            }
        });
    }
    #endregion

    public void ExitGame()
    {
        Application.Quit();
    }
}
