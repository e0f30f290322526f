/*
 * Splits the screen in two for two players: each touch's position in the current frame decides
 * whether it is reported as touch 1 or touch 2. With divideMode 0 the split is a horizontal line
 * at half the screen height; with 1, a vertical line at half the width; any other mode reports
 * every touch as touch 1. position stores the last point for each touch index so that move events
 * carry a delta.
 */
using UnityEngine;

public class InputTouch2Player : InputCore
{
    /// <summary>
    /// Set by InputManagerBase right after AddComponent, before this component's Start reads it to
    /// compute the bound.
    /// </summary>
    public int divideMode = 0;

    Vector2[] position = new Vector2[2];
    /// <summary>
    /// Stays 0 for modes other than 0 and 1, but those modes never compare against it.
    /// </summary>
    float bound;

    void Start () {
        if (divideMode == 0)
        {
            // For example, on a 1920-pixel-high screen bound is 960. Screen y starts at the
            // bottom, so a touch at y = 400 counts as player 1 and one at y = 1200 as player 2.
            bound = Screen.height / 2f;
        }
        else if (divideMode == 1)
        {
            bound = Screen.width / 2f;
        }
    }
	
	void Update () {
        ProcessTouch();
    }

    void ProcessTouch()
    {
        // Grows the array so every touch index has a slot; it never shrinks.
        if (position.Length < Input.touchCount)
            System.Array.Resize(ref position, Input.touchCount);
        // Each touch is classified by its position in the current frame, so a finger dragged
        // across the bound switches from one player's move events to the other's partway through
        // the gesture.
        for (int i = 0; i < Input.touchCount; ++i)
        {
            Touch touch = Input.GetTouch(i);

            // The Stationary and Canceled phases send nothing, so a canceled touch never produces
            // an up event.
            switch (touch.phase)
            {
                case TouchPhase.Began:
                    {
                        Vector2 pos = touch.position;

                        InputManagerBase.InputInfo info;
                        
                        if(divideMode == 0)
                        {
                            if (pos.y < bound)
                                info.inputEvent = InputManagerBase.InputEvent.eTouch1Down;
                            else
                                info.inputEvent = InputManagerBase.InputEvent.eTouch2Down;
                        }
                        else if(divideMode == 1)
                        {
                            if (pos.x < bound)
                                info.inputEvent = InputManagerBase.InputEvent.eTouch1Down;
                            else
                                info.inputEvent = InputManagerBase.InputEvent.eTouch2Down;
                        }
                        else
                        {
                            info.inputEvent = InputManagerBase.InputEvent.eTouch1Down;
                        }

                        info.param1 = pos;
                        info.param2 = null;

                        OnInput(info);

                        position[i] = pos;
                    }
                    break;
                case TouchPhase.Moved:
                    {
                        Vector2 pos = touch.position;

                        InputManagerBase.InputInfo info;

                        if (divideMode == 0)
                        {
                            if (pos.y < bound)
                                info.inputEvent = InputManagerBase.InputEvent.eTouch1Move;
                            else
                                info.inputEvent = InputManagerBase.InputEvent.eTouch2Move;
                        }
                        else if (divideMode == 1)
                        {
                            if (pos.x < bound)
                                info.inputEvent = InputManagerBase.InputEvent.eTouch1Move;
                            else
                                info.inputEvent = InputManagerBase.InputEvent.eTouch2Move;
                        }
                        else
                        {
                            info.inputEvent = InputManagerBase.InputEvent.eTouch1Move;
                        }

                        info.param1 = pos;
                        // Delta from the last stored point for this touch index; for example,
                        // moving from (100, 50) to (110, 45) gives (10, -5).
                        info.param2 = pos - position[i];

                        OnInput(info);

                        position[i] = pos;
                    }
                    break;
                case TouchPhase.Ended:
                    {
                        Vector2 pos = touch.position;

                        InputManagerBase.InputInfo info;

                        if (divideMode == 0)
                        {
                            if (pos.y < bound)
                                info.inputEvent = InputManagerBase.InputEvent.eTouch1Up;
                            else
                                info.inputEvent = InputManagerBase.InputEvent.eTouch2Up;
                        }
                        else if (divideMode == 1)
                        {
                            if (pos.x < bound)
                                info.inputEvent = InputManagerBase.InputEvent.eTouch1Up;
                            else
                                info.inputEvent = InputManagerBase.InputEvent.eTouch2Up;
                        }
                        else
                        {
                            info.inputEvent = InputManagerBase.InputEvent.eTouch1Up;
                        }

                        info.param1 = pos;
                        info.param2 = null;

                        OnInput(info);

                        // Stored so a later touch at this index measures its delta from here.
                        position[i] = pos;
                    }
                    break;
            }
        }
    }
}
