/*
 * Column names of the live patient table. Set_WaitingPatients concatenates them straight into
 * SELECT statements against TableName.PatientInfo and uses them as the field names of change
 * records.
 */
using XBasis;

namespace ALMEVIO.Basis
{
    // 患者信息表各个字段
    public static class PatientInfoFields
    {
        /// <summary>
        /// AddPatient queries this column and refuses a new patient whose ID already appears in any
        /// row, examined or not.
        /// </summary>
        public const string PatientID = "PatientID";                    //患者ID号
        public const string PatientName = "PatientName";                //患者姓名;
        public const string PatientBirthDate = "PatientBirthDate";      //患者出生日期 
        public const string PatientSex = "PatientSex";                  //患者性别(F/M)
        public const string PatientCreateDate = "PatientCreateDate";    //患者生成日期
        public const string PatientStatus = "PatientStatus";            //患者状态
        public const string PatientOtherIDs = "PatientOtherIDs";        //患者其他IDs
        public const string PatientOtherNames = "PatientOtherNames";    //患者其他names
        public const string PatientEthnicGroup = "PatientEthnicGroup";  //患者民族
        public const string PatientComments = "PatientComments";        //患者备注信息
        public const string PatientReserve1 = "PatientReserve1";        //备用信息
        public const string PatientReserve2 = "PatientReserve2";
        public const string PatientReserve3 = "PatientReserve3";
        public const string PatientReserve4 = "PatientReserve4";
        public const string PatientReserve5 = "PatientReserve5";
        public const string PatientReserveInt1 = "PatientReserveInt1";
        public const string PatientReserveInt2 = "PatientReserveInt2";
        public const string PatientReserveInt3 = "PatientReserveInt3";
        /// <summary>
        /// InitPatientSetList loads only rows where this column equals Boolean.FalseString, the
        /// text False. A change to it in ModifyPatient also notifies the examined-patients set.
        /// </summary>
        public const string PatientExamed = "PatientExamed";            //患者检查完成标志
        public const string PatientBodyPart = "PatientBodyPart";        //患者检查部位
        public const string PatientPathName = "PatientPathName";       //患者文件存储“:”地址
        public const string PatientAutoNumber = "PatientAutoNumber";    //患者自动编码
        /// <summary>
        /// ModifyPatient adds a change for this field, set to the current time, to every non-empty
        /// change list it saves.
        /// </summary>
        public const string PatientLastModifiedDate = "PatientLastModifiedDate";   //患者最后修改的日期
    }
}
