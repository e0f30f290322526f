/*
 * Reads one or two touches per frame. A single touch produces touch 1 down, move and up events;
 * two touches produce a touch 2 down when the second finger lands and pinch zoom events after
 * that. position keeps the last known points of both fingers, and index picks which slot belongs
 * to the first touch; index flips when the first touch begins or ends while two are down. Frames
 * with no touches, or with three or more, produce no events.
 */
using UnityEngine;

public class InputTouch : InputCore
{
    /// <summary>
    /// Slot in position for Input.GetTouch(0); the other finger uses slot 1 - index.
    /// </summary>
    int index = 0;
    Vector2[] position = new Vector2[2];

    bool test = false;

    void Start () {
        index = 0;

    }

    void Update()
    {
        switch(Input.touchCount)
        {
            case 1:
                ProcessTouch1();
                break;
            case 2:
                ProcessTouch2();
                break;
        }
    }

    /// <summary>
    /// Only the Began, Moved and Ended phases send events; Stationary and Canceled send nothing.
    /// The move param2 is the delta from the stored slot position.
    /// </summary>
    void ProcessTouch1()
    {       
        Touch touch = Input.GetTouch(0);

        switch(touch.phase)
        {
            case TouchPhase.Began:
                {
                    Vector2 pos = touch.position;

                    InputManagerBase.InputInfo info;
                    info.inputEvent = InputManagerBase.InputEvent.eTouch1Down;
                    info.param1 = pos;
                    info.param2 = null;

                    OnInput(info);

                    position[index] = pos;
                }
                break;
            case TouchPhase.Moved:
                {
                    Vector2 pos = touch.position;

                    InputManagerBase.InputInfo info;
                    info.inputEvent = InputManagerBase.InputEvent.eTouch1Move;
                    info.param1 = pos;
                    info.param2 = pos - position[index];

                    OnInput(info);

                    position[index] = pos;
                }
                break;
            case TouchPhase.Ended:
                {
                    Vector2 pos = touch.position;

                    InputManagerBase.InputInfo info;
                    info.inputEvent = InputManagerBase.InputEvent.eTouch1Up;
                    info.param1 = pos;
                    info.param2 = null;

                    OnInput(info);

                    position[index] = pos;
                }
                break;
        }
    }

    /// <summary>
    /// When the first touch is in Began or Ended, the second touch is not examined in that frame.
    /// </summary>
    void ProcessTouch2()
    {
        var touch = Input.GetTouch(0);
        switch (touch.phase)
        {
            case TouchPhase.Began:
                {
                    // Swaps the slots and records both fingers' current points, so the next zoom
                    // measures from these positions.
                    index = 1 - index;
                    position[index] = Input.GetTouch(0).position;
                    position[1 - index] = Input.GetTouch(1).position;
                }
                break;
            case TouchPhase.Ended:
                {
                    // Swaps the slots when the first touch ends while two touches are present.
                    index = 1 - index;
                }
                break;
            default:
                {
                    var touch2 = Input.GetTouch(1);
                    switch (touch2.phase)
                    {
                        case TouchPhase.Began:
                            {
                                // Stores both points so the first zoom frame measures from where
                                // the second finger landed.
                                position[index] = Input.GetTouch(0).position;
                                position[1 - index] = Input.GetTouch(1).position;

                                InputManagerBase.InputInfo info;
                                info.inputEvent = InputManagerBase.InputEvent.eTouch2Down;
                                info.param1 = Input.GetTouch(1).position;
                                info.param2 = null;

                                OnInput(info);
                            }
                            break;
                        case TouchPhase.Canceled:
                        case TouchPhase.Ended:
                            {
                            }
                            break;
                        default:
                            {
                                // Zoom is the change in distance between the fingers since the
                                // stored points, scaled by 0.001. For example, fingers moving from
                                // 200 to 300 pixels apart give param1 = 0.1; pinching inward gives
                                // a negative value.
                                Vector2 pos = Input.GetTouch(0).position;
                                Vector2 pos2 = Input.GetTouch(1).position;

                                float dis1 = Vector2.Distance(position[0], position[1]);
                                float dis2 = Vector2.Distance(pos, pos2);

                                InputManagerBase.InputInfo info;
                                info.inputEvent = InputManagerBase.InputEvent.eTouchZoom;
                                info.param1 = (dis2 - dis1) * 0.001f;
                                info.param2 = null;

                                OnInput(info);

                                // Stores the current points so the next frame measures only its
                                // own change.
                                position[index] = pos;
                                position[1 - index] = pos2;

                            }
                            break;
                    }
                }
                break;
        }
    }

    void OnGUI()
    {
    }
}
