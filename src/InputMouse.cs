/*
 * Turns mouse buttons 0 and 1 into touch 1 and touch 2 events, and the scroll wheel into zoom.
 * mousePosition holds the pointer position from the previous frame, so param2 on button 0 and move
 * events is the pointer delta since then; button 1 down and up events carry no delta.
 */
using UnityEngine;

public class InputMouse : InputCore
{
    Vector2 mousePosition;

    /// <summary>
    /// Tracks whether buttons 0 and 1 are held; a move event is sent for each held button.
    /// </summary>
    bool[] buttonDown = new bool[2];
    // Use this for initialization
    void Start()
    {
        buttonDown[0] = buttonDown[1] = false;
    }

    public void Update()
    {
        Vector2 pos = Input.mousePosition;

        if (Input.GetMouseButtonDown(0))
        {
            buttonDown[0] = true;

            InputManagerBase.InputInfo info;
            info.inputEvent = InputManagerBase.InputEvent.eTouch1Down;
            info.param1 = pos;
            info.param2 = pos - mousePosition;

            OnInput(info);

            mousePosition = pos;
        }
        if (Input.GetMouseButtonUp(0))
        {
            buttonDown[0] = false;

            InputManagerBase.InputInfo info;
            info.inputEvent = InputManagerBase.InputEvent.eTouch1Up;
            info.param1 = pos;
            info.param2 = pos - mousePosition;
            OnInput(info);

            mousePosition = pos;
        }

        if (Input.GetMouseButtonDown(1))
        {
            buttonDown[1] = true;

            InputManagerBase.InputInfo info;
            info.inputEvent = InputManagerBase.InputEvent.eTouch2Down;
            info.param1 = pos;
            info.param2 = null;

            OnInput(info);

            mousePosition = pos;
        }
        if (Input.GetMouseButtonUp(1))
        {
            buttonDown[1] = false;

            InputManagerBase.InputInfo info;
            info.inputEvent = InputManagerBase.InputEvent.eTouch2Up;
            info.param1 = pos;
            info.param2 = null;

            OnInput(info);

            mousePosition = pos;
        }
        // Moves are sent only when the pointer has moved since the last frame. After a down or up
        // in this frame, mousePosition already equals pos, so no move is sent in that frame.
        if(mousePosition != pos)
        {
            if(buttonDown[0])
            {
                InputManagerBase.InputInfo info;
                info.inputEvent = InputManagerBase.InputEvent.eTouch1Move;
                info.param1 = pos;
                info.param2 = pos - mousePosition;

                OnInput(info);
            }

            if(buttonDown[1])
            {
                InputManagerBase.InputInfo info;
                info.inputEvent = InputManagerBase.InputEvent.eTouch2Move;
                info.param1 = pos;
                info.param2 = pos - mousePosition;

                OnInput(info);
            }
        }
        // Updated every frame so the next frame's deltas cover exactly one frame.
        mousePosition = pos;

        // The scroll axis is scaled by 0.2; for example, an axis value of 0.1 gives a zoom param1
        // of 0.02.
        float scroll = Input.GetAxis("Mouse ScrollWheel") * 0.2f;
        if (scroll != 0.0f)
        {
            InputManagerBase.InputInfo info;
            info.inputEvent = InputManagerBase.InputEvent.eTouchZoom;
            info.param1 = scroll;
            info.param2 = null;

            OnInput(info);
        }
    }
}
