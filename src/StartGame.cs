/*
 * A pre-level screen. `Start` pauses the game and shows the level name. It also hides `nextLevel`
 * when the value stored under the scene name matches the passed marker. `Game` unpauses and starts
 * the registered respawn Animator. `SkipLevel` shows a rewarded video only if one is loaded.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using AppodealAds.Unity.Api;
public class StartGame : MonoBehaviour
{
    public Text NameLevel;
    private Finish _finish;
    public Text DebugLog;
    public GameObject nextLevel;
    void Start()
    {
        Time.timeScale = 0;
        if(PlayerPrefs.GetString(SceneManager.GetActiveScene().name) == gp.Prefs.passed.ToString())
        {
            nextLevel.SetActive(false);
        }
        NameLevel.text = gp.NameLevelRu;
    }
    public void SkipLevel()
    {
        print("Пропуск уровня");
        if (Appodeal.isLoaded(Appodeal.REWARDED_VIDEO))
        {
            gp.typeAds = 1;
            Appodeal.show(Appodeal.REWARDED_VIDEO);
        }
    }
    /// <summary>
    /// The text is cleared only if no newer message has replaced it. `WaitForSeconds` uses scaled
    /// time, so this stalls while `timeScale` is 0.
    /// </summary>
    IEnumerator DebagText(string _text,float _time)
    {
        DebugLog.text = _text;
        yield return new WaitForSeconds(_time);
        if (DebugLog.text == _text) DebugLog.text = string.Empty;
    }
    public void Game()
    {
        Time.timeScale = 1;
        FindObjectOfType<GameHelper>().RespawnAnim.SetBool("Play",true);
    }
 
}
