/// <summary>
/// A row of Table_StageList: the number of rings drawn from each difficulty table.
/// </summary>
public class StageListInfo
{
    public int StageNo;
    public int[] DiffcultyList;
}

/// <summary>
/// A row of Table_NinjaList.
/// </summary>
public class NinjaInfo
{
    public int NinjaNo;
    public string Prefab;
    public string Effect;
    public string UI;
    public string Sound;
    public int RewardConditionType;
    public int RewardConditionAmount;
    public int BonusScore;
    public string Desc;
}

/// <summary>
/// A ring: a row of Table_Def_Common or a Table_Def_NN, with the rotation it is built at.
/// </summary>
public class StageInfo
{
    public int Idx;
    public StageBlockInfo[] blockInfo;
    public float Rotate;
}

/// <summary>
/// One of a ring's 12 slots.
/// </summary>
public class StageBlockInfo
{
    public bool isEmpty;
    public int groupID;
    public string blockIndex;
    public string blockState;
    public bool move;
    public int moveMin;
    public int moveMax;
    public int speed;
}
