/*
 * Builds a scene's objects in code when the Engine asks for one by name, and wires components and
 * their fields the way a scene file would. Build picks the layout: "Start" and "Menu" have their
 * own, and every other name, such as Level_1 or Level_2, gets the same level. Templates for
 * Instantiate (the level button, the players and the floating text) are built like scene objects
 * and then taken out of the scene with Engine.Prefab. Private fields are set by reflection through
 * Set, and public ones directly.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes, built in code as Unity would load them from their files: the objects, their
/// components and the serialized fields. Registered as Engine.BuildScene.
/// </summary>
public static class Scenes
{
    public static void Build(string name)
    {
        if (name == "Start") StartScreen();
        else if (name == "Menu") Menu();
        else Level();
    }

    static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent);
        // An object made with active false, such as a loading screen or a panel, gets no Awake,
        // Start or Update until a script activates it.
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// Each component gets a new object named after it, so GameObject.Find can reach every label
    /// and button by that name.
    /// </summary>
    static T Add<T>(string name, Transform parent = null) where T : Component => Obj(name, parent).AddComponent<T>();

    static Text Label(string name, Transform parent) => Add<Text>(name, parent);

    /// <summary>
    /// Sets a private [SerializeField] field, as the scene file does.
    /// </summary>
    public static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

    static void Animation(GameObject g, string clip, params string[] events)
    {
        // HostAnimation sends the listed messages once each time the Animator bool named by clip
        // turns from false to true; for example, setting Die_expl on a player makes that player
        // receive Des.
        var a = g.AddComponent<HostAnimation>();
        a.Clip = clip;
        a.Events = events;
    }

    static void StartScreen()
    {
        Transform ui = Obj("Canvas").transform;
        var start = Add<StartScene>("StartScene", ui);
        start.Line = Add<Image>("Line", ui);
        start.Line.fillAmount = 0;
        start.image = Obj("Spinner", ui);
        start.text = Label("Progress", ui);
        start.Debags = Label("Debug", ui);
    }

    static void Loader(Transform ui)
    {
        var load = Add<LoadLevel>("LoadLevel", ui);
        load.BackgroundLoad = Obj("LoadingScreen", ui, false);
        load.TargetImage = Obj("LoadingSpinner", ui);
        load.TextLoading = Label("LoadingText", ui);
    }

    static void Menu()
    {
        Transform ui = Obj("Canvas").transform;
        var menu = Add<MenuManager>("MenuManager", ui);
        menu.RAM = Label("RAM", ui);
        menu.AllDead = Label("AllDead", ui);
        menu.Place = Label("Place", ui);
        menu.ResultPromo = Label("ResultPromo", ui);
        menu.HeaderGPGS = Label("HeaderGPGS", ui);
        menu.TextButtonConnectGPGS = Label("TextButtonConnectGPGS", ui);
        menu.ButtonAchiv = Add<Button>("ButtonAchiv", ui);
        menu.ButtonLider = Add<Button>("ButtonLider", ui);
        menu.ButtonAds = Add<Button>("ButtonAds", ui);
        // 34 is the same count as the per-level tables in Achive.Levels and Achive.LevelsTime.
        menu.Levels = 34;
        menu.ButtonNotepad = Add<Animator>("Notepad", ui);
        // LevelButton returns an object already out of Engine's object list, so only copies made
        // from it ever run, and Program finds such a copy by its txtLevel.
        menu.PrefabButtonLevel = LevelButton();
        menu.ParentButtonLevel = Obj("Levels", ui).transform;
        Add<InputField>("PromoCode", ui);
        // Made without a parent, outside the canvas. The store answers its Awake through
        // Engine.Later, at the end of a Step.
        Add<PurchaseManager>("PurchaseManager");
        Loader(ui);

        var shop = Add<ShopBottle>("ShopBottle", ui);
        shop.type = 2;
        shop.ram = 50;
        shop.txtPrice = Label("Price", ui);
        shop.ID = GPGSIds.event_2;

        var sheet = Add<SheetButton>("SheetButton", ui);
        sheet.Open = Add<Button>("OpenSheet", ui);
        sheet.targetHead = Label("SheetHead", ui);
        sheet.targetText = Label("SheetText", ui);
        sheet.nameSheet = Label("SheetName", ui);
        sheet.Name = "Глава 1";
        sheet.Glava = 1;
        sheet.textSheet = "Первая глава";

        Add<IconPreview>("Icons", ui).icons = new[] { new Sprite(), new Sprite(), new Sprite() };
    }

    static GameObject LevelButton()
    {
        // Built without a parent. The four labels are its children, so Engine.Prefab takes them
        // out of the scene together with it.
        GameObject b = Obj("ButtonLevel");
        var story = b.AddComponent<ButtonLevelStory>();
        story.img = b.AddComponent<Image>();
        b.AddComponent<Button>();
        story.Level = Label("Level", b.transform);
        story.Lider = Label("Lider", b.transform);
        story.World = Label("World", b.transform);
        story.Player = Label("Player", b.transform);
        story.newSprite = new Sprite { name = "Record" };
        return Engine.Prefab(b);
    }

    static GameObject PlayerPrefab(int type, GameObject floatingText)
    {
        GameObject p = Obj("Player" + type);
        p.AddComponent<Animator>();
        p.AddComponent<Rigidbody2D>();
        p.AddComponent<Collider2D>();
        var player = p.AddComponent<PlayerHelper>();
        player.id = player._type = type;
        player.prefabText = floatingText;
        player.sprite = p.AddComponent<SpriteRenderer>();
        player.sprite.sprite = new Sprite { name = "Player" + type };
        p.AddComponent<MovePlayer>();
        Animation(p, "Die_expl", "Des");
        return Engine.Prefab(p);
    }

    static void Level()
    {
        Add<Camera>("Main Camera").gameObject.tag = "MainCamera";
        Transform ui = Obj("Canvas").transform;

        // Built and turned into a template before the player prefabs, and all three player prefabs
        // reference it through prefabText.
        GameObject floatingText = Obj("FloatingText");
        floatingText.AddComponent<PuddleTextForPlayer>();
        floatingText.AddComponent<TextMesh>();
        floatingText.AddComponent<MeshRenderer>();
        Engine.Prefab(floatingText);

        var assist = Add<GameAssist>("GameAssist");
        assist.PrefabPlayers = new[] { PlayerPrefab(0, floatingText), PlayerPrefab(1, floatingText), PlayerPrefab(2, floatingText) };
        assist.FirstTriggetCamera = Add<SpriteRenderer>("CameraArea");
        // SpriteRenderer.bounds is size centred on the position, so this area spans x −10 to 50
        // and y −5 to 15, which covers the spike at (10,1) and the finish at (20,1).
        assist.FirstTriggetCamera.size = new Vector2(60, 20);
        assist.FirstTriggetCamera.transform.position = new Vector3(20, 5, 0);

        var helper = Add<GameHelper>("GameHelper");
        helper.txtFPS = Label("FPS", ui);
        helper.txtPoison = Label("BottleCount", ui);
        helper.txtDieInt = Label("Deaths", ui);
        helper.SpritePoison = Add<Button>("BottleButton", ui);
        helper.PoisonButton = helper.SpritePoison.gameObject.AddComponent<Image>();
        helper.PanelSwapPlayer = Obj("PanelSwapPlayer", ui, false);
        helper.ListBottle = Obj("ListBottle", ui, false);

        GameObject start = Obj("StartPosition");
        start.AddComponent<Animator>();
        start.AddComponent<SpriteRenderer>();
        // A trigger, so a contact through Host.Touch reaches both sides as OnTriggerEnter2D rather
        // than as a collision.
        start.AddComponent<Collider2D>().isTrigger = true;
        start.AddComponent<Respawn2>();
        Animation(start, "Play", "AnimOff");

        Obj("Players").tag = "ParentPlayers";
        Obj("Subject");
        Obj("Ground").AddComponent<Collider2D>().size = new Vector2(100, 1);

        var hint = Add<TextForPlayer>("TextForPlayer", ui);
        // TextForPlayer's panel and text are non-public, so they go through reflection. The panel
        // starts inactive.
        Set(hint, "panel", Obj("HintPanel", ui, false));
        Set(hint, "text", Label("Hint", ui));

        var startGame = Add<StartGame>("StartGame", ui);
        startGame.NameLevel = Label("LevelName", ui);
        startGame.DebugLog = Label("DebugLog", ui);
        startGame.nextLevel = Obj("SkipLevel", ui);

        var finishGame = Add<FinishGame>("FinishGame", ui);
        finishGame.NameLevel = Label("FinishText", ui);
        finishGame.RAM = Label("FinishRAM", ui);
        finishGame.Panel = Obj("FinishPanel", ui, false);
        finishGame.ButtonAds = Obj("FinishAds", ui);
        Loader(ui);

        var finish = Add<Finish>("Finish");
        finish.transform.position = new Vector3(20, 1, 0);
        finish.SR = finish.gameObject.AddComponent<SpriteRenderer>();
        finish.gameObject.AddComponent<Animator>();
        finish.gameObject.AddComponent<Collider2D>().isTrigger = true;
        // When the finish's Play bool turns on, it receives DeletePlayer and then finish, in that
        // order.
        Animation(finish.gameObject, "Play", "DeletePlayer", "finish");

        var spike = Add<Spike>("Spike");
        spike.transform.position = new Vector3(10, 1, 0);
        spike.gameObject.AddComponent<Collider2D>().isTrigger = true;
    }
}
