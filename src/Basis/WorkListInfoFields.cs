/*
 * Field-name strings for worklist entries, internal to the assembly. Unlike the other field
 * classes they carry no table prefix, and each value equals its identifier.
 */
namespace ALMEVIO.Basis
{
    internal static class WorkListInfoFields
    {
        public const string PatientID = "PatientID";                        // 患者ID
        public const string PatientName = "PatientName";                    // 患者姓名
        /// <summary>
        /// This class has PatientGender and PatientBirthday, whereas PatientInfoFields has
        /// PatientSex and PatientBirthDate, so moving a worklist entry into a patient record needs
        /// an explicit field-by-field mapping.
        /// </summary>
        public const string PatientGender = "PatientGender";                // 患者性别
        public const string PatientBirthday = "PatientBirthday";            // 患者生日
        public const string AccessionNumber = "AccessionNumber";            // 就诊号
        public const string StudyInstanceUID = "StudyInstanceUID";          // 唯一编码
        public const string Modality = "Modality";                          // 模式
        public const string StationAETitle = "StationAETitle";              // 扫描侧标题
        /// <summary>
        /// Start date and time are kept as two fields, like the performed procedure step start
        /// fields in SeriesInfoFields.
        /// </summary>
        public const string ProcedureStepStartDate = "ProcedureStepStartDate";                  // 开始日期
        public const string ProcedureStepStartTime = "ProcedureStepStartTime";                  // 开始时间
        public const string ProcedureStepStartDescription = "ProcedureStepStartDescription";    // 参观注释（一般为：并发症、标记等）
        public const string ProcedureStepStartID = "ProcedureStepStartID";                      // 执行顺序号
        public const string PerformingPhysicianName = "PerformingPhysicianName";            // 执行医生姓名
        public const string ReferringPhysicianName = "ReferringPhysicianName";              // 参照医生姓名
        public const string RequestedProcedureID = "RequestedProcedureID";                  // 请求工程号
        public const string RequestedProcedureDescription = "RequestedProcedureDescription";// 请求工程描述（包含所检查部位等）
        public const string CharacterSet = "CharacterSet";                                  // 字符集
    }
}
