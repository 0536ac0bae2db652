/*
 * Runs the example's Alpha and Dropdown scenes: the Alpha player's stamina-limited sprint and
 * mouse look, and a dropdown sample that reports its choices or an error.
 */
using UnityEngine;
using Xunit;

// Jobs that the game's levels do not hold, in the example's small scenes.
public class SmallSceneTests
{
    [Fact]
    public void Alpha_controller_sprints_on_stamina_that_refills()
    {
        Game.Load("Alpha");
        var player = Game.Find("Player").transform;
        var stamina = Game.Get<StaminaController>();
        Game.Do("hold W 1", "wait 0.5");
        float walked = player.position.z;
        Game.Do("hold W,LeftShift 1");
        // Fuel drops below 100 while sprinting, the sprint covers over 1.5 times the walk, and
        // fuel climbs back once the key is released.
        float fuel = stamina.playerFuel;
        Assert.True(fuel < 100);
        Game.Do("wait 0.5");
        Assert.True(player.position.z - walked > 1.5f * walked);
        Game.Do("wait 1");
        Assert.True(stamina.playerFuel > fuel);
        Game.Do("press Space", "wait 0.2");
        Assert.True(player.position.y > 1.3f);
        // With the fuel spent, the sprint key still walks.
        Game.Do("wait 1", "hold LeftShift 6");
        float z = player.position.z;
        Game.Do("hold S,LeftShift 1");
        Assert.True(z - player.position.z > 2);
    }

    [Fact]
    public void Mouse_look_turns_camera_and_body_at_the_applied_sensitivity_and_cam_pos_follows()
    {
        Game.Load("Alpha");
        // At sensitivity 60, 30 units of look turn the orientation and body by 30°, and a camera
        // forward y of about 0.26 matches a 15° pitch, since sin 15° ≈ 0.259.
        Game.Do("type SensInput 60", "click ApplyButton", "look 30 15", "wait 0.05");
        Assert.InRange(Vector3.Angle(Game.Find("Orientation").transform.forward, Vector3.forward), 29.5f, 30.5f);
        Assert.InRange(Vector3.Angle(Game.Find("Player").transform.forward, Vector3.forward), 29.5f, 30.5f);
        Assert.InRange(Game.Find("Main Camera").transform.forward.y, 0.25f, 0.27f);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Game.Do("hold W 0.5", "wait 0.1");
        // After walking, the camera sits exactly on CameraPos.
        Assert.Equal(Game.Find("CameraPos").transform.position, Game.Find("Main Camera").transform.position);
    }

    [Fact]
    public void Dropdown_sample_shows_the_selection_or_an_error()
    {
        Game.Load("Dropdown");
        Game.Do("click ShowButton");
        Assert.Equal("Error: Please make a selection", Game.Text("SelectionText"));
        // With no choice made, Show reports the error; picking option 2 on Plain and 1 on
        // Placeholder lists them as 2 - 1.
        Game.Do("choose Plain 2", "choose Placeholder 1", "click ShowButton");
        Assert.Equal("Selected values:\n2 - 1", Game.Text("SelectionText"));
    }
}
