using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands out effects by type, reusing returned ones before making new ones from the prefabs set in
/// the scene.
/// </summary>
public class EffectManager : MonoBehaviourSingleton<EffectManager>
{
    public enum EffectType
    {
        Landing,
        Die,
        Combo,
    }

    /// <summary>
    /// One prefab per EffectType, in the enum's order.
    /// </summary>
    [SerializeField]
    private GameObject[] effectList;

    private Dictionary<GameObject, EffectType> effectTypes = new Dictionary<GameObject, EffectType>();
    private List<GameObject> pool = new List<GameObject>();

    public GameObject GetEffect(EffectType type)
    {
        GameObject effect = pool.Find(obj => effectTypes[obj] == type);
        if (effect != null)
        {
            pool.Remove(effect);
        }
        else
        {
            effect = Instantiate(effectList[(int)type]);
            effectTypes.Add(effect, type);
        }
        effect.SetActive(true);
        return effect;
    }

    /// <summary>
    /// Deactivates the effect and keeps it under this object until GetEffect hands it out again. An
    /// effect returned twice is kept once.
    /// </summary>
    public void ReturnEffect(GameObject effect)
    {
        effect.SetActive(false);
        effect.transform.parent = transform;
        if (pool.Contains(effect) == false)
        {
            pool.Add(effect);
        }
    }
}
