using UnityEngine;

/// <summary>
/// A MonoBehaviour that makes its own GameObject on first use and keeps it across scene loads.
/// </summary>
public class Immortal<T> : MonoBehaviour where T : Immortal<T>
{
    private static T _instance;

    public static T instance
    {
        get
        {
            // A destroyed instance counts as none, so a new one is made.
            if (!_instance)
            {
                GameObject obj = new GameObject(typeof(T).Name);
                _instance = obj.AddComponent<T>();
                DontDestroyOnLoad(obj);
            }
            return _instance;
        }
    }
}
