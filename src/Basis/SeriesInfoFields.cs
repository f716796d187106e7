/*
 * Field-name strings for series records. Every value equals its identifier and carries the Series
 * prefix, which keeps the names apart from those in the study and image field classes.
 */
namespace ALMEVIO.Basis
{
    /// <summary>
    /// Most names after the prefix are DICOM attribute keywords, such as Laterality, ProtocolName,
    /// BodyPartExamined and the performed, requested and scheduled procedure step items; the
    /// status, reserve and path fields are not.
    /// </summary>
    public static class SeriesInfoFields
    {
        public const string SeriesInstanceUID = "SeriesInstanceUID";
        /// <summary>
        /// The only field here that names a study instance UID; it matches
        /// StudyInfoFields.StudyInstanceUID apart from the Series prefix.
        /// </summary>
        public const string SeriesStudyInstanceUID = "SeriesStudyInstanceUID";
        public const string SeriesNumber = "SeriesNumber";
        public const string SeriesLaterality = "SeriesLaterality";
        public const string SeriesDateTime = "SeriesDateTime";
        public const string SeriesPerformingPhysicianName = "SeriesPerformingPhysicianName";
        public const string SeriesProtocolName = "SeriesProtocolName";
        public const string SeriesDescription = "SeriesDescription";
        public const string SeriesOperatorName = "SeriesOperatorName";
        public const string SeriesBodyPartExamined = "SeriesBodyPartExamined";
        public const string SeriesPerformedProcedureStepID = "SeriesPerformedProcedureStepID";
        /// <summary>
        /// Start date and start time are two separate fields, as in the worklist fields, rather
        /// than one date-time value like SeriesDateTime.
        /// </summary>
        public const string SeriesPerformedProcedureStepStartDate = "SeriesPerformedProcedureStepStartDate";
        public const string SeriesPerformedProcedureStepStartTime = "SeriesPerformedProcedureStepStartTime";
        public const string SeriesPerformedProcedureStepDescription = "SeriesPerformedProcedureStepDescription";
        public const string SeriesRequestedProcedureID = "SeriesRequestedProcedureID";
        public const string SeriesRequestedProcedureDescription = "SeriesRequestedProcedureDescription";
        public const string SeriesScheduledProcedureStepID = "SeriesScheduledProcedureStepID";
        public const string SeriesScheduledProcedureStepDescription = "SeriesScheduledProcedureStepDescription";
        public const string SeriesMPPSInstanceUID = "SeriesMPPSInstanceUID";
        public const string SeriesReferencedSOPClassUID = "SeriesReferencedSOPClassUID";
        public const string SeriesReferencedSOPInstanceUID = "SeriesReferencedSOPInstanceUID";
        public const string SeriesPresentationIntentType = "SeriesPresentationIntentType";

        public const string SeriesStatus = "SeriesStatus";	  	 //系列状态上次新索引的位置，可推断系列中已有多少索引号

        /// <summary>
        /// Five string reserves and three integer reserves, the same layout as the patient reserve
        /// fields.
        /// </summary>
        public const string SeriesReserve1 = "SeriesReserve1";                                  //系列备用数据元
        public const string SeriesReserve2 = "SeriesReserve2";
        public const string SeriesReserve3 = "SeriesReserve3";
        public const string SeriesReserve4 = "SeriesReserve4";
        public const string SeriesReserve5 = "SeriesReserve5";
        public const string SeriesReserveInt1 = "SeriesReserveInt1";
        public const string SeriesReserveInt2 = "SeriesReserveInt2";
        public const string SeriesReserveInt3 = "SeriesReserveInt3";
        public const string SeriesPathName = "SeriesPathName";                                //"系列文件地址"
    }
}
