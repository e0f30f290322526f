using System.Collections.Generic;
using DataDefine;

/// <summary>
/// The player's bests: maxScore is the best round total, and userRecords keeps the best value of
/// each record.
/// </summary>
public class UserDataManager : Singleton<UserDataManager>
{
    public int maxScore;
    public Dictionary<UserRecordType, int> userRecords = new Dictionary<UserRecordType, int>();
}
