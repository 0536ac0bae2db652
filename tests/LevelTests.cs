/*
 * Covers player controls, box pick-up and delivery rounds, the round timer, pausing, the shop and
 * upgrades in the Test1 level, and the tutorial scene's extraction. Boxes are moved by setting
 * their positions: Drop lets a box fall into a section trigger, Deliver waits before dropping a
 * box into its own section, and Begin delivers the scene's start box, which starts the first round
 * and its spawns. Spawned returns only clones named box(Clone), so the scene's start box is not
 * counted. Each test begins with Game.Load, which resets the shared statics and held keys.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
    static Transform Player => Game.Find("Player").transform;
    static GameObject[] Spawned() => GameObject.FindGameObjectsWithTag("Box").Where(b => b.name == "box(Clone)").ToArray();
    /// <summary>
    /// The last character of sectionNum read as a digit, so one ending in '4' gives 4; this reads a
    /// single-digit section only.
    /// </summary>
    static int SectionOf(GameObject box) => box.GetComponent<BoxProperties>().sectionNum[^1] - '0';

    // Lets a box fall into a section's trigger.
    static void Drop(GameObject box, int section)
    {
        // Section 1 lands at x = -9 and each next section 6 m further on, so section 4 lands at x
        // = 9; the 0.6 s wait covers the fall from y = 2.5.
        box.transform.position = new Vector3(-9 + 6 * (section - 1), 2.5f, -6);
        Game.Do("wait 0.6");
    }

    // Into its own section, once its Start has picked the section.
    static void Deliver(GameObject box)
    {
        Game.Do("wait 0.05");
        Drop(box, SectionOf(box));
    }

    // Delivers the start box, which starts the game.
    static void Begin()
    {
        Game.Load("Test1");
        Deliver(Game.Find("box"));
    }

    /// <summary>
    /// Walks forward for 0.5 s, turns and pitches down toward the start box, and presses E to grab
    /// it.
    /// </summary>
    static void PickUpStartBox() => Game.Do("hold W 0.5", "look -270 -40", "wait 0.1", "press E", "wait 0.1");

    [Fact]
    public void Input_manager_reads_the_player_controls()
    {
        Game.Load("Test1");
        // Adds keys straight to the engine's held-key set instead of using a hold command, so the
        // reads need no frame; the set is cleared afterwards so later code sees no held keys.
        Engine.keys.UnionWith(new[] { KeyCode.W, KeyCode.Space });
        Assert.Equal(new Vector2(0, 1), InputMgr.Instance.GetPlayerMovement());
        Assert.True(InputMgr.Instance.PlayerJumped());
        Engine.keys.Clear();
    }

    [Fact]
    public void Timer_counts_down_until_stopped()
    {
        Game.Load("Test1");
        var timer = TimerManager.TimerInstance;
        timer.StartTimer(10);
        Game.Do("wait 1");
        // The 0.2 s band allows for frame steps around the one-second wait.
        Assert.InRange(timer.time, 8.9f, 9.1f);
        timer.StopTimer();
        float left = timer.time;
        Game.Do("wait 1");
        Assert.Equal(left, timer.time);
    }

    [Fact]
    public void Player_walks_sprints_and_jumps()
    {
        Game.Load("Test1");
        Game.Do("hold S 1", "wait 0.5");
        // The player walks toward -z, so the negated z is the distance covered; the sprint leg is
        // measured from where the walk stopped.
        float walked = -Player.position.z;
        Game.Do("hold S,LeftShift 1", "wait 0.5");
        float sprinted = -Player.position.z - walked;
        Assert.InRange(walked, 3, 5);
        Assert.True(sprinted > 1.5f * walked);
        Game.Do("press Space", "wait 0.2");
        // Above 1.3 m shortly after the jump, and back near 1 m, the standing height, once 1.5 s
        // have passed.
        Assert.True(Player.position.y > 1.3f);
        Game.Do("wait 1.5");
        Assert.InRange(Player.position.y, 0.95f, 1.05f);
    }

    [Fact]
    public void Mouse_turns_the_player_and_the_camera_and_pitch_stops_at_85()
    {
        Game.Load("Test1");
        Game.Do("look 90 0", "wait 0.1");
        // With the speeds of 10 set by Game.Load, 90 units turn about 15°, one degree per 6 units;
        // -270 then turns 45° the other way, ending 30° off forward, and the 20 s wait shows the
        // yaw holds still.
        Assert.InRange(Vector3.Angle(Player.forward, Vector3.forward), 14.5f, 15.5f);
        Assert.True(Player.forward.x > 0);
        // The camera must stay on PlayerEyeLevel.
        Assert.True(Vector3.Distance(Camera.main.transform.position, Game.Find("PlayerEyeLevel").transform.position) < 0.01f);
        Game.Do("look 0 100000", "wait 0.1");
        // A huge pitch input is clamped at 85°, leaving the camera 5° from straight up.
        Assert.InRange(Vector3.Angle(Camera.main.transform.forward, Vector3.up), 4.5f, 5.5f);
        Game.Do("look -270 0", "wait 20");
        Assert.InRange(Vector3.Angle(Player.forward, Vector3.forward), 29.5f, 30.5f);
    }

    [Fact]
    public void Box_is_picked_up_with_its_pointer_dropped_and_thrown()
    {
        Game.Load("Test1");
        var box = Game.Find("box");
        // A press while the pause menu is open picks nothing up and blocks no later pick-up.
        Game.Do("hold W 0.5", "look -270 -40", "wait 0.1", "press Escape", "press E", "press Escape");
        Assert.False(PickUp.pickedUp);
        Game.Do("press E", "wait 0.1");
        Assert.True(PickUp.pickedUp);
        Assert.Equal("BoxHold", box.transform.parent.name);
        Assert.True(Game.Find("DeliveryPointer").GetComponent<Image>().enabled);
        Game.Do("press Q", "wait 1");
        Assert.Null(box.transform.parent);
        // Dropping with Q unparents the box and sets layer 11; after 1 s it lies between 0.25 and
        // 0.35 m high.
        Assert.Equal(11, box.layer);
        Assert.InRange(box.transform.position.y, 0.25f, 0.35f);
        // Reloads for a fresh start box, then throws it with Mouse0: after 0.3 s it is no longer
        // held and lies over 3 m from the player.
        Game.Load("Test1");
        box = Game.Find("box");
        PickUpStartBox();
        Game.Do("press Mouse0", "wait 0.3");
        Assert.False(PickUp.pickedUp);
        Assert.True(Vector3.Distance(box.transform.position, Player.position) > 3);
    }

    [Fact]
    public void Start_box_starts_a_round_that_completes_when_every_box_is_delivered()
    {
        Begin();
        // Delivering the start box sets startBool, destroys it, shows the timer and objective, and
        // spawns the first box 1.3 m high.
        Assert.True(BoxSpawner.startBool);
        Assert.False(Game.Find("box"));
        Assert.NotNull(Game.Find("TimerText"));
        Assert.Equal("Objective: W O R K.", Game.Text("ObjectiveText"));
        var first = Spawned().Single();
        Assert.Equal(1.3f, first.transform.position.y, 2);
        Deliver(first);
        Assert.Equal("1/5", Game.Text("ObjectiveNumText"));
        Assert.True(ScoreManager.score >= 100);
        // Polls for up to 30 s, delivering every box as it spawns until five are delivered; the
        // round then ends, hiding the timer and resetting the counter to 0/5.
        for (int delivered = 1, t = 0; delivered < 5 && t < 30; t++)
        {
            Game.Do("wait 1");
            foreach (var box in Spawned())
            {
                Deliver(box);
                delivered++;
            }
        }
        Assert.Null(Game.Find("TimerText"));
        Assert.Equal("0/5", Game.Text("ObjectiveNumText"));
        // After the cooldown the next round's timer runs alone.
        for (int t = 0; t < 30 && Game.Find("TimerText") == null; t++) Game.Do("wait 0.5");
        float left = TimerManager.TimerInstance.time;
        Game.Do("wait 1");
        Assert.InRange(left - TimerManager.TimerInstance.time, 0.9f, 1.1f);
    }

    [Fact]
    public void Box_in_the_wrong_section_costs_score_and_credits()
    {
        Begin();
        var box = Spawned().Single();
        int score = ScoreManager.score, credits = ScoreManager.currency;
        // SectionOf % 4 + 1 picks the next section in turn, 4 wrapping to 1, so it never matches
        // the box's own section among 1 to 4.
        Drop(box, SectionOf(box) % 4 + 1);
        Assert.False(box);
        // The wrong drop destroys the box, lowers score and credits, and leaves the counter at
        // 1/5.
        Assert.True(ScoreManager.score < score);
        Assert.True(ScoreManager.currency < credits);
        Assert.Equal("1/5", Game.Text("ObjectiveNumText"));
    }

    [Fact]
    public void Round_that_runs_out_of_time_fines_and_clears_the_boxes()
    {
        Begin();
        Game.Do("wait 5.5");
        // After 5.5 s two boxes have spawned; taking 1000 s off the timer ends the round at once,
        // fining between 50 and 349 credits and removing every spawned box.
        Assert.Equal(2, Spawned().Length);
        int credits = ScoreManager.currency;
        TimerManager.TimerInstance.AddTime(-1000);
        Game.Do("wait 0.1");
        Assert.InRange(credits - ScoreManager.currency, 50, 349);
        Assert.Empty(Spawned());
        Assert.Null(Game.Find("TimerText"));
    }

    [Fact]
    public void Tutorial_trigger_opens_the_extraction_that_wins_and_retry_restarts()
    {
        Game.Load("BAG-Game");
        // Walking back for 2.6 s reaches the tutorial trigger, which opens the extraction point
        // and its pointer; 1.2 s more reaches the point and wins, with time scale 0.
        Game.Do("hold S 2.6", "wait 0.5");
        Assert.True(ExtractTrigger.tutorialExtract);
        Assert.NotNull(Game.Find("ExtractPoint"));
        Assert.True(Game.Find("ExtractPointer").GetComponent<Image>().enabled);
        Game.Do("wait 1", "hold S 1.2", "wait 0.2");
        Assert.NotNull(Game.Find("WinScreen"));
        Assert.Equal("Score: 0", Game.Text("FinalScoreText"));
        Assert.Equal(0, Time.timeScale);
        // Retry reloads BAG-Game, closes the win screen and restores time scale 1.
        Game.Do("click RetryButton", "wait 0.1");
        Assert.Null(Game.Find("WinScreen"));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("BAG-Game", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void Pause_menu_stops_time_until_resumed_and_leads_back_to_the_menu()
    {
        // This test starts its level from the main menu, which needs a logged-in account.
        MenuTests.Account("paula");
        Game.Do("click StartButton", "click Level1Button", "wait 0.1");
        Deliver(Game.Find("box"));
        Game.Do("press Escape");
        Assert.NotNull(Game.Find("PauseMenu"));
        Assert.Equal(0, Time.timeScale);
        // Pausing sets time scale 0 and disables PickUp, so E presses do nothing; Options opens
        // the sensitivity slider and Resume closes both menus.
        Assert.False(Game.Get<PickUp>().enabled);
        Game.Do("click OptionsButton");
        Assert.NotNull(Game.Find("SensSlider"));
        Game.Do("click ResumeButton");
        Assert.Null(Game.Find("PauseMenu"));
        Assert.Null(Game.Find("OptionsMenu"));
        Assert.Equal(1, Time.timeScale);
        // PauseMenuButton returns to MainMenu; starting again and delivering the start box must
        // show the objective once more, so the round state begins fresh.
        Game.Do("press Escape", "click PauseMenuButton", "wait 0.1");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        // The next game's first round starts again.
        Game.Do("click StartButton", "click Level1Button", "wait 0.1");
        Deliver(Game.Find("box"));
        Assert.Equal("Objective: W O R K.", Game.Text("ObjectiveText"));
    }

    [Fact]
    public void Shop_opens_once_per_fifth_kill()
    {
        Game.Load("Test1");
        // The shop opens when killCount reaches 5 and again at 10, not at 4; while it is open time
        // runs at 0.1.
        PlayerLogic.killCount = 4;
        Game.Do("wait 0.1");
        Assert.Null(Game.Find("ShopPanel"));
        PlayerLogic.killCount = 5;
        Game.Do("wait 0.1");
        Assert.NotNull(Game.Find("ShopPanel"));
        Assert.Equal(0.1f, Time.timeScale);
        Game.Do("click ExitShopButton", "wait 0.5");
        Assert.Null(Game.Find("ShopPanel"));
        PlayerLogic.killCount = 6;
        Game.Do("wait 0.1");
        PlayerLogic.killCount = 10;
        Game.Do("wait 0.1");
        Assert.NotNull(Game.Find("ShopPanel"));
        // A game lost at 3 kills leaves the retried level's shop closed.
        Game.Do("click ExitShopButton", "wait 0.5");
        // A loss at 3 kills followed by LoseRetryButton must restore time scale 1 with the shop
        // closed.
        PlayerLogic.killCount = 3;
        Game.Do("wait 0.1");
        Game.Get<PlayerLogic>().curPlayerHp = 0;
        Game.Do("wait 0.1", "click LoseRetryButton", "wait 0.1");
        Assert.Equal(1, Time.timeScale);
        Assert.Null(Game.Find("ShopPanel"));
    }

    [Fact]
    public void Upgrade_costs_credits_raises_the_stat_and_then_runs_out_of_funds()
    {
        Game.Load("Test1");
        // Steps killCount from 4 to 5 so the shop opens, as in the test above.
        PlayerLogic.killCount = 4;
        Game.Do("wait 0.1");
        PlayerLogic.killCount = 5;
        Game.Do("wait 0.1");
        ScoreManager.currency = 300;
        // With 300 credits, the first speed upgrade costs 200, leaving 100, sets upgradedSpeed to
        // 5 and raises the shown cost to 250; the second click cannot pay, shows the funds message
        // and takes nothing.
        Game.Do("click SpeedButton");
        Assert.Equal(100, ScoreManager.currency);
        Assert.Equal(5, CharacterCon.upgradedSpeed);
        Assert.Equal("Cost: 250$", Game.Text("SpeedCostText"));
        Assert.Equal("Current Speed: 5", Game.Text("SpeedLevelText"));
        Assert.Equal("100$", Game.Text("CurrencyText"));
        Game.Do("click SpeedButton");
        Assert.Equal("Insufficent funds!", Game.Text("SpeedCostText"));
        Assert.Equal(100, ScoreManager.currency);
    }

    [Fact]
    public void Conveyor_carries_a_box_along()
    {
        Game.Load("Test1");
        var box = Game.Find("box");
        // The box is set on the conveyor at (15, 0.4, -3); passing z = -1 within a second means it
        // was carried over 2 m.
        box.transform.position = new Vector3(15, 0.4f, -3);
        Game.Do("wait 1");
        Assert.True(box.transform.position.z > -1);
    }

    [Fact]
    public void T_summons_a_box_at_the_player()
    {
        Game.Load("Test1");
        Game.Do("press T", "wait 0.1");
        var box = Spawned().Single();
        // Only x and z are compared, so the box may appear above the player but must lie within
        // 0.5 m of them across the floor.
        Assert.True(Vector3.Distance(new Vector3(box.transform.position.x, 0, box.transform.position.z), new Vector3(Player.position.x, 0, Player.position.z)) < 0.5f);
    }
}
