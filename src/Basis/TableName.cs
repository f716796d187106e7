/*
 * Table-name strings, each equal to its identifier. They cover the patient, study, series and
 * image tables as well as the backup, examined, waiting, new-entry, version and worklist tables.
 */
using System;

namespace ALMEVIO.Basis
{
    public static class TableName
    {               
        /// <summary>
        /// Set_WaitingPatients uses this both as the table in its SELECT text and as the key
        /// Operator_BasicDatabase.GetStruct takes to turn a row into a Struct_Patient.
        /// </summary>
        public const string PatientInfo = "PatientInfo";                // 患者信息表
        public const string StudyInfo = "StudyInfo";                    // 检查信息表
        public const string SeriesInfo = "SeriesInfo";                  // 序列信息表
        public const string ImageInfo = "ImageInfo";                    // 图像信息表
        public const string PTBackupInfo = "PTBackupInfo";              // 备份患者信息表
        public const string ExamedStudyInfo = "ExamedStudyInfo";        // 已检查病人列表（包含检查列表）
        public const string WaitingStudyInfo = "WaitingStudyInfo";      // 待检查病人列表：按理不需要！真正生成工作表的库
        public const string StudyBackupInfo = "StudyBackupInfo";        // 存放现有所有检查信息准备备份的库，此表每一次inseert新检查信息，使用完该检查信息删除
        public const string NewPatientStudyInfo = "NewPatientStudyInfo";    // 存放：一个病人做一个检查，后经过确认准备插入主库。其中不全参数
        public const string Version = "Version";                        // 版本
        public const string WorkListInfo = "WorkListInfo";              // 工作表
    }
}
