using UnityEngine;

public class gp : MonoBehaviour
{
    /// <summary>
    /// PlayerPrefs
    /// </summary>
    public enum Prefs
    {
        open,               //открыт ли уровень
        passed,             //Пройден ли уровень
        RAM,
        AllDead,            //Количество смертей
        AllAds,
        DeadInGameSession,  //Сколько умер игрок за ток сессию
        AllLevels,          //Количество пройденных уровней
        Puddle,             //Сколько найдено луж
        Spike,              //Сколько найдено шипов
        Arrow,              //Сколько найдено стрел
        Statistic_Lider_,   //Статистка
        Statistic_World_,    //Статистка
        Statistic_Player_,
        Bottle_,             //Моё зельеварение
        PrefabPlayer        //Какого игрока выбрал
    }

    /// <summary>
    /// Ads cycle on the lifetime death count modulo this value; it must be at least 1, or the
    /// modulo in CheckAds divides by zero.
    /// </summary>
    public static int NumberDieAds = 18;         //Количество смерьт прежде чем выйдет реклама

    #region Пути
    public static string PLoad = "Level_";
    public static string PPrint = "Уровень ";
    public static string NameLevelEn
        { get { return PLoad + Level;}}
    public static string NameLevelRu
        { get { return PPrint + Level; } }
    #endregion Пути

    public static int MaxLevelInGlav = 34;      //Максимальный уровень, который разблокирован в страничке уровней

    public static int Level = 1;                //Текущий уровень - по умолчанию 1

    /// <summary>
    /// Adds one to the stored int; a missing key is read as 0, so the first call stores 1.
    /// </summary>
    public static void SetPrefsInt(string _name)
    {
        PlayerPrefs.SetInt(_name, PlayerPrefs.GetInt(_name) + 1);
    }

    /// <summary>
    /// A negative score decrements, which is how bottles are spent.
    /// </summary>
    public static void SetPrefsInt(string _name, int score)
    {
        PlayerPrefs.SetInt(_name, PlayerPrefs.GetInt(_name) + score);
    }

    public static int typeAds = -1;

    public static bool Music = true;
    public static bool Sound = true;
}
