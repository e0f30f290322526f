/*
 * Loads game tables from CSV files through CSVReader callbacks into dictionaries keyed by stage
 * number, ninja number and difficulty level, and builds randomized ring lists for a stage.
 * LoadGameTable starts every read and counts callbacks down, calling the finish action when the
 * last one arrives, so the tables should be read only after that. Each row of a block table
 * becomes a StageInfo with 12 slots parsed from slash-separated strings. GetStageBlockList draws,
 * for each difficulty level, as many rings as the stage asks for.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;

public class TableManager : Singleton<TableManager>
{
    public Dictionary<int, StageListInfo> StageList = new Dictionary<int, StageListInfo>();
    public Dictionary<int, NinjaInfo> NinjaList = new Dictionary<int, NinjaInfo>();
     
    /// <summary>
    /// Ring templates by difficulty level 1 to 10, filled by ReadBlockInfo(int).
    /// </summary>
    public Dictionary<int, List<StageInfo>> BlockList = new Dictionary<int, List<StageInfo>>();

    public List<StageInfo> StageInfo = new List<StageInfo>();
    List<Action> loadList = new List<Action>();
    private int maxStageNo;
    private int loadCount;
    public int MaxStageNo
    {
        get { return maxStageNo; }
    }

    /// <summary>
    /// Run once, by whichever callback brings loadCount to zero.
    /// </summary>
    private Action LoadFinish;

    private StageInfo StartBlockInfo;
    public StageInfo GetStartBlockInfo {
        get { return StartBlockInfo; }
    }
    private StageInfo FinishBlockInfo;
    public StageInfo GetFinishBlockInfo
    {
        get { return FinishBlockInfo; }
    }
    public void LoadGameTable(Action finish)
    {
        LoadFinish = finish;
        loadList.Add(LoadStageListTable);
        loadList.Add(LoadNinjaListTable);
        loadList.Add(LoadBlockCommonTable);
        loadList.Add(LoadBlockListTable);

        // loadList has four loaders, but LoadBlockListTable starts ten reads, so 4 + 9 = 13
        // matches the callbacks expected: three single tables plus ten difficulty files.
        loadCount = loadList.Count + 9;
        for(int i=0; i < loadList.Count; i ++)
        {
            loadList[i]();
        }
    }

    private void LoadStageListTable()
    {
        // Every callback decrements loadCount even when data is null, so an empty or missing table
        // still lets loading finish.
        Immortal<CSVReader>.instance.ReadNew("Table/Table_StageList", (data) => {

            if (data != null)
            {
                for (int i = 0; i < data.Count; i++)
                {
                    StageListInfo info = new StageListInfo();
                    info.StageNo = int.Parse(data[i]["StageNo"].ToString());
                    // Each stage row gives ring counts for difficulty levels 1 to 10, from columns
                    // Diffculty1 to Diffculty10.
                    info.DiffcultyList = new int[10];
                    for (int j = 0; j < 10; j++)
                    {
                        info.DiffcultyList[j] = int.Parse(data[i]["Diffculty" + (j + 1)].ToString()); 
                    }

                    // Dictionary.Add throws on a repeated StageNo; maxStageNo keeps the highest
                    // number seen.
                    StageList.Add(info.StageNo, info);
                    if (info.StageNo > maxStageNo) maxStageNo = info.StageNo;
                }

            }

            loadCount--;
            if (loadCount == 0)
            {
                LoadFinish();
            }
        });
    }

    /// <summary>
    /// Returns null for a stage number not in the table.
    /// </summary>
    public StageListInfo GetStageInfo(int stageNo)
    {
        if (StageList.ContainsKey(stageNo) == true)
        {
            return StageList[stageNo];
        }
        return null;
        
    }

    private void LoadStageInfoTable()
    {

    }

    private void LoadNinjaListTable()
    {
        Immortal<CSVReader>.instance.ReadNew("Table/Table_NinjaList", (data) => {

            if (data != null)
            {
                for (int i = 0; i < data.Count; i++)
                {
                    NinjaInfo info = new NinjaInfo();
                    info.NinjaNo = int.Parse(data[i]["NinjaNo"].ToString());
                    info.Prefab = data[i]["Prefab"].ToString();
                    info.Effect = data[i]["Effect"].ToString();
                    info.UI = data[i]["UI"].ToString();
                    info.Sound = data[i]["Sound"].ToString();
                    info.RewardConditionType = int.Parse(data[i]["RewardConditionType"].ToString());
                    info.RewardConditionAmount = int.Parse(data[i]["RewardConditionAmount"].ToString());
                    info.BonusScore = int.Parse(data[i]["BonusScore"].ToString());
                    info.Desc = data[i]["Desc"].ToString();

                    NinjaList.Add(info.NinjaNo, info);
                }

            }

            loadCount--;
            if (loadCount == 0)
            {
                LoadFinish();
            }
         });
    }


    private void LoadBlockCommonTable()
    {
        Immortal<CSVReader>.instance.ReadNew("Table/Table_Def_Common", (data) => {

            if (data != null)
            {
                for (int i = 0; i < data.Count; i++)
                {
                    StageInfo info = ReadBlockInfo(data[i]);
                    // Only rows with Idx 1 and 2 are kept, as the start and finish ring templates;
                    // other rows are parsed and dropped.
                    if (info.Idx == 1)
                    {
                        StartBlockInfo = info;
                    }
                    else if (info.Idx == 2)
                    {
                        FinishBlockInfo = info;
                    }
                }

            }

            loadCount--;
            if(loadCount == 0)
            {
                LoadFinish();
            }
        });
    }

    private void LoadBlockListTable()
    {
        for(int k = 1; k <= 10; k ++)
        {
            ReadBlockInfo(k);
        }
    }

    private void ReadBlockInfo(int k)
    {
        // D2 pads the level to two digits, so level 3 reads Table_Def_03. k is this call's own
        // parameter, so each callback files its rows under its own level.
        Immortal<CSVReader>.instance.ReadNew("Table/Table_Def_" + string.Format("{0:D2}", k), (data) => {

            if (data != null)
            {
                for (int i = 0; i < data.Count; i++)
                {
                    StageInfo info = ReadBlockInfo(data[i]);
                    // Appends to the level's list, creating it on the level's first row.
                    if (BlockList.ContainsKey(k) == true)
                    {
                        BlockList[k].Add(info);
                    }
                    else
                    {
                        List<StageInfo> list = new List<StageInfo>();
                        list.Add(info);
                        BlockList.Add(k, list);
                    }
                }



            }

            loadCount--;
            if (loadCount == 0)
            {
                LoadFinish();
            }
           
        });
    }

    /// <summary>
    /// Columns "1" to "12" hold the ring's slots in order, and an empty cell marks an empty slot. A
    /// cell such as 2/A/m/10/40/5 gives group 2, block A, state m and, because the state is m,
    /// moveMin 10, moveMax 40 and speed 5; any other state reads only the first three fields.
    /// </summary>
    private StageInfo ReadBlockInfo(Dictionary<string, object> data)
    {
        StageInfo info = new StageInfo();
        info.Idx = int.Parse(data["Idx"].ToString());
        info.blockInfo = new StageBlockInfo[12];
        for (int j = 0; j < 12; j++)
        {
            info.blockInfo[j] = new StageBlockInfo();

            string blockInfo = data[(j + 1).ToString()].ToString();

            if (blockInfo.Length > 0)
            {
                string[] splitInfo = blockInfo.Split('/');
                info.blockInfo[j].isEmpty = false;
                info.blockInfo[j].groupID = int.Parse(splitInfo[0]);
                info.blockInfo[j].blockIndex = splitInfo[1];
                info.blockInfo[j].blockState = splitInfo[2];

                info.blockInfo[j].move = false;
                if (splitInfo[2] == "m")
                {
                    info.blockInfo[j].move = true;
                    info.blockInfo[j].moveMin = int.Parse(splitInfo[3]);
                    info.blockInfo[j].moveMax = int.Parse(splitInfo[4]);
                    info.blockInfo[j].speed = int.Parse(splitInfo[5]);
                }
            }
            else
            {
                info.blockInfo[j].isEmpty = true;
            }
        }

        return info;
    }

    /// <summary>
    /// For level i + 1 with count n, draws n templates at random with replacement, gives each copy
    /// a random rotation from 0 to 360 degrees and inserts it at a random position, so levels end
    /// up shuffled together. Levels with a count of 0 or no loaded table are skipped.
    /// </summary>
    public List<StageInfo> GetStageBlockList(StageListInfo stageListInfo)
    {
        // findResult is one reused list, so each call clears the list returned by the call before.
        findResult.Clear();
        for(int i =0; i < stageListInfo.DiffcultyList.Length; i ++)
        {
            if (stageListInfo.DiffcultyList[i] > 0 && BlockList.ContainsKey(i+1))
            {
                List<StageInfo> list = BlockList[i + 1];
                for (int j = 0; j < stageListInfo.DiffcultyList[i]; j++) {
                    
                    
                        StageInfo info = list[UnityEngine.Random.Range(0, list.Count)];
                        // A copy of the table's entry, so a repeated pick keeps its own rotation.
                        info = new StageInfo { Idx = info.Idx, blockInfo = info.blockInfo };
                        info.Rotate = UnityEngine.Random.Range(0f, 360f);
                        
                        // The upper bound is excluded, so Count + 1 lets an insert go at the end.
                        findResult.Insert(UnityEngine.Random.Range(0, findResult.Count + 1), info);
                    
                    
                }
            }
        }

      
        return findResult;
    }

    /// <summary>
    /// Returns the level's template list itself, unshuffled and without random rotation, or null
    /// for a level with no table.
    /// </summary>
    public List<StageInfo> GetTestStageBlockList(int difficultyNo)
    {
        if (BlockList.ContainsKey(difficultyNo))
        {
            return BlockList[difficultyNo];
        }

        return null;
    }

    private List<StageInfo> findResult = new List<StageInfo>();
}
