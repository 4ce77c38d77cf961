/*
 * Checks the touch-dragging components. PhysicsDraggable creates a "Touch Point" on press, joins
 * it to the box with a spring, moves it to the touch position, locks itself once it turns far
 * enough and then drops the point. DragToMove hangs a body on a given touch transform, and
 * LockTrigger holds a swinging obstacle for its seconds. Scene setup goes through Play.Scene, and
 * each effect is read after Engine.Step.
 */
using System.Threading;
using UnityEngine;
using Xunit;

public class DragTests
{
    [Fact]
    public void PhysicsDraggable_FollowsTheTouchThroughASpringJoint_AndLetsGoOnRelease()
    {
        PhysicsDraggable box = null;
        Play.Scene(() =>
        {
            Play.MainCamera();
            box = new GameObject("Box").AddComponent<PhysicsDraggable>();
            box.gameObject.AddComponent<BoxCollider>();
        });
        Engine.Step();

        box.SendMessage("OnPress", true);
        GameObject touch = GameObject.Find("Touch Point");
        Assert.Equal(100, touch.GetComponent<SpringJoint>().spring);
        Assert.Same(box.rigidbody, touch.GetComponent<SpringJoint>().connectedBody);
        box.SendMessage("OnPress", false);
        Engine.Step();
        // The check uses == rather than Assert.Null, so a destroyed object counts as gone, in the
        // manner of Unity's overloaded equality on its objects.
        Assert.True(touch == null);

        box.SendMessage("OnPress", true);
        touch = GameObject.Find("Touch Point");
        // The touch is given as the screen point of world (2, 1, 0), so after a step the touch
        // point should sit back at that world position.
        UICamera.lastTouchPosition = Camera.main.WorldToScreenPoint(new Vector3(2, 1, 0));
        Engine.Step();
        Assert.Equal(new Vector3(2, 1, 0), touch.transform.position);

        // A 2-degree tilt leaves AutoLock off, while 20 degrees turns it on, sets the shown
        // velocity and removes the touch point one step later.
        box.transform.rotation = Quaternion.Euler(0, 0, -2);
        Engine.Step();
        Assert.False(box.AutoLock);
        box.transform.rotation = Quaternion.Euler(0, 0, 20);
        Engine.Step();
        Assert.True(box.AutoLock);
        Assert.Equal(new Vector3(500, 700, 200), box.rigidbody.velocity);
        Engine.Step();
        Assert.True(touch == null);
    }

    [Fact]
    public void DragToMove_HangsTheBodyOnTheTouchPoint()
    {
        DragToMove body = null;
        Transform touch = null;
        Play.Scene(() =>
        {
            body = new GameObject("Body").AddComponent<DragToMove>();
            body.gameObject.AddComponent<Rigidbody>();
            touch = new GameObject("Touch").transform;
        });

        body.SendMessage("OnDragBegin", touch);

        Assert.Same(body.rigidbody, touch.GetComponent<SpringJoint>().connectedBody);
        body.SendMessage("OnDragEnd");
        Engine.Step();
        Assert.True(touch.GetComponent<SpringJoint>() == null);
    }

    [Fact]
    public void LockTrigger_HoldsASwingingObstacle_ForItsSeconds_AndTakesAndGivesBackTheKiller()
    {
        SwingingObstacle swing = null;
        LockTrigger start = null, end = null;
        Play.Scene(() =>
        {
            swing = new GameObject("Swing").AddComponent<SwingingObstacle>();
            swing.gameObject.AddComponent<Rigidbody>();
            swing.gameObject.AddComponent<BoxCollider>();
            swing.gameObject.AddComponent<Killer>();
            start = new GameObject("StartLock").AddComponent<LockTrigger>();
            end = new GameObject("EndLock").AddComponent<LockTrigger>();
            end.transform.position = new Vector3(10, 0, 0);
            start.lockSecond = end.lockSecond = 0.1f;
            end.isEndLock = true;
            swing.NoStartLocks = new[] { start, end };
        });
        // The swing is placed at the end lock's x of 10 before the first step, so the locks act on
        // it from the start.
        swing.transform.position = new Vector3(10, 0, 0);
        Engine.Step();

        Assert.True(swing.rigidbody.isKinematic);
        Assert.Null(swing.GetComponent<Killer>());
        Assert.True(start.collider.enabled);

        // The 0.1-second lock is waited out with a real 150 ms sleep rather than Engine.Run, so
        // the test expects the lock to count wall-clock time.
        Thread.Sleep(150);
        Engine.Step();
        Assert.False(swing.rigidbody.isKinematic);
        Assert.NotNull(swing.GetComponent<Killer>());
        Assert.False(start.collider.enabled);
    }
}
