/*
 * Drives level scenes frame by frame through GameTest's helpers and checks what play leaves
 * behind. Play returns a live player in a loaded level, Place and Named reach scene objects, and
 * Host.Touch raises a contact between two objects, with an optional third argument naming the
 * phase ("Stay", "Exit"). Engine.Step, Host.Run and Host.RunUntil then advance time before the
 * assertions read components, animator parameters, texts found by name through Host.Read, and
 * PlayerPrefs. PlayerPrefs written before Play, Load or Boot supply the bottle counts, passed
 * levels and death totals that the scene starts from.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class LevelTests : GameTest
{
    /// <summary>
    /// Evaluated on every access, so after a respawn or a scene load it reaches the current scene's
    /// GameHelper and not one from an earlier scene.
    /// </summary>
    static GameHelper Helper => Find<GameHelper>();

    /// <summary>
    /// No test places this object, so it comes with the scene that Play loads; it is looked up by
    /// name on every use.
    /// </summary>
    static GameObject Spike => Named("Spike");

    [Fact]
    public void LevelStartsPausedThenSpawnsThePlayerAndTheCameraFollowsInsideItsBounds()
    {
        PlayerPrefs.SetString("Level_3", "passed");
        gp.Level = 3;
        Load("Level_3");

        // The level opens paused, with timeScale 0 and no player, until StartGame.Game runs; the
        // asserts before that call check this waiting state.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("Уровень 3", Host.Read("LevelName"));
        Assert.False(Find<StartGame>().nextLevel.activeSelf);
        Assert.Null(Find<PlayerHelper>());
        Find<StartGame>().Game();
        Assert.Equal(1, Time.timeScale);
        // Two frames pass after Game before Helper.Player can be read; the player then appears at
        // y 1.25 above the start point.
        Engine.Step();
        Engine.Step();
        PlayerHelper player = Helper.Player;
        Assert.Equal(new Vector3(0, 1.25f, 0), player.transform.position);
        Assert.False(Named("StartPosition").GetComponent<Animator>().GetBool("Play"));
        Assert.Equal(player._type, player.GetComponent<Animator>().GetInteger("Player"));
        Assert.Equal("Добро пожаловать! У тебя 1 попытка", Host.Read("Hint"));

        // The player is moved far past the level. After one second the camera sits at x 41.11, y
        // 10 instead of 100, 50, so it follows only as far as its bounds allow.
        player.transform.position = new Vector3(100, 50, 0);
        Host.Run(1);
        Vector3 camera = Camera.main.transform.position;
        Assert.Equal(41.11f, camera.x, 0.01f);
        Assert.Equal(10, camera.y, 0.01f);
    }

    [Fact]
    public void PlayerRunsFlipsStopsJumpsWhenGroundedAndUsesTheBottleWithZ()
    {
        // Gives one bottle of type 2, which Z uses further down; the count then drops from 1 to 0.
        PlayerPrefs.SetInt("Bottle_2", 1);
        PlayerHelper player = Play();
        var body = player.GetComponent<Rigidbody2D>();
        var move = player.GetComponent<MovePlayer>();

        Engine.Hold(KeyCode.LeftArrow);
        Engine.Step();
        Assert.Equal(-1, body.velocity.x);
        Assert.True(player.sprite.flipX);
        Assert.True(player.GetComponent<Animator>().GetBool("Run"));
        // With the key released, Helper.Right alone gives +1 velocity and clears flipX, so it
        // moves the player the way the arrow key does.
        Engine.Release(KeyCode.LeftArrow);
        Helper.Right = true;
        Engine.Step();
        Assert.Equal(1, body.velocity.x);
        Assert.False(player.sprite.flipX);
        Helper.Right = false;
        // Both the hold and the release happen before the step, so no key is down during that
        // frame; the player stops and Run turns false.
        Engine.Hold(KeyCode.RightArrow);
        Engine.Release(KeyCode.RightArrow);
        Engine.Step();
        Assert.Equal(0, body.velocity.x);
        Assert.False(player.GetComponent<Animator>().GetBool("Run"));

        Engine.Hold(KeyCode.Space);
        Engine.Step();
        Engine.Release(KeyCode.Space);
        Assert.Equal(1, body.velocity.y);
        // Lifted to y 10 with no velocity, the player is airborne, and Helper.Jump then adds
        // nothing to y, unlike Space on the ground at 220.
        player.transform.position = new Vector3(0, 10, 0);
        body.velocity = Vector2.zero;
        Helper.Jump = true;
        Engine.Step();
        Assert.Equal(0, body.velocity.y);

        Helper.TypeBottle = 2;
        Engine.Hold(KeyCode.Z);
        Engine.Step();
        Assert.Equal(1.25f, move.MoveSpeed);
        Assert.Equal(0, PlayerPrefs.GetInt("Bottle_2"));

        // After Die, the next frame sets Helper.Right back to false and MovePlayer is gone, so
        // input no longer reaches the body.
        player.Die(0);
        Helper.Right = true;
        Engine.Step();
        Assert.False(Helper.Right);
        Assert.Null(player.GetComponent<MovePlayer>());
    }

    [Fact]
    public void HazardsKillTheLivePlayer()
    {
        Play();
        var hazards = new Component[]
        {
            Spike.GetComponent<Spike>(), Place<Saw>("Saw"), Place<Blade>("Blade"), Place<FallingSpike>("FallingSpike"),
            Place<EvilWeaponScript>("EvilWeapon"), Place<Enemy>("Enemy", false), Place<DeadPlayer>("KillZone")
        };
        // This Saw is placed with false as its second argument and is touched before every hazard.
        // The assert at 257 shows that it leaves the player alive, while the Saw in the hazard
        // list kills.
        var saw = Place<Saw>("SolidSaw", false);
        Engine.Step();

        foreach (Component hazard in hazards)
        {
            // Each pass spawns a fresh player, because the previous pass ended in a death.
            Helper.Spawn(0);
            PlayerHelper player = Helper.Player;
            Host.Touch(saw.gameObject, player.gameObject);
            Assert.True(player.isPlayer);
            Host.Touch(hazard.gameObject, player.gameObject);
            // The hazard's name is the failure message, so a failing pass tells which of the seven
            // hazards did not kill.
            Assert.False(player.isPlayer, hazard.name);
        }
        // One death per hazard brings AllDead to 7. Only two of those seven deaths count toward
        // the spike key.
        Assert.Equal(hazards.Length, PlayerPrefs.GetInt("AllDead"));
        Assert.Equal(2, PlayerPrefs.GetInt("YOUR_ACHIEVEMENT_ID_SPIKE"));
    }

    [Fact]
    public void TrapsReleaseFadeAndToggleWithoutKilling()
    {
        PlayerHelper player = Play();
        // The target starts frozen in position. When the button releases it, its constraints
        // become FreezePositionX | FreezeRotation, as checked at 295.
        var target = new GameObject("Target").AddComponent<Rigidbody2D>();
        target.constraints = RigidbodyConstraints2D.FreezePosition;
        var button = Place<Blade>("BladeButton");
        button.target = target;
        button.sprite = button.GetComponent<SpriteRenderer>();
        button.buttonDown = new Sprite();
        var dropper = Place<FallingSpike>("Dropper");
        dropper.rig = new GameObject("Rig").AddComponent<Rigidbody2D>();
        var block = Place<FallingBlock>("Block", false);
        block.sprite = block.GetComponent<SpriteRenderer>();
        var noAnim = Place<FallingBlockNoAnim>("NoAnim", false);
        noAnim.sp = noAnim.GetComponent<SpriteRenderer>();
        noAnim.rg = new GameObject("NoAnimBody").AddComponent<Rigidbody2D>();
        var trap = Place<Trap>("Trap");
        trap.left = new GameObject("Left").AddComponent<HingeJoint2D>();
        trap.right = new GameObject("Right").AddComponent<HingeJoint2D>();
        var animSpike = Place<AnimSpike>("AnimSpike");
        var animBlock = Place<AnimBlock>("AnimBlock");
        animBlock.target = Place<Spike>("Blocker").gameObject;
        Engine.Step();

        // Every trap part is touched once, and none of these contacts kills, as 293 checks.
        foreach (Component trapPart in new Component[] { button, dropper, block, noAnim, trap })
            Host.Touch(trapPart.gameObject, player.gameObject);

        Assert.True(player.isPlayer);
        var released = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
        Assert.Equal(released, target.constraints);
        Assert.False(button.GetComponent<Collider2D>().enabled);
        Assert.Same(button.buttonDown, button.sprite.sprite);
        Assert.Equal(released, dropper.rig.constraints);
        Assert.False(dropper.GetComponent<Collider2D>().enabled);
        Assert.Equal(released, noAnim.rg.constraints);
        Assert.True(trap.left.useMotor && trap.right.useMotor);
        // The button's collider is off after its first press, so touching it again leaves the
        // re-frozen target unchanged; the button works only once.
        target.constraints = RigidbodyConstraints2D.FreezePosition;
        Host.Touch(button.gameObject, player.gameObject);
        Assert.Equal(RigidbodyConstraints2D.FreezePosition, target.constraints);
        // Within 1.05 s the falling block has gone inactive. At that moment AnimSpike's damage
        // flag is off and the AnimBlock target is hidden.
        Host.Run(1.05f);
        Assert.False(block.gameObject.activeSelf);
        Assert.False(animSpike.GetComponent<Animator>().GetBool("damage"));
        Assert.False(animBlock.target.activeSelf);
        // A touch on the hidden blocker does not kill. By 2.05 s both the spike and the blocker
        // have switched back on.
        Host.Touch(animBlock.target, player.gameObject);
        Assert.True(player.isPlayer);
        Host.Run(1);
        Assert.True(animSpike.GetComponent<Animator>().GetBool("damage"));
        Assert.True(animBlock.target.activeSelf);
    }

    [Fact]
    public void CrossbowFiresArrowsThatStickInThePlayer()
    {
        PlayerHelper player = Play();
        var crossbow = Place<Crossbow>("Crossbow");
        crossbow.MaxDist = new GameObject("MaxDist").AddComponent<SpriteRenderer>().transform;
        crossbow.MaxDist.position = new Vector3(10, 0, 0);
        var arrow = new GameObject("Arrow");
        arrow.AddComponent<Collider2D>().isTrigger = true;
        arrow.AddComponent<Arrow>();
        crossbow.prefabArrow = Engine.Prefab(arrow);
        // MaxArrow allows two arrows, yet Single at 333 fails unless exactly one exists, so 1.1 s
        // after the touch only one arrow has been fired.
        crossbow.MaxArrow = 2;
        Engine.Step();
        Engine.Step();
        Host.Touch(crossbow.gameObject, player.gameObject);
        Host.Run(1.1f);

        Arrow flying = Object.FindObjectsOfType<Arrow>().Single();
        Assert.True(flying.transform.localPosition.x > 0);
        // An arrow that hits kills the player and is parented to the body. It also stops flying
        // and loses its trigger, so it stays as a solid object stuck in the player.
        Host.Touch(flying.gameObject, player.gameObject);
        Assert.False(player.isPlayer);
        Assert.Same(player.transform, flying.transform.parent);
        Assert.False(flying.fly);
        Assert.False(flying.GetComponent<Collider2D>().isTrigger);
    }

    [Fact]
    public void PuddlePoisonsWithACountdownAndRemovesBodiesLyingInIt()
    {
        PlayerHelper player = Play();
        var puddle = Place<Puddle>("Puddle");
        Engine.Step();
        Host.Touch(puddle.gameObject, player.gameObject);
        Engine.Step();

        Assert.True(player.isPuddle);
        // Poison shows a countdown starting at "3". The death comes between 3 and 3.1 s, with Die
        // set to 2, while the suicide bottle gives 1 (see 479).
        Assert.Equal("3", Object.FindObjectOfType<PuddleTextForPlayer>().GetComponent<TextMesh>().text);
        Host.Run(3.1f);
        Assert.False(player.isPlayer);
        Assert.Equal(2, player.GetComponent<Animator>().GetInteger("Die"));
        Assert.Equal(1, PlayerPrefs.GetInt("YOUR_ACHIEVEMENT_ID_4"));
        // A body lying in the puddle is still active after 5.9 s and gone by 6.1 s, so it is
        // removed about 6 s after the Stay contact.
        Host.Touch(puddle.gameObject, player.gameObject, "Stay");
        Host.Run(5.9f);
        Assert.True(player.gameObject.activeSelf);
        Host.Run(0.2f);
        Assert.False(player.gameObject.activeSelf);
    }

    [Fact]
    public void DeathIsCountedAndThePlayerRespawnsAtTheLastCheckpoint()
    {
        PlayerHelper player = Play();
        var checkpoint = Place<Respawn2>("Checkpoint");
        checkpoint.transform.position = new Vector3(5, 0, 0);
        // The checkpoint gets a Play clip that raises AnimOff, which it needs for the respawn
        // sequence to finish.
        var events = checkpoint.gameObject.AddComponent<HostAnimation>();
        events.Clip = "Play";
        events.Events = new[] { "AnimOff" };
        var floor = Place<DestoyDiePlayer>("Floor");
        Engine.Step();
        Host.Touch(checkpoint.gameObject, player.gameObject);
        // Respawn2 stores its own position raised by 1.5, so (5,0,0) gives (5,1.5,0). The new
        // player then stands at y 1.25 (391).
        Assert.Equal(new Vector3(5, 1.5f, 0), Helper.RespawnPosition);

        Host.Touch(Spike, player.gameObject);
        Engine.Step();
        Assert.Equal("x1", Host.Read("Deaths"));
        Assert.Equal(1, PlayerPrefs.GetInt("AllDead"));
        Assert.Equal(1, PlayerPrefs.GetInt("DeadInGameSession"));
        Assert.Equal(1, PlayerPrefs.GetInt("ACHIEVEMENT_ID_2"));
        // Respawn waits about two seconds after a death; 1.98 leaves room for frame rounding.
        float died = Time.timeSinceLevelLoad;
        Host.RunUntil(() => checkpoint.GetComponent<Animator>().GetBool("Play"));
        Assert.True(Time.timeSinceLevelLoad - died >= 1.98f);
        // While the checkpoint animates, the camera targets it and Helper.Player is still the dead
        // body; the new player replaces it on the next frame.
        Assert.Same(checkpoint.gameObject, Helper.targetCamera);
        Assert.Same(player, Helper.Player);
        Engine.Step();
        Assert.NotSame(player, Helper.Player);
        Assert.Equal(new Vector3(5, 1.25f, 0), Helper.Player.transform.position);

        // Both bodies lie on the floor, but only the dead one is gone after 4.1 s; the live player
        // stays.
        Host.Touch(floor.gameObject, player.gameObject, "Stay");
        Host.Touch(floor.gameObject, Helper.Player.gameObject, "Stay");
        Host.Run(4.1f);
        Assert.False(player.gameObject.activeSelf);
        Assert.True(Helper.Player.gameObject.activeSelf);

        // Respawn, unlike Respawn2, stores the flag position with no offset. It also disables its
        // own collider, so the flag works only once.
        var flag = Place<Respawn>("Flag");
        flag.transform.position = new Vector3(8, 0, 0);
        Engine.Step();
        Host.Touch(flag.gameObject, Helper.Player.gameObject);
        Assert.Equal(new Vector3(8, 0, 0), Helper.RespawnPosition);
        Assert.False(flag.GetComponent<Collider2D>().enabled);
        Assert.True(flag.GetComponent<Animator>().GetBool("Active"));
    }

    [Fact]
    public void BottleIsUsedByATapAndAHoldTogglesTheList()
    {
        PlayerPrefs.SetInt("Bottle_2", 1);
        PlayerPrefs.SetInt("Bottle_3", 1);
        PlayerHelper player = Play();
        // Holding the bottle press for 0.55 s opens the bottle list. The release after that hold
        // uses nothing: Bottle_3 stays 1 and gpgs stays true.
        Helper.TypeBottle = 3;
        Helper.pressBottle = true;
        Host.Run(0.55f);
        Assert.True(Helper.ListBottle.activeSelf);
        Helper.pressBottle = false;
        Engine.Step();
        Assert.Equal(1, PlayerPrefs.GetInt("Bottle_3"));
        Assert.True(Helper.gpgs);

        // A press released one frame later uses bottle 3. The count drops to 0, JumpForce becomes
        // 1.25 and gpgs turns false. The finish test at 610 shows that premium bottles stop stats
        // from being recorded.
        Helper.pressBottle = true;
        Engine.Step();
        Helper.pressBottle = false;
        Engine.Step();
        Assert.Equal(0, PlayerPrefs.GetInt("Bottle_3"));
        Assert.Equal(1.25f, player.GetComponent<MovePlayer>().JumpForce);
        Assert.False(Helper.gpgs);

        // Only one type 2 bottle exists, so the second Bottle call finds none, and MoveSpeed stays
        // 1.25 instead of changing again.
        Helper.TypeBottle = 2;
        Engine.Step();
        Helper.Bottle();
        Assert.Equal(1.25f, player.GetComponent<MovePlayer>().MoveSpeed);
        Helper.Bottle();
        Assert.Equal(1.25f, player.GetComponent<MovePlayer>().MoveSpeed);
    }

    [Fact]
    public void CureSwapGodModeAndSuicideBottles()
    {
        for (int i = 0; i < 6; i++) PlayerPrefs.SetInt("Bottle_" + i, 1);
        PlayerHelper player = Play();
        // Selects the type and steps one frame before using it, so the selection has taken effect
        // when Bottle runs.
        void Use(int type)
        {
            Helper.TypeBottle = type;
            Engine.Step();
            Helper.Bottle();
        }

        // With no poison to cure, bottle 1 is not spent. After the puddle touch it is spent, and
        // the player outlives the 3 s countdown.
        Use(1);
        Assert.Equal(1, PlayerPrefs.GetInt("Bottle_1"));
        Host.Touch(Place<Puddle>("Puddle").gameObject, player.gameObject);
        Use(1);
        Assert.Equal(0, PlayerPrefs.GetInt("Bottle_1"));
        Host.Run(3.5f);
        Assert.True(player.isPlayer);

        // Bottle 4 removes the player and opens the swap panel without counting a death, and gpgs
        // stays true. Spawn(2) then brings in Player2 at y 1.5.
        Use(4);
        Assert.False(player.gameObject.activeSelf);
        Assert.True(Helper.PanelSwapPlayer.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("AllDead"));
        Assert.True(Helper.gpgs);
        Helper.Spawn(2);
        player = Helper.Player;
        Assert.Equal("Player2", player.name);
        Assert.Equal(new Vector3(0, 1.5f, 0), player.transform.position);

        // God mode tints the countdown text yellow. A frame after the spike touch the text reads
        // "5", matching the 5 s limit tested below.
        Use(5);
        Assert.True(player.GodMod);
        Assert.Equal(0, PlayerPrefs.GetInt("Bottle_5"));
        Assert.Equal(Color.yellow, Object.FindObjectOfType<PuddleTextForPlayer>().GetComponent<TextMesh>().color);
        Host.Touch(Spike, player.gameObject);
        Assert.True(player.isPlayer);
        Engine.Step();
        Assert.Equal("5", Object.FindObjectOfType<PuddleTextForPlayer>().GetComponent<TextMesh>().text);
        // The suicide bottle kills even in god mode, with Die set to 1, and it clears gpgs.
        Use(0);
        Assert.False(player.isPlayer);
        Assert.Equal(1, player.GetComponent<Animator>().GetInteger("Die"));
        Assert.Equal(0, PlayerPrefs.GetInt("Bottle_0"));
        Assert.False(Helper.gpgs);
    }

    [Fact]
    public void GodModeEndsAfterItsCountdownAndNeverSavesFromTheKillZone()
    {
        // Two god bottles: one for the first life, and one left after the respawn at 499.
        PlayerPrefs.SetInt("Bottle_5", 2);
        PlayerHelper player = Play();
        var killZone = Place<DeadPlayer>("KillZone");
        Helper.TypeBottle = 5;
        Engine.Step();
        Helper.Bottle();
        // God mode is over after 5.1 s, so the spike kills again.
        Host.Run(5.1f);
        Assert.False(player.GodMod);
        Host.Touch(Spike, player.gameObject);
        Assert.False(player.isPlayer);

        Host.Run(2.1f);
        player = Helper.Player;
        Helper.Bottle();
        Assert.True(player.GodMod);
        // The kill zone ignores god mode.
        Host.Touch(killZone.gameObject, player.gameObject);
        Assert.False(player.isPlayer);
    }

    [Fact]
    public void LevelObjectsMoveCarryOpenTeleportThrowAndShowHints()
    {
        PlayerHelper player = Play();
        var body = player.GetComponent<Rigidbody2D>();
        var platform = Place<MovingPlatform>("Platform", false);
        // Three waypoints. Parented to the platform, the player reaches x 2 after 0.5 s on the
        // first leg.
        platform.AllPos = new[] { new Vector2(0, 0), new Vector2(4, 0), new Vector2(4, 4) };
        platform.StartMove = true;
        var button = Place<PressButton>("PressButton");
        button.sprite = new[] { new Sprite(), new Sprite() };
        var door = new GameObject("Door").AddComponent<OpenDoor>();
        door.button = button;
        door.target = new GameObject("DoorBlock");
        door.endPos = new Vector3(0, 3, 0);
        var teleport = Place<Teleport>("Teleport");
        var exit = Place<SpriteRenderer>("Exit");
        exit.transform.position = new Vector3(30, 2, 0);
        // Assigns the teleport's members by name: the exit renderer at (30,2,0), its own renderer
        // and a portal object.
        Scenes.Set(teleport, "spriteNewPos", exit);
        Scenes.Set(teleport, "spriteParent", teleport.GetComponent<SpriteRenderer>());
        Scenes.Set(teleport, "SpriteTeleport", new GameObject("Portal"));
        var spring = Place<Spring>("Spring");
        spring.sprite = new[] { new Sprite(), new Sprite() };
        spring.impulse = 5;
        var help = Place<Helps>("Help");
        help.text = "Прыгай!";
        Engine.Step();

        Host.Touch(platform.gameObject, player.gameObject);
        Assert.Same(platform.transform, player.transform.parent);
        Host.Run(0.5f);
        Assert.Equal(2, player.transform.position.x, 0.05f);
        Host.Touch(platform.gameObject, player.gameObject, "Exit");
        Assert.Null(player.transform.parent);
        // At 1.2 s the platform has climbed toward (4,4). At 2.5 s x is below 3 again, so it keeps
        // moving after the last point.
        Host.Run(0.7f);
        Assert.True(platform.transform.localPosition.y > 0);
        Host.Run(1.3f);
        Assert.True(platform.transform.localPosition.x < 3);

        // While the button is held (Stay), the door target slides to endPos within 0.4 s and the
        // pressed sprite shows. On Exit it returns to zero within 0.4 s.
        Host.Touch(button.gameObject, player.gameObject, "Stay");
        Host.Run(0.4f);
        Assert.Equal(new Vector3(0, 3, 0), door.target.transform.localPosition);
        Assert.Same(button.sprite[1], button.GetComponent<SpriteRenderer>().sprite);
        Host.Touch(button.gameObject, player.gameObject, "Exit");
        Host.Run(0.4f);
        Assert.Equal(Vector3.zero, door.target.transform.localPosition);

        Host.Touch(teleport.gameObject, player.gameObject);
        Assert.Equal(new Vector3(30, 2, 0), player.transform.position);

        // A spring gives y velocity equal to its impulse, 5. A second touch without an Exit in
        // between does nothing. After Exit and 1.1 s it fires again.
        Host.Touch(spring.gameObject, player.gameObject);
        Assert.Equal(5, body.velocity.y);
        body.velocity = Vector2.zero;
        Host.Touch(spring.gameObject, player.gameObject);
        Assert.Equal(0, body.velocity.y);
        Host.Touch(spring.gameObject, player.gameObject, "Exit");
        Host.Run(1.1f);
        Host.Touch(spring.gameObject, player.gameObject);
        Assert.Equal(5, body.velocity.y);

        // The Helps text shows in the hint, and the HintPanel is gone 2.1 s later.
        Host.Touch(help.gameObject, player.gameObject);
        Engine.Step();
        Assert.Equal("Прыгай!", Host.Read("Hint"));
        Host.Run(2.1f);
        Assert.Null(Named("HintPanel"));
    }

    [Fact]
    public void FinishRewardsRecordsUnlocksAndLoadsTheNextLevel()
    {
        PlayerHelper player = Play();
        Host.Touch(Named("Finish"), player.gameObject);
        Assert.False(player.gameObject.activeSelf);
        Engine.Step();

        // A clean first run records 0 deaths as a new record. The -1 default at 585 proves that
        // the stat was written. The reward is 60 RAM, and the game pauses.
        Assert.Equal("Уровень 1 пройден с новым рекордом (0)", Host.Read("FinishText"));
        Assert.Equal("x 60", Host.Read("FinishRAM"));
        Assert.Equal(0, Time.timeScale);
        Assert.False(Find<Finish>().SR.enabled);
        Assert.Equal(60, PlayerPrefs.GetInt("RAM"));
        Assert.Equal(0, PlayerPrefs.GetInt("Statistic_Player_1", -1));
        Assert.True(PlayerPrefs.GetInt("Statistic_Player_1Time") > 0);
        Assert.Equal("passed", PlayerPrefs.GetString("Level_1"));
        Assert.Equal("open", PlayerPrefs.GetString("Level_2"));

        // LoadNext moves to Level_2. One frame passes before its level name is set.
        Find<FinishGame>().LoadNext();
        Host.RunUntil(() => SceneManager.GetActiveScene().name == "Level_2");
        Engine.Step();
        Assert.Equal("Уровень 2", Host.Read("LevelName"));
    }

    [Fact]
    public void FinishPaysNothingForTooManyDeathsAndKeepsNoStatsAfterPremiumBottles()
    {
        // Level_2 is already passed and must not fall back to "open"; the stored stat 5 must also
        // stay, because a premium bottle is used.
        PlayerPrefs.SetString("Level_2", "passed");
        PlayerPrefs.SetInt("Statistic_Player_1", 5);
        PlayerPrefs.SetInt("Bottle_2", 1);
        PlayerHelper player = Play();
        // With 61 deaths in the level, the finish pays 0 RAM.
        Find<GameAssist>().DeadInLevel = 61;
        Helper.TypeBottle = 2;
        Engine.Step();
        Helper.Bottle();
        Host.Touch(Named("Finish"), player.gameObject);
        Engine.Step();

        Assert.Equal("Уровень 1 пройден! Статистика не записана (использование премиум зелий)", Host.Read("FinishText"));
        Assert.Equal("x 0", Host.Read("FinishRAM"));
        Assert.Equal(0, PlayerPrefs.GetInt("RAM"));
        Assert.Equal(5, PlayerPrefs.GetInt("Statistic_Player_1"));
        Assert.Equal("passed", PlayerPrefs.GetString("Level_2"));
    }

    [Fact]
    public void RestartMenuAndTheLastLevelsNextLoadTheRightScene()
    {
        // Level 34 is the last one. Restart reloads it, which shows as timeSinceLevelLoad
        // returning to 0, and LoadNext from it goes to Menu while keeping Level at 34.
        Play(34);
        Helper.Restart();
        Host.RunUntil(() => Time.timeSinceLevelLoad == 0);
        Assert.Equal("Level_34", SceneManager.GetActiveScene().name);
        Find<FinishGame>().LoadNext();
        Host.RunUntil(() => SceneManager.GetActiveScene().name == "Menu");
        Assert.Equal(34, gp.Level);

        Play(5);
        Helper.LoadMenu();
        Host.RunUntil(() => SceneManager.GetActiveScene().name == "Menu");
    }

    [Fact]
    public void AdsSkipTheLevelAndDoubleTheReward()
    {
        // Boot is needed for a rewarded video to be loaded, as MenuAdPaysRamOnlyWhenAVideoIsLoaded
        // shows.
        Boot();
        gp.Level = 1;
        Load("Level_1");
        Find<StartGame>().SkipLevel();

        Assert.Equal("Уровень пройден", Host.Read("FinishText"));
        Assert.False(Find<FinishGame>().ButtonAds.activeSelf);
        Assert.Equal("passed", PlayerPrefs.GetString("Level_1"));
        Assert.Equal("open", PlayerPrefs.GetString("Level_2"));
        Assert.Equal(-1, PlayerPrefs.GetInt("ACHIEVEMENT_ID_5"));

        // The ad doubles the 60 RAM reward to 120. 220 is the 100 from the start pack plus 120, so
        // the earlier skip paid nothing.
        PlayerHelper player = Play();
        Host.Touch(Named("Finish"), player.gameObject);
        Engine.Step();
        Find<FinishGame>().ShowAds();
        Assert.Equal("RAM x 120", Host.Read("FinishRAM"));
        Assert.Equal(220, PlayerPrefs.GetInt("RAM"));
        Assert.EndsWith("\nНаграда увеличена!", Host.Read("FinishText"));
    }

    [Fact]
    public void SkippingByAdKeepsTheNextLevelPassed()
    {
        Boot();
        PlayerPrefs.SetString("Level_3", "passed");
        gp.Level = 2;
        Load("Level_2");
        Find<StartGame>().SkipLevel();

        Assert.Equal("passed", PlayerPrefs.GetString("Level_3"));
    }

    [Fact]
    public void SeventeenthDeathWarnsAndEighteenthShowsAVideo()
    {
        Boot();
        // Starting from 16, the next death is the 17th: it replaces the welcome hint with a
        // warning but shows no video yet.
        PlayerPrefs.SetInt("AllDead", 16);
        PlayerHelper player = Play();
        Host.Touch(Spike, player.gameObject);
        Engine.Step();

        Assert.DoesNotContain("Добро пожаловать", Host.Read("Hint"));
        Assert.NotEqual(string.Empty, Host.Read("Hint"));
        Assert.False(PlayerPrefs.HasKey("ACHIEVEMENT_ID_5"));
        // After the respawn, the 18th death shows the video: the achievement key reads -1, and
        // typeAds reads -1 as after the menu ad.
        Host.Run(2.1f);
        Host.Touch(Spike, Helper.Player.gameObject);
        Assert.Equal(-1, PlayerPrefs.GetInt("ACHIEVEMENT_ID_5"));
        Assert.Equal(-1, gp.typeAds);
    }

    [Fact]
    public void NoAdsMeansNoDeathWarningAndNoVideo()
    {
        Boot();
        // With noads set, neither the warning nor the video follows those same two deaths.
        PlayerPrefs.SetInt("noads", 1);
        PlayerPrefs.SetInt("AllDead", 16);
        PlayerHelper player = Play();
        Host.Touch(Spike, player.gameObject);
        Engine.Step();

        Assert.StartsWith("Добро пожаловать", Host.Read("Hint"));
        Host.Run(2.1f);
        Host.Touch(Spike, Helper.Player.gameObject);
        Assert.False(PlayerPrefs.HasKey("ACHIEVEMENT_ID_5"));
    }

    [Fact]
    public void HudShowsFpsDeathsAndTheSelectedBottle()
    {
        PlayerPrefs.SetInt("Bottle_0", 2);
        Play();
        Host.Run(0.6f);

        // The frame rate shows as a figure from 40 to 59, followed by " : 50".
        Assert.Matches(@"^(4|5)\d : 50$", Host.Read("FPS"));
        Assert.Equal("x0", Host.Read("Deaths"));
        Assert.Equal("2", Host.Read("BottleCount"));
        Assert.True(Helper.SpritePoison.interactable);
        // No type 1 bottles were given, so selecting type 1 shows "0" and disables the button.
        Helper.TypeBottle = 1;
        Engine.Step();
        Assert.Equal("0", Host.Read("BottleCount"));
        Assert.False(Helper.SpritePoison.interactable);
    }

    [Fact]
    public void SheetCollectedInALevelIsCountedInTheMenu()
    {
        PlayerHelper player = Play();
        var sheet = Place<Sheet>("Sheet");
        sheet.Glava = 1;
        sheet.number = 3;
        Engine.Step();
        Host.Touch(sheet.gameObject, player.gameObject);
        Engine.Step();
        // The collected sheet is gone, and the menu counts it as one of five in chapter 1. Once
        // collected, a sheet placed again is removed at once.
        Assert.Null(Named("Sheet"));

        Load("Menu");
        Assert.Equal("Глава 1 (1/5)", Host.Read("SheetName"));
        Play();
        sheet = Place<Sheet>("Sheet");
        sheet.Glava = 1;
        sheet.number = 3;
        Engine.Step();
        Assert.Null(Named("Sheet"));
    }

    [Fact]
    public void EvilWeaponRemovesTheBody()
    {
        PlayerHelper player = Play();
        var weapon = Place<EvilWeaponScript>("EvilWeapon");
        Engine.Step();
        Host.Touch(weapon.gameObject, player.gameObject);
        // The weapon's body is removed within 0.6 s of the touch.
        Host.Run(0.6f);

        Assert.False(player.gameObject.activeSelf);
    }
}
