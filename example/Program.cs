using System;
using Object = UnityEngine.Object;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Runs the game from its first scene, the way a player meets it, and prints what the player reads.
/// </summary>
public static class Program
{
    static string Read(string name) => GameObject.Find(name).GetComponent<Text>().text;

    static void LoadUntil(string scene)
    {
        Host.RunUntil(() => SceneManager.GetActiveScene().name == scene);
        Engine.Step();
    }

    public static void Main()
    {
        Engine.BuildScene = Scenes.Build;
        SceneManager.LoadSceneAsync("Start");
        Host.RunUntil(() => GameObject.Find("Progress") != null && Read("Progress") == "100");
        Console.WriteLine("Загрузка " + Read("Progress") + "%");
        Host.RunUntil(() => GameObject.Find("MenuManager") != null);
        Engine.Step();
        Console.WriteLine("Меню: RAM " + Read("RAM") + ", смертей " + Read("AllDead") + ", место " + Read("Place"));
        Console.WriteLine(Read("HeaderGPGS") + " [" + Read("TextButtonConnectGPGS") + "]");

        var menu = Object.FindObjectOfType<MenuManager>();
        var field = GameObject.Find("PromoCode").GetComponent<InputField>();
        field.text = "Gx4-78J-ENA";
        menu.CheckPromoCode(field);
        Engine.Step();
        Console.WriteLine(menu.ResultPromo.text + " RAM " + Read("RAM"));

        Object.FindObjectsOfType<ButtonLevelStory>().First(b => b.txtLevel == "1").LoadScene();
        LoadUntil("Level_1");
        Console.WriteLine(Read("LevelName"));

        Object.FindObjectOfType<StartGame>().Game();
        Engine.Step();
        Engine.Step();
        var helper = Object.FindObjectOfType<GameHelper>();
        Console.WriteLine(Read("Hint"));

        Engine.Hold(KeyCode.RightArrow);
        Engine.Hold(KeyCode.Space);
        Engine.Step();
        Engine.Release(KeyCode.Space);
        Console.WriteLine("Бег и прыжок: скорость " + helper.Player.GetComponent<Rigidbody2D>().velocity);
        Engine.Release(KeyCode.RightArrow);

        Host.Touch(GameObject.Find("Spike"), helper.Player.gameObject);
        Engine.Step();
        Console.WriteLine("Смерть на шипах: " + Read("Deaths"));

        PlayerHelper dead = helper.Player;
        Host.RunUntil(() => helper.Player != dead);
        Console.WriteLine("Возрождение: " + helper.Player.name + " " + helper.Player.transform.position);

        Host.Touch(GameObject.Find("Finish"), helper.Player.gameObject);
        Engine.Step();
        Console.WriteLine(Read("FinishText") + " RAM " + Read("FinishRAM"));

        Object.FindObjectOfType<FinishGame>().LoadNext();
        LoadUntil("Level_2");
        Console.WriteLine(Read("LevelName"));
    }
}
