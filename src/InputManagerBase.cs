/*
 * Chooses an input source at Start: the mouse on desktop, otherwise split-screen touch using this
 * object's divideMode. Each event is routed to listeners kept in a SortedDictionary keyed by
 * InputOrder. Listeners run in enum order, game1 before game2, and the first one that returns true
 * consumes the event. While the enable flag, set through SetEnable, is false, events are dropped.
 */
using System.Collections.Generic;
using UnityEngine;

public class InputManagerBase : MonoBehaviour
{
    private bool enable = true;

    public int divideMode = 0;

    public enum InputEvent
    {
        eTouch1Down,
        eTouch1Up,
        eTouch1Move,
        eTouch2Down,
        eTouch2Up,
        eTouch2Move,
        eTouchZoom,
        eTouchDragSelect,
    };

    public struct InputInfo
    {
        public InputEvent inputEvent;
        public object param1;
        public object param2;
    }


    public delegate bool TouchEventListener(InputInfo info);
    public enum InputOrder
    {
        game1,
        game2,
    };

    InputCore inputCore;

    /// <summary>
    /// Holds one listener per order; AddEventListener ignores a second registration for an order
    /// already taken.
    /// </summary>
    SortedDictionary<InputOrder, TouchEventListener> touchEventListenerDictionary;

    void Awake()
    {
        // Created in Awake so listeners can register before Start runs.
        touchEventListenerDictionary = new SortedDictionary<InputOrder, TouchEventListener>();
    }

    void Start()
    {
        DeviceType deviceType = SystemInfo.deviceType;

        if (deviceType == DeviceType.Desktop)
        {
            inputCore = gameObject.AddComponent<InputMouse>();
        }
        else
        {
            inputCore = gameObject.AddComponent<InputTouch2Player>();
            ((InputTouch2Player)inputCore).divideMode = divideMode;
        }

        // Passes OnInput as the callback, so every event from the source goes through the enable
        // check.
        inputCore.Initialize(this, OnInput);
    }

    public void OnInput(InputInfo info)
    {
        if (enable)
            BroadcastInput(info);
    }

    /// <summary>
    /// For example, if the game1 listener returns true, game2 never sees the event; if both return
    /// false, the event goes no further.
    /// </summary>
    void BroadcastInput(InputInfo info)
    {
        foreach (KeyValuePair<InputOrder, TouchEventListener> item in touchEventListenerDictionary)
        {
            if (item.Value(info) == true)
            {
                break;
            }
        }
    }

    public void AddEventListener(TouchEventListener Listener, InputOrder order)
    {
        if (touchEventListenerDictionary.ContainsKey(order))
        {
            return;
        }
        else
        {
            touchEventListenerDictionary.Add(order, Listener);
        }
    }

    /// <summary>
    /// Removes only the first order holding this delegate. Returning right after Remove matters
    /// because continuing to enumerate a modified dictionary would throw.
    /// </summary>
    public void RemoveEventListener(TouchEventListener Listener)
    {
        foreach (KeyValuePair<InputOrder, TouchEventListener> item in touchEventListenerDictionary)
        {
            if (item.Value == Listener)
            {
                touchEventListenerDictionary.Remove(item.Key);
                return;
            }
        }
    }

    public void RemoveEventListener(InputOrder order)
    {
        if (touchEventListenerDictionary.ContainsKey(order))
        {
            touchEventListenerDictionary.Remove(order);
        }
    }

    public void Reset()
    {
        touchEventListenerDictionary.Clear();
    }

    public bool SetEnable { set { enable = value; } }
}
