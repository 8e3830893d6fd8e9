/*
 * Ends a level. Both Fin overloads pause time, show the panel, and mark the level passed in
 * PlayerPrefs, granting the pass achievements only on the first pass. They also open the next
 * level up to MaxLevelInGlav. ShowAds requests a rewarded video, and LoadNext advances gp.Level or
 * falls back to the menu.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Конец уровня, подсчет статистики
/// </summary>
public class FinishGame : MonoBehaviour
{
    public Text NameLevel;
    public Text RAM;
    public GameObject Panel;
    public GameObject ButtonAds;
    public int ram;
    GameHelper gameHelper;
    private void Start()
    {
        gameHelper = FindObjectOfType<GameHelper>();
    }

    /// <summary>
    /// Уровень Пройден
    /// </summary>
    public void Fin()
    {
        Time.timeScale = 0;
        ButtonAds.SetActive(false);
        Panel.SetActive(true);
        NameLevel.text = "Уровень пройден";
        RAM.text = string.Empty;
        // Checking for the passed string first makes the achievements fire once per level; replays
        // skip this block.
        if (PlayerPrefs.GetString(gp.NameLevelEn) != gp.Prefs.passed.ToString())
        {
            PlayerPrefs.SetString(gp.NameLevelEn, gp.Prefs.passed.ToString());
            Achive.SetAchiv("YOUR_ACHIEVEMENT_ID_PASS_1", 1);
            Achive.SetAchiv("YOUR_ACHIEVEMENT_ID_PASS_2", 1);
            Achive.SetAchiv("YOUR_ACHIEVEMENT_ID_PASS_3", 1);
        }
        // The next level is set to open only if it is not already passed, so replaying never
        // downgrades it.
        if (gp.Level < gp.MaxLevelInGlav && PlayerPrefs.GetString(gp.PLoad + (gp.Level + 1)) != gp.Prefs.passed.ToString())
        {
            PlayerPrefs.SetString(gp.PLoad + (gp.Level + 1), gp.Prefs.open.ToString());
        }
    }

    /// <summary>
    /// Уровень пройден с подсчетом смертей и наградой
    /// </summary>
    public void Fin(int deads, int _ram, bool record)
    {

        Time.timeScale = 0;
        Panel.SetActive(true);
        NameLevel.text = record ? gp.NameLevelRu + " пройден с новым рекордом (" + deads + ")" : gp.NameLevelRu + " пройден!";
        // When gameHelper.gpgs is false, the text notes that statistics were not recorded because
        // premium potions were used.
        NameLevel.text += gameHelper.gpgs ? string.Empty : " Статистика не записана (использование премиум зелий)";
        ram = _ram;
        RAM.text = "x " + ram;
        if (PlayerPrefs.GetString(gp.NameLevelEn) != gp.Prefs.passed.ToString())
        {
            PlayerPrefs.SetString(gp.NameLevelEn, gp.Prefs.passed.ToString());
            Achive.SetAchiv("YOUR_ACHIEVEMENT_ID_PASS_1", 1);
            Achive.SetAchiv("YOUR_ACHIEVEMENT_ID_PASS_2", 1);
            Achive.SetAchiv("YOUR_ACHIEVEMENT_ID_PASS_3", 1);
        }

        if (gp.Level < gp.MaxLevelInGlav)
        {
            if (PlayerPrefs.GetString(gp.PLoad + (gp.Level + 1)) != gp.Prefs.passed.ToString())
            {
                PlayerPrefs.SetString(gp.PLoad + (gp.Level + 1), gp.Prefs.open.ToString());
            }
        }
    }

    public void ShowAds()
    {
        print("Показ рекламы на увеличение");
        // Runs only when a rewarded video is already loaded, recording typeAds = 2 before showing
        // it; otherwise nothing happens.
        if (AppodealAds.Unity.Api.Appodeal.isLoaded(AppodealAds.Unity.Api.Appodeal.REWARDED_VIDEO))
        {
            gp.typeAds = 2;
            AppodealAds.Unity.Api.Appodeal.show(AppodealAds.Unity.Api.Appodeal.REWARDED_VIDEO);
        }
    }

    void LoadMenu()
    {
        FindObjectOfType<LoadLevel>().LoadScene("Menu");
    }

    /// <summary>
    /// Загрузка уровня на основании повышения индекса на 1
    /// </summary>
    public void LoadNext()
    {
        // gp.Level is incremented before NameLevelEn is read for the scene name. At or past
        // MaxLevelInGlav the menu loads instead.
        if (gp.Level < gp.MaxLevelInGlav)
        {
            gp.Level++;
            Debug.Log("Загрузка уровня " + gp.NameLevelEn);
            FindObjectOfType<LoadLevel>().LoadScene(gp.NameLevelEn);
        }
        else
        {
            LoadMenu();
        }
    }
}
