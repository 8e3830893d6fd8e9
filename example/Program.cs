/*
 * Plays the game through once as a player would and prints what each screen shows. Scenes.Build is
 * registered before the first load, since every scene's objects come from it. Each stage waits on
 * a condition through Host.RunUntil, which throws after 1000 frames, then acts: the menu and a
 * promo code, level 1, a run and a jump, death on the spike, the respawn, the finish and the load
 * of level 2.
 */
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
    static void LoadUntil(string scene)
    {
        // RunUntil ends on the Step that builds the scene, and that Step has already run its
        // Awake, Start and Update; the extra Step lets coroutines begun in Start get past their
        // first yield.
        Host.RunUntil(() => SceneManager.GetActiveScene().name == scene);
        Engine.Step();
    }

    public static void Main()
    {
        Engine.BuildScene = Scenes.Build;
        SceneManager.LoadSceneAsync("Start");
        // Find is checked first because the Progress text does not exist until the Start scene is
        // built, and Read would fail without it.
        Host.RunUntil(() => GameObject.Find("Progress") != null && Host.Read("Progress") == "100");
        Console.WriteLine("Загрузка " + Host.Read("Progress") + "%");
        Host.RunUntil(() => GameObject.Find("MenuManager") != null);
        Engine.Step();
        Console.WriteLine("Меню: RAM " + Host.Read("RAM") + ", смертей " + Host.Read("AllDead") + ", место " + Host.Read("Place"));
        Console.WriteLine(Host.Read("HeaderGPGS") + " [" + Host.Read("TextButtonConnectGPGS") + "]");

        var menu = Object.FindObjectOfType<MenuManager>();
        var field = GameObject.Find("PromoCode").GetComponent<InputField>();
        field.text = "Gx4-78J-ENA";
        menu.CheckPromoCode(field);
        Engine.Step();
        Console.WriteLine(menu.ResultPromo.text + " RAM " + Host.Read("RAM"));

        Object.FindObjectsOfType<ButtonLevelStory>().First(b => b.txtLevel == "1").LoadScene();
        LoadUntil("Level_1");
        Console.WriteLine(Host.Read("LevelName"));

        Object.FindObjectOfType<StartGame>().Game();
        Engine.Step();
        Engine.Step();
        var helper = Object.FindObjectOfType<GameHelper>();
        Console.WriteLine(Host.Read("Hint"));

        // Both keys are held for this one Step only, so scripts see the jump's key-down and the
        // run key in the same frame, and the print reads the velocity that frame left.
        Engine.Hold(KeyCode.RightArrow);
        Engine.Hold(KeyCode.Space);
        Engine.Step();
        Engine.Release(KeyCode.Space);
        Console.WriteLine("Бег и прыжок: скорость " + helper.Player.GetComponent<Rigidbody2D>().velocity);
        Engine.Release(KeyCode.RightArrow);

        Host.Touch(GameObject.Find("Spike"), helper.Player.gameObject);
        Engine.Step();
        Console.WriteLine("Смерть на шипах: " + Host.Read("Deaths"));

        PlayerHelper dead = helper.Player;
        // A different PlayerHelper instance marks the respawn; the dead one is kept only to
        // compare against.
        Host.RunUntil(() => helper.Player != dead);
        Console.WriteLine("Возрождение: " + helper.Player.name + " " + helper.Player.transform.position);

        Host.Touch(GameObject.Find("Finish"), helper.Player.gameObject);
        Engine.Step();
        Console.WriteLine(Host.Read("FinishText") + " RAM " + Host.Read("FinishRAM"));

        Object.FindObjectOfType<FinishGame>().LoadNext();
        LoadUntil("Level_2");
        Console.WriteLine(Host.Read("LevelName"));
    }
}
