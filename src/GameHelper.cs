/*
 * Runs the in-level play layer: a camera follows the player within a sprite's area, an FPS counter
 * runs, and bottle use, deaths, respawns and rewarded video ads are handled. Awake locates the
 * respawn point and level helpers. Start registers this object as the Appodeal rewarded-video
 * listener and removes existing PlayerHelper objects, and Spawn later creates a new player that
 * the camera targets. A death through DiePlayer updates saved counters and achievements, may show
 * an ad every gp.NumberDieAds deaths, and after a delay returns the camera to the respawn point.
 * Bottle counts and the ad purpose are kept in PlayerPrefs and in static gp fields.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GooglePlayGames.BasicApi;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

public class GameHelper : MonoBehaviour, IRewardedVideoAdListener
{
    Camera cam;
    [Header("Иное")]
    [HideInInspector] public PlayerHelper Player;
    [SerializeField] GameObject[] buttonsMoveForMobile;
    public bool gpgs = true;
    [Header("Кнопки")]
    public bool ActiveButtonPhone;
    public Text txtFPS;
    public Text txtPoison;
    public Text txtDieInt;

    public int TypeBottle { get; set; }

    public Button SpritePoison;
    public Image PoisonButton;
    public GameObject PanelSwapPlayer;
    public GameObject ListBottle;

    [HideInInspector] public GameObject RespawnObject;
    [HideInInspector] public Animator RespawnAnim;

    /// <summary>
    /// Holds "Bottle_" plus the selected bottle type; Update rebuilds it every frame from
    /// TypeBottle, e.g. type 2 gives "Bottle_2", whose PlayerPrefs value is that bottle's count.
    /// </summary>
    string pathBottle = gp.Prefs.Bottle_.ToString() + "0";

    public bool Left { get; set; }
    public bool Right { get; set; }
    public bool UpButtonMove { get; set; }
    public bool Jump { get; set; }

    public Vector3 RespawnPosition;
    Transform ParentPlayer;

    public bool pressBottle { get; set; }

    GameAssist gameAssist;

    TextForPlayer textForPlayer;

    [Space]
    public float speedCamera = 20f;

    private float timSwapCamera = 2f;

    #region Camera
    public GameObject targetCamera;
    private Vector3 min;
    private Vector3 max;
    /// <summary>
    /// Stays null until CalculateBounds runs; while null, MoveInside returns the position
    /// unclamped, so min and max are ignored.
    /// </summary>
    private SpriteRenderer bounds;
    #endregion

    public float updateInterval = 0.5f;

    public float timePressBottle;
    private double lastInterval; // Last interval end time
    private int frames = 0; // Frames over current interval
    float fps;
    bool tempPress;
    private void Awake()
    {
        cam = Camera.main;
        gameAssist = FindObjectOfType<GameAssist>();
        // Needs an object tagged ParentPlayers and one named StartPosition with an Animator; the
        // respawn point is placed 1.5 units above StartPosition.
        ParentPlayer = GameObject.FindGameObjectWithTag("ParentPlayers").gameObject.transform;
        RespawnObject = GameObject.Find("StartPosition");
        RespawnAnim = RespawnObject.GetComponent<Animator>();
        Vector3 pos = RespawnObject.transform.position;
        pos.y += 1.5f;
        RespawnPosition = pos;
        targetCamera = RespawnObject;

        textForPlayer = FindObjectOfType<TextForPlayer>();

        // When a first camera area is set, the camera is placed inside it at once instead of
        // gliding there through MoveCamera.
        if (gameAssist.FirstTriggetCamera != null)
        {
            CalculateBounds(gameAssist.FirstTriggetCamera);
            Vector3 TP = targetCamera.transform.position;
            TP.z = cam.transform.position.z;
            TP = MoveInside(TP, new Vector3(min.x, min.y, TP.z), new Vector3(max.x, max.y, TP.z));
            cam.transform.position = TP;
        }
        TypeBottle = 0;
    }

    void Start()
    {
        lastInterval = Time.realtimeSinceStartup;
        frames = 0;
        Appodeal.setRewardedVideoCallbacks(this);
        NoActiveButton();
        // Removes every PlayerHelper present at start, so the level begins without a player until
        // Spawn runs.
        DestroyOldPlayer();
    }
    void NoActiveButton()
    {
        if (ActiveButtonPhone)
            return;

        if (buttonsMoveForMobile.Length != 0)
        {
            // With no braces the loop is this if's body, so the buttons are hidden only on the
            // Windows player or editor; other platforms keep them.
            if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
            for (int i = 0; i < buttonsMoveForMobile.Length; i++)
            {
                buttonsMoveForMobile[i].SetActive(false);
            }
        }
    }
    void DestroyOldPlayer()
    {
        PlayerHelper[] oldPlayers = FindObjectsOfType<PlayerHelper>();
        for (int i = 0; i < oldPlayers.Length; i++)
            Destroy(oldPlayers[i].gameObject);
    }

    //Кнопки
    public void LoadMenu()
    {
        FindObjectOfType<LoadLevel>().LoadScene("Menu");
    }
    public void Restart()
    {
        FindObjectOfType<LoadLevel>().LoadScene(SceneManager.GetActiveScene().name);
    }
    public void Bottle()
    {
        // Does nothing without a player, after the player's death, or when the current bottle
        // count is zero or less.
        if (!Player || !Player.isPlayer || PlayerPrefs.GetInt(pathBottle) <= 0)
            return;
        if (TypeBottle != 0 && TypeBottle != 1 && TypeBottle != 4)
            gpgs = false;
        switch (TypeBottle)
        {
            case 0:
                gp.SetPrefsInt(pathBottle, -1);
                Achive.SetAchiv("ACHIEVEMENT_ID_1", 1);
                Player.Die(1);
                break;
            case 1:
                // A type-1 bottle is used up only when the player is on a puddle, and then clears
                // that state.
                if (Player.isPuddle)
                {
                    gp.SetPrefsInt(pathBottle, -1);
                    Player.isPuddle = false;
                }
                break;
            case 2:
                gp.SetPrefsInt(pathBottle, -1);
                // Multiplies, so uses stack: a speed of 4 becomes 5, then 6.25.
                Player.gameObject.GetComponent<MovePlayer>().MoveSpeed *= 1.25f;
                break;
            case 3:
                gp.SetPrefsInt(pathBottle, -1);
                Player.gameObject.GetComponent<MovePlayer>().JumpForce *= 1.25f;
                break;
            case 4:
                gp.SetPrefsInt(pathBottle, -1);
                // Calls the one-argument DiePlayer, which hides the player and opens the swap
                // panel without counting a death.
                DiePlayer(Player);
                break;
            case 5:
                if (!Player.GodMod)
                {
                    gp.SetPrefsInt(pathBottle, -1);
                    Player.GodModStart(5);
                }
                break;
        }
    }
    public void ClickBottle(Image img)
    {
        PoisonButton.sprite = img.sprite;
    }

    private void Update()
    {
        frames++;
        float timenow = Time.realtimeSinceStartup;
        if (timenow > lastInterval + updateInterval)
        {
            // Averages over the interval: 30 frames in 0.5 seconds gives 60.
            fps = frames / (timenow - (float)lastInterval);
            frames = 0;
            lastInterval = timenow;
        }
        txtFPS.text = ((int)fps).ToString() + " : " + ((int)(1f / Time.deltaTime)).ToString();

        pathBottle = gp.Prefs.Bottle_.ToString() + TypeBottle.ToString();
        SpritePoison.interactable = !(PlayerPrefs.GetInt(pathBottle) == 0);
        txtPoison.text = PlayerPrefs.GetInt(pathBottle).ToString();
        txtDieInt.text = "x" + gameAssist.DeadInLevel.ToString();
    }
    private void FixedUpdate()
    {
        if (Player)
        {
            MoveCamera();

            // Input flags are cleared while the player is dead, so held buttons do not act on it.
            if (!Player.isPlayer)
                Right = Left = Jump = false;
        }
        if (pressBottle)
        {
            timePressBottle += Time.deltaTime;
            // Holding the bottle button for 0.5 seconds toggles the list once; tempPress stops
            // further toggles until release. Time.deltaTime here is the fixed step, so at 0.02
            // seconds the hold takes 25 steps.
            if (timePressBottle >= 0.5f && !tempPress)
            {
                if (ListBottle.activeSelf)
                    ListBottle.SetActive(false);
                else
                    ListBottle.SetActive(true);
                tempPress = true;
            }
        }
        else
        {
            // A release before 0.5 seconds counts as a tap and uses the bottle; a hold that
            // toggled the list does not.
            if (timePressBottle < 0.5f && timePressBottle > 0)
                Bottle();
            timePressBottle = 0;
            tempPress = false;
        }
    }
    private void MoveCamera()
    {
        Vector3 TP = targetCamera.transform.position;
        TP.z = cam.transform.position.z;
        TP = MoveInside(TP, new Vector3(min.x, min.y, TP.z), new Vector3(max.x, max.y, TP.z));
        // With speedCamera 20 and a 0.02-second step, the camera covers 0.4 of the remaining
        // distance each call; a factor of 1 or more snaps it to the target.
        cam.transform.position = Vector3.Lerp(cam.transform.position, TP, speedCamera * Time.deltaTime);
    }
    public void CalculateBounds(SpriteRenderer ren)
    {
        bounds = ren;
        // The view is 2 × orthographicSize high and aspect times that wide. min adds half the view
        // size to the sprite's minimum and max subtracts it from the sprite's maximum, so the view
        // stays on the sprite. Size 5 and aspect 2 give a 20 × 10 view, and a sprite minimum of
        // (-30, -10) gives min (-20, -5).
        float vertExtent = cam.orthographicSize * 2.0f;
        Bounds b = new Bounds(
            Vector3.zero,
            new Vector3(vertExtent * cam.aspect, vertExtent, 0.0f));
        min = b.max + ren.bounds.min;
        max = b.min + ren.bounds.max;
    }
    private Vector3 MoveInside(Vector3 current, Vector3 pMin, Vector3 pMax)
    {
        if (bounds == null)
            return current;
        // Max is applied before Min, so if the sprite is smaller than the view and min exceeds
        // max, the result is max.
        current = Vector3.Max(current, pMin);
        current = Vector3.Min(current, pMax);
        return current;
    }

    string RandomTextDie()
    {
        string[] textsDie = new string[] {"Не делай так больше!", "Ты слишком много умираешь. В следующий раз ты будешь наказан!",
                                    "Опять...Получай то, что ты хочешь!!!", "Я знал, что тебе это нравиться",
                                    "Тут невозможно было умереть", "Как???", "Ты забыл как прыгать? Ты хочешь начать всё сначала?",
                                    "Кажется тебе нужно немного передохнуть", "Учение свет", "Посмотрим телевизор?",
                                    "Придется снова поучить тебя", "Смотри какие интересные картинки", "Рекламная пауза",
                                    "Мне нужно отойти, передохни", "Посмотри видео, и все получится", "Где мой пульт?",
                                    "Посмотри видео урок", "Поверь, это поможет тебе", "Время духовного развития",
                                    "Ты думал будет легко?", "Получил двойку, будь наказан", "Брось, ты же не собираешься умереть снова?",
                                    "Прости, попкорна не будет", "Включаю пятый канал!", "Пойми, ножки, чтобы прыгать!",
                                    "Попался в ловушку, посмотри рекламку", "Опять?! Я не верю!!!", "Еще раз, и я накажу тебя",
                                    "Такое чувство, что тебе это нравится", "Что за балет?", "Наказания больше не будет",
                                    "Ты просто ужасен", "Твоя смерть радует глаз", "Еще, еще, еще!!!",
                                    "Еще одна смерть, и я жму на плей", "Ахахах, ты думал что сможешь?", "Тебе придется посмотреть ее!!",
                                    "Ты должно быть немного устал от боли?", "Сейчас будет приятный сюрприз! Шучу",
                                    "Ты и с 20 раза ничего не понял?!", "Кажется я создал искусственный дебилект!", "Глупая программа. Жму на бэкап",
                                    "Поучительное видео в студию!", "На барабане сектор 'Наказание'",
                                    "Если ты последний шанс, у нас нет шансов!", "Благодаря тебе я разбогатею!!!", "На экране '50 оттенков Киберболи'" };

        if (textsDie.Length == 0)
            return string.Empty;

        return textsDie[Random.Range(0, textsDie.Length)];
    }
    public void DiePlayer(PlayerHelper _player, int type)
    {
        if (!_player.isPlayer)
            return;
        Time.timeScale = 1;
        _player.gameObject.GetComponent<Animator>().SetInteger("Die", type);
        // AchiveDie raises the saved death total before CheckAds reads it, so the ad check counts
        // this death; isPlayer is cleared afterwards, so a repeat call returns at the first check.
        AchiveDie();
        gameAssist.DeadInLevel++;
        CheckAds();
        StartCoroutine(SwapCamera(timSwapCamera));
        _player.isPlayer = false;
        ImnpulseDie(_player);
    }
    void DiePlayer(PlayerHelper _player)
    {
        if (!_player.isPlayer)
            return;
        Time.timeScale = 1;
        _player.gameObject.SetActive(false);
        PanelSwapPlayer.SetActive(true);
    }
    void CheckAds()
    {
        if (PlayerPrefs.GetInt("noads") == 1)
            return;
        // With NumberDieAds 18, totals 17, 35 and so on print a warning text, and totals 18, 36
        // and so on show a rewarded video if one is loaded. typeAds 0 makes the close handler skip
        // both reward branches.
        if (PlayerPrefs.GetInt(gp.Prefs.AllDead.ToString()) % gp.NumberDieAds == (gp.NumberDieAds - 1))
        {
            textForPlayer.PrintText(RandomTextDie(), 2f);
            print("Подготовка рекламы");
        }
        else
        if (PlayerPrefs.GetInt(gp.Prefs.AllDead.ToString()) % gp.NumberDieAds == 0)
        {
            if (Appodeal.isLoaded(Appodeal.REWARDED_VIDEO))
            {
                gp.typeAds = 0;
                Appodeal.show(Appodeal.REWARDED_VIDEO);
            }
            print("Показ рекламы");
        }
    }
    void AchiveDie()
    {
        gp.SetPrefsInt(gp.Prefs.AllDead.ToString());
        gp.SetPrefsInt(gp.Prefs.DeadInGameSession.ToString());
        Achive.SetAchiv("ACHIEVEMENT_ID_2", 1);
        Achive.SetAchiv("ACHIEVEMENT_ID_3", 1);
        Achive.SetAchiv("ACHIEVEMENT_ID_4", 1);
        Achive.SetEvent("EVENT_ID_1", 1);
    }

    void ImnpulseDie(PlayerHelper _player)
    {
        Rigidbody2D rb2d = _player.GetComponent<Rigidbody2D>();
        // Frees rotation and multiplies mass by 5 per death. Torque is added only while the player
        // moves sideways: positive when the sprite is flipped, negative otherwise.
        rb2d.freezeRotation = false;
        rb2d.mass *= 5;
        if (Mathf.Abs(rb2d.velocity.x) > 0)
        {
            float angle = _player.angleForce * (_player.sprite.flipX == true ? 1 : -1);
            rb2d.AddTorque(angle * 100);
        }
    }

    /// <summary>
    /// After the delay the camera target goes back to the respawn object and its Play animation
    /// starts.
    /// </summary>
    IEnumerator SwapCamera(float _tim)
    {
        yield return new WaitForSeconds(_tim);
        targetCamera = RespawnObject;
        RespawnAnim.SetBool("Play", true);
    }
    public void Spawn()
    {
        Time.timeScale = 1;
        // The welcome text appears on the level's first attempt and numbers it as the saved death
        // total plus one.
        if (gameAssist.DeadInLevel == 0)
            textForPlayer.PrintText("Добро пожаловать! У тебя " + (PlayerPrefs.GetInt(gp.Prefs.AllDead.ToString()) + 1).ToString() + " попытка", 2);
        int ch = Random.Range(0, gameAssist.PrefabPlayers.Length);
        GameObject player = Instantiate(gameAssist.PrefabPlayers[ch], ParentPlayer);
        targetCamera = player;
        player.transform.position = new Vector3(RespawnPosition.x, RespawnPosition.y - 0.25f, 0);
        player.GetComponent<Animator>().SetInteger("Player", player.GetComponent<PlayerHelper>()._type);
    }
    public void Spawn(int type)
    {
        Time.timeScale = 1;
        GameObject player;
        // Types 0 and 1 pick those prefabs; any other value, negative ones too, picks index 2.
        // This overload uses RespawnPosition without the 0.25 offset.
        if (type == 0)
            player = Instantiate(gameAssist.PrefabPlayers[0], ParentPlayer);
        else if (type == 1)
            player = Instantiate(gameAssist.PrefabPlayers[1], ParentPlayer);
        else
            player = Instantiate(gameAssist.PrefabPlayers[2], ParentPlayer);
        targetCamera = player;
        player.transform.position = RespawnPosition;
        player.GetComponent<Animator>().SetInteger("Player", player.GetComponent<PlayerHelper>()._type);
    }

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
        // Only a finished video gives a reward. typeAds 1 finishes the level through FinishGame;
        // typeAds 2 adds fg.ram to the saved RAM total and shows twice that value.
        if (finished)
        {
            if (gp.typeAds == 1)
            {
                FinishGame fg = FindObjectOfType<FinishGame>();
                fg.Fin();
            }
            else if (gp.typeAds == 2)
            {
                FinishGame fg = FindObjectOfType<FinishGame>();
                gp.SetPrefsInt(gp.Prefs.RAM.ToString(), fg.ram);
                fg.RAM.text = "RAM x " + (2 * fg.ram).ToString();
                fg.ButtonAds.SetActive(false);
                fg.NameLevel.text += "\nНаграда увеличена!";
            }

            Achive.SetAchiv("ACHIEVEMENT_ID_5");
            Achive.SetAchiv("ACHIEVEMENT_ID_6", 1);
            Achive.SetAchiv("ACHIEVEMENT_ID_7", 1);
            // Reset to -1, so a later finished video with no new typeAds gets only the
            // achievements.
            gp.typeAds = -1;
        }
    }

    public void onRewardedVideoFinished(int amount, string name)
    {
        print("Reward: " + amount + " " + name);
    }
}
