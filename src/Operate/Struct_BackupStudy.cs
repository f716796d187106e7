/*
 * Holds one patient-plus-study record as plain get/set properties over private fields, with
 * patient attributes first and study attributes after. No property validates, converts or copies
 * its value, and nothing links the two groups, so PatientID and StudyPatientID can differ unless
 * the code filling the object keeps them equal. Unset members keep their type defaults: null
 * strings, zero numbers, false and DateTime.MinValue. StudyStatus is the exception and starts at
 * Operator_BasicDatabase.StatusOriginal.
 */
using System;

namespace ALMEVIO.Operate
{
    /// <summary>
    /// A class rather than a struct despite its name, so passing an instance shares one object and
    /// a setter call is seen by every holder of it.
    /// </summary>
    public class Struct_BackupStudy
    {
        //病人属性
        private int m_patientAutoNumber;
        private string m_patientID;
        private string m_patientName;
        /// <summary>
        /// Non-nullable; if never assigned it reads DateTime.MinValue rather than null.
        /// </summary>
        private DateTime m_patientBirthDate;
        private string m_patientSex;
        private string m_patientOtherIDs;
        private string m_patientOtherNames;
        private string m_patientEthnicGroup;
        private string m_patientComments;
        //检查属性
        private bool m_studyDeleted;
        private string m_studyInstanceUID;
        private string m_studyPatientID;
        private string m_studyID;
        private string m_studyPathName;
        private DateTime m_studyDateTime;
        private string m_studyModifyMemo;
        /// <summary>
        /// The only field with an initializer; its value comes from Operator_BasicDatabase when the
        /// object is constructed.
        /// </summary>
        private string m_studyStatus = Operator_BasicDatabase.StatusOriginal;
        private string m_studySend1;
        private string m_studySend2;
        private string m_studySend3;
        private string m_studyBackUp;
        private string m_studyReferringPhysicianName;
        private string m_studyReferringPhysicianID;
        private string m_studyAccessionNumber;
        private string m_studyDescription;
        private string m_studyAdmitDiagnoseDescription;
        private string m_studyPatientSize;
        private string m_studyPatientWeight;
        private string m_studyOccupation;
        private string m_studyPatientTelephoneNumber;
        private string m_studyAdditionalPatientHistory;
        private string m_studyPatientAddress;
        /// <summary>
        /// StudyDAP and StudyExamTime are doubles that start at 0.0; no unit is applied or checked
        /// here.
        /// </summary>
        private double m_studyDAP;
        private double m_studyExamTime;
        private string m_studyReserve1;
        private string m_studyReserve2;
        private string m_studyReserve3;
        private string m_studyReserve4;
        private string m_studyReserve5;
        private string m_studyReserve6;
        private string m_studyReserve7;
        private string m_studyReserve8;
        /// <summary>
        /// The reserve integers and the maximum image number are long, so they can hold values past
        /// int.MaxValue (2,147,483,647), unlike PatientAutoNumber, which is an int.
        /// </summary>
        private long m_studyReserveInt1;
        private long m_studyReserveInt2;
        private long m_studyMaxImageNumber;

        #region PatientAutoNumber 病人的自动编号，空时为0
        /// <summary>
        /// Reads 0 both when never set and when set to 0, so the two cases cannot be told apart
        /// from this property alone.
        /// </summary>
        public int PatientAutoNumber
        {
            get { return this.m_patientAutoNumber; }
            set { this.m_patientAutoNumber = value; }
        }
        #endregion
        #region PatientID 病人ID
        /// <summary>
        /// Keeps whatever string is assigned, null or empty included.
        /// </summary>
        public string PatientID
        {
            get { return this.m_patientID; }
            set { this.m_patientID = value; }
        }
        #endregion
        #region PatientName 病人姓名
        public string PatientName
        {
            get { return this.m_patientName; }
            set { this.m_patientName = value; }
        }
        #endregion
        #region PatientBirthDate 病人生日
        public DateTime PatientBirthDate
        {
            get { return this.m_patientBirthDate; }
            set { this.m_patientBirthDate = value; }
        }
        #endregion
        #region PatientSex 病人性别
        public string PatientSex
        {
            get { return this.m_patientSex; }
            set { this.m_patientSex = value; }
        }
        #endregion
        #region PatientOtherIDs 病人其它ID，用于记录原号码改过前的ID
        public string PatientOtherIDs
        {
            get { return this.m_patientOtherIDs; }
            set { this.m_patientOtherIDs = value; }
        }
        #endregion
        #region PatientOtherNames 病人其它姓名
        public string PatientOtherNames
        {
            get { return this.m_patientOtherNames; }
            set { this.m_patientOtherNames = value; }
        }
        #endregion
        #region PatientEthnicGroup 病人险种
        public string PatientEthnicGroup
        {
            get { return this.m_patientEthnicGroup; }
            set { this.m_patientEthnicGroup = value; }
        }
        #endregion
        #region PatientComments 病人备注
        public string PatientComments
        {
            get { return this.m_patientComments; }
            set { this.m_patientComments = value; }
        }
        #endregion
        #region StudyDeleted 检查是否已经删除
        /// <summary>
        /// A plain flag; setting it does not touch StudyStatus or any other member.
        /// </summary>
        public bool StudyDeleted
        {
            get { return this.m_studyDeleted; }
            set { this.m_studyDeleted = value; }
        }
        #endregion
        #region StudyInstanceUID 检查的唯一标示
        /// <summary>
        /// No format check is made; a null or empty UID is stored as given.
        /// </summary>
        public string StudyInstanceUID
        {
            get { return this.m_studyInstanceUID; }
            set { this.m_studyInstanceUID = value; }
        }
        #endregion
        #region StudyPatientID 检查中的病人ID
        /// <summary>
        /// Held separately from PatientID; assigning one never updates the other.
        /// </summary>
        public string StudyPatientID
        {
            get { return this.m_studyPatientID; }
            set { this.m_studyPatientID = value; }
        }
        #endregion
        #region StudyID 检查的号码
        public string StudyID
        {
            get { return this.m_studyID; }
            set { this.m_studyID = value; }
        }
        #endregion
        #region StudyPathName 检查的文件夹路径
        public string StudyPathName
        {
            get { return this.m_studyPathName; }
            set { this.m_studyPathName = value; }
        }
        #endregion
        #region StudyDateTime 检查的时间
        /// <summary>
        /// Like PatientBirthDate, reads DateTime.MinValue until assigned.
        /// </summary>
        public DateTime StudyDateTime
        {
            get { return this.m_studyDateTime; }
            set { this.m_studyDateTime = value; }
        }
        #endregion
        #region StudyModifyMemo 检查的型号
        public string StudyModifyMemo
        {
            get { return this.m_studyModifyMemo; }
            set { this.m_studyModifyMemo = value; }
        }
        #endregion
        #region StudyStatus 检查的当前状态如：检查、报告、审核、打印等
        /// <summary>
        /// Returns StatusOriginal until a setter replaces it; any string, null included, is
        /// accepted.
        /// </summary>
        public string StudyStatus
        {
            get { return this.m_studyStatus; }
            set { this.m_studyStatus = value; }
        }
        #endregion
        #region StudySend1 检查是否在给ZY、打印机、DICOM机器发送，空为未开始，1为正在等待发送，2为正在发送，3为发送成功，4为发送失败
        /// <summary>
        /// The state is kept as text, for example 3 as a string rather than an integer, and no
        /// value outside the listed codes is rejected.
        /// </summary>
        public string StudySend1
        {
            get { return this.m_studySend1; }
            set { this.m_studySend1 = value; }
        }
        #endregion
        #region StudySend2 检查是否传输给HIS
        /// <summary>
        /// Also a string with no range enforced; the same holds for StudySend3 and StudyBackUp.
        /// </summary>
        public string StudySend2
        {
            get { return this.m_studySend2; }
            set { this.m_studySend2 = value; }
        }
        #endregion
        #region StudySend3 检查是否传输到外网阅片
        public string StudySend3
        {
            get { return this.m_studySend3; }
            set { this.m_studySend3 = value; }
        }
        #endregion
        #region StudyBackUp 检查是否已经备份
        public string StudyBackUp
        {
            get { return this.m_studyBackUp; }
            set { this.m_studyBackUp = value; }
        }
        #endregion
        #region StudyReferringPhysicianName 检查的推荐医生姓名
        public string StudyReferringPhysicianName
        {
            get { return this.m_studyReferringPhysicianName; }
            set { this.m_studyReferringPhysicianName = value; }
        }
        #endregion
        #region StudyReferringPhysicianID 检查的推荐医生ID
        public string StudyReferringPhysicianID
        {
            get { return this.m_studyReferringPhysicianID; }
            set { this.m_studyReferringPhysicianID = value; }
        }
        #endregion
        #region StudyAccessionNumber 检查的申请单号码
        public string StudyAccessionNumber
        {
            get { return this.m_studyAccessionNumber; }
            set { this.m_studyAccessionNumber = value; }
        }
        #endregion
        #region StudyDescription 检查的标题
        public string StudyDescription
        {
            get { return this.m_studyDescription; }
            set { this.m_studyDescription = value; }
        }
        #endregion
        #region StudyAdmitDiagnoseDescription 检查的入院时诊断
        public string StudyAdmitDiagnoseDescription
        {
            get { return this.m_studyAdmitDiagnoseDescription; }
            set { this.m_studyAdmitDiagnoseDescription = value; }
        }
        #endregion
        #region StudyPatientSize 检查时病人身高
        /// <summary>
        /// Height and weight are strings, so no numeric range or unit is enforced on either.
        /// </summary>
        public string StudyPatientSize
        {
            get { return this.m_studyPatientSize; }
            set { this.m_studyPatientSize = value; }
        }
        #endregion
        #region StudyPatientWeight 检查时病人体重
        public string StudyPatientWeight
        {
            get { return this.m_studyPatientWeight; }
            set { this.m_studyPatientWeight = value; }
        }
        #endregion
        #region StudyOccupation 检查时病人职业
        public string StudyOccupation
        {
            get { return this.m_studyOccupation; }
            set { this.m_studyOccupation = value; }
        }
        #endregion
        #region StudyPatientTelephoneNumber 检查时病人电话号码
        public string StudyPatientTelephoneNumber
        {
            get { return this.m_studyPatientTelephoneNumber; }
            set { this.m_studyPatientTelephoneNumber = value; }
        }
        #endregion
        #region StudyAdditionalPatientHistory 检查时病人临床症状
        public string StudyAdditionalPatientHistory
        {
            get { return this.m_studyAdditionalPatientHistory; }
            set { this.m_studyAdditionalPatientHistory = value; }
        }
        #endregion
        #region StudyPatientAddress 检查时病人地址
        public string StudyPatientAddress
        {
            get { return this.m_studyPatientAddress; }
            set { this.m_studyPatientAddress = value; }
        }
        #endregion
        #region StudyDAP 检查的DAP值
        public double StudyDAP
        {
            get { return this.m_studyDAP; }
            set { this.m_studyDAP = value; }
        }
        #endregion
        #region StudyExamTime 检查的曝光时间
        public double StudyExamTime
        {
            get { return this.m_studyExamTime; }
            set { this.m_studyExamTime = value; }
        }
        #endregion
        #region StudyReserve1 备用1
        /// <summary>
        /// The eight string reserves carry no fixed meaning in this class; any text is kept exactly
        /// as assigned.
        /// </summary>
        public string StudyReserve1
        {
            get { return this.m_studyReserve1; }
            set { this.m_studyReserve1 = value; }
        }
        #endregion
        #region StudyReserve2 备用2
        public string StudyReserve2
        {
            get { return this.m_studyReserve2; }
            set { this.m_studyReserve2 = value; }
        }
        #endregion
        #region StudyReserve3 备用3
        public string StudyReserve3
        {
            get { return this.m_studyReserve3; }
            set { this.m_studyReserve3 = value; }
        }
        #endregion
        #region StudyReserve4 备用4
        public string StudyReserve4
        {
            get { return this.m_studyReserve4; }
            set { this.m_studyReserve4 = value; }
        }
        #endregion
        #region StudyReserve5 备用5
        public string StudyReserve5
        {
            get { return this.m_studyReserve5; }
            set { this.m_studyReserve5 = value; }
        }
        #endregion
        #region StudyReserve6 备用6
        public string StudyReserve6
        {
            get { return this.m_studyReserve6; }
            set { this.m_studyReserve6 = value; }
        }
        #endregion
        #region StudyReserve7 备用7
        public string StudyReserve7
        {
            get { return this.m_studyReserve7; }
            set { this.m_studyReserve7 = value; }
        }
        #endregion
        #region StudyReserve8 备用8
        public string StudyReserve8
        {
            get { return this.m_studyReserve8; }
            set { this.m_studyReserve8 = value; }
        }
        #endregion
        #region StudyReserveInt1 备用型号1
        /// <summary>
        /// A long that reads 0 until assigned; the same holds for StudyReserveInt2.
        /// </summary>
        public long StudyReserveInt1
        {
            get { return this.m_studyReserveInt1; }
            set { this.m_studyReserveInt1 = value; }
        }
        #endregion
        #region StudyReserveInt2 备用型号2
        public long StudyReserveInt2
        {
            get { return this.m_studyReserveInt2; }
            set { this.m_studyReserveInt2 = value; }
        }
        #endregion
        #region StudyMaxImageNumber 检查最大图像号
        /// <summary>
        /// A long that reads 0 when never assigned; nothing in this class keeps it in step with any
        /// image count.
        /// </summary>
        public long StudyMaxImageNumber
        {
            get { return this.m_studyMaxImageNumber; }
            set { this.m_studyMaxImageNumber = value; }
        }
        #endregion
    }
}
