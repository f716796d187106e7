/*
 * Holds the descriptive fields of one imaging series as a mutable record: patient, study and
 * series identifiers, procedure step details, a status string, spare reserve slots and a storage
 * path. Each property reads and writes one private backing field with no checking or conversion,
 * so whatever a caller stores comes back unchanged. A new instance starts with every string at
 * String.Empty, the date at DateTime.MinValue and the reserve numbers at zero. Clone builds a
 * separate copy by copying each backing field, and it is the only member that does more than pass
 * a value through.
 */
using System;

namespace ALMEVIO.Basis
{
    /// <summary>
    /// 序列数据结构
    /// </summary>
    public class Struct_Series
    {
        /// <summary>
        /// Series所属Patient的ID
        /// </summary>
        public String SeriesPatientID
        {
            // The getter and setter pass the value straight through. A setter given null stores
            // null, so the String.Empty start value only holds until a caller replaces it; this
            // applies to every string property below.
            get { return m_seriesPatientID; }
            set { m_seriesPatientID = value; }
        }

        /// <summary>
        /// Series的Unique ID
        /// </summary>
        public String SeriesInstanceUID
        {
            // No format check is made on this UID. SeriesPatientID and SeriesStudyInstanceUID are
            // separate strings too, so nothing in this class keeps the three identifiers
            // consistent with each other.
            get { return m_seriesInstanceUID; }
            set { m_seriesInstanceUID = value; }
        }

        /// <summary>
        /// Series所属Study的Unique ID
        /// </summary>
        public String SeriesStudyInstanceUID
        {
            get { return m_seriesStudyInstanceUID; }
            set { m_seriesStudyInstanceUID = value; }
        }

        /// <summary>
        /// Series的编号，从1开始编号
        /// </summary>
        public String SeriesNumber
        {
            // The number is kept as text and never parsed here. Any numeric ordering must parse it
            // first, because an ordinal string comparison puts "10" before "2".
            get { return m_seriesNumber; }
            set { m_seriesNumber = value; }
        }

        /// <summary>
        /// 影像所在身体的位置(Left, Right)
        /// </summary>
        public String SeriesLaterality
        {
            // Any string is accepted, not just the two sides listed above, and a new instance
            // holds String.Empty.
            get { return m_seriesLaterality; }
            set { m_seriesLaterality = value; }
        }

        /// <summary>
        /// Series的产生时间和日期
        /// </summary>
        public DateTime SeriesDateTime
        {
            // With no initializer on the backing field, an instance whose date was never set
            // returns DateTime.MinValue. Callers that need to detect a missing date must compare
            // against that value.
            get { return m_seriesDateTime; }
            set { m_seriesDateTime = value; }
        }

        /// <summary>
        /// 医生名称
        /// </summary>
        public String SeriesPerformingPhysicianName
        {
            get { return m_seriesPerformingPhysicianName; }
            set { m_seriesPerformingPhysicianName = value; }
        }

        /// <summary>
        /// Series的Protocol名称
        /// </summary>
        public String SeriesProtocolName
        {
            get { return m_seriesProtocolName; }
            set { m_seriesProtocolName = value; }
        }

        /// <summary>
        /// 对影像序列的描述信息
        /// </summary>
        public String SeriesDescription
        {
            get { return m_seriesDescription; }
            set { m_seriesDescription = value; }
        }

        /// <summary>
        /// 操作员名称
        /// </summary>
        public String SeriesOperatorName
        {
            get { return m_seriesOperatorName; }
            set { m_seriesOperatorName = value; }
        }

        /// <summary>
        /// 检查的身体部位
        /// </summary>
        public String SeriesBodyPartExamined
        {
            get { return m_seriesBodyPartExamined; }
            set { m_seriesBodyPartExamined = value; }
        }

        /// <summary>
        /// 已完成执行步骤ID
        /// </summary>
        public String SeriesPerformedProcedureStepID
        {
            get { return m_seriesPerformedProcedureStepID; }
            set { m_seriesPerformedProcedureStepID = value; }
        }

        /// <summary>
        /// 已完成执行步骤开始日期
        /// </summary>
        public String SeriesPerformedProcedureStepStartDate
        {
            // This start date and the start time below are stored as plain strings. They are not
            // linked to SeriesDateTime, and this class does no conversion between them.
            get { return m_seriesPerformedProcedureStepStartDate; }
            set { m_seriesPerformedProcedureStepStartDate = value; }
        }

        /// <summary>
        /// 已完成执行步骤开始时间
        /// </summary>
        public String SeriesPerformedProcedureStepStartTime
        {
            get { return m_seriesPerformedProcedureStepStartTime; }
            set { m_seriesPerformedProcedureStepStartTime = value; }
        }

        /// <summary>
        /// 已完成执行步骤描述信息
        /// </summary>
        public String SeriesPerformedProcedureStepDescription
        {
            get { return m_seriesPerformedProcedureStepDescription; }
            set { m_seriesPerformedProcedureStepDescription = value; }
        }

        /// <summary>
        /// 请求的ProcedureID
        /// </summary>
        public String SeriesRequestedProcedureID
        {
            get { return m_seriesRequestedProcedureID; }
            set { m_seriesRequestedProcedureID = value; }
        }

        /// <summary>
        /// 请求的Procedure描述信息
        /// </summary>
        public String SeriesRequestedProcedureDescription
        {
            get { return m_seriesRequestedProcedureDescription; }
            set { m_seriesRequestedProcedureDescription = value; }
        }

        /// <summary>
        /// 预约步骤ID
        /// </summary>
        public String SeriesScheduledProcedureStepID
        {
            get { return m_seriesScheduledProcedureStepID; }
            set { m_seriesScheduledProcedureStepID = value; }
        }

        /// <summary>
        /// 预约步骤描述信息
        /// </summary>
        public String SeriesScheduledProcedureStepDescription
        {
            get { return m_seriesScheduledProcedureStepDescription; }
            set { m_seriesScheduledProcedureStepDescription = value; }
        }

        /// <summary>
        /// MPPS的InstanceUID
        /// </summary>
        public String SeriesMPPSInstanceUID
        {
            get { return m_seriesMPPSInstanceUID; }
            set { m_seriesMPPSInstanceUID = value; }
        }

        /// <summary>
        /// 被引用的SOP ClassUID
        /// </summary>
        public String SeriesReferencedSOPClassUID
        {
            get { return m_seriesReferencedSOPClassUID; }
            set { m_seriesReferencedSOPClassUID = value; }
        }

        /// <summary>
        /// 被引用的SOP InstanceUID
        /// </summary>
        public String SeriesReferencedSOPInstanceUID
        {
            get { return m_seriesReferencedSOPInstanceUID; }
            set { m_seriesReferencedSOPInstanceUID = value; }
        }

        /// <summary>
        /// 图像呈现给用户的方式或者机构内部不同的观看协议
        /// </summary>
        public String SeriesPresentationIntentType
        {
            get { return m_seriesPresentationIntentType; }
            set { m_seriesPresentationIntentType = value; }
        }

        /// <summary>
        /// 图像所在的当前状态
        /// A_AVAILABLE：可用状态（为空状态属于此状态）
        /// A_Incomplete：没有下载完成
        /// A_UNAVAILABLE：为不可用状态
        /// A_OFFLINE：为脱机状态
        /// A_NEARLINE：为近线状态
        /// </summary>
        public String SeriesStatus
        {
            // The value is stored without any check against the listed states. A new instance
            // starts at String.Empty.
            get { return m_seriesStatus; }
            set { m_seriesStatus = value; }
        }

        /// <summary>
        /// 保留字段1
        /// </summary>
        public String SeriesReserve1
        {
            // The five string reserve slots have no meaning inside this class. They are only
            // stored and copied by Clone.
            get { return m_seriesReserve1; }
            set { m_seriesReserve1 = value; }
        }

        /// <summary>
        /// 保留字段2
        /// </summary>
        public String SeriesReserve2
        {
            get { return m_seriesReserve2; }
            set { m_seriesReserve2 = value; }
        }

        /// <summary>
        /// 保留字段3
        /// </summary>
        public String SeriesReserve3
        {
            get { return m_seriesReserve3; }
            set { m_seriesReserve3 = value; }
        }

        /// <summary>
        /// 保留字段4
        /// </summary>
        public String SeriesReserve4
        {
            get { return m_seriesReserve4; }
            set { m_seriesReserve4 = value; }
        }

        /// <summary>
        /// 保留字段5
        /// </summary>
        public String SeriesReserve5
        {
            get { return m_seriesReserve5; }
            set { m_seriesReserve5 = value; }
        }

        /// <summary>
        /// 保留Int字段1
        /// </summary>
        public long SeriesReserveInt1
        {
            // The numeric reserve slots start at zero, so a stored zero cannot be told apart from
            // a slot that was never set.
            get { return m_seriesReserveInt1; }
            set { m_seriesReserveInt1 = value; }
        }

        /// <summary>
        /// 保留Int字段2
        /// </summary>
        public long SeriesReserveInt2
        {
            get { return m_seriesReserveInt2; }
            set { m_seriesReserveInt2 = value; }
        }

        /// <summary>
        /// 保留Int字段3
        /// </summary>
        public long SeriesReserveInt3
        {
            get { return m_seriesReserveInt3; }
            set { m_seriesReserveInt3 = value; }
        }

        /// <summary>
        /// 存储路径
        /// </summary>
        public String SeriesPathName
        {
            get { return m_seriesPathName; }
            // The setter is internal, so code outside this assembly can read the path but cannot
            // assign it through the property. Clone still carries the path over because it writes
            // the backing field directly.
            internal set { m_seriesPathName = value; }
        }

        /// <summary>
        /// 序列克隆
        /// </summary>
        /// <returns></returns>
        public Struct_Series Clone()
        {
            // Creates a fresh instance with the default field values, then overwrites every field
            // from this instance. A field that is added to the class but not copied here would
            // silently keep its start value in the clone.
            Struct_Series _series = new Struct_Series();
            // The assignments go to the backing fields rather than the properties. This skips the
            // internal-only setter restriction on the path and any logic a setter might gain
            // later.
            _series.m_seriesPatientID = m_seriesPatientID;
            _series.m_seriesInstanceUID = m_seriesInstanceUID;
            _series.m_seriesStudyInstanceUID = m_seriesStudyInstanceUID;
            _series.m_seriesNumber = m_seriesNumber;
            _series.m_seriesLaterality = m_seriesLaterality;
            // DateTime and long are value types and strings are immutable, so after cloning,
            // assigning a property on either object never changes the other.
            _series.m_seriesDateTime = m_seriesDateTime;
            _series.m_seriesPerformingPhysicianName = m_seriesPerformingPhysicianName;
            _series.m_seriesProtocolName = m_seriesProtocolName;
            _series.m_seriesDescription = m_seriesDescription;
            _series.m_seriesOperatorName = m_seriesOperatorName;
            _series.m_seriesBodyPartExamined = m_seriesBodyPartExamined;
            _series.m_seriesPerformedProcedureStepID = m_seriesPerformedProcedureStepID;
            _series.m_seriesPerformedProcedureStepStartDate = m_seriesPerformedProcedureStepStartDate;
            _series.m_seriesPerformedProcedureStepStartTime = m_seriesPerformedProcedureStepStartTime;
            _series.m_seriesPerformedProcedureStepDescription = m_seriesPerformedProcedureStepDescription;
            _series.m_seriesRequestedProcedureID = m_seriesRequestedProcedureID;
            _series.m_seriesRequestedProcedureDescription = m_seriesRequestedProcedureDescription;
            _series.m_seriesScheduledProcedureStepID = m_seriesScheduledProcedureStepID;
            _series.m_seriesScheduledProcedureStepDescription = m_seriesScheduledProcedureStepDescription;
            _series.m_seriesMPPSInstanceUID = m_seriesMPPSInstanceUID;
            _series.m_seriesReferencedSOPClassUID = m_seriesReferencedSOPClassUID;
            _series.m_seriesReferencedSOPInstanceUID = m_seriesReferencedSOPInstanceUID;
            _series.m_seriesPresentationIntentType = m_seriesPresentationIntentType;
            _series.m_seriesStatus = m_seriesStatus;
            _series.m_seriesReserve1 = m_seriesReserve1;
            _series.m_seriesReserve2 = m_seriesReserve2;
            _series.m_seriesReserve3 = m_seriesReserve3;
            _series.m_seriesReserve4 = m_seriesReserve4;
            _series.m_seriesReserve5 = m_seriesReserve5;
            _series.m_seriesReserveInt1 = m_seriesReserveInt1;
            _series.m_seriesReserveInt2 = m_seriesReserveInt2;
            _series.m_seriesReserveInt3 = m_seriesReserveInt3;
            // The path is copied even though callers outside the assembly could not set it
            // themselves. A clone therefore points at the same storage location as its source.
            _series.m_seriesPathName = m_seriesPathName;

            // The caller owns the new object. No reference back to this instance is kept.
            return _series;
        }

        /// <summary>
        /// The string fields start at String.Empty rather than null, so a new instance can have its
        /// string properties read and concatenated without null checks.
        /// </summary>
        private String m_seriesPatientID = String.Empty;
        private String m_seriesInstanceUID = String.Empty;
        private String m_seriesStudyInstanceUID = String.Empty;
        private String m_seriesNumber = String.Empty;
        private String m_seriesLaterality = String.Empty;
        /// <summary>
        /// This is the only non-reserve field without an initializer. It takes the DateTime default
        /// value.
        /// </summary>
        private DateTime m_seriesDateTime;
        private String m_seriesPerformingPhysicianName = String.Empty;
        private String m_seriesProtocolName = String.Empty;
        private String m_seriesDescription = String.Empty;
        private String m_seriesOperatorName = String.Empty;
        private String m_seriesBodyPartExamined = String.Empty;
        private String m_seriesPerformedProcedureStepID = String.Empty;
        private String m_seriesPerformedProcedureStepStartDate = String.Empty;
        private String m_seriesPerformedProcedureStepStartTime = String.Empty;
        private String m_seriesPerformedProcedureStepDescription = String.Empty;
        private String m_seriesRequestedProcedureID = String.Empty;
        private String m_seriesRequestedProcedureDescription = String.Empty;
        private String m_seriesScheduledProcedureStepID = String.Empty;
        private String m_seriesScheduledProcedureStepDescription = String.Empty;
        private String m_seriesMPPSInstanceUID = String.Empty;
        private String m_seriesReferencedSOPClassUID = String.Empty;
        private String m_seriesReferencedSOPInstanceUID = String.Empty;
        private String m_seriesPresentationIntentType = String.Empty;
        private String m_seriesStatus = String.Empty;
        private String m_seriesReserve1 = String.Empty;
        private String m_seriesReserve2 = String.Empty;
        private String m_seriesReserve3 = String.Empty;
        private String m_seriesReserve4 = String.Empty;
        private String m_seriesReserve5 = String.Empty;
        /// <summary>
        /// These fields have no initializer and start at zero.
        /// </summary>
        private long m_seriesReserveInt1;
        private long m_seriesReserveInt2;
        private long m_seriesReserveInt3;
        private String m_seriesPathName = String.Empty;
    }
}
