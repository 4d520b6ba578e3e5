/*
 * Drives the render manager's light effects and depth sorting through the test engine loop and
 * checks them from outside. Each light test restarts the game with TestGame.Start, creates lights
 * through RenderManager's Show methods and advances frames with EngineLoop.Step. It then reads the
 * manager's private _LightObjects and _RenderObjects lists by reflection to see whether a light is
 * still registered. A finished light shows as a UIUnit that compares equal to null and, for
 * particle lights, a null ParticleObj. Every test ends by requiring that the loop logged no
 * errors.
 */
using System.Collections;
using System.Reflection;
using UnityEngine;
using Xunit;

public class LightTests
{
    /// <summary>
    /// Minimal RenderInterface for the depth-sort test. V is what ViewPosition reports, so a test
    /// can steer the sort key, and Updates counts how many times the manager called Update on the
    /// unit.
    /// </summary>
    private class Unit : RenderInterface
    {
        public float V;
        public int Updates;
        public int Depth { get; set; }
        public float ViewPosition { get { return this.V; } }
        public void Update() { this.Updates++; }
    }

    /// <summary>
    /// Reads a non-public instance field of Main.RenderManager by name and casts it to IList.
    /// GetField returns null for an unknown name, so a misspelt name fails with a
    /// NullReferenceException rather than with an assertion.
    /// </summary>
    private static IList List(string name)
    {
        return (IList)typeof(RenderManage).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Main.RenderManager);
    }

    /// <summary>
    /// Advances the engine loop n frames; n of 0 or less does nothing.
    /// </summary>
    private static void Steps(int n)
    {
        for (int i = 0; i < n; i++)
        {
            EngineLoop.Step();
        }
    }

    [Fact]
    public void ResourceLightFliesToTheBarRunsItsCallbackOnceAndLeaves()
    {
        // The target is later projected through the UI camera and the light's position through the
        // main camera, so the landing check compares both in screen pixels.
        TestGame.Start();
        Vector3 target = GlobalFunction.Get_UIMain_Position(1);
        Vector3 start = new Vector3(300f, 200f, 0f) + GlobalFunction.MainCamera.transform.forward * -200;
        int calls = 0;
        Vector3 landed = Vector3.zero;
        RenderLight light = null;
        // light is assigned before any frame runs, so the lambda can read the light's own position
        // at the moment of the callback.
        light = Main.RenderManager.ShowLightObject((ushort)29, 1, target, start, () =>
        {
            calls++;
            landed = GlobalFunction.MainCamera.WorldToScreenPoint(light.Position);
        });
        Assert.Equal("FX_FoodFly", light.ParticleObj.name);
        Assert.True(List("_LightObjects").Contains(light));
        int frames = 0;
        // Steps until the callback fires, capped at 100 frames so that a light that never lands
        // fails the InRange check instead of hanging.
        while (calls == 0 && frames < 100)
        {
            EngineLoop.Step();
            frames++;
        }
        // The extra frames show that the callback is not raised a second time, and they give the
        // manager time to drop the light from both lists.
        Steps(10);

        Assert.Equal(1, calls);
        Assert.InRange(frames, 2, 59);
        Vector3 aim = GlobalFunction.UICamera.WorldToScreenPoint(target);
        // The landing is accepted within 40 screen pixels of the target on each axis.
        Assert.InRange(landed.x - aim.x, -40f, 40f);
        Assert.InRange(landed.y - aim.y, -40f, 40f);
        Assert.False(List("_LightObjects").Contains(light));
        Assert.False(List("_RenderObjects").Contains(light));
        Assert.True(light.UIUnit == null);
        Assert.Null(light.ParticleObj);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void UnknownIdMakesNothingAndRestartDestroysOnlyListedLights()
    {
        TestGame.Start();
        GameObject parent = new GameObject("Parent");
        Vector3 at = new Vector3(10f, 20f, 0f);
        // An ID of 0 gives no light at all. The unknown ID 999 still returns a light, but with no
        // particle and an empty sprite, and it stays where it was placed.
        Assert.Null(Main.RenderManager.ShowLightObject(0, 0, at, at, 10));
        RenderLight unknown = Main.RenderManager.ShowLightObject(999, 0, at, at, 10);
        RenderLight listed = Main.RenderManager.ShowUILightObject(5, 0, parent, at, at);
        // The Not_In_List variant builds a light that GameReStart leaves alive, unlike
        // ShowUILightObject.
        RenderLight unlisted = Main.RenderManager.ShowUILightObjectNot_In_List(5, 0, parent, at, at, 0);
        Vector3 place = unknown.Position;
        Steps(20);

        Assert.Null(unknown.ParticleObj);
        Assert.True(string.IsNullOrEmpty(unknown.UIUnit.spriteName));
        Assert.Equal(place, unknown.Position);
        Assert.False(listed.UIUnit == null);

        // GameReStart destroys the listed lights and empties _LightObjects, while the unlisted
        // light keeps its UIUnit.
        Main.RenderManager.GameReStart();
        Assert.True(unknown.UIUnit == null);
        Assert.True(listed.UIUnit == null);
        Assert.False(unlisted.UIUnit == null);
        Assert.Empty(List("_LightObjects"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void FramesLoopOrEndByLoopTypeAndAFollowerTracksItsTarget()
    {
        TestGame.Start();
        RenderContral target = new RenderContral();
        target.Position = new Vector3(50f, 60f, 0f);
        Vector3 at = new Vector3(5f, 5f, 0f);
        int ended = 0;
        // The second argument is the loop type. Type 0 repeats the frames, and type 1 ends after
        // the last frame and calls back.
        RenderLight looping = Main.RenderManager.ShowLightObject_FllowUnit(5, 0, target);
        RenderLight once = Main.RenderManager.ShowLightObject(5, 1, at, at, () => ended++);
        // After 12 steps both sprites show frame 6. One more step wraps the looping light back to
        // frame 1 and ends the other light, whose callback runs exactly once.
        Steps(12);

        Assert.Equal("Smoke_0_6", looping.UIUnit.spriteName);
        Assert.Equal("Smoke_1_6", once.UIUnit.spriteName);
        Assert.Equal(new Vector3(50f, 60f, 0f), looping.Position);
        Assert.Equal(0, ended);

        // The follower reads its target's position on every step, so moving the target moves the
        // light on the next frame.
        target.Position = new Vector3(70f, 80f, 0f);
        Steps(1);
        Assert.Equal("Smoke_0_1", looping.UIUnit.spriteName);
        Assert.Equal(new Vector3(70f, 80f, 0f), looping.Position);
        Assert.True(once.UIUnit == null);
        Assert.Equal(1, ended);
        // A looping light never ends by itself and never calls back.
        Steps(30);
        Assert.False(looping.UIUnit == null);
        Assert.Equal(1, ended);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void StraightAndParabolaFlightsLandAfterFlyFrameOnce()
    {
        TestGame.Start();
        // Sprites are pixel-perfect (whole units): 10 frames of (10, 5, 0) from start - 1 to target - 1.
        Vector3 start = new Vector3(1f, 1f, 1f), target = new Vector3(102f, 52f, 2f);
        int straightCalls = 0, arcCalls = 0;
        Vector3 straightEnd = Vector3.zero;
        RenderLight straight = null;
        // The extra argument 10 is the flight length in frames. Per the assertions below, kind 1
        // flies straight and kind 2 follows a parabola.
        straight = Main.RenderManager.ShowLightObject(1, 1, 10, target, start, () =>
        {
            straightCalls++;
            straightEnd = straight.Position;
        });
        RenderLight arc = Main.RenderManager.ShowLightObject(2, 1, 10, target, start, () => arcCalls++);
        Steps(5);

        // Halfway through: five steps of (10, 5, 0) from start - 1 = (0, 0, 0) give (50, 25, 0).
        Assert.Equal(new Vector3(50f, 25f, 0f), straight.Position);
        Assert.True(arc.Position.y > straight.Position.y + 10f, "the parabola rises above the straight line");
        Assert.InRange(arc.Position.x, start.x, target.x);

        // The arrow's frames (4 x 2) end before the flight, but a flight keeps looping them.
        Steps(5);
        Assert.False(straight.UIUnit == null);
        Assert.False(arc.UIUnit == null);
        Assert.Equal(0, straightCalls + arcCalls);

        // The eleventh step ends both flights. The straight light's last position, captured in its
        // callback, is target - 1.
        Steps(1);
        Assert.True(straight.UIUnit == null);
        Assert.True(arc.UIUnit == null);
        Assert.Equal(target - Vector3.one, straightEnd);
        // Further steps show that each callback ran only once.
        Steps(5);
        Assert.Equal(1, straightCalls);
        Assert.Equal(1, arcCalls);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void LocateArrivalRestartsOrEndsByLoopType()
    {
        TestGame.Start();
        GameObject parent = new GameObject("Parent");
        // World mode (MoveKind 1): the main camera's point (580, 370) is (100, 50) under the UI camera.
        Vector3 target = new Vector3(580f, 370f, 0f), start = new Vector3(140.02f, 50f, 0f);
        // calls[k] counts the callbacks of the light created with loop type k, and calls[3]
        // belongs to the screen-mode light.
        int[] calls = new int[4];
        RenderLight keep = Main.RenderManager.ShowLightObject(4, 2, 1, target, start, () => calls[2]++, parent);
        RenderLight restart = Main.RenderManager.ShowLightObject(4, 0, 1, target, start, () => calls[0]++, parent);
        RenderLight end = Main.RenderManager.ShowLightObject(4, 1, 1, target, start, () => calls[1]++, parent);
        // Screen mode (FlyFrame 0): arrival ends the light even with LoopType 0.
        Vector3 bar = GlobalFunction.Get_UIMain_Position(2);
        Vector3 aim = GlobalFunction.UICamera.WorldToScreenPoint(bar);
        Vector3 near = GlobalFunction.MainCamera.ScreenToWorldPoint(new Vector3(aim.x + 50f, aim.y, 1000f));
        RenderLight screen = Main.RenderManager.ShowLightObject(28, 0, bar, near, () => calls[3]++);
        // Arrival is within 40 px: one step of 1/30 world unit (800/30 in screen mode) gets there.
        Steps(1);

        // On arrival, loop type 0 jumps back to start without a callback, and type 1 ends with
        // one. Type 2 keeps flying toward smaller x without a callback.
        Assert.Equal(start, restart.Position);
        Assert.False(restart.UIUnit == null);
        Assert.True(end.UIUnit == null);
        Assert.True(keep.Position.x < start.x);
        Assert.False(keep.UIUnit == null);
        Assert.True(screen.UIUnit == null);
        Assert.Equal(new[] { 0, 1, 0, 1 }, calls);
        // Five more steps keep putting the restarted light back at start, and no callback count
        // changes.
        Steps(5);
        Assert.Equal(start, restart.Position);
        Assert.Equal(new[] { 0, 1, 0, 1 }, calls);

        // Moved by direction: 4 up-right, 5 down-right, 6 up-left, 7 down-left.
        int[,] signs = { { 1, 1 }, { 1, -1 }, { -1, 1 }, { -1, -1 } };
        // For each direction from 4 to 7, one step's displacement from start must carry the signs
        // in signs[dir - 4].
        for (byte dir = 4; dir <= 7; dir++)
        {
            RenderLight moved = Main.RenderManager.ShowLightObject(4, 2, 1, target, start, null, parent);
            moved.SetMovePosition(dir, 100, start, 2);
            Steps(1);
            Assert.Equal((signs[dir - 4, 0], signs[dir - 4, 1]), (System.Math.Sign(moved.Position.x - start.x), System.Math.Sign(moved.Position.y - start.y)));
        }
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void UpdateSortsDepthEveryFifthFrameWithPreviousDepthBreakingTies()
    {
        // Works on the manager directly, without TestGame.Start. Clear runs before and after so
        // that the registered units do not remain in the manager for later tests.
        RenderManage manager = Main.RenderManager;
        manager.Clear();
        Unit a = new Unit { V = 10f, Depth = 2 }, b = new Unit { V = 30f, Depth = 0 };
        Unit c = new Unit { V = 10f, Depth = 1 }, d = new Unit { V = 20f, Depth = 3 };
        foreach (Unit u in new[] { a, b, c, d })
        {
            manager.Register(u);
        }
        int calls = 0;
        // Depth is re-sorted only on some frames, so Update is called until d's depth changes, at
        // most five times. That count is also the number of updates each unit received.
        while (d.Depth == 3 && calls < 5)
        {
            manager.Update();
            calls++;
        }
        int frame = manager.RenderFrameCount;

        // A higher ViewPosition gets a smaller depth. b (30) gets 0 and d (20) gets 1. a and c tie
        // at 10, so c keeps the lead from its smaller previous depth (1 against 2): c gets 2 and a
        // gets 3.
        Assert.Equal(new[] { 3, 0, 2, 1 }, new[] { a.Depth, b.Depth, c.Depth, d.Depth });
        Assert.Equal(calls, a.Updates);

        a.V = 40f;
        // These four updates leave depths alone because sorting happens every fifth
        // RenderFrameCount. The fifth update applies the new order, with a at 40 first.
        for (int i = 0; i < 4; i++)
        {
            manager.Update();
        }
        Assert.Equal(3, a.Depth);
        manager.Update();
        Assert.Equal(new[] { 0, 1, 3, 2 }, new[] { a.Depth, b.Depth, c.Depth, d.Depth });
        Assert.Equal(frame + 5, manager.RenderFrameCount);
        manager.Clear();
    }
}
