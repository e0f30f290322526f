using UnityEngine;

/// <summary>
/// A MonoBehaviour whose static instance is the scene's one T, set when it wakes.
/// </summary>
public class MonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviourSingleton<T>
{
    public static T instance { get; private set; }

    void Awake()
    {
        instance = (T)this;
    }
}
