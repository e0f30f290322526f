using System.Collections;
using UnityEngine;

/// <summary>
/// An effect handed out by EffectManager. It plays while it is active.
/// </summary>
public class Effect : MonoBehaviour
{
    [SerializeField]
    private float duration = 1f;

    /// <summary>
    /// With autoReturn the effect goes back to EffectManager once it has played for duration
    /// seconds; without it, it plays until its owner returns it.
    /// </summary>
    public void StartPlay(bool autoReturn)
    {
        if (autoReturn)
        {
            StartCoroutine(ReturnAfterPlay());
        }
    }

    IEnumerator ReturnAfterPlay()
    {
        yield return new WaitForSeconds(duration);

        EffectManager.instance.ReturnEffect(gameObject);
    }
}
