using TMPro;
using UnityEngine;
using Xunit;

// Jobs that the game's scenes do not hold, each in a small scene of its own.
public class SmallSceneTests
{
    [Fact]
    public void Alpha_controller_sprints_on_stamina_that_refills()
    {
        Engine.AddScene("Alpha", () =>
        {
            var ground = new GameObject("Ground") { layer = 8 };
            ground.transform.position = new Vector3(0, -0.5f, 0);
            ground.AddComponent<BoxCollider>().size = new Vector3(40, 1, 40);
            var player = new GameObject("Player");
            player.transform.position = new Vector3(0, 1, 0);
            player.AddComponent<Rigidbody>();
            player.AddComponent<CapsuleCollider>();
            player.AddComponent<StaminaController>();
            var feet = new GameObject("GroundCheck");
            feet.transform.SetParent(player.transform);
            feet.transform.localPosition = new Vector3(0, -1, 0);
            var alpha = player.AddComponent<CharacterControllerALPHA>();
            alpha.groundCheck = feet.transform;
            alpha.groundDistance = 0.3f;
            alpha.isGround = 1 << 8;
            alpha.orientation = player.transform;
            alpha.movementSpeed = 4;
            alpha.sprintSpeed = 8;
            alpha.groundDrag = 5;
            alpha.jumpForce = 5;
            alpha.jumpCooldown = 0.25f;
            alpha.airMultyplier = 0.4f;
        });
        PlayerLogic.playerAlive = true;
        Game.Load("Alpha");
        var player = Game.Find("Player").transform;
        var stamina = Game.Get<StaminaController>();
        Game.Do("hold W 1", "wait 0.5");
        float walked = player.position.z;
        Game.Do("hold W,LeftShift 1");
        float fuel = stamina.playerFuel;
        Assert.True(fuel < 100);
        Game.Do("wait 0.5");
        Assert.True(player.position.z - walked > 1.5f * walked);
        Game.Do("wait 1");
        Assert.True(stamina.playerFuel > fuel);
        Game.Do("press Space", "wait 0.2");
        Assert.True(player.position.y > 1.3f);
    }

    [Fact]
    public void Mouse_look_turns_camera_and_body_and_cam_pos_follows()
    {
        Engine.AddScene("Look", () =>
        {
            var body = new GameObject("Body");
            var look = new GameObject("Camera").AddComponent<MouseLook>();
            look.playerBody = body.transform;
            look.orientation = new GameObject("Orientation").transform;
            look.boxHold = new GameObject("BoxHold").transform;
            new GameObject("Follower").AddComponent<CamPos>().cameraPosition = body.transform;
        });
        MouseLook.sensX = MouseLook.sensY = 60;
        Game.Load("Look");
        Game.Do("look 30 15");
        Assert.InRange(Vector3.Angle(Game.Find("Orientation").transform.forward, Vector3.forward), 29.5f, 30.5f);
        Assert.InRange(Vector3.Angle(Game.Find("Body").transform.forward, Vector3.forward), 29.5f, 30.5f);
        Assert.InRange(Game.Find("Camera").transform.forward.y, 0.25f, 0.27f);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Game.Find("Body").transform.position = new Vector3(1, 2, 3);
        Game.Do("wait 0.05");
        Assert.Equal(new Vector3(1, 2, 3), Game.Find("Follower").transform.position);
    }

    [Fact]
    public void Dropdown_sample_shows_the_selection_or_an_error()
    {
        Engine.AddScene("Dropdowns", () =>
        {
            var sample = new GameObject("Sample").AddComponent<DropdownSample>();
            Scenes.Set(sample, "text", sample.gameObject.AddComponent<TextMeshProUGUI>());
            Scenes.Set(sample, "dropdownWithoutPlaceholder", new GameObject("Plain").AddComponent<TMP_Dropdown>());
            Scenes.Set(sample, "dropdownWithPlaceholder", new GameObject("Placeholder").AddComponent<TMP_Dropdown>());
        });
        Game.Load("Dropdowns");
        Game.Find("Plain").GetComponent<TMP_Dropdown>().value = 2;
        var placeholder = Game.Find("Placeholder").GetComponent<TMP_Dropdown>();
        placeholder.value = 1;
        Game.Get<DropdownSample>().OnButtonClick();
        Assert.Equal("Selected values:\n2 - 1", Game.Text("Sample"));
        placeholder.value = -1;
        Game.Get<DropdownSample>().OnButtonClick();
        Assert.Equal("Error: Please make a selection", Game.Text("Sample"));
    }
}
