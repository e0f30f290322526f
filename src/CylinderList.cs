using UnityEngine;

public class CylinderList : MonoBehaviourSingleton<CylinderList>
{
    [SerializeField]
    private GameObject[] blockList;

    /// <summary>
    /// Linear search on the name of each block prefab. The result is null when no entry matches.
    /// </summary>
    public GameObject GetBlock(string blockIndex)
    {
        for (int i = 0; i < blockList.Length; i++)
        {
            if (blockList[i].name == blockIndex)
            {
                return blockList[i];
            }
        }

        return null;
    }
}
