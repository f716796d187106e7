/*
 * Holds one patient-and-study record as plain fields behind get/set properties, with three
 * operations built on them. ToString renders a one-line summary of the patient ID, name, birth
 * date, sex and the StudyReserve5 value, with Chinese or English labels chosen from the configured
 * language. Clone builds a new instance by copying every field directly. Compare treats this
 * instance as the old side and its argument as the new side, checks a fixed sequence of
 * properties, and returns one ModifyFieldValueStruct per difference, holding the field name, the
 * old value and the new value.
 */
namespace ALMEVIO.Basis
{
    /// <summary>
    /// Because this is a class, assigning one variable to another shares a single record, so edits
    /// through either variable show in both. Clone is the way to get an independent copy. No setter
    /// validates its input: null, empty or out-of-range values are stored exactly as given.
    /// </summary>
    public class Struct_Study
    {
        /// <summary>
        /// Starts at 0. Clone copies it, but Compare never checks it, so a change here never
        /// appears in a Compare result.
        /// </summary>
        private int m_patientAutoNumber = 0;
        /// <summary>
        /// String fields start as string.Empty rather than null. This matters because Compare calls
        /// Equals on this instance's values: on a fresh instance those calls have a non-null
        /// target. Storing null through a setter makes Compare throw NullReferenceException when
        /// that property is reached.
        /// </summary>
        private string m_patientID = string.Empty;
        private string m_patientName = string.Empty;
        /// <summary>
        /// DateTime fields that are never set keep default(DateTime), which is DateTime.MinValue.
        /// That value takes part in ToString and Compare like any other date.
        /// </summary>
        private System.DateTime m_patientBirthDate;
        private string m_patientSex = string.Empty;
        private string m_patientOtherIDs = string.Empty;
        private string m_patientOtherNames = string.Empty;
        private string m_patientEthnicGroup = string.Empty;
        private string m_patientComments = string.Empty;
        /// <summary>
        /// Clone copies this value, but Compare skips it, so edits to it are never reported as
        /// modifications.
        /// </summary>
        private System.DateTime m_patientLastModifyDate;
        private string m_studyInstanceUID = string.Empty;
        /// <summary>
        /// This is kept apart from PatientID, and nothing in this class keeps the two equal.
        /// Compare checks and reports each one on its own.
        /// </summary>
        private string m_studyPatientID = string.Empty;
        private string m_studyID = string.Empty;
        private System.DateTime m_studyDateTime;
        /// <summary>
        /// StudySend1 to StudySend3 and StudyBackUp are free-form strings. Compare checks them
        /// ignoring case, so a value that changes only in letter case is not reported.
        /// </summary>
        private string m_studySend1 = string.Empty;
        private string m_studySend2 = string.Empty;
        private string m_studySend3 = string.Empty;
        private string m_studyBackUp = string.Empty;
        private string m_studyReferringPhysicianName = string.Empty;
        private string m_studyReferringPhysicianID = string.Empty;
        private string m_studyAccessionNumber = string.Empty;
        private string m_studyDescription = string.Empty;
        private string m_studyAdmitDiagnoseDescription = string.Empty;
        /// <summary>
        /// Size and weight are stored as text, not numbers. Compare therefore compares them as
        /// strings: "70" and "70.0" count as a change even though they describe the same amount.
        /// </summary>
        private string m_studyPatientSize = string.Empty;
        private string m_studyPatientWeight = string.Empty;
        private string m_studyOccupation = string.Empty;
        private string m_studyPatientTelephoneNumber = string.Empty;
        private string m_studyAdditionalPatientHistory = string.Empty;
        private string m_studyPatientAddress = string.Empty;
        /// <summary>
        /// The initial status comes from the static member Operator_BasicDatabase.StatusOriginal.
        /// Every new instance starts with it, including the one Clone creates, before Clone
        /// overwrites it with the source's status.
        /// </summary>
        private string m_studyStatus = ALMEVIO.Operate.Operator_BasicDatabase.StatusOriginal;
        /// <summary>
        /// The eight reserve strings carry no fixed meaning in this class. StudyReserve5 is the
        /// only one read elsewhere here: ToString prints it under a department-name label.
        /// </summary>
        private string m_studyReserve1 = string.Empty;
        private string m_studyReserve2 = string.Empty;
        private string m_studyReserve3 = string.Empty;
        private string m_studyReserve4 = string.Empty;
        private string m_studyReserve5 = string.Empty;
        private string m_studyReserve6 = string.Empty;
        private string m_studyReserve7 = string.Empty;
        private string m_studyReserve8 = string.Empty;
        /// <summary>
        /// The long reserves and StudyMaxImageNumber start at 0. Compare checks them with exact
        /// integer inequality.
        /// </summary>
        private long m_studyReserveInt1 = 0;
        private long m_studyReserveInt2 = 0;
        private long m_studyMaxImageNumber = 0;
        private string m_studyPathName = string.Empty;
        /// <summary>
        /// Compare checks StudyDAP and StudyExamTime with exact double inequality, so rounding
        /// noise counts as a change. For example, 1.1 + 2.2 gives 3.3000000000000003, which is
        /// reported as differing from a stored 3.3.
        /// </summary>
        private double m_studyDAP = 0.0;                        //DAP
        private double m_studyExamTime = 0.0;

        /// <summary>
        /// Builds a one-line summary from PatientID, PatientName, PatientBirthDate, PatientSex and
        /// StudyReserve5, in that order. Only the label language varies.
        /// </summary>
        public override string ToString()
        {
            string str = string.Empty;
            // The language setting is read on every call and not cached here, so a change to the
            // configured language affects the next ToString call.
            string curLanguage = XBasis.SystemINI.GetLanguage();
            // String == is ordinal and case-sensitive, so only the exact value "zh-CN" selects
            // Chinese labels. "zh-cn", an empty string or null all fall through to the English
            // branch.
            if (curLanguage == "zh-CN")
            {
                // ToShortDateString follows the current thread culture, not the language setting
                // above, so the date format can differ from the label language. A birth date never
                // set prints as the culture's short form of DateTime.MinValue. A property set to
                // null is rendered as an empty string by string.Format.
                str = string.Format("患者ID:{0},姓名:{1},出生日期:{2},性别:{3},科室名称:{4}", this.PatientID, this.PatientName, this.PatientBirthDate.ToShortDateString(), this.PatientSex, this.StudyReserve5);
            }
            else
            {
                // English labels with the same five values in the same order as the Chinese
                // branch, so both outputs line up field for field.
                str = string.Format("PatientID:{0},PatientName:{1},BirthDate:{2},Sex:{3},DepartmentName:{4}", this.PatientID, this.PatientName, this.PatientBirthDate.ToShortDateString(), this.PatientSex, this.StudyReserve5);
            }
            return str;
        }

        /// <summary>
        /// Like every property below, this is a direct pass-through to its backing field, with no
        /// checks or side effects.
        /// </summary>
        public int PatientAutoNumber
        {
            get { return m_patientAutoNumber; }
            set { m_patientAutoNumber = value; }
        }

        public string PatientID
        {
            get { return m_patientID; }
            set { m_patientID = value; }
        }

        public string PatientName
        {
            get { return m_patientName; }
            set { m_patientName = value; }
        }

        /// <summary>
        /// Compare checks this with DateTime.CompareTo, which compares ticks, so the time-of-day
        /// part counts. Two birth dates on the same day, one at midnight and one at noon, are
        /// reported as a change. Two values with equal ticks but different DateTimeKind are treated
        /// as unchanged.
        /// </summary>
        public System.DateTime PatientBirthDate
        {
            get { return m_patientBirthDate; }
            set { m_patientBirthDate = value; }
        }

        public string PatientSex
        {
            get { return m_patientSex; }
            set { m_patientSex = value; }
        }

        public string PatientOtherIDs
        {
            get { return m_patientOtherIDs; }
            set { m_patientOtherIDs = value; }
        }

        public string PatientOtherNames
        {
            get { return m_patientOtherNames; }
            set { m_patientOtherNames = value; }
        }

        public string PatientEthnicGroup
        {
            get { return m_patientEthnicGroup; }
            set { m_patientEthnicGroup = value; }
        }

        public string PatientComments
        {
            get { return m_patientComments; }
            set { m_patientComments = value; }
        }

        public System.DateTime PatientLastModifyDate
        {
            get { return m_patientLastModifyDate; }
            set { m_patientLastModifyDate = value; }
        }

        public string StudyInstanceUID
        {
            get { return m_studyInstanceUID; }
            set { m_studyInstanceUID = value; }
        }

        public string StudyPatientID
        {
            get { return m_studyPatientID; }
            set { m_studyPatientID = value; }
        }

        public string StudyID
        {
            get { return m_studyID; }
            set { m_studyID = value; }
        }

        /// <summary>
        /// Compared by ticks in the same way as PatientBirthDate, so any difference down to a
        /// single tick is reported.
        /// </summary>
        public System.DateTime StudyDateTime
        {
            get { return m_studyDateTime; }
            set { m_studyDateTime = value; }
        }

        public string StudySend1
        {
            get { return m_studySend1; }
            set { m_studySend1 = value; }
        }

        public string StudySend2
        {
            get { return m_studySend2; }
            set { m_studySend2 = value; }
        }

        public string StudySend3
        {
            get { return m_studySend3; }
            set { m_studySend3 = value; }
        }

        public string StudyBackUp
        {
            get { return m_studyBackUp; }
            set { m_studyBackUp = value; }
        }

        public string StudyReferringPhysicianName
        {
            get { return m_studyReferringPhysicianName; }
            set { m_studyReferringPhysicianName = value; }
        }

        public string StudyReferringPhysicianID
        {
            get { return m_studyReferringPhysicianID; }
            set { m_studyReferringPhysicianID = value; }
        }

        public string StudyAccessionNumber
        {
            get { return m_studyAccessionNumber; }
            set { m_studyAccessionNumber = value; }
        }

        public string StudyDescription
        {
            get { return m_studyDescription; }
            set { m_studyDescription = value; }
        }

        public string StudyAdmitDiagnoseDescription
        {
            get { return m_studyAdmitDiagnoseDescription; }
            set { m_studyAdmitDiagnoseDescription = value; }
        }

        /// <summary>
        /// Text, not a number. See the note on the backing fields about how Compare treats equal
        /// amounts written differently.
        /// </summary>
        public string StudyPatientSize
        {
            get { return m_studyPatientSize; }
            set { m_studyPatientSize = value; }
        }

        public string StudyPatientWeight
        {
            get { return m_studyPatientWeight; }
            set { m_studyPatientWeight = value; }
        }


        public string StudyOccupation
        {
            get { return m_studyOccupation; }
            set { m_studyOccupation = value; }
        }

        public string StudyPatientTelephoneNumber
        {
            get { return m_studyPatientTelephoneNumber; }
            set { m_studyPatientTelephoneNumber = value; }
        }

        public string StudyAdditionalPatientHistory
        {
            get { return m_studyAdditionalPatientHistory; }
            set { m_studyAdditionalPatientHistory = value; }
        }

        public string StudyPatientAddress
        {
            get { return m_studyPatientAddress; }
            set { m_studyPatientAddress = value; }
        }

        /// <summary>
        /// The setter can replace the StatusOriginal default with any string, including null.
        /// Compare checks StudyStatus ignoring case.
        /// </summary>
        public string StudyStatus
        {
            get { return m_studyStatus; }
            set { m_studyStatus = value; }
        }

        public string StudyReserve1
        {
            get { return m_studyReserve1; }
            set { m_studyReserve1 = value; }
        }

        public string StudyReserve2
        {
            get { return m_studyReserve2; }
            set { m_studyReserve2 = value; }
        }

        public string StudyReserve3
        {
            get { return m_studyReserve3; }
            set { m_studyReserve3 = value; }
        }

        public string StudyReserve4
        {
            get { return m_studyReserve4; }
            set { m_studyReserve4 = value; }
        }

        /// <summary>
        /// Besides being a reserve value, this string appears in ToString output under the
        /// department-name label. Changing what is stored here changes that summary.
        /// </summary>
        public string StudyReserve5
        {
            get { return m_studyReserve5; }
            set { m_studyReserve5 = value; }
        }

        public string StudyReserve6
        {
            get { return m_studyReserve6; }
            set { m_studyReserve6 = value; }
        }

        public string StudyReserve7
        {
            get { return m_studyReserve7; }
            set { m_studyReserve7 = value; }
        }

        public string StudyReserve8
        {
            get { return m_studyReserve8; }
            set { m_studyReserve8 = value; }
        }

        /// <summary>
        /// Plain long values. Compare reports any numeric difference, with no tolerance.
        /// </summary>
        public long StudyReserveInt1
        {
            get { return m_studyReserveInt1; }
            set { m_studyReserveInt1 = value; }
        }
        public long StudyReserveInt2
        {
            get { return m_studyReserveInt2; }
            set { m_studyReserveInt2 = value; }
        }

        public long StudyMaxImageNumber
        {
            get { return m_studyMaxImageNumber; }
            set { m_studyMaxImageNumber = value; }
        }

        public string StudyPathName
        {
            get { return m_studyPathName; }
            set { m_studyPathName = value; }
        }

        /// <summary>
        /// Exact-equality semantics in Compare apply here. NaN never equals itself, so if both
        /// sides hold NaN, the field is reported as modified on every comparison. 0.0 and -0.0
        /// compare equal and are not reported.
        /// </summary>
        public double StudyDAP
        {
            get { return m_studyDAP; }
            set { m_studyDAP = value; }
        }

        /// <summary>
        /// Same double comparison rules as StudyDAP. The unit of this value is not defined in this
        /// class.
        /// </summary>
        public double StudyExamTime
        {
            get { return m_studyExamTime; }
            set { m_studyExamTime = value; }
        }

        /// <summary>
        /// Creates the copy with the parameterless constructor, so all field initializers run
        /// first. Each field is then overwritten from this instance, bypassing the setters. Strings
        /// are immutable, so the copy sharing string references means a later set on either object
        /// never shows in the other. DateTime, long and double fields are copied by value. A field
        /// added to this class must also be copied here, or the clone keeps that field's
        /// initializer value instead.
        /// </summary>
        public Struct_Study Clone()
        {
            Struct_Study struStudy = new Struct_Study();
            struStudy.m_patientAutoNumber = this.m_patientAutoNumber;
            struStudy.m_patientID = this.m_patientID;
            struStudy.m_patientName = this.m_patientName;
            struStudy.m_patientBirthDate = this.m_patientBirthDate;
            struStudy.m_patientSex = this.m_patientSex;
            struStudy.m_patientOtherIDs = this.m_patientOtherIDs;
            struStudy.m_patientOtherNames = this.m_patientOtherNames;
            struStudy.m_patientEthnicGroup = this.m_patientEthnicGroup;
            struStudy.m_patientComments = this.m_patientComments;
            struStudy.m_patientLastModifyDate = this.m_patientLastModifyDate;
            struStudy.m_studyPatientID = this.m_studyPatientID;
            struStudy.m_studyInstanceUID = this.m_studyInstanceUID;
            struStudy.m_studyPatientID = this.m_studyPatientID;
            struStudy.m_studyID = this.m_studyID;
            struStudy.m_studyDateTime = this.m_studyDateTime;
            struStudy.m_studySend1 = this.m_studySend1;
            struStudy.m_studySend2 = this.m_studySend2;
            struStudy.m_studySend3 = this.m_studySend3;
            struStudy.m_studyBackUp = this.m_studyBackUp;
            struStudy.m_studyReferringPhysicianName = this.m_studyReferringPhysicianName;
            struStudy.m_studyReferringPhysicianID = this.m_studyReferringPhysicianID;
            struStudy.m_studyAccessionNumber = this.m_studyAccessionNumber;
            struStudy.m_studyDescription = this.m_studyDescription;
            struStudy.m_studyAdmitDiagnoseDescription = this.m_studyAdmitDiagnoseDescription;
            struStudy.m_studyPatientSize = this.m_studyPatientSize;
            struStudy.m_studyPatientWeight = this.m_studyPatientWeight;
            struStudy.m_studyOccupation = this.m_studyOccupation;
            struStudy.m_studyPatientTelephoneNumber = this.m_studyPatientTelephoneNumber;
            struStudy.m_studyAdditionalPatientHistory = this.m_studyAdditionalPatientHistory;
            struStudy.m_studyPatientAddress = this.m_studyPatientAddress;
            struStudy.m_studyStatus = this.m_studyStatus;
            struStudy.m_studyReserve1 = this.m_studyReserve1;
            struStudy.m_studyReserve2 = this.m_studyReserve2;
            struStudy.m_studyReserve3 = this.m_studyReserve3;
            struStudy.m_studyReserve4 = this.m_studyReserve4;
            struStudy.m_studyReserve5 = this.m_studyReserve5;
            struStudy.m_studyReserve6 = this.m_studyReserve6;
            struStudy.m_studyReserve7 = this.m_studyReserve7;
            struStudy.m_studyReserve8 = this.m_studyReserve8;
            struStudy.m_studyReserveInt1 = this.m_studyReserveInt1;
            struStudy.m_studyReserveInt2 = this.m_studyReserveInt2;
            struStudy.m_studyMaxImageNumber = this.m_studyMaxImageNumber;
            struStudy.m_studyPathName = this.m_studyPathName;
            // The double fields are copied bit for bit, so Compare on a clone and its source finds
            // them equal, except for NaN, which never equals itself.
            struStudy.m_studyDAP = this.m_studyDAP;
            struStudy.m_studyExamTime = this.m_studyExamTime;
            return struStudy;
        }

        /// <summary>
        /// Returns the differences between this instance (old) and newStudyStruct (new), with one
        /// entry per differing property, in the order of the checks below, not the order the fields
        /// are declared. Neither instance is modified. If newStudyStruct is null, the first
        /// property access throws NullReferenceException.
        /// </summary>
        public System.Collections.Generic.List<ModifyFieldValueStruct> Compare(Struct_Study newStudyStruct)
        {
            // The list starts empty and is always returned, never null. When nothing differs, the
            // caller gets a list with zero entries.
            System.Collections.Generic.List<ModifyFieldValueStruct> modifyFieldValueList = new System.Collections.Generic.List<ModifyFieldValueStruct>();
            // String checks use CurrentCultureIgnoreCase, so "smith" and "SMITH" are equal and not
            // reported. Because the comparison depends on the thread culture, the same pair of
            // strings can compare differently under different cultures. A null on the new side
            // makes Equals return false, so an entry is recorded with a null new value.
            if (!this.PatientID.Equals(newStudyStruct.PatientID, System.StringComparison.CurrentCultureIgnoreCase))
            {
                // Each entry is fully filled in before Add. ModifiedField is set to the exact
                // property name as a string literal, so renaming a property does not update these
                // labels.
                ModifyFieldValueStruct struModifyField = new ModifyFieldValueStruct();
                struModifyField.ModifiedField = "PatientID";
                struModifyField.ModifiedOldValue = this.PatientID;
                struModifyField.ModifiedNewValue = newStudyStruct.PatientID;
                modifyFieldValueList.Add(struModifyField);
            }

            if (!this.PatientName.Equals(newStudyStruct.PatientName, System.StringComparison.CurrentCultureIgnoreCase))
            {
                ModifyFieldValueStruct struModifyField = new ModifyFieldValueStruct();
                struModifyField.ModifiedField = "PatientName";
                struModifyField.ModifiedOldValue = this.PatientName;
                struModifyField.ModifiedNewValue = newStudyStruct.PatientName;
                modifyFieldValueList.Add(struModifyField);
            }

            // CompareTo returns 0 only for equal ticks. Any other result, earlier or later,
            // records a change.
            if (this.PatientBirthDate.CompareTo(newStudyStruct.PatientBirthDate) != 0)
            {
                ModifyFieldValueStruct struModifyField = new ModifyFieldValueStruct();
                struModifyField.ModifiedField = "PatientBirthDate";
                // ModifiedOldValue and ModifiedNewValue receive a DateTime here, strings
                // elsewhere, and double or long values further down. Code that reads entries must
                // handle these mixed value types.
                struModifyField.ModifiedOldValue = this.PatientBirthDate;
                struModifyField.ModifiedNewValue = newStudyStruct.PatientBirthDate;
                modifyFieldValueList.Add(struModifyField);
            }

            if (!this.PatientSex.Equals(newStudyStruct.PatientSex, System.StringComparison.CurrentCultureIgnoreCase))
            {
                ModifyFieldValueStruct struModifyField = new ModifyFieldValueStruct();
                struModifyField.ModifiedField = "PatientSex";
                struModifyField.ModifiedOldValue = this.PatientSex;
                struModifyField.ModifiedNewValue = newStudyStruct.PatientSex;
                modifyFieldValueList.Add(struModifyField);
            }

            if (!this.PatientOtherIDs.Equals(newStudyStruct.PatientOtherIDs, System.StringComparison.CurrentCultureIgnoreCase))
            {
                ModifyFieldValueStruct struModifyField = new ModifyFieldValueStruct();
                struModifyField.ModifiedField = "PatientOtherIDs";
                struModifyField.ModifiedOldValue = this.PatientOtherIDs;
                struModifyField.ModifiedNewValue = newStudyStruct.PatientOtherIDs;
                modifyFieldValueList.Add(struModifyField);
            }

            if (!this.PatientOtherNames.Equals(newStudyStruct.PatientOtherNames, System.StringComparison.CurrentCultureIgnoreCase))
            {
                ModifyFieldValueStruct struModifyField = new ModifyFieldValueStruct();
                struModifyField.ModifiedField = "PatientOtherNames";
                struModifyField.ModifiedOldValue = this.PatientOtherNames;
                struModifyField.ModifiedNewValue = newStudyStruct.PatientOtherNames;
                modifyFieldValueList.Add(struModifyField);
            }


            if (!this.PatientEthnicGroup.Equals(newStudyStruct.PatientEthnicGroup, System.StringComparison.CurrentCultureIgnoreCase))
            {
                ModifyFieldValueStruct struModifyField = new ModifyFieldValueStruct();
                struModifyField.ModifiedField = "PatientEthnicGroup";
                struModifyField.ModifiedOldValue = this.PatientEthnicGroup;
                struModifyField.ModifiedNewValue = newStudyStruct.PatientEthnicGroup;
                modifyFieldValueList.Add(struModifyField);
            }

            if (!this.PatientComments.Equals(newStudyStruct.PatientComments, System.StringComparison.CurrentCultureIgnoreCase))
            {
                ModifyFieldValueStruct struModifyField = new ModifyFieldValueStruct();
                struModifyField.ModifiedField = "PatientComments";
                struModifyField.ModifiedOldValue = this.PatientComments;
                struModifyField.ModifiedNewValue = newStudyStruct.PatientComments;
                modifyFieldValueList.Add(struModifyField);
            }

            // The study fields start here. Their order in the result differs from declaration
            // order: for instance, StudyPathName and StudyDateTime are checked before StudyStatus
            // and the send fields.
            if (!this.StudyInstanceUID.Equals(newStudyStruct.StudyInstanceUID, System.StringComparison.CurrentCultureIgnoreCase))
            {
                ModifyFieldValueStruct struModifyField = new ModifyFieldValueStruct();
                struModifyField.ModifiedField = "StudyInstanceUID";
                struModifyField.ModifiedOldValue = this.StudyInstanceUID;
                struModifyField.ModifiedNewValue = newStudyStruct.StudyInstanceUID;
                modifyFieldValueList.Add(struModifyField);
            }

            if (!this.StudyPatientID.Equals(newStudyStruct.StudyPatientID, System.StringComparison.CurrentCultureIgnoreCase))
            {
                ModifyFieldValueStruct struModifyField = new ModifyFieldValueStruct();
                struModifyField.ModifiedField = "StudyPatientID";
                struModifyField.ModifiedOldValue = this.StudyPatientID;
                struModifyField.ModifiedNewValue = newStudyStruct.StudyPatientID;
                modifyFieldValueList.Add(struModifyField);
            }

            if (!this.StudyID.Equals(newStudyStruct.StudyID, System.StringComparison.CurrentCultureIgnoreCase))
            {
                ModifyFieldValueStruct struModifyField = new ModifyFieldValueStruct();
                struModifyField.ModifiedField = "StudyID";
                struModifyField.ModifiedOldValue = this.StudyID;
                struModifyField.ModifiedNewValue = newStudyStruct.StudyID;
                modifyFieldValueList.Add(struModifyField);
            }

            // Paths are compared ignoring case, so two paths that differ only in letter case count
            // as the same, even on a file system that treats them as different.
            if (!this.StudyPathName.Equals(newStudyStruct.StudyPathName, System.StringComparison.CurrentCultureIgnoreCase))
            {
                ModifyFieldValueStruct struModifyField = new ModifyFieldValueStruct();
                struModifyField.ModifiedField = "StudyPathName";
                struModifyField.ModifiedOldValue = this.StudyPathName;
                struModifyField.ModifiedNewValue = newStudyStruct.StudyPathName;
                modifyFieldValueList.Add(struModifyField);
            }

            // Full tick comparison, as for the birth date. Dropping or adding seconds or
            // milliseconds to a study time is reported as a change.
            if (this.StudyDateTime.CompareTo(newStudyStruct.StudyDateTime) != 0)
            {
                ModifyFieldValueStruct struModifyField = new ModifyFieldValueStruct();
                struModifyField.ModifiedField = "StudyDateTime";
                struModifyField.ModifiedOldValue = this.StudyDateTime;
                struModifyField.ModifiedNewValue = newStudyStruct.StudyDateTime;
                modifyFieldValueList.Add(struModifyField);
            }

            // The status is compared ignoring case, so changing only the case of a status value
            // produces no entry.
            if (!this.StudyStatus.Equals(newStudyStruct.StudyStatus, System.StringComparison.CurrentCultureIgnoreCase))
            {
                ModifyFieldValueStruct struModifyField = new ModifyFieldValueStruct();
                struModifyField.ModifiedField = "StudyStatus";
                struModifyField.ModifiedOldValue = this.StudyStatus;
                struModifyField.ModifiedNewValue = newStudyStruct.StudyStatus;
                modifyFieldValueList.Add(struModifyField);
            }

            if (!this.StudySend1.Equals(newStudyStruct.StudySend1, System.StringComparison.CurrentCultureIgnoreCase))
            {
                ModifyFieldValueStruct struModifyField = new ModifyFieldValueStruct();
                struModifyField.ModifiedField = "StudySend1";
                struModifyField.ModifiedOldValue = this.StudySend1;
                struModifyField.ModifiedNewValue = newStudyStruct.StudySend1;
                modifyFieldValueList.Add(struModifyField);
            }

            if (!this.StudySend2.Equals(newStudyStruct.StudySend2, System.StringComparison.CurrentCultureIgnoreCase))
            {
                ModifyFieldValueStruct struModifyField = new ModifyFieldValueStruct();
                struModifyField.ModifiedField = "StudySend2";
                struModifyField.ModifiedOldValue = this.StudySend2;
                struModifyField.ModifiedNewValue = newStudyStruct.StudySend2;
                modifyFieldValueList.Add(struModifyField);
            }

            if (!this.StudySend3.Equals(newStudyStruct.StudySend3, System.StringComparison.CurrentCultureIgnoreCase))
            {
                ModifyFieldValueStruct struModifyField = new ModifyFieldValueStruct();
                struModifyField.ModifiedField = "StudySend3";
                struModifyField.ModifiedOldValue = this.StudySend3;
                struModifyField.ModifiedNewValue = newStudyStruct.StudySend3;
                modifyFieldValueList.Add(struModifyField);
            }

            if (!this.StudyBackUp.Equals(newStudyStruct.StudyBackUp, System.StringComparison.CurrentCultureIgnoreCase))
            {
                ModifyFieldValueStruct struModifyField = new ModifyFieldValueStruct();
                struModifyField.ModifiedField = "StudyBackUp";
                struModifyField.ModifiedOldValue = this.StudyBackUp;
                struModifyField.ModifiedNewValue = newStudyStruct.StudyBackUp;
                modifyFieldValueList.Add(struModifyField);
            }

            if (!this.StudyReferringPhysicianName.Equals(newStudyStruct.StudyReferringPhysicianName, System.StringComparison.CurrentCultureIgnoreCase))
            {
                ModifyFieldValueStruct struModifyField = new ModifyFieldValueStruct();
                struModifyField.ModifiedField = "StudyReferringPhysicianName";
                struModifyField.ModifiedOldValue = this.StudyReferringPhysicianName;
                struModifyField.ModifiedNewValue = newStudyStruct.StudyReferringPhysicianName;
                modifyFieldValueList.Add(struModifyField);
            }

            if (!this.StudyReferringPhysicianID.Equals(newStudyStruct.StudyReferringPhysicianID, System.StringComparison.CurrentCultureIgnoreCase))
            {
                ModifyFieldValueStruct struModifyField = new ModifyFieldValueStruct();
                struModifyField.ModifiedField = "StudyReferringPhysicianID";
                struModifyField.ModifiedOldValue = this.StudyReferringPhysicianID;
                struModifyField.ModifiedNewValue = newStudyStruct.StudyReferringPhysicianID;
                modifyFieldValueList.Add(struModifyField);
            }

            if (!this.StudyAccessionNumber.Equals(newStudyStruct.StudyAccessionNumber, System.StringComparison.CurrentCultureIgnoreCase))
            {
                ModifyFieldValueStruct struModifyField = new ModifyFieldValueStruct();
                struModifyField.ModifiedField = "StudyAccessionNumber";
                struModifyField.ModifiedOldValue = this.StudyAccessionNumber;
                struModifyField.ModifiedNewValue = newStudyStruct.StudyAccessionNumber;
                modifyFieldValueList.Add(struModifyField);
            }

            if (!this.StudyDescription.Equals(newStudyStruct.StudyDescription, System.StringComparison.CurrentCultureIgnoreCase))
            {
                ModifyFieldValueStruct struModifyField = new ModifyFieldValueStruct();
                struModifyField.ModifiedField = "StudyDescription";
                struModifyField.ModifiedOldValue = this.StudyDescription;
                struModifyField.ModifiedNewValue = newStudyStruct.StudyDescription;
                modifyFieldValueList.Add(struModifyField);
            }

            if (!this.StudyAdmitDiagnoseDescription.Equals(newStudyStruct.StudyAdmitDiagnoseDescription, System.StringComparison.CurrentCultureIgnoreCase))
            {
                ModifyFieldValueStruct struModifyField = new ModifyFieldValueStruct();
                struModifyField.ModifiedField = "StudyAdmitDiagnoseDescription";
                struModifyField.ModifiedOldValue = this.StudyAdmitDiagnoseDescription;
                struModifyField.ModifiedNewValue = newStudyStruct.StudyAdmitDiagnoseDescription;
                modifyFieldValueList.Add(struModifyField);
            }

            // Compared as text, ignoring case. For example, old "170" and new "170 " (with a
            // trailing space) produce an entry, even though they describe the same height.
            if (!this.StudyPatientSize.Equals(newStudyStruct.StudyPatientSize, System.StringComparison.CurrentCultureIgnoreCase))
            {
                ModifyFieldValueStruct struModifyField = new ModifyFieldValueStruct();
                struModifyField.ModifiedField = "StudyPatientSize";
                struModifyField.ModifiedOldValue = this.StudyPatientSize;
                struModifyField.ModifiedNewValue = newStudyStruct.StudyPatientSize;
                modifyFieldValueList.Add(struModifyField);
            }

            if (!this.StudyPatientWeight.Equals(newStudyStruct.StudyPatientWeight, System.StringComparison.CurrentCultureIgnoreCase))
            {
                ModifyFieldValueStruct struModifyField = new ModifyFieldValueStruct();
                struModifyField.ModifiedField = "StudyPatientWeight";
                struModifyField.ModifiedOldValue = this.StudyPatientWeight;
                struModifyField.ModifiedNewValue = newStudyStruct.StudyPatientWeight;
                modifyFieldValueList.Add(struModifyField);
            }

            if (!this.StudyOccupation.Equals(newStudyStruct.StudyOccupation, System.StringComparison.CurrentCultureIgnoreCase))
            {
                ModifyFieldValueStruct struModifyField = new ModifyFieldValueStruct();
                struModifyField.ModifiedField = "StudyOccupation";
                struModifyField.ModifiedOldValue = this.StudyOccupation;
                struModifyField.ModifiedNewValue = newStudyStruct.StudyOccupation;
                modifyFieldValueList.Add(struModifyField);
            }

            if (!this.StudyPatientTelephoneNumber.Equals(newStudyStruct.StudyPatientTelephoneNumber, System.StringComparison.CurrentCultureIgnoreCase))
            {
                ModifyFieldValueStruct struModifyField = new ModifyFieldValueStruct();
                struModifyField.ModifiedField = "StudyPatientTelephoneNumber";
                struModifyField.ModifiedOldValue = this.StudyPatientTelephoneNumber;
                struModifyField.ModifiedNewValue = newStudyStruct.StudyPatientTelephoneNumber;
                modifyFieldValueList.Add(struModifyField);
            }

            if (!this.StudyAdditionalPatientHistory.Equals(newStudyStruct.StudyAdditionalPatientHistory, System.StringComparison.CurrentCultureIgnoreCase))
            {
                ModifyFieldValueStruct struModifyField = new ModifyFieldValueStruct();
                struModifyField.ModifiedField = "StudyAdditionalPatientHistory";
                struModifyField.ModifiedOldValue = this.StudyAdditionalPatientHistory;
                struModifyField.ModifiedNewValue = newStudyStruct.StudyAdditionalPatientHistory;
                modifyFieldValueList.Add(struModifyField);
            }

            if (!this.StudyPatientAddress.Equals(newStudyStruct.StudyPatientAddress, System.StringComparison.CurrentCultureIgnoreCase))
            {
                ModifyFieldValueStruct struModifyField = new ModifyFieldValueStruct();
                struModifyField.ModifiedField = "StudyPatientAddress";
                struModifyField.ModifiedOldValue = this.StudyPatientAddress;
                struModifyField.ModifiedNewValue = newStudyStruct.StudyPatientAddress;
                modifyFieldValueList.Add(struModifyField);
            }

            // Exact double inequality. For example, an old DAP of 3.3 and a new one computed as
            // 1.1 + 2.2 produce an entry, because the sum is 3.3000000000000003.
            if (this.StudyDAP != newStudyStruct.StudyDAP)
            {
                ModifyFieldValueStruct struModifyField = new ModifyFieldValueStruct();
                struModifyField.ModifiedField = "StudyDAP";
                struModifyField.ModifiedOldValue = this.StudyDAP;
                struModifyField.ModifiedNewValue = newStudyStruct.StudyDAP;
                modifyFieldValueList.Add(struModifyField);
            }

            // Same exact comparison as StudyDAP. Values that differ only beyond display precision
            // still yield an entry.
            if (this.StudyExamTime != newStudyStruct.StudyExamTime)
            {
                ModifyFieldValueStruct struModifyField = new ModifyFieldValueStruct();
                struModifyField.ModifiedField = "StudyExamTime";
                struModifyField.ModifiedOldValue = this.StudyExamTime;
                struModifyField.ModifiedNewValue = newStudyStruct.StudyExamTime;
                modifyFieldValueList.Add(struModifyField);
            }

            // The eight reserve strings are checked in order 1 to 8, each ignoring case with the
            // current culture.
            if (!this.StudyReserve1.Equals(newStudyStruct.StudyReserve1, System.StringComparison.CurrentCultureIgnoreCase))
            {
                ModifyFieldValueStruct struModifyField = new ModifyFieldValueStruct();
                struModifyField.ModifiedField = "StudyReserve1";
                struModifyField.ModifiedOldValue = this.StudyReserve1;
                struModifyField.ModifiedNewValue = newStudyStruct.StudyReserve1;
                modifyFieldValueList.Add(struModifyField);
            }

            if (!this.StudyReserve2.Equals(newStudyStruct.StudyReserve2, System.StringComparison.CurrentCultureIgnoreCase))
            {
                ModifyFieldValueStruct struModifyField = new ModifyFieldValueStruct();
                struModifyField.ModifiedField = "StudyReserve2";
                struModifyField.ModifiedOldValue = this.StudyReserve2;
                struModifyField.ModifiedNewValue = newStudyStruct.StudyReserve2;
                modifyFieldValueList.Add(struModifyField);
            }

            if (!this.StudyReserve3.Equals(newStudyStruct.StudyReserve3, System.StringComparison.CurrentCultureIgnoreCase))
            {
                ModifyFieldValueStruct struModifyField = new ModifyFieldValueStruct();
                struModifyField.ModifiedField = "StudyReserve3";
                struModifyField.ModifiedOldValue = this.StudyReserve3;
                struModifyField.ModifiedNewValue = newStudyStruct.StudyReserve3;
                modifyFieldValueList.Add(struModifyField);
            }


            if (!this.StudyReserve4.Equals(newStudyStruct.StudyReserve4, System.StringComparison.CurrentCultureIgnoreCase))
            {
                ModifyFieldValueStruct struModifyField = new ModifyFieldValueStruct();
                struModifyField.ModifiedField = "StudyReserve4";
                struModifyField.ModifiedOldValue = this.StudyReserve4;
                struModifyField.ModifiedNewValue = newStudyStruct.StudyReserve4;
                modifyFieldValueList.Add(struModifyField);
            }

            // A difference here also means ToString shows a different department value for the two
            // instances.
            if (!this.StudyReserve5.Equals(newStudyStruct.StudyReserve5, System.StringComparison.CurrentCultureIgnoreCase))
            {
                ModifyFieldValueStruct struModifyField = new ModifyFieldValueStruct();
                struModifyField.ModifiedField = "StudyReserve5";
                struModifyField.ModifiedOldValue = this.StudyReserve5;
                struModifyField.ModifiedNewValue = newStudyStruct.StudyReserve5;
                modifyFieldValueList.Add(struModifyField);
            }

            if (!this.StudyReserve6.Equals(newStudyStruct.StudyReserve6, System.StringComparison.CurrentCultureIgnoreCase))
            {
                ModifyFieldValueStruct struModifyField = new ModifyFieldValueStruct();
                struModifyField.ModifiedField = "StudyReserve6";
                struModifyField.ModifiedOldValue = this.StudyReserve6;
                struModifyField.ModifiedNewValue = newStudyStruct.StudyReserve6;
                modifyFieldValueList.Add(struModifyField);
            }

            if (!this.StudyReserve7.Equals(newStudyStruct.StudyReserve7, System.StringComparison.CurrentCultureIgnoreCase))
            {
                ModifyFieldValueStruct struModifyField = new ModifyFieldValueStruct();
                struModifyField.ModifiedField = "StudyReserve7";
                struModifyField.ModifiedOldValue = this.StudyReserve7;
                struModifyField.ModifiedNewValue = newStudyStruct.StudyReserve7;
                modifyFieldValueList.Add(struModifyField);
            }

            if (!this.StudyReserve8.Equals(newStudyStruct.StudyReserve8, System.StringComparison.CurrentCultureIgnoreCase))
            {
                ModifyFieldValueStruct struModifyField = new ModifyFieldValueStruct();
                struModifyField.ModifiedField = "StudyReserve8";
                struModifyField.ModifiedOldValue = this.StudyReserve8;
                struModifyField.ModifiedNewValue = newStudyStruct.StudyReserve8;
                modifyFieldValueList.Add(struModifyField);
            }


            // Exact long comparison. For example, 0 versus 1 is reported, and any nonzero
            // difference is caught.
            if (this.StudyReserveInt1 != newStudyStruct.StudyReserveInt1)
            {
                ModifyFieldValueStruct struModifyField = new ModifyFieldValueStruct();
                struModifyField.ModifiedField = "StudyReserveInt1";
                struModifyField.ModifiedOldValue = this.StudyReserveInt1;
                struModifyField.ModifiedNewValue = newStudyStruct.StudyReserveInt1;
                modifyFieldValueList.Add(struModifyField);
            }

            if (this.StudyReserveInt2 != newStudyStruct.StudyReserveInt2)
            {
                ModifyFieldValueStruct struModifyField = new ModifyFieldValueStruct();
                struModifyField.ModifiedField = "StudyReserveInt2";
                struModifyField.ModifiedOldValue = this.StudyReserveInt2;
                struModifyField.ModifiedNewValue = newStudyStruct.StudyReserveInt2;
                modifyFieldValueList.Add(struModifyField);
            }

            // StudyMaxImageNumber is the last check, so when it differs, its entry is always at
            // the end of the list.
            if (this.StudyMaxImageNumber != newStudyStruct.StudyMaxImageNumber)
            {
                ModifyFieldValueStruct struModifyField = new ModifyFieldValueStruct();
                struModifyField.ModifiedField = "StudyMaxImageNumber";
                struModifyField.ModifiedOldValue = this.StudyMaxImageNumber;
                struModifyField.ModifiedNewValue = newStudyStruct.StudyMaxImageNumber;
                modifyFieldValueList.Add(struModifyField);
            }

            // PatientAutoNumber and PatientLastModifyDate are never checked above, so differences
            // in them never appear in this list.
            return modifyFieldValueList;
        }

    }
}
