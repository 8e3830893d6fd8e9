/*
 * Ends a level when the player reaches this trigger. On contact `target` hides the player, copies
 * its sprite onto `SR` and sets the Animator's "Play" flag. `finish` then subtracts this level's
 * deaths from `gameAssist.RAM`, stores the result, works out whether the death count is a new
 * best, and optionally stores and submits deaths and time. Last, it hands the totals to
 * `FinishGame.Fin`.
 */
using UnityEngine;

public class Finish : MonoBehaviour
{
    private GameAssist gameAssist;
    private GameHelper gameHelper;
    public SpriteRenderer SR;
    void Start()
    {
        gameAssist = FindObjectOfType<GameAssist>();
        gameHelper = FindObjectOfType<GameHelper>();
    }
    public void OnTriggerEnter2D(Collider2D collision)
    {
        PlayerHelper player = collision.GetComponent<PlayerHelper>();
        if (player && player.isPlayer)
        {
            target();
        }
    }
    private void target()
    {
        gameHelper.Player.gameObject.SetActive(false);
        SR.sprite = gameHelper.Player.GetComponent<SpriteRenderer>().sprite;
        GetComponent<Animator>().SetBool("Play",true);
    }
    public void DeletePlayer()
    {
        SR.enabled = false;
    }
    public void finish()
    {
        int deadInLevel = gameAssist.DeadInLevel;

        // Deaths beyond the stock clamp to zero: for example, a RAM of 3 with 5 deaths gives -2,
        // stored as 0.
        int result = gameAssist.RAM - deadInLevel;
        if (result < 0) result = 0;
        gp.SetPrefsInt(gp.Prefs.RAM.ToString(),result);

        int indLevel = gp.Level - 1;
        // `HasKey` is needed because `GetInt` returns 0 for a missing key. Without it, a first
        // clear with any deaths would never count as a best.
        bool newPlayerresult = deadInLevel < PlayerPrefs.GetInt(gp.Prefs.Statistic_Player_.ToString()+ gp.Level) || !PlayerPrefs.HasKey(gp.Prefs.Statistic_Player_.ToString() + gp.Level.ToString());
        if (gameHelper.gpgs)
        {
            // Seconds converted to whole milliseconds: for example, 12.345 s becomes 12345.
            int time = (int)(Time.timeSinceLevelLoad * 1000);
            PlayerPrefs.SetInt(gp.Prefs.Statistic_Player_.ToString() + gp.Level, deadInLevel);
            PlayerPrefs.SetInt(gp.Prefs.Statistic_Player_.ToString() + gp.Level + "Time", time);
            // `indLevel` is zero-based. The length checks skip levels that have no leaderboard
            // entry in the arrays.
            if (indLevel < Achive.Levels.Length) Achive.SetLider(Achive.Levels[indLevel], deadInLevel);
            if (indLevel < Achive.LevelsTime.Length) Achive.SetLider(Achive.LevelsTime[indLevel], time);
        }
        PlayerPrefs.Save();
        FindObjectOfType<FinishGame>().Fin(gameAssist.DeadInLevel, result,newPlayerresult);
    }
}
