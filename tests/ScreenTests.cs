/*
 * Boots scenes and steps the engine to check the screen-side behaviours: aspect slot choice,
 * viewport fitting, spinners, waypoint walking, one-shot moves, following the vapour object and
 * counting labels. Each test builds its objects inside Play.Scene or Play.Boot, then drives time
 * with Engine.Run or Engine.Step before reading transforms, camera rects or label text. The
 * spinner test sets Time.timeScale to 0 and back to 1, so later code must not rely on it staying
 * 0.
 */
using UnityEngine;
using Xunit;

public class ScreenTests
{
    [Fact]
    public void CameraAspectController_EnablesTheSlotNearestTheScreen_AndPutsTheMenuOnItsMenuSlot()
    {
        Play.Boot();
        // GameObject.Find returns only active objects, so finding one slot and not the other shows
        // that just the nearest aspect slot was enabled.
        Assert.True(GameObject.Find("AspectSlot.16:9") != null && GameObject.Find("AspectSlot.4:3") == null);
        Assert.Equal(Vector3.zero, GameObject.Find("Menu").transform.position);

        // 1024x768 is a 4:3 screen, so the boot must switch to the 4:3 slot and move the menu to
        // that slot's position.
        Play.Boot(() => Screen.SetResolution(1024, 768, true));
        Assert.True(GameObject.Find("AspectSlot.4:3") != null && GameObject.Find("AspectSlot.16:9") == null);
        Assert.Equal(new Vector3(0, 0, 3), GameObject.Find("Menu").transform.position);
    }

    [Fact]
    public void UIViewport_FitsItsCameraToItsCorners()
    {
        UIViewport viewport = null;
        Play.Scene(() =>
        {
            Play.MainCamera();
            viewport = new GameObject("Viewport").AddComponent<UIViewport>();
            viewport.topLeft = new GameObject("TopLeft").transform;
            viewport.bottomRight = new GameObject("BottomRight").transform;
            // The corners sit in viewport space at x 0.1 to 0.6 and y 0.2 to 0.8, 10 units in
            // front of the main camera.
            viewport.topLeft.position = Camera.main.ViewportToWorldPoint(new Vector3(0.1f, 0.8f, 10));
            viewport.bottomRight.position = Camera.main.ViewportToWorldPoint(new Vector3(0.6f, 0.2f, 10));
        });

        // One step lets the viewport fit its camera before the asserts read it.
        Engine.Step();

        Camera camera = viewport.GetComponent<Camera>();
        // Expected rect: x from the left corner (0.1), y from the bottom corner (0.2), width 0.6 -
        // 0.1 = 0.5, height 0.8 - 0.2 = 0.6; orthographicSize is expected to equal that height.
        Assert.Equal(0.1f, camera.rect.x, 3);
        Assert.Equal(0.2f, camera.rect.y, 3);
        Assert.Equal(0.5f, camera.rect.width, 3);
        Assert.Equal(0.6f, camera.rect.height, 3);
        Assert.Equal(0.6f, camera.orthographicSize, 3);
    }

    [Fact]
    public void LoadingSpinners_TurnInUnscaledTime_AndTheBarSweepsAndTurnsBack()
    {
        LoadingCircle circle = null;
        LoadingWidget bar = null;
        Play.Scene(() =>
        {
            circle = new GameObject("Circle").AddComponent<LoadingCircle>();
            circle.circle = circle.gameObject.AddComponent<UIWidget>();
            bar = new GameObject("Bar").AddComponent<LoadingWidget>();
            bar.gameObject.AddComponent<UIProgressBar>();
            bar.gameObject.AddComponent<UISprite>();
            bar.fullCircleTime = 1;
        });
        // With timeScale 0, any turn seen after this run must come from unscaled time.
        Time.timeScale = 0;
        Engine.Run(0.5f);
        // An angle of 260 degrees means the circle turned 100 degrees backwards in the half
        // second.
        Assert.Equal(360 - 100, circle.transform.rotation.eulerAngles.z, 0);
        Time.timeScale = 1;

        // The bar has run since the scene began, so after 0.5 + 0.25 seconds with fullCircleTime 1
        // its value should be near 0.75, counting the paused half second too.
        Engine.Run(0.25f);
        Assert.Equal(0.75f, bar.GetComponent<UIProgressBar>().value, 1);
        Engine.Run(1);
        // Another second passes the end of a full sweep, which should flip the sprite to invert.
        Assert.True(bar.GetComponent<UISprite>().invert);
    }

    [Fact]
    public void WaypointAnimation_MovesThroughItsWaypoints_InLoopPingPongOrSingleRuns()
    {
        WaypointAnimation walker = null;
        Play.Scene(() =>
        {
            walker = new GameObject("Walker").AddComponent<WaypointAnimation>();
            walker.waypoints = new WaypointAnimation.Section[3];
            for (int i = 0; i < 3; i++)
            {
                Transform point = new GameObject("Point" + i).transform;
                // The waypoints sit at x = 0, 10 and 20, and each leg takes 1 second.
                point.localPosition = new Vector3(i * 10, 0, 0);
                walker.waypoints[i] = new WaypointAnimation.Section { transform = point, timeToMoveThere = 1 };
            }
            walker.animationType = WaypointAnimation.AnimationType.PingPong;
            walker.autostart = true;
        });
        Engine.Run(0.5f);
        // Half a second into the first leg puts the walker near x = 5.
        Assert.InRange(walker.transform.localPosition.x, 4, 6);
        Engine.Run(1.6f);
        // At 2.1 seconds it has reached x = 20 and at most just turned back.
        Assert.InRange(walker.transform.localPosition.x, 19, 20);
        Engine.Run(1);
        // At 3.1 seconds the ping-pong has brought it back to about point 1 at x = 10.
        Assert.InRange(walker.transform.localPosition.x, 9, 10.5f);

        walker.animationType = WaypointAnimation.AnimationType.Single;
        walker.StartAnimation();
        Engine.Run(3);
        // A single run from a fresh start ends and stays on the last waypoint after 3 seconds.
        Assert.Equal(20, walker.transform.localPosition.x, 3);
    }

    [Fact]
    public void MoveWhenToldBit_MovesOnceWhenTold()
    {
        MoveWhenToldBit bit = null;
        Play.Scene(() =>
        {
            bit = new GameObject("Bit").AddComponent<MoveWhenToldBit>();
            bit.distance = new Vector3(4, 0, 0);
        });
        bit.BeginMoving();
        Engine.Run(0.5f);
        bit.BeginMoving();
        Engine.Run(1);
        bit.BeginMoving();
        Engine.Run(1);
        // Three calls spread over 2.5 seconds still leave it only 4 units along, so later calls
        // add no further move.
        Assert.Equal(4, bit.transform.localPosition.x, 3);
    }

    [Fact]
    public void VapourPositioner_FollowsTheObjectNamedVapourOnScreen()
    {
        VapourPositioner vapour = null;
        Transform target = null;
        Play.Scene(() =>
        {
            vapour = new GameObject("Vapour").AddComponent<VapourPositioner>();
            target = new GameObject("vapouronscreen").transform;
        });
        target.position = new Vector3(3, 2, 1);
        target.localScale = new Vector3(2, 2, 2);
        target.rotation = Quaternion.Euler(0, 0, 30);
        Engine.Run(0.1f);
        // Position, scale and rotation are all copied from the object named vapouronscreen.
        Assert.Equal(target.position, vapour.transform.position);
        Assert.Equal(target.localScale, vapour.transform.localScale);
        Assert.Equal(30, vapour.transform.rotation.eulerAngles.z, 2);
    }

    [Fact]
    public void UpSpinsAnimation_CountsItsLabelUpToTheValue_OverTheTimeOfItsInterval()
    {
        UpSpinsAnimation spins = null;
        Play.Scene(() =>
        {
            spins = new GameObject("Spins").AddComponent<UpSpinsAnimation>();
            spins.gameObject.AddComponent<UILabel>();
            spins.format = "{0} cells";
            spins.intervals = new[] { new UpSpinsAnimation.Interval { min = 0, max = 99, time = 1 }, new UpSpinsAnimation.Interval { min = 100, max = 0, time = 2 } };
        });
        spins.value = 500;
        spins.StartAnimation();
        Engine.Run(1);
        // The value 500 is expected to take the second interval's 2 seconds, so at 1 second the
        // count reads 200 to 300.
        Assert.InRange(long.Parse(spins.numberLabel.text.Split(' ')[0]), 200, 300);
        Engine.Run(1.1f);
        // After 2.1 seconds the label shows the final value through the format string.
        Assert.Equal("500 cells", spins.numberLabel.text);
    }
}
