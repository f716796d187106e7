/*
 * Field-name strings for study records, each equal to its identifier. The list opens with patient
 * fields, so a study record can hold its own copy of the patient's details next to StudyPatientID.
 */
namespace ALMEVIO.Basis
{
    // 检查信息表各个字段
    public static class StudyInfoFields
    {
        public const string PatientAutoNumber = "PatientAutoNumber";
        public const string PatientID = "PatientID";
        public const string PatientName = "PatientName";
        public const string PatientBirthDate = "PatientBirthDate";
        public const string PatientSex = "PatientSex";
        public const string PatientOtherIDs = "PatientOtherIDs";
        public const string PatientOtherNames = "PatientOtherNames";
        public const string PatientEthnicGroup = "PatientEthnicGroup";
        public const string PatientComments = "PatientComments";
        /// <summary>
        /// Spelled PatientLastModifyDate here but PatientLastModifiedDate in PatientInfoFields. The
        /// two strings differ, so one cannot stand in for the other.
        /// </summary>
        public const string PatientLastModifyDate = "PatientLastModifyDate";
        /// <summary>
        /// Same string as PatientInfoFields.PatientExamed, the flag InitPatientSetList filters on
        /// in the patient table.
        /// </summary>
        public const string PatientExamed = "PatientExamed";
        public const string StudyInstanceUID = "StudyInstanceUID";
        public const string StudyPatientID = "StudyPatientID";
        public const string StudyID = "StudyID";
        public const string StudyPathName = "StudyPathName";
        public const string StudyDateTime = "StudyDateTime";
        public const string StudyStatus = "StudyStatus";
        /// <summary>
        /// Three send fields, where StudyBackupInfoFields has a single StudySend, so the study and
        /// backup study field sets cannot be mapped one to one.
        /// </summary>
        public const string StudySend1 = "StudySend1";
        public const string StudySend2 = "StudySend2";
        public const string StudySend3 = "StudySend3";
        public const string StudyBackUp = "StudyBackUp";
        public const string StudyReferringPhysicianName = "StudyReferringPhysicianName";
        public const string StudyReferringPhysicianID = "StudyReferringPhysicianID";
        public const string StudyAccessionNumber = "StudyAccessionNumber";
        public const string StudyDescription = "StudyDescription";
        public const string StudyAdmitDiagnoseDescription = "StudyAdmitDiagnoseDescription";
        public const string StudyPatientSize = "StudyPatientSize";
        public const string StudyPatientWeight = "StudyPatientWeight";
        public const string StudyOccupation = "StudyOccupation";
        public const string StudyPatientTelephoneNumber = "StudyPatientTelephoneNumber";
        public const string StudyAdditionalPatientHistory = "StudyAdditionalPatientHistory";
        public const string StudyPatientAddress = "StudyPatientAddress";
        public const string StudyDAP = "StudyDAP";
        public const string StudyExamTime = "StudyExamTime";
        /// <summary>
        /// Eight string reserves and two integer reserves, matching StudyBackupInfoFields.
        /// </summary>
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
