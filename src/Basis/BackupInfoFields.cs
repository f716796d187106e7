/*
 * Field-name strings for two backup tables, one for patient records and one for study records.
 * Each constant's value is exactly its own identifier, so any lookup by these names depends on the
 * strings rather than the C# names. The patient set matches the properties that
 * Set_WaitingPatients.AddPatient copies from a new patient into Struct_BackupPatient. It adds a
 * memo and a deleted flag that the live patient fields lack. The study set repeats the patient
 * fields, so a backup study record carries its own copy of them. Both classes are internal to the
 * assembly, while the live-table field classes are public.
 */
using XBasis;


namespace ALMEVIO.Basis
{
    /// <summary>
    /// Backup patient fields. Unlike PatientInfoFields, this class has PatientModifyMemo and
    /// PatientIsDeleted and has no PatientExamed, PatientBodyPart or PatientLastModifiedDate, so a
    /// live patient record cannot be copied across field by field without skipping those.
    /// </summary>
    internal static class PTBackupInfoFields
    {
        public const string PatientID = "PatientID";
        public const string PatientAutoNumber = "PatientAutoNumber";
        public const string PatientName = "PatientName";
        public const string PatientBirthDate = "PatientBirthDate";
        public const string PatientSex = "PatientSex";
        public const string PatientOtherIDs = "PatientOtherIDs";
        public const string PatientOtherNames = "PatientOtherNames";
        public const string PatientPathName = "PatientPathName";
        public const string PatientStatus = "PatientStatus";
        public const string PatientCreateDate = "PatientCreateDate";
        public const string PatientEthnicGroup = "PatientEthnicGroup";
        public const string PatientComments = "PatientComments";
        /// <summary>
        /// AddPatient starts this as an empty string. ModifyPatient then passes text built as
        /// "[timestamp] Field:  changed old to new; " for each changed field to
        /// AddPatientModifyMemo, under the same auto number.
        /// </summary>
        public const string PatientModifyMemo = "PatientModifyMemo";
        /// <summary>
        /// AddPatient always writes false here for a new backup entry. DeletePatient later calls
        /// SetPatientDeleted on the backup operator for each deleted auto number.
        /// </summary>
        public const string PatientIsDeleted = "PatientIsDeleted";
        public const string PatientReserve1 = "PatientReserve1";
        public const string PatientReserve2 = "PatientReserve2";
        public const string PatientReserve3 = "PatientReserve3";
        public const string PatientReserve4 = "PatientReserve4";
        public const string PatientReserve5 = "PatientReserve5";
        public const string PatientReserveInt1 = "PatientReserveInt1";
        public const string PatientReserveInt2 = "PatientReserveInt2";
        public const string PatientReserveInt3 = "PatientReserveInt3";
    }
    /// <summary>
    /// Backup study fields. Compared with StudyInfoFields, this class has StudyDeleted,
    /// StudyModifyMemo and a single StudySend, and lacks StudySend1 to StudySend3,
    /// PatientLastModifyDate and PatientExamed.
    /// </summary>
    internal static class StudyBackupInfoFields
    {
        public const string PatientAutoNumber = "PatientAutoNumber";     //患者随机号  
        public const string PatientID = "PatientID";                    //患者ID号  假ID不从患者表取
        public const string PatientName = "PatientName";                //患者姓名	假患者姓名不从患者表取
        public const string PatientBirthDate = "PatientBirthDate";          //患者出生日期  假患者出生日期不从患者表取
        public const string PatientSex = "PatientSex"; 		//患者性别(F/M)不从患者表取
        public const string PatientOtherIDs = "PatientOtherIDs"; //患者其他IDs不从患者表取
        public const string PatientOtherNames = "PatientOtherNames"; //患者其他names	不从患者表取
        public const string PatientEthnicGroup = "PatientEthnicGroup"; //民族	不从患者表取
        public const string PatientComments = "PatientComments"; //患者备注信息 不从患者表取

        public const string StudyDeleted = "StudyDeleted";             //检查删除标志
        public const string StudyInstanceUID = "StudyInstanceUID";     //检查随机号 MoibleImageInstanceUID
        public const string StudyPatientID = "StudyPatientID";         //检查患者ID号
        public const string StudyID = "StudyID";                       //检查ID号 MobileImageID,真正生成系列图像的库
        public const string StudyPathName = "StudyPathName";           //文件存储“:”地址 生成后照相机中图像地址字段,真正生成系列图像的库
        public const string StudyDateTime = "StudyDateTime";           //检查日期
        public const string StudyModifyMemo = "StudyModifyMemo";       //检查备注
        public const string StudyStatus = "StudyStatus";               //检查状态(DR/MG)
        public const string StudySend = "StudySend";                   //向医院传输状态
        public const string StudyBackUp = "StudyBackUp";               //备份状态
        public const string StudyReferringPhysicianName = "StudyReferringPhysicianName";    //主管医生姓名
        public const string StudyReferringPhysicianID = "StudyReferringPhysicianID";        //主管医生ID
        public const string StudyAccessionNumber = "StudyAccessionNumber";                  //登记号、病历号、检查流水号（主要用于HIS/RIS系统的工作表返回到CR机，一次检查对应一个号）
        public const string StudyDescription = "StudyDescription";                          //检查部位描述
        public const string StudyAdmitDiagnoseDescription = "StudyAdmitDiagnoseDescription";    //ENT添加
        public const string StudyPatientSize = "StudyPatientSize";          //身高
        public const string StudyPatientWeight = "StudyPatientWeight";     //体重、实际摄片体重
        public const string StudyOccupation = "StudyOccupation"; // "职业",
        public const string StudyPatientTelephoneNumber = "StudyPatientTelephoneNumber"; //"电话",
        public const string StudyAdditionalPatientHistory = "StudyAdditionalPatientHistory";//"附加病史",
        public const string StudyPatientAddress = "StudyPatientAddress";//"地址",
        public const string StudyDAP = "StudyDAP"; //累计剂量

        public const string StudyExamTime = "StudyExamTime";                                 //检查时间
        public const string StudyReserve1 = "StudyReserve1";
        public const string StudyReserve2 = "StudyReserve2";
        public const string StudyReserve3 = "StudyReserve3";
        public const string StudyReserve4 = "StudyReserve4";
        public const string StudyReserve5 = "StudyReserve5";
        public const string StudyReserve6 = "StudyReserve6";
        public const string StudyReserve7 = "StudyReserve7";
        public const string StudyReserve8 = "StudyReserve8";
        public const string StudyReserveInt1 = "StudyReserveInt1";
        public const string StudyReserveInt2 = "StudyReserveInt2";
        public const string StudyMaxImageNumber = "StudyMaxImageNumber";
    }  
}
