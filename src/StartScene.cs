/*
 * Runs the boot screen. Start resets saved data if the BurningKnight marker is missing, grants a
 * starter pack once, clears the per-session death count, and sets up ads and Google Play Games
 * sign-in. Update spins an image and fills a bar. Once the bar is full and the sign-in callback
 * has fired, it starts a single async load of LoadScene and shows its percent.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System;

public class StartScene : MonoBehaviour
{
    public Image Line;
    public GameObject image;
    public Text text;
    public Text Debags;
    private float percent;
    private bool start;
    private bool auth;
    string appKey = "YOUR_APPODEAL_APP_KEY";
    public string LoadScene = "Menu";
    public float SpeedLine = 1;
    [SerializeField]
    private float Speed = 250f;
    private Vector3 newRot = new Vector3(0f, 0f, 0f);
    private void Start()
    {
        // This must run before Bonus: if the marker is missing, every pref is wiped, which would
        // also erase a starter pack granted earlier.
        DeleteTester();
        Bonus();
        PlayerPrefs.SetInt("DeadInGameSession", 0);
        try
        {
            InitAds();
            PlayGamesPlatform.Activate();
            Social.localUser.Authenticate((bool success) =>
            {
                // The flag is set whether or not sign-in succeeded, so a failed login still lets
                // loading go ahead. Only the callback firing is required.
                auth = true;
            });
        }
        catch (Exception e)
        {
            // An exception from ad or sign-in setup is appended to the debug text instead of
            // ending Start.
            Debags.text += e.ToString();
        }

    }

    private void InitAds()
    {
        Appodeal.disableLocationPermissionCheck();
        Appodeal.initialize(appKey, Appodeal.INTERSTITIAL | Appodeal.REWARDED_VIDEO);
    }

    // Update is called once per frame
    public void Update()
    {
        newRot.z -= Time.deltaTime * Speed;
        image.transform.eulerAngles = newRot;
        if (Line && Line.fillAmount < 1) Line.fillAmount += SpeedLine * Time.deltaTime;
        else if (auth && !start)
        {
            // This guard keeps the coroutine from being started again on later frames.
            start = true;
            StartCoroutine(AsyncLoad(LoadScene));
        }
    }
    IEnumerator AsyncLoad(string LoadScene)
    {
        var operation = SceneManager.LoadSceneAsync(LoadScene);
        while (!operation.isDone)
        {
            var progress = operation.progress / .9f;
            percent = progress * 100f;
            text.text = string.Format("{0:0}", percent);
            yield return null;
        }
    }

    private void Bonus()
    {
        if (!PlayerPrefs.HasKey("StartPack"))
        {
            gp.SetPrefsInt(gp.Prefs.RAM.ToString(), 100);
            gp.SetPrefsInt(gp.Prefs.Bottle_.ToString()+"0", 5);
            gp.SetPrefsInt(gp.Prefs.Bottle_.ToString()+"1", 3);
            gp.SetPrefsInt(gp.Prefs.Bottle_.ToString()+"2", 3);
            gp.SetPrefsInt(gp.Prefs.Bottle_.ToString()+"3", 2);
            gp.SetPrefsInt(gp.Prefs.Bottle_.ToString()+"4", 2);
            gp.SetPrefsInt(gp.Prefs.Bottle_.ToString()+"5", 1);
            PlayerPrefs.SetInt("StartPack", 1);
        }
    }
    private void DeleteTester()
    {
        if (!PlayerPrefs.HasKey("BurningKnight"))
        {
            PlayerPrefs.DeleteAll();
            PlayerPrefs.SetInt("BurningKnight", 1);
        }
    }

}
