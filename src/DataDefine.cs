/*
 * Kinds of player record; GameManager.UpdateUserRecord keeps each one's best value in
 * UserDataManager.
 */
namespace DataDefine
{
    public enum UserRecordType
    {
        GameScore,
        ComboCount,
    }
}

namespace boltFrame
{
}

namespace ConfigDefine
{
}
