/*
 * Covers the start and menu scenes: first-launch preparation, menu figures, the level list, promo
 * codes, shops, ads, purchases and the Play Games link. Each test sets PlayerPrefs, loads or boots
 * a scene, calls menu handlers and then reads texts by name, PlayerPrefs and the services.
 * PlayGamesPlatform answers on a later frame, never inside the call, so every call to it is
 * followed by Host.Run or Engine.Step before anything is asserted.
 */
using System.Linq;
using AppodealAds.Unity.Api;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class MenuTests : GameTest
{
    [Fact]
    public void LoadingScreenPreparesTheGameAndLoadsTheMenu()
    {
        // Old must be removed and the session death count reset to 0 by the start scene.
        PlayerPrefs.SetInt("Old", 1);
        PlayerPrefs.SetInt("DeadInGameSession", 9);
        Load("Start");
        Image line = Find<StartScene>().Line;
        // By the time the progress text first appears, the line is full; one frame later it reads
        // "50".
        Host.RunUntil(() => Host.Read("Progress") != string.Empty);

        Assert.True(line.fillAmount >= 1);
        Engine.Step();
        Assert.Equal("50", Host.Read("Progress"));
        Assert.False(PlayerPrefs.HasKey("Old"));
        // The first-launch pack is 100 RAM and bottles of types 0 to 5 counted 5, 3, 3, 2, 2, 1.
        // The start scene also loads a rewarded video and signs in before it moves on to Menu.
        Assert.Equal(1, PlayerPrefs.GetInt("BurningKnight"));
        Assert.Equal(100, PlayerPrefs.GetInt("RAM"));
        Assert.Equal(new[] { 5, 3, 3, 2, 2, 1 }, Enumerable.Range(0, 6).Select(i => PlayerPrefs.GetInt("Bottle_" + i)));
        Assert.Equal(0, PlayerPrefs.GetInt("DeadInGameSession"));
        Assert.True(Appodeal.isLoaded(Appodeal.REWARDED_VIDEO));
        Assert.True(PlayGamesPlatform.Instance.localUser.authenticated);
        Host.RunUntil(() => SceneManager.GetActiveScene().name == "Menu");
    }

    [Fact]
    public void LaterLaunchesKeepPrefsAndGiveNoSecondStartPack()
    {
        // A second Boot keeps both RAM 7 and Old, so the pack and the cleanup happen only on the
        // first launch.
        Boot();
        PlayerPrefs.SetInt("RAM", 7);
        PlayerPrefs.SetInt("Old", 1);
        Boot();

        Assert.Equal(7, PlayerPrefs.GetInt("RAM"));
        Assert.True(PlayerPrefs.HasKey("Old"));
    }

    [Fact]
    public void MenuShowsFiguresAndStopsTheNotepadAfterFourClicks()
    {
        PlayerPrefs.SetInt("RAM", 5);
        PlayerPrefs.SetInt("AllDead", 3);
        PlayerPrefs.SetInt("noads", 1);
        Load("Menu");
        var menu = Find<MenuManager>();

        Assert.Equal("5", Host.Read("RAM"));
        Assert.Equal("3", Host.Read("AllDead"));
        // Signed out, the place reads "-" and the leaderboard button is disabled. noads hides the
        // ad button.
        Assert.Equal("-", Host.Read("Place"));
        Assert.Equal("Google Play Games Services отключены", Host.Read("HeaderGPGS"));
        Assert.Equal("Подключить", Host.Read("TextButtonConnectGPGS"));
        Assert.False(menu.ButtonLider.interactable);
        Assert.False(menu.ButtonAds.gameObject.activeSelf);

        // Three clicks leave the notepad enabled. Five in all leave it disabled, with 4 stored, so
        // clicks past the fourth are not counted.
        for (int i = 0; i < 3; i++) menu.ClickNotepad();
        Engine.Step();
        Assert.True(menu.ButtonNotepad.enabled);
        menu.ClickNotepad();
        menu.ClickNotepad();
        Engine.Step();
        Assert.False(menu.ButtonNotepad.enabled);
        Assert.Equal(4, PlayerPrefs.GetInt("ButtonNotepad"));
    }

    [Fact]
    public void LevelListShowsOpenLevelsStatsAndLoadsTheClickedOne()
    {
        PlayerPrefs.SetString("Level_2", "open");
        PlayerPrefs.SetString("Level_4", "passed");
        PlayerPrefs.SetInt("Statistic_Lider_1", 3);
        PlayerPrefs.SetInt("Statistic_Lider_1Time", 125000);
        PlayerPrefs.SetInt("Statistic_Player_1", 2);
        Load("Menu");
        ButtonLevelStory[] buttons = Find<MenuManager>().ListButtonLevel.ToArray();
        bool Open(int level) => buttons[level - 1].GetComponent<Button>().interactable;

        Assert.Equal(34, buttons.Length);
        Assert.True(Open(1) && Open(2) && Open(4));
        Assert.False(Open(3));
        Assert.Equal("1", buttons[0].Level.text);
        // "2:5" comes from 125000 ms: 125 s is 2 min 5 s, with no zero padding. No player time is
        // stored, so the player's time shows "?:?".
        Assert.Equal("x3(2:5)", buttons[0].Lider.text);
        Assert.Equal("-", buttons[0].World.text);
        Assert.Equal("x2(?:?)", buttons[0].Player.text);
        Assert.Same(buttons[0].newSprite, buttons[0].img.sprite);
        Assert.NotSame(buttons[1].newSprite, buttons[1].img.sprite);

        // The loading screen starts at "0" and reads "49" one frame later.
        buttons[1].LoadScene();
        Assert.True(Named("LoadingScreen").activeSelf);
        Assert.Equal("0", Host.Read("LoadingText"));
        Engine.Step();
        Assert.Equal("49", Host.Read("LoadingText"));
        Host.RunUntil(() => SceneManager.GetActiveScene().name == "Level_2");
        Assert.Equal(2, gp.Level);

        Load("Menu");
        Find<MenuManager>().PlayGame();
        Host.RunUntil(() => SceneManager.GetActiveScene().name == "Level_1");
        Engine.Step();
        Assert.Equal("Уровень 1", Host.Read("LevelName"));
    }

    [Fact]
    public void PromoCodesGrantOnceAndAnswerEveryCase()
    {
        Load("Menu");
        var menu = Find<MenuManager>();
        var field = Named("PromoCode").GetComponent<InputField>();
        string Check(string code)
        {
            field.text = code;
            menu.CheckPromoCode(field);
            return menu.ResultPromo.text;
        }

        // The first use adds 1001 RAM. A repeat is refused and adds nothing, and unknown or empty
        // codes get their own answers.
        Assert.Equal("Промокод 'UKu-rac-GIY' подтверждён! Вы получаете 1001 монетку!", Check("UKu-rac-GIY"));
        Assert.Equal(1001, PlayerPrefs.GetInt("RAM"));
        Assert.Equal("Промокод 'UKu-rac-GIY' уже использован! ", Check("UKu-rac-GIY"));
        Assert.Equal(1001, PlayerPrefs.GetInt("RAM"));
        Assert.Equal("Промокод 'nope' не существует! ", Check("nope"));
        Assert.Equal("Вы ничего не ввели!", Check(""));

        // This code turns ads off and stores -1 under the achievement key, as an unlock does while
        // signed out (see 1000).
        Assert.EndsWith("Реклама отключена!", Check("yAw-UT9-RiX"));
        Engine.Step();
        Assert.False(menu.ButtonAds.gameObject.activeSelf);
        Assert.Equal(-1, PlayerPrefs.GetInt("YOUR_ACHIEVEMENT_ID_1"));
        Assert.Equal("Промокод 'yAw-UT9-RiX' уже использован! ", Check("yAw-UT9-RiX"));
    }

    [Fact]
    public void BottleShopSellsOnlyWhenRamSuffices()
    {
        // Boot leaves 100 RAM. At a price of 50, the first two clicks buy (Bottle_2 goes from 3 to
        // 5, and event_2 counts 2) and the third is refused at 0 RAM.
        Boot();
        var shop = Find<ShopBottle>();
        for (int i = 0; i < 3; i++) shop.Click();

        Assert.Equal(0, PlayerPrefs.GetInt("RAM"));
        Assert.Equal(5, PlayerPrefs.GetInt("Bottle_2"));
        Assert.Equal(2UL, PlayGamesPlatform.Instance.EventCounts[GPGSIds.event_2]);
        Assert.Equal("50", Host.Read("Price"));
    }

    [Fact]
    public void MenuAdPaysRamOnlyWhenAVideoIsLoaded()
    {
        // Without Boot no video is loaded, so the ad pays nothing.
        Load("Menu");
        Find<MenuManager>().ShowAds();
        Assert.Equal(0, PlayerPrefs.GetInt("RAM"));

        Boot();
        Find<MenuManager>().ShowAds();
        Assert.Equal(300, PlayerPrefs.GetInt("RAM"));
        Assert.Equal(-1, gp.typeAds);
    }

    [Fact]
    public void StoreAnswersUnpaid()
    {
        Load("Menu");
        var store = Find<PurchaseManager>();
        store.BuyProduct("gold");
        string printed = Printed(() => Host.Run(0.1f));

        Assert.Contains("Покупка не удалась", printed);
        Assert.Equal(0, PlayerPrefs.GetInt("RAM"));
        Assert.False(PurchaseManager.CheckBuyState("gold"));
    }

    [Fact]
    public void PaidPurchasesGiveGoldAndTurnAdsOff()
    {
        Assert.Contains("Неизвестная ошибка при проверке состояния покупки", Printed(() => Load("Menu")));
        Load("Level_1");
        Load("Menu");
        // Purchases succeed only once TestPays is set; without it the store answers that the
        // purchase failed.
        UnityPurchasing.TestPays = true;
        var store = Find<PurchaseManager>();
        store.BuyProduct("gold");
        store.BuyProduct("noads");
        Host.Run(0.1f);

        // Buying gold adds 1000 RAM. Buying noads sets the noads pref and hides the ad button.
        Assert.Equal(1000, PlayerPrefs.GetInt("RAM"));
        Assert.Equal(1, PlayerPrefs.GetInt("noads"));
        Assert.True(PurchaseManager.CheckBuyState("noads"));
        Assert.False(Find<MenuManager>().ButtonAds.gameObject.activeSelf);
    }

    [Fact]
    public void PlayGamesConnectsReportsAndDisconnects()
    {
        // AllDead is the score reported to YOUR_LEADERBOARD_ID, as the logged "4" at 967 shows.
        PlayerPrefs.SetInt("AllDead", 4);
        Load("Menu");
        var menu = Find<MenuManager>();
        menu.ClickGPS();
        Host.Run(0.2f);

        Assert.Equal("Google Play Games Services подключены", Host.Read("HeaderGPGS"));
        Assert.Equal("Отключить", Host.Read("TextButtonConnectGPGS"));
        Assert.True(menu.ButtonAchiv.interactable);
        // With no other players, a score of 3 on the first level's board gives place 1, and both
        // texts show x3 with no time.
        Achive.SetLider(Achive.Levels[0], 3);
        menu.UpdateLider();
        Host.Run(0.1f);
        Assert.Equal("1", Host.Read("Place"));
        Assert.Equal("x3(?:?)", menu.ListButtonLevel[0].Lider.text);
        Assert.Equal("x3(?:?)", menu.ListButtonLevel[0].World.text);
        Assert.Contains("Leaderboard YOUR_LEADERBOARD_ID: 4", Printed(menu.GetLeaderboard));
        // A thousand other scores of 1000 go on every board. The time shown as 0:1 matches 1000
        // ms, the lowest time once the others are added.
        PlayGamesPlatform.Instance.OtherScores.AddRange(Enumerable.Repeat(1000L, 1000));
        Achive.SetLider(Achive.LevelsTime[0], 2000);
        menu.UpdateLider();
        Host.Run(0.1f);
        Assert.Equal("x999(0:1)", menu.ListButtonLevel[0].World.text);

        // Once signed out, the leaderboard UI logs nothing.
        menu.ClickGPS();
        Engine.Step();
        Assert.Equal("Подключить", Host.Read("TextButtonConnectGPGS"));
        Assert.Equal("", Printed(menu.GetLeaderboard));
    }

    [Fact]
    public void AchievementsWaitInPrefsWhileSignedOutAndAreSentOnSignIn()
    {
        Boot();
        var menu = Find<MenuManager>();
        // After Boot the player is signed in, so these calls reach the service directly and leave
        // no keys behind.
        Achive.SetAchiv("steps", 1);
        Achive.SetAchiv("unlock", 1);
        Achive.SetAchiv("done");
        Host.Run(0.1f);
        Assert.False(PlayerPrefs.HasKey("steps"));
        Assert.False(PlayerPrefs.HasKey("done"));

        // This click signs out. The steps then add up in prefs, 2 + 3 = 5, and the unlock is
        // stored as -1.
        menu.ClickGPS();
        Engine.Step();
        Achive.SetAchiv("steps", 2);
        Achive.SetAchiv("steps", 3);
        Achive.SetAchiv("unlock");
        Achive.SetAchiv("done");
        Host.Run(0.1f);
        Assert.Equal(5, PlayerPrefs.GetInt("steps"));
        Assert.Equal(-1, PlayerPrefs.GetInt("unlock"));

        // Signing in sends the stored values and deletes their keys. The service then holds 1 + 5
        // = 6 steps and the unlock.
        menu.ClickGPS();
        Host.Run(0.3f);
        Assert.False(PlayerPrefs.HasKey("steps"));
        Assert.False(PlayerPrefs.HasKey("unlock"));
        Assert.False(PlayerPrefs.HasKey("done"));
        string shown = Printed(menu.GetAchievements);
        Assert.Contains("Achievement steps: 6 steps", shown);
        Assert.Contains("Achievement unlock: unlocked", shown);
    }

    [Fact]
    public void MenuExtrasAskThePlatformAndShowSheetsAndIcons()
    {
        // Two of the five chapter 1 sheets give "(2/5)". The Open button stays disabled until
        // Story is set or all five are found, as FiveSheetsOpenTheChapter shows.
        PlayerPrefs.SetInt("Sheet_1_1", 1);
        PlayerPrefs.SetInt("Sheet_1_4", 1);
        Load("Menu");
        var menu = Find<MenuManager>();
        var sheet = Find<SheetButton>();

        menu.Sound();
        Assert.False(gp.Sound);
        menu.Sound();
        Assert.True(gp.Sound);
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.RenlaFen.TryGpG", Printed(menu.LikeGame));
        Assert.Contains("Quit", Printed(menu.ExitGame));
        Assert.Equal("Глава 1 (2/5)", Host.Read("SheetName"));
        Assert.False(sheet.Open.interactable);
        sheet.Story = true;
        Engine.Step();
        Assert.True(sheet.Open.interactable);
        sheet.ClickOpen();
        Assert.Equal("Глава 1", Host.Read("SheetHead"));
        Assert.Equal("Первая глава", Host.Read("SheetText"));

        Sprite[] icons = Find<IconPreview>().icons;
        // Assert.Equal compares the sequences in order, so each icon must appear on exactly one
        // Image, in the same order as the array.
        Assert.Equal(icons, Object.FindObjectsOfType<Image>().Select(i => i.sprite).Where(icons.Contains));
    }

    [Fact]
    public void FiveSheetsOpenTheChapter()
    {
        for (int i = 1; i <= 5; i++) PlayerPrefs.SetInt("Sheet_1_" + i, 1);
        Load("Menu");

        Assert.Equal("Глава 1 (5/5)", Host.Read("SheetName"));
        Assert.True(Find<SheetButton>().Open.interactable);
    }
}
