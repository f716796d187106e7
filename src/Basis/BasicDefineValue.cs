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
}
