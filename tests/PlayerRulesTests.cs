/*
 * Builds a bare player with an orbit camera and no scene, and checks the rules of BasicBehaviour's
 * behaviour registration and of the camera's vertical-angle clamp.
 */
using UnityEngine;
using Xunit;

// The rules of the player's behaviour manager and orbit camera that the other tests don't reach.
public class PlayerRulesTests
{
    /// <summary>
    /// Components are added before Engine.Frame runs the first frame. The camera's player and the
    /// manager's playerCamera must be set by then.
    /// </summary>
    static (BasicBehaviour manager, ThirdPersonOrbitCam cam, GameObject player) Build()
    {
        Engine.Reset();
        var camera = new GameObject("camera");
        var cam = camera.AddComponent<ThirdPersonOrbitCam>();
        var player = new GameObject("player");
        cam.player = player.transform;
        player.AddComponent<Animator>();
        player.AddComponent<Rigidbody>();
        player.AddComponent<Collider>();
        var manager = player.AddComponent<BasicBehaviour>();
        manager.playerCamera = camera.transform;
        player.AddComponent<FlyBehaviour>();
        player.AddComponent<AimBehaviour>();
        Engine.Frame();
        return (manager, cam, player);
    }

    [Fact]
    public void RegisteringReplacesAnyCurrentBehaviourAndUnregisteringOnlyTheCurrentOneGoesBack()
    {
        var (manager, _, player) = Build();
        int fly = player.GetComponent<FlyBehaviour>().GetBehaviourCode(), aim = player.GetComponent<AimBehaviour>().GetBehaviourCode();
        // Registering aim while fly is current makes aim current. Unregistering fly leaves aim
        // current, and unregistering aim falls back to default 1.
        manager.RegisterDefaultBehaviour(1);
        manager.RegisterBehaviour(fly);
        manager.RegisterBehaviour(aim);
        Assert.True(manager.IsCurrentBehaviour(aim));
        Assert.False(manager.IsCurrentBehaviour(fly));
        manager.UnregisterBehaviour(fly);
        Assert.True(manager.IsCurrentBehaviour(aim));
        manager.UnregisterBehaviour(aim);
        Assert.True(manager.IsCurrentBehaviour(1));
    }

    [Fact]
    public void TheCameraKeepsItsVerticalAngleInRangeAndResetGivesTheRangeBack()
    {
        var (_, cam, _) = Build();
        // Holding Mouse Y up clamps the pitch at 330 degrees, which is 30 degrees up.
        Input.SetAxis("Mouse Y", 1);
        Engine.Run(2);
        Assert.Equal(330, cam.transform.rotation.eulerAngles.x, 1);
        // A max of 60 lets it reach 300. After reset it is back at 330 within one frame, and the
        // downward limit is 60.
        cam.SetMaxVerticalAngle(60);
        Engine.Run(2);
        Assert.Equal(300, cam.transform.rotation.eulerAngles.x, 1);
        cam.ResetMaxVerticalAngle();
        Engine.Frame();
        Assert.Equal(330, cam.transform.rotation.eulerAngles.x, 1);
        Input.SetAxis("Mouse Y", -1);
        Engine.Run(2);
        Assert.Equal(60, cam.transform.rotation.eulerAngles.x, 1);
    }
}
