/*
 * Carries one patient backup record whose properties match, one for one, the 22 values that
 * Operator_BackupPatient.AddPatient writes to PTBackupInfo. Each property reads and writes its own
 * private field without checks. PatientStatus is the only field with a default other than its
 * type's own, and PatientPathName is the only property whose setter is limited.
 */
using System;

namespace ALMEVIO.Operate
{
    /// <summary>
    /// Fields left unset reach AddPatient as null text, 0 numbers, false and DateTime.MinValue,
    /// which it writes as '', 0, '0' and a date literal for that minimum value.
    /// </summary>
    public class Struct_BackupPatient
    {
        private string m_patientID;
        private int m_patientAutoNumber;
        private string m_patientName;
        private DateTime m_patientBirthDate;
        private string m_patientSex;
        private string m_patientOtherIDs;
        private string m_patientOtherNames;
        private string m_patientPathName;
        /// <summary>
        /// A new record starts with the status Operator_BasicDatabase.StatusOriginal instead of
        /// null.
        /// </summary>
        private string m_patientStatus = Operator_BasicDatabase.StatusOriginal;
        /// <summary>
        /// Both dates are full DateTime values; AddPatient writes them only to the second.
        /// </summary>
        private DateTime m_patientCreateDate;
        private string m_patientEthnicGroup;
        private string m_patientComments;
        private string m_patientModifyMemo;
        /// <summary>
        /// AddPatient writes this flag as '1' or '0'; SetPatientDeleted changes the stored row, not
        /// this field.
        /// </summary>
        private bool m_patientIsDeleted;
        private string m_patientReserve1;
        private string m_patientReserve2;
        private string m_patientReserve3;
        private string m_patientReserve4;
        private string m_patientReserve5;
        /// <summary>
        /// The three reserve numbers are 64-bit and are written unquoted into the SQL.
        /// </summary>
        private long m_patientReserveInt1;
        private long m_patientReserveInt2;
        private long m_patientReserveInt3;
        /// <summary>
        /// Leaves every field at its default apart from the status set above.
        /// </summary>
        public Struct_BackupPatient()
        {

        }
        public string PatientID
        {
            get
            {
                return m_patientID;
            }
            set
            {
                m_patientID = value;
            }
        }
        public int PatientAutoNumber
        {
            get
            {
                return m_patientAutoNumber;
            }
            set
            {
                m_patientAutoNumber = value;
            }
        }
        public string PatientName
        {
            get
            {
                return m_patientName;
            }
            set
            {
                m_patientName = value;
            }
        }
        public DateTime PatientBirthDate
        {
            get
            {
                return m_patientBirthDate;
            }
            set
            {
                m_patientBirthDate = value;
            }
        }
        public string PatientSex
        {
            get
            {
                return m_patientSex;
            }
            set
            {
                m_patientSex = value;
            }
        }
        public string PatientOtherIDs
        {
            get
            {
                return m_patientOtherIDs;
            }
            set
            {
                m_patientOtherIDs = value;
            }
        }
        public string PatientOtherNames
        {
            get
            {
                return m_patientOtherNames;
            }
            set
            {
                m_patientOtherNames = value;
            }
        }
        public string PatientPathName
        {
            get
            {
                return m_patientPathName;
            }
            // The setter is internal, so only code in this assembly can change the path, while any
            // caller can read it.
            internal set
            {
                m_patientPathName = value;
            }
        }
        public string PatientStatus
        {
            get
            {
                return m_patientStatus;
            }

            // No check limits the status text; any string, including null, is accepted.
            set
            {
                m_patientStatus = value;
            }
        }
        public DateTime PatientCreateDate
        {
            get
            {
                return m_patientCreateDate;
            }
            set
            {
                m_patientCreateDate = value;
            }
        }
        public string PatientEthnicGroup
        {
            get
            {
                return m_patientEthnicGroup;
            }
            set
            {
                m_patientEthnicGroup = value;
            }
        }
        public string PatientComments
        {
            get
            {
                return m_patientComments;
            }
            set
            {
                m_patientComments = value;
            }
        }
        /// <summary>
        /// AddPatient inserts this memo as it is; later additions go through AddPatientModifyMemo,
        /// which appends in the database rather than in this object.
        /// </summary>
        public string PatientModifyMemo
        {
            get
            {
                return m_patientModifyMemo;
            }
            set
            {
                m_patientModifyMemo = value;
            }
        }
        public bool PatientIsDeleted
        {
            get
            {
                return m_patientIsDeleted;
            }
            set
            {
                m_patientIsDeleted = value;
            }
        }
        public string PatientReserve1
        {
            get
            {
                return m_patientReserve1;
            }
            set
            {
                m_patientReserve1 = value;
            }
        }
        public string PatientReserve2
        {
            get
            {
                return m_patientReserve2;
            }
            set
            {
                m_patientReserve2 = value;
            }
        }
        public string PatientReserve3
        {
            get
            {
                return m_patientReserve3;
            }
            set
            {
                m_patientReserve3 = value;
            }
        }
        public string PatientReserve4
        {
            get
            {
                return m_patientReserve4;
            }
            set
            {
                m_patientReserve4 = value;
            }
        }
        public string PatientReserve5
        {
            get
            {
                return m_patientReserve5;
            }
            set
            {
                m_patientReserve5 = value;
            }
        }
        /// <summary>
        /// The three reserve numbers are exposed as Int64, the same type as the long fields behind
        /// them.
        /// </summary>
        public Int64 PatientReserveInt1
        {
            get
            {
                return m_patientReserveInt1;
            }
            set
            {
                m_patientReserveInt1 = value;
            }
        }
        public Int64 PatientReserveInt2
        {
            get
            {
                return m_patientReserveInt2;
            }
            set
            {
                m_patientReserveInt2 = value;
            }
        }
        public Int64 PatientReserveInt3
        {
            get
            {
                return m_patientReserveInt3;
            }
            set
            {
                m_patientReserveInt3 = value;
            }
        }
    }



}
