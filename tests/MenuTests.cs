/*
 * Exercises the main menu's registration, login, logout, score upload and download, leaderboard,
 * sensitivity settings, difficulty and level buttons against the in-process API server. Game.Load
 * with paced set lets real request time pass, and the server is started once for the whole run and
 * keeps its users, so each test registers a name of its own. Register and LogIn type into the menu
 * fields and wait for the reply, and Account does both so other test classes can reach a logged-in
 * menu. Late and Closed point a URL at a 0.6 s delayed proxy or at a port with no listener.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    static void Register(string name, string pass) =>
        Game.Do($"type RegisName {name}", $"type RegisPass {pass}", "click RegisterButton", "wait 0.5");

    static void LogIn(string name, string pass) =>
        Game.Do($"type LoginName {name}", $"type LoginPass {pass}", "click LoginButton", "wait 0.6");

    /// <summary>
    /// Registers and logs in with password pw in a fresh paced menu, leaving the title panel open
    /// for the caller.
    /// </summary>
    internal static void Account(string name)
    {
        Game.Load("MainMenu", true);
        Register(name, "pw");
        LogIn(name, "pw");
    }

    [Fact]
    public void Register_then_the_same_name_is_taken_and_an_empty_name_fails()
    {
        Game.Load("MainMenu", true);
        Register("rita", "pw");
        Assert.Equal("Registration successful!", Game.Text("PopUpText"));
        // A second registration under the same name is refused, and an empty name reads as a
        // generic failure.
        Register("rita", "other");
        Assert.Equal("Username is taken!", Game.Text("PopUpText"));
        Register("", "pw");
        Assert.Equal("Something went wrong!", Game.Text("PopUpText"));
        // A late answer is waited for, and a failed request reads as going wrong.
        Register("rose", "pw");
        RestAPI.registerURL = Game.Late(RestAPI.registerURL);
        Game.Do("type RegisName rose", "click RegisterButton", "wait 1.2");
        Assert.Equal("Username is taken!", Game.Text("PopUpText"));
        // A closed port fails the request, which shows the generic failure.
        RestAPI.registerURL = Game.Closed();
        Register("rudi", "pw");
        Assert.Equal("Something went wrong!", Game.Text("PopUpText"));
    }

    [Fact]
    public void Login_answers_a_wrong_password_an_unknown_user_and_the_right_one()
    {
        Game.Load("MainMenu", true);
        Register("lena", "pw");
        // A wrong password and an unknown user give different messages; the right password swaps
        // the login panel for the title panel.
        LogIn("lena", "bad");
        Assert.Equal("Wrong password/username!", Game.Text("PopUpText"));
        LogIn("nobody", "pw");
        Assert.Equal("Something went wrong/User doesn't exist!", Game.Text("PopUpText"));
        LogIn("lena", "pw");
        Assert.Equal("Login successful!", Game.Text("PopUpText"));
        Assert.NotNull(Game.Find("TitlePanel"));
        Assert.Null(Game.Find("LoginPanel"));
        // A late answer is waited for, and a failed request reads as going wrong, not as the last login.
        Game.Do("click LogoutButton", "type LoginName lena", "type LoginPass bad");
        RestAPI.loginURL = Game.Late(RestAPI.loginURL);
        Game.Do("click LoginButton", "wait 1.2");
        Assert.Equal("Wrong password/username!", Game.Text("PopUpText"));
        // After the late wrong-password reply, a correct password sent to a closed port must show
        // failure and leave didLogin false.
        RestAPI.loginURL = Game.Closed();
        Game.Do("type LoginPass pw", "click LoginButton", "wait 0.6");
        Assert.Equal("Something went wrong/User doesn't exist!", Game.Text("PopUpText"));
        Assert.False(Login.didLogin);
    }

    [Fact]
    public void Logout_shows_the_login_panel_with_cleared_fields()
    {
        Account("otto");
        Game.Do("click LogoutButton");
        Assert.False(Login.didLogin);
        Assert.Null(Game.Find("TitlePanel"));
        // The login name field is emptied on logout.
        Assert.Equal("", Game.Find("LoginName").GetComponent<TMP_InputField>().text);
    }

    [Fact]
    public void Uploaded_high_scores_come_back_through_the_scores_button()
    {
        Account("sam");
        ScoreManager.highScore1 = 300;
        ScoreManager.highScore2 = 40;
        // scoreCode 1 marks a good upload; zeroing the local scores and fetching them back shows
        // the server kept 300 and 40, and a closed port sets code 4.
        Game.Do("click UpdateScoreButton", "wait 0.3");
        Assert.Equal(1, RestAPI.scoreCode);
        ScoreManager.highScore1 = ScoreManager.highScore2 = 0;
        Game.Do("click ScoresButton", "wait 0.3");
        Assert.Equal("HighScore: 300", Game.Text("HighScore1Text"));
        Assert.Equal("HighScore: 40", Game.Text("HighScore2Text"));
        RestAPI.scoreURL = Game.Closed();
        Game.Do("click UpdateScoreButton", "wait 0.3");
        Assert.Equal(4, RestAPI.scoreCode);
    }

    [Fact]
    public void Start_button_uploads_the_stats_and_shows_the_level_select()
    {
        Account("stan");
        ScoreManager.highScore1 = 77;
        // The refresh waits for the upload, however late it answers.
        RestAPI.updateScoreURL = Game.Late(RestAPI.updateScoreURL);
        Game.Do("click StartButton", "wait 1");
        Assert.NotNull(Game.Find("LevelSelect"));
        Assert.Equal(77, ScoreManager.highScore1);
        ScoreManager.highScore1 = 0;
        Game.Do("click ScoresButton", "wait 0.3");
        Assert.Equal(77, ScoreManager.highScore1);
        RestAPI.updateScoreURL = Game.Closed();
        Game.Do("click StartButton", "wait 0.3");
        // A closed port sets updateCode to 4.
        Assert.Equal(4, RestAPI.updateCode);
    }

    [Fact]
    public void Leaderboard_lists_the_highest_score_first()
    {
        Account("lea");
        // A score of 100000 puts lea above the other accounts; after a reload and login the
        // leaderboard shows five Name rows, lea first with placement 1.
        ScoreManager.highScore1 = 100000;
        Game.Do("click UpdateScoreButton", "wait 0.3");
        Game.Load("MainMenu", true);
        LogIn("lea", "pw");
        Game.Do("wait 0.1");
        var names = Object.FindObjectsOfType<TMP_Text>().Where(t => t.name == "Name").ToArray();
        Assert.Equal(5, names.Length);
        Assert.Equal("lea", names[0].text);
        Assert.Equal("1.", names[0].transform.parent.Find("Placement").GetComponent<TMP_Text>().text);
    }

    [Fact]
    public void Sensitivity_follows_the_field_and_slider_and_is_applied_and_saved()
    {
        Game.Load("MainMenu", true);
        PlayerPrefs.SetFloat("Sens", 24);
        // Program.Load is called directly because Game.Load would reset Sens to 0; the menu then
        // reads the saved 24.
        Program.Load("MainMenu");
        Assert.Equal(24, SettingsManagger.sens);
        Game.Do("type SensInput 42");
        // The input field and slider mirror each other; Apply sets the camera speed, and Save
        // writes the Sens pref and shows the saved message.
        Assert.Equal(42, Game.Find("SensSlider").GetComponent<Slider>().value);
        Game.Do("slide SensSlider 30");
        Assert.Equal("30", Game.Find("SensInput").GetComponent<TMP_InputField>().text);
        Game.Do("click ApplyButton", "click SaveButton");
        Assert.Equal(30, CinemachinePovEx.horizontalSpeed);
        Assert.Equal(30, PlayerPrefs.GetFloat("Sens"));
        Assert.Equal("Settings saved!", Game.Text("PopUpWindowText"));
    }

    [Fact]
    public void Sensitivity_over_100_brings_back_the_last_value()
    {
        Game.Load("MainMenu", true);
        // 150 is over the limit, so the value and field go back to the last good 42.
        Game.Do("type SensInput 42", "type SensInput 150");
        Assert.Equal(42, SettingsManagger.sens);
        Assert.Equal("42", Game.Find("SensInput").GetComponent<TMP_InputField>().text);
    }

    [Fact]
    public void Difficulty_button_toggles_hard_mode_which_doubles_the_level()
    {
        Account("dora");
        // Two clicks toggle hard mode off again and a third turns it on; the level then doubles to
        // 6 enemies per wave and 10 deliveries, against 3 and 5 in normal mode.
        Game.Do("click StartButton", "click DifficultyButton", "click DifficultyButton");
        Assert.False(Difficulty.hardMode);
        Game.Do("click DifficultyButton");
        Assert.True(Difficulty.hardMode);
        Assert.StartsWith("Twice the challenge", Game.Text("DifficultyText"));
        Game.Do("click Level1Button", "wait 0.1");
        Assert.Equal(6, Difficulty.enemyPerWave);
        Assert.Equal(10, ScoreManager.maxDelivery);
    }

    [Fact]
    public void Level_buttons_show_the_loader_and_load_their_level()
    {
        Account("lars");
        Game.Do("click StartButton", "click Level1Button");
        // The loader shows at once, before the level loads; Test1 sets mapIndex 2, and the
        // tutorial reached through its button sets 1.
        Assert.NotNull(Game.Find("LoadBar"));
        Game.Do("wait 0.1");
        Assert.Equal("Test1", SceneManager.GetActiveScene().name);
        Assert.Equal(2, ScoreManager.mapIndex);
        Game.Get<LevelManager>().LoadTutorial();
        Game.Do("wait 0.1");
        Assert.Equal("BAG-Game", SceneManager.GetActiveScene().name);
        Game.Get<LevelManager>().LoadLevel1();
        Game.Do("wait 0.1");
        Assert.Equal("Test1", SceneManager.GetActiveScene().name);
        Game.Load("MainMenu", true);
        LogIn("lars", "pw");
        Game.Do("click StartButton", "click TutorialButton", "wait 0.1");
        Assert.Equal("BAG-Game", SceneManager.GetActiveScene().name);
        Assert.Equal(1, ScoreManager.mapIndex);
    }

    [Fact]
    public void Quit_button_ends_the_game()
    {
        Account("quinn");
        // Program.Run answers false for the quit click, and Engine.quit is set.
        Assert.False(Program.Run("click QuitButton"));
        Assert.True(Engine.quit);
    }
}
