/*
 * Holds the color palettes a stage can use and which one is current. A findIdex of -1 picks at
 * random among every palette except prevIndex, so consecutive stages differ in color; any other
 * value selects that palette directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using boltFrame;

public class StageManager : MonoBehaviourSingleton<StageManager>
{
    
    #region metArial
    [Serializable]
    public class StageColorInfo
    {
        public Color topColor;
        public Color bottomColor;
        public Color pillarColor;
        public Color blockNormalColor;
        public Color blockDieColor;
        public Color finishColor;
    }

    public StageColorInfo[] colorList;

    private StageColorInfo current;
    public void SetCurrentColorInfo(int findIdex, int prevIndex)
    {
        if (findIdex == -1)
        {
            tempList.Clear();
            for (int i = 0; i < colorList.Length; i ++)
            {
                if (i != prevIndex)
                {
                    tempList.Add(i);
                }
            }
            // The integer Random.Range excludes its upper bound, so every entry of tempList can be
            // picked; with three palettes and prevIndex 1, the pick is 0 or 2.
            currentIndex = tempList[ UnityEngine.Random.Range(0, tempList.Count)];

            current = colorList[currentIndex];
        }
        else
        {
            currentIndex = findIdex;
            current = colorList[currentIndex];
        }
    }

    public StageColorInfo GetCurrentColorInfo()
    {
        return current;
    }

    private int currentIndex;
    public int GetCurrentColorIndex()
    {
        return currentIndex;
    }
    #endregion metArial
    List<int> tempList = new List<int>();
}
