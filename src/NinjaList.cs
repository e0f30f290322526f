/*
 * Finds a ninja prefab in the inspector-set array by the ninjaID on its Ninja component, returning
 * the first match or null when none matches.
 */
using UnityEngine;
using boltFrame;
using ConfigDefine;

public class NinjaList : MonoBehaviourSingleton<NinjaList>
{
    [SerializeField]
    private GameObject[]  ninjaList;
    
    void Start()
    {
       
    }

    public GameObject GetNinja(int ninjaID)
    {
        for (int i = 0; i < ninjaList.Length; i++)
        {
            if (ninjaList[i].GetComponent<Ninja>().ninjaID == ninjaID)
            {
                return ninjaList[i];
            }
        }

        return null;
    }

}
