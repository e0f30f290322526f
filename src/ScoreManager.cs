/*
 * Keeps the running score and combo count: each ScoreAdd raises the combo by one and adds
 * (DefaultScore + BonusScore) times the new combo, then sends the totals to the UI, to the
 * leaderboard when above the stored best, and to the user record. The combo carries across calls
 * until ResetCombo.
 */
using UnityEngine;
using boltFrame;

public class ScoreManager : MonoBehaviourSingleton<ScoreManager>
{
    private int DefaultScore;
    private int BonusScore;
    private int Combo;
    private int totalScore;

    private int comboCount;
    public int GetComboCount
    {
        get { return comboCount; }
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetDefaultScore(int score)
    {
        DefaultScore = score;
    }

    public int SetTotalScore
    {
        set { totalScore = value; }
    }

    public int GetTotalScore
    {
        get { return totalScore; }
    }


    [SerializeField]
    private int SweepBonus;
    public void ScoreAdd()
    {
        comboCount++;
        Debug.Log("Combo "+ comboCount);

        // With base 10, bonus 5 and a third ring in the combo, add is 45.
        int add = (DefaultScore + BonusScore) * comboCount; 
        totalScore += add;
         
        UIManager.instance.SetAddScore(add);
        UIManager.instance.SetTotalScore(totalScore);

        if (Singleton<UserDataManager>.instance.maxScore < totalScore)
        {
            UIManager.instance.SetHighScore(totalScore, true);
            GooglePlayGame.instance.SendBoardScore(totalScore);

            
        }

        GameManager.instance.UpdateUserRecord(DataDefine.UserRecordType.GameScore, totalScore);
        UIManager.instance.SetComboCount(comboCount); 
        // The combo record is updated only from a combo of 2 upward.
        if (comboCount > 1)
        {
            GameManager.instance.UpdateUserRecord(DataDefine.UserRecordType.ComboCount, comboCount);
        }
    }

    /// <summary>
    /// Leaves the combo count alone; ResetCombo clears that separately.
    /// </summary>
    public void ScoreReset()
    {
        totalScore = 0;
        UIManager.instance.SetTotalScore(totalScore);
    }

    public void ResetCombo()
    {
        comboCount = 0;
    }

    public void SetBonusCore(int score)
    {
        BonusScore = score;
    }

}
