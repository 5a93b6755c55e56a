/*
 * Plays level 1 with typed axes and buttons, and checks the player's Animator parameters,
 * Rigidbody and transforms, plus the main camera, for walking, flying and aiming.
 */
using UnityEngine;
using Xunit;

// Locomotion, fly mode and aim mode, on the gameplay scene's player.
public class PlayerTests
{
    static Animator Anim => Play.Get<Animator>("Player");

    /// <summary>
    /// The current value of the Animator's Speed parameter, read from the recorded parameters.
    /// </summary>
    static float Speed => (float)Anim.parameters["Speed"];

    [Fact]
    public void PlayerWalksRunsSprintsTurnsAndJumpsWhileTheCameraFollows()
    {
        Play.ToLevel(1);
        var player = Play.Find("Player").transform;
        var camera = Play.Find("Main Camera").transform;
        // Forward gives Speed 0.15, holding Run gives 1 and adding Sprint gives 2.
        Play.More("axis Vertical 1\nwait 1");
        Assert.Equal(0.15f, Speed, 2);
        Play.More("hold Run\nwait 1");
        Assert.Equal(1f, Speed, 2);
        Play.More("hold Sprint\nwait 1");
        Assert.Equal(2f, Speed, 2);
        // A jump rises above y 2 within 0.2 s and lands back at y 1 within 2 s.
        Play.More("release Sprint\nrelease Run\npress Jump\nwait 0.2");
        Assert.True((bool)Anim.parameters["Jump"]);
        Assert.True(player.position.y > 2);
        Play.More("wait 2");
        Assert.False((bool)Anim.parameters["Jump"]);
        Assert.Equal(1, player.position.y, 2);
        // Holding right turns the player to 90 degrees of yaw, and the camera follows its x.
        Play.More("axis Vertical 0\naxis Horizontal 1\nwait 2");
        Assert.Equal(90, player.rotation.eulerAngles.y, 0);
        Assert.Equal(player.position.x, camera.position.x, 1);
        // 0.2 s of Mouse X turns the camera to 100 degrees. Moving forward then turns the player
        // to 100 too, so movement follows the camera.
        Play.More("axis Mouse X 1\nwait 0.2\naxis Mouse X 0");
        Assert.Equal(100, camera.rotation.eulerAngles.y, 0);
        Play.More("axis Horizontal 0\naxis Vertical 1\nwait 2");
        Assert.Equal(100, player.rotation.eulerAngles.y, 0);
    }

    [Fact]
    public void FlyTogglesFlyingWithTheDiveAndCarryAnimations()
    {
        Play.ToLevel(1);
        var body = Play.Get<Rigidbody>("Player");
        // Fly turns gravity off and sets PickFly, not Fly, when nothing is carried.
        Play.More("press Fly");
        Assert.False(body.useGravity);
        Assert.True((bool)Anim.parameters["PickFly"]);
        Assert.False((bool)Anim.parameters["Fly"]);
        // Forward flight reaches 150 to 250 along z with the body pitched 30 to 60 degrees. Sprint
        // adds 350 to 450 more.
        Play.More("axis Vertical 1\nwait 0.5");
        float speed = body.velocity.z;
        Assert.InRange(speed, 150, 250);
        Assert.Equal(0, body.velocity.x, 2);
        Assert.InRange(Play.Find("Player").transform.rotation.eulerAngles.x, 30, 60);
        Play.More("hold Sprint\nwait 0.5");
        Assert.InRange(body.velocity.z - speed, 350, 450);
        Play.More("release Sprint\naxis Vertical 0\npress Fly\nwait 0.5");
        Assert.True(body.useGravity);
        Assert.False((bool)Anim.parameters["PickFly"]);
        // Once the parcel is picked up, Fly sets the Fly parameter instead of PickFly.
        Play.More("goto insp\ngoto missionsp\nwait 1.5\npress Fly");
        Assert.True((bool)Anim.parameters["Fly"]);
        Assert.False((bool)Anim.parameters["PickFly"]);
    }

    [Fact]
    public void AimingMovesTheCameraDrawsTheCrosshairAndBlocksSprinting()
    {
        Play.ToLevel(1);
        var aim = Play.Get<AimBehaviour>("Player");
        var camera = Play.Find("Main Camera").transform;
        Play.More("hold Aim\nwait 0.05");
        Assert.True((bool)Anim.parameters["Aim"]);
        // The crosshair is not drawn 0.05 s into aiming. It appears once the camera has moved, 64
        // px square with its corner 32 px up and left of (960, 540).
        Assert.DoesNotContain(Engine.gui, g => g.StartsWith("texture"));
        Play.More("wait 1");
        Assert.Contains("texture (928, 508, 64x64)", Engine.gui);
        Assert.Equal(0.8f, camera.position.x, 1);
        Play.More("axis Mouse X 1\nwait 0.2\naxis Mouse X 0\nwait 1");
        // While aiming, the player's yaw follows the camera.
        Assert.Equal(camera.rotation.eulerAngles.y, Play.Find("Player").transform.rotation.eulerAngles.y, 0);
        var manager = Play.Get<BasicBehaviour>("Player");
        Play.More("axis Vertical 1\nhold Sprint\nwait 1");
        // Sprint is held but has no effect while aiming.
        Assert.False(manager.isSprinting());
        // Fire3 moves the aim camera offset from 0.8 to -0.8.
        Play.More("press Fire3");
        Assert.Equal(-0.8f, aim.aimCamOffset.x);
        // Releasing Aim brings back sprinting at Speed 2 and removes the crosshair.
        Play.More("release Aim\nwait 1");
        Assert.False((bool)Anim.parameters["Aim"]);
        Assert.True(manager.isSprinting());
        Assert.Equal(2f, Speed, 2);
        Assert.DoesNotContain(Engine.gui, g => g.StartsWith("texture"));
    }
}
