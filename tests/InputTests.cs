/*
 * Tests that input reaches listeners as the expected events: a mouse drag turning the tower,
 * handheld touches split between two players by screen side and offered to listeners in order, and
 * a single-player touch handler turning one finger into touch 1 events and two into a pinch zoom.
 * Touches sets the frame's touches and runs one engine frame, so each call is one frame of input.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Helpers;

public class InputTests
{
    static void Touches(params Touch[] touches)
    {
        Input.touches = touches;
        Engine.Frame();
    }

    static Touch At(float x, float y, TouchPhase phase)
    {
        return new Touch { position = new Vector2(x, y), phase = phase };
    }

    [Fact]
    public void AMouseDragTurnsTheTower()
    {
        Scene scene = Scene.Load();
        scene.Frame();
        Assert.NotNull(scene.input.GetComponent<InputMouse>());

        scene.Drag(100f);

        Assert.Equal(-50f, Yaw(scene.tower.transform.rotation), 3);
    }

    [Fact]
    public void OnAHandheldTouchesGoToListenersInOrderUntilOneTakesThem()
    {
        Engine.Clear();
        // The device type is set on the type itself and stays set, so the end of this test puts it
        // back to Desktop.
        SystemInfo.deviceType = DeviceType.Handheld;
        InputManagerBase input = new GameObject("Input").AddComponent<InputManagerBase>();
        input.divideMode = 1;
        List<string> heard = new List<string>();
        bool firstTakes = true;
        input.AddEventListener(info => { heard.Add("game2 " + info.inputEvent); return false; }, InputManagerBase.InputOrder.game2);
        input.AddEventListener(info => { heard.Add("game1 " + info.inputEvent); return firstTakes; }, InputManagerBase.InputOrder.game1);
        input.AddEventListener(info => { heard.Add("second game1"); return true; }, InputManagerBase.InputOrder.game1);
        Engine.Frame();
        // After one frame the two-player touch component carries the same divideMode.
        Assert.Equal(1, input.GetComponent<InputTouch2Player>().divideMode);

        // A touch at x 100 reports touch 1 and one at x 900 reports touch 2; game1 is asked before
        // game2, and a true return stops the event there.
        Touches(At(100f, 500f, TouchPhase.Began));
        Assert.Equal(new[] { "game1 eTouch1Down" }, heard);

        firstTakes = false;
        heard.Clear();
        Touches(At(900f, 500f, TouchPhase.Began));
        // The second listener added for game1 never appears in any expected list.
        Assert.Equal(new[] { "game1 eTouch2Down", "game2 eTouch2Down" }, heard);

        heard.Clear();
        // Only the newly begun touch raises an event; the two stationary ones add nothing.
        Touches(At(100f, 500f, TouchPhase.Stationary), At(900f, 500f, TouchPhase.Stationary), At(200f, 500f, TouchPhase.Began));
        Assert.Equal(new[] { "game1 eTouch1Down", "game2 eTouch1Down" }, heard);

        heard.Clear();
        input.SetEnable = false;
        Touches(At(950f, 500f, TouchPhase.Moved));
        Assert.Empty(heard);
        SystemInfo.deviceType = DeviceType.Desktop;
    }

    [Fact]
    public void InputTouchSendsOneFingerAsTouch1AndTwoAsPinchZoom()
    {
        Engine.Clear();
        InputManagerBase input = new GameObject("Input").AddComponent<InputManagerBase>();
        InputTouch touch = input.gameObject.AddComponent<InputTouch>();
        touch.Initialize(input, input.OnInput);
        List<InputManagerBase.InputInfo> heard = new List<InputManagerBase.InputInfo>();
        input.AddEventListener(info => { heard.Add(info); return true; }, InputManagerBase.InputOrder.game1);
        Engine.Frame();

        Touches(At(100f, 200f, TouchPhase.Began));
        Touches(At(110f, 195f, TouchPhase.Moved));
        Touches(At(110f, 195f, TouchPhase.Ended));
        Touches(At(100f, 100f, TouchPhase.Stationary), At(300f, 100f, TouchPhase.Began));
        Touches(At(100f, 100f, TouchPhase.Stationary), At(400f, 100f, TouchPhase.Moved));

        Assert.Equal(new[] { InputManagerBase.InputEvent.eTouch1Down, InputManagerBase.InputEvent.eTouch1Move, InputManagerBase.InputEvent.eTouch1Up, InputManagerBase.InputEvent.eTouch2Down, InputManagerBase.InputEvent.eTouchZoom }, heard.ConvertAll(i => i.inputEvent));
        // The move carries the change from the last position: (110 - 100, 195 - 200) is (10, -5).
        Assert.Equal(new Vector2(10f, -5f), heard[1].param2);
        // The second finger moving from 300 to 400 widens the spread from 200 to 300, which is
        // reported as 0.1.
        Assert.Equal(0.1f, (float)heard[4].param1, 4);
    }
}
