using System.Collections.Generic;
using UnityEngine;
using DataDefine;

/// <summary>
/// The start of the program: loads the tables once, then plays rounds of the current stage and
/// turns the tower on a horizontal drag.
/// </summary>
public class GameManager : MonoBehaviourSingleton<GameManager>
{
    [SerializeField]
    private InputManagerBase inputManager;
    /// <summary>
    /// The stage the next round plays.
    /// </summary>
    [SerializeField]
    private int stageNo = 1;
    [SerializeField]
    private int defaultScore = 10;
    [SerializeField]
    private int comboDestroyCount = 3;
    /// <summary>
    /// Degrees the tower turns for each pixel of horizontal drag.
    /// </summary>
    [SerializeField]
    private float rotateSpeed = 0.5f;
    /// <summary>
    /// How high above a ring the character is set at the start of play.
    /// </summary>
    [SerializeField]
    private float startHeight = 1.5f;

    private bool playing = false;

    public bool IsPlaying
    {
        get { return playing; }
    }

    public int GetStageNo
    {
        get { return stageNo; }
    }

    public Vector3 PlayerPos
    {
        get { return Character.instance.transform.position; }
    }

    public int GetComboDestroyCount
    {
        get { return comboDestroyCount; }
    }

    void Start()
    {
        inputManager.AddEventListener(OnTouch, InputManagerBase.InputOrder.game1);

        // TableManager lives for the whole run, so the tables are read only the first time.
        if (TableManager.instance.StageList.Count == 0)
            TableManager.instance.LoadGameTable(StartGame);
        else
            StartGame();
    }

    /// <summary>
    /// Starts a round of the current stage. The scene's retry and next buttons call it too.
    /// </summary>
    public void StartGame()
    {
        TableManager table = TableManager.instance;
        // GetStageBlockList hands back a list it clears on the next call, so the rings are copied.
        List<StageInfo> stage = new List<StageInfo>();
        stage.Add(table.GetStartBlockInfo);
        stage.AddRange(table.GetStageBlockList(table.GetStageInfo(stageNo)));
        stage.Add(table.GetFinishBlockInfo);

        StageManager.instance.SetCurrentColorInfo(-1, StageManager.instance.GetCurrentColorIndex());
        RopeCreator.instance.InitRotate();
        RopeCreator.instance.LoadRopeData(stage, StageManager.instance.GetCurrentColorInfo());

        NinjaInfo ninja = table.NinjaList[Character.instance.ninjaID];
        ScoreManager.instance.SetDefaultScore(defaultScore);
        ScoreManager.instance.SetBonusCore(ninja.BonusScore);
        ScoreManager.instance.ScoreReset();
        ScoreManager.instance.ResetCombo();
        SoundManager.instance.SetWeaponSound(ninja.Sound);
        SoundManager.instance.PlayBGSND();

        Play(RopeCreator.instance.GetCheckBlock().transform.position);
    }

    /// <summary>
    /// Brings back the rings from the last landing and lets play go on from the top one.
    /// </summary>
    public void Continue()
    {
        Play(RopeCreator.instance.CreateLastSuccessBlock());
    }

    void Play(Vector3 ringPos)
    {
        Vector3 pos = Character.instance.transform.position;
        pos.y = ringPos.y + startHeight;
        Character.instance.transform.position = pos;
        inputManager.SetEnable = true;
        playing = true;
    }

    public void GameEndFail()
    {
        GameEnd();
    }

    /// <summary>
    /// The next round plays the next stage, up to the last one in the table.
    /// </summary>
    public void GameEndSuccess()
    {
        GameEnd();
        if (stageNo < TableManager.instance.MaxStageNo)
            stageNo++;
    }

    /// <summary>
    /// Play and input stop, and the round's total is kept when it beats the best.
    /// </summary>
    void GameEnd()
    {
        playing = false;
        inputManager.SetEnable = false;
        UserDataManager user = Singleton<UserDataManager>.instance;
        if (user.maxScore < ScoreManager.instance.GetTotalScore)
            user.maxScore = ScoreManager.instance.GetTotalScore;
    }

    /// <summary>
    /// Keeps the best value of each record.
    /// </summary>
    public void UpdateUserRecord(UserRecordType type, int value)
    {
        Dictionary<UserRecordType, int> records = Singleton<UserDataManager>.instance.userRecords;
        int best;
        if (records.TryGetValue(type, out best) == false || best < value)
            records[type] = value;
    }

    /// <summary>
    /// A horizontal drag of either touch turns the tower about its axis. Other events are left to
    /// later listeners.
    /// </summary>
    bool OnTouch(InputManagerBase.InputInfo info)
    {
        if (info.inputEvent == InputManagerBase.InputEvent.eTouch1Move || info.inputEvent == InputManagerBase.InputEvent.eTouch2Move)
        {
            Vector2 move = (Vector2)info.param2;
            RopeCreator.instance.transform.Rotate(0f, -move.x * rotateSpeed, 0f);
            return true;
        }
        return false;
    }
}
