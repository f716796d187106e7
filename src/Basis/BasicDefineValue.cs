using Foundation.Logger;

namespace ALMEVIO.Basis
{
    /// <summary>
    /// 通知目的集合
    /// </summary>
    public enum NotifyDestination
    {
        LocalExamedPatientsSet, //已检查病人集合
        Search,                 //检索界面
        LocalWaitingPatientsSet, //待检查病人集合
    }

    /// <summary>
    /// 通知对象集合
    /// </summary>
    public enum NotifyObject
    {
        Patient,
        Study,
        Series,
        Image,
    }

    /// <summary>
    /// 通知中 AffectedStructList 的条目的变化：1 添加，2 修改，3 删除
    /// </summary>
    public enum NotifyStatus
    {
        /// <summary>
        /// These start at 1 and are cast to int into NotifyInfo.ChangeStatus, so receivers compare
        /// the raw numbers 1, 2 and 3; keep the values fixed.
        /// </summary>
        Insert = 1,
        Update = 2,
        Delete = 3,
    }

    /// <summary>
    /// 数据库操作的返回值
    /// </summary>
    public enum SqlReturnStatus
    {
        /// <summary>
        /// Failed is 0, so a default-initialised status reads as a failure.
        /// </summary>
        Failed = 0,
        Success = 1,
    }

    /// <summary>
    /// 检查在内存中的位置（-1 为未设置）
    /// </summary>
    public static class StudyStructMemoryType
    {
        public const int eInNone = 0;
        public const int eInExaminedMemory = 1;
    }
}
