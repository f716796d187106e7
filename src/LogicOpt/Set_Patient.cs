/*
 * Manages one patient's studies: it loads them from the StudyInfo table, and it adds, modifies and
 * deletes studies in the database and in the shared examined and waiting patient lists. Queries
 * run through the static Operator_DatabaseConnect, whose single ResultDataTable is cleared before
 * a query and reset after its rows are read, so its callers share that table one query at a time.
 * Each change writes to the database first, then stamps PatientInfo.PatientLastModifiedDate, then
 * updates the in-memory lists. ChangePatientList then moves the touched patient to the front of
 * its list, and Operator_BasicDatabase.Notify reports the change for the examined patient set.
 */
namespace ALMEVIO.LogicOpt
{
    #region Using Directives
    using System;
    using System.Collections.Generic;
    using System.Collections;
    using System.Security;
    using System.Data;

    using ALMEVIO.Basis;
    using ALMEVIO.Operate;
    using XBasis;

    using Foundation.Logger;
    #endregion

    /// <summary>
    /// Holds one patient's record with its list of Set_Study objects. Add, modify and delete
    /// results are kept in step with the Set_ExamedPatients and Set_WaitingPatients singletons.
    /// </summary>
    public class Set_Patient
    {
        #region Constructors

        /// <summary>
        /// Creates the operators and an empty patient and study list. PatientStruct must be filled
        /// before any query runs, because every query filters on or copies PatientStruct.PatientID.
        /// </summary>
        public Set_Patient()
        {
            m_studyOpt = new Operator_Study();
            m_patientBKOpt = new Operator_BackupPatient();
            m_patientStruct = new Struct_Patient();
            m_studySetList = new List<Set_Study>();
        }

        #endregion

        #region Properties

        //Struct_Patient
        public Struct_Patient PatientStruct
        {
            get
            {
                return m_patientStruct;
            }
            set
            {
                m_patientStruct = value;
            }
        }

        //List<Set_Study>
        public List<Set_Study> StudySetList
        {
            get
            {
                return m_studySetList;
            }
            set
            {
                m_studySetList = value;
            }
        }

        /// <summary>
        /// Because this field starts as null, Struct_Patient is a reference type, so changes made
        /// through a list entry's PatientStruct are seen by every holder of the same object.
        /// </summary>
        private Struct_Patient m_patientStruct = null;
        private List<Set_Study> m_studySetList = null;
        private Operator_Study m_studyOpt = null;
        private Operator_BackupPatient m_patientBKOpt = null;

        #endregion

        #region Init List Study Info

        /// <summary>
        /// Builds one Set_Study per row of dataTable, and adds each study struct to
        /// studyStructList, which is created here if the caller passes null. Each StudyPatientID is
        /// overwritten with this patient's ID, whatever the row held. Both callers pass
        /// Operator_DatabaseConnect.ResultDataTable itself, so the rows must all be read before
        /// that table is reset below. Series lists start as null and are filled last, after the
        /// optional Insert notification has gone out for the whole batch of studies.
        /// </summary>
        private List<Set_Study> GetStudySetList(DataTable dataTable, ref ArrayList studyStructList, bool bNotify)
        {
            List<Set_Study> studySetList = new List<Set_Study>();
            if(studyStructList == null)
            {
                studyStructList = new ArrayList();
            }

            // Zero rows give an empty list, and then any notification sent below carries an empty
            // AffectedStructList.
            for(int i = 0; i < dataTable.Rows.Count; i++)
            {
                Set_Study studySet = new Set_Study();
                // GetStruct returns an object that is cast to Struct_Study. A row that does not
                // map to one makes the cast throw, which the public callers turn into a
                // DatabaseException.
                studySet.StudyStruct = (Struct_Study)Operator_BasicDatabase.GetStruct("ExamedStudyInfo", dataTable.Rows[i]);
                studySet.SeriesSetList = null;
                studySet.StudyStruct.StudyPatientID = PatientStruct.PatientID;
                studySetList.Add(studySet);
                studyStructList.Add(studySet.StudyStruct);
            }

            //Dispose Basis Object to Free Memory 
            Operator_DatabaseConnect.ResultDataTable.Reset();

            //Notify
            if(bNotify)
            {
                ArrayList listNotifyInfo = new ArrayList();
                NotifyInfo notifyInfo = new NotifyInfo();
                notifyInfo.Birthday = m_patientStruct.PatientBirthDate;
                notifyInfo.ChangeStatus = (int)NotifyStatus.Insert;
                notifyInfo.AffectedStructList = studyStructList;
                listNotifyInfo.Add(notifyInfo);
                Operator_BasicDatabase.Notify(NotifyDestination.LocalExamedPatientsSet, NotifyObject.Study, listNotifyInfo, -1);
            }

            // Runs after Reset, so any query InitSeriesSetList makes through the shared result
            // table cannot disturb the rows already turned into structs.
            for(int i = 0; i < studySetList.Count; i++)
            {
                studySetList[i].InitSeriesSetList();
                
            }

            return studySetList;
        }

        /// <summary>
        /// Reloads this patient's studies from the database and replaces m_studySetList. By default
        /// it announces them as inserted into the examined patient set. Any failure, including a
        /// bad cast inside GetStudySetList, is rethrown as a DatabaseException that keeps only the
        /// message.
        /// </summary>
        public void InitStudySetList(bool bNotify = true)
        {
            String szSelect, szWhere, szSql;

            szSelect = "SELECT * FROM StudyInfo ";
            // The false argument is the same flag SearchStudyStruct passes through as bVague, so
            // this asks for an exact match on the patient ID.
            szWhere = "WHERE " + Operator_BasicDatabase.GetStringSQLWhereSentence("StudyPatientID", m_patientStruct.PatientID, false);
            // Descending StudyID order puts the study with the highest ID first in the list.
            szSql = szSelect + szWhere + " ORDER BY StudyID DESC";

            try
            {
                if(Operator_DatabaseConnect.ResultDataTable != null)
                {
                    // Stale rows left from an earlier query are removed before the new query fills
                    // the shared table.
                    Operator_DatabaseConnect.ResultDataTable.Clear();
                }

                Operator_DatabaseConnect.DBDataTableExcute(szSql);
                ArrayList studyStructList = new ArrayList();
                if(m_studySetList != null)
                {
                    // Clears the old list object before the new one replaces it, so any other
                    // holder of that old reference also ends up with an empty list.
                    m_studySetList.Clear();
                }
                m_studySetList = this.GetStudySetList(Operator_DatabaseConnect.ResultDataTable, ref studyStructList, bNotify);
            }
            catch(Exception ex)
            {
                throw new DatabaseException(ex.Message);
            }
        }

        /// <summary>
        /// Loads the studies whose StudyInstanceUID matches, using the same row mapping but without
        /// notifying and without touching m_studySetList. The returned studies still get this
        /// patient's ID as StudyPatientID, whichever patient the row named.
        /// </summary>
        public List<Set_Study> GetNormalStudySet(string szStudyInstanceUID)
        {
            String szSelect, szWhere, szSql;

            szSelect = "SELECT * FROM StudyInfo ";
            szWhere = "WHERE " + Operator_BasicDatabase.GetStringSQLWhereSentence("StudyInstanceUID", szStudyInstanceUID, false);
            szSql = szSelect + szWhere;

            try
            {
                if(Operator_DatabaseConnect.ResultDataTable != null)
                {
                    Operator_DatabaseConnect.ResultDataTable.Clear();
                }

                Operator_DatabaseConnect.DBDataTableExcute(szSql);
                ArrayList studyStructList = new ArrayList();
                return this.GetStudySetList(Operator_DatabaseConnect.ResultDataTable, ref studyStructList, false);
            }
            catch(Exception ex)
            {
                throw new DatabaseException(ex.Message);
            }

        }

        #endregion

        #region Add

        #region Common

        /// <summary>
        /// Returns the index of the first patient whose ID matches, ignoring case under the current
        /// culture. When no patient matches, patientSetIndex is left as the caller set it and the
        /// result is false.
        /// </summary>
        private bool FindPatientForAdd(string patientID, List<Set_Patient> patientSetList, ref int patientSetIndex)
        {
            for(int i = 0; i < patientSetList.Count; i++)
            {
                if(patientSetList[i].PatientStruct.PatientID.Equals(patientID, StringComparison.CurrentCultureIgnoreCase))
                {
                    patientSetIndex = i;
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region Study

        /// <summary>
        /// Inserts a study for this patient and mirrors it into whichever shared lists hold the
        /// patient. It returns the new Set_Study, or null when the patient is in neither list or
        /// the database insert reports failure. Only the first of those null cases sets
        /// errorMessage. If the patient is in both lists, the study path is built from the
        /// waiting-list patient, because that assignment runs second. The returned object is the
        /// one added to the waiting list, and both wrap the same addStudyStruct.
        /// </summary>
        public Set_Study AddStudy(Struct_Study addStudyStruct, ref string errorMessage)
        {
            Set_Study addedResultStudySet = null;
            bool seccedd = false;
            bool bFindInExamedPatientSetList = false;
            bool bIsNew = false;
            bool bFindInWaitingPatientSetList = false;
            DateTime dtLastModifyDate = new DateTime();

            ArrayList examedPatientStructList = new ArrayList();

            ArrayList studyStructList = new ArrayList();

            // The study is always filed under this object's patient, whatever ID the caller put in
            // the struct.
            addStudyStruct.StudyPatientID = PatientStruct.PatientID;

            studyStructList.Add(addStudyStruct);

            int patientSetIndexInExaminedPatientSetList = -1;
            int patientSetIndexInWaitingPatientSetList = -1;

            //Find
            bFindInExamedPatientSetList = this.FindPatientForAdd(addStudyStruct.StudyPatientID, Set_ExamedPatients.GetInstance().PatientSetList, ref patientSetIndexInExaminedPatientSetList);
            bFindInWaitingPatientSetList = this.FindPatientForAdd(addStudyStruct.StudyPatientID, Set_WaitingPatients.GetInstance().PatientSetList, ref patientSetIndexInWaitingPatientSetList);

            if(!bFindInExamedPatientSetList && !bIsNew && !bFindInWaitingPatientSetList)
            {
                errorMessage = "The patient doesn't exist!";
                return addedResultStudySet;
            }

            if(bFindInExamedPatientSetList)
            {
                // The study folder sits under the patient's folder. For example, PatientPathName
                // "P" and StudyID "7" give "P\7".
                addStudyStruct.StudyPathName = Set_ExamedPatients.GetInstance().PatientSetList[patientSetIndexInExaminedPatientSetList].PatientStruct.PatientPathName + "\\" + addStudyStruct.StudyID;
                examedPatientStructList.Add(Set_ExamedPatients.GetInstance().PatientSetList[patientSetIndexInExaminedPatientSetList].PatientStruct);
            }
            if(bFindInWaitingPatientSetList)
            {
                addStudyStruct.StudyPathName = Set_WaitingPatients.GetInstance().PatientSetList[patientSetIndexInWaitingPatientSetList].PatientStruct.PatientPathName + "\\" + addStudyStruct.StudyID;
                examedPatientStructList.Add(Set_WaitingPatients.GetInstance().PatientSetList[patientSetIndexInWaitingPatientSetList].PatientStruct);
            }

            //Time
            if(Common.IsMinDateTime(addStudyStruct.StudyDateTime))
            {
                addStudyStruct.StudyDateTime = Common.GetMinDateTime();
            }

            try
            {
                seccedd = m_studyOpt.AddStudy(addStudyStruct);
                if(!seccedd)
                {
                    return addedResultStudySet;
                }

                // One timestamp is used for the PatientInfo row, the in-memory patient and the
                // notifications, so all three agree.
                dtLastModifyDate = DateTime.Now;
                //Modify Patient Info
                String szPatientSelect = string.Empty;
                String szPatientSql = string.Empty;
                szPatientSelect = "UPDATE PatientInfo SET " + Operator_BasicDatabase.GetSQLWhereSentence("PatientLastModifiedDate", dtLastModifyDate) + " ";
                szPatientSql = szPatientSelect + "WHERE " + Operator_BasicDatabase.GetStringSQLWhereSentence("PatientID", addStudyStruct.StudyPatientID, false);
                // If this update throws after the study insert succeeded, the study stays in the
                // database but the in-memory lists are not updated and no notification is sent.
                Operator_DatabaseConnect.DBSpecialExcute(szPatientSql);
            }
            catch(Exception ex)
            {
                throw new DatabaseException(ex.Message);
            }

            ArrayList affectedStudyStructList;
            NotifyInfo notifyInfo;

            affectedStudyStructList = new ArrayList();
            notifyInfo = new NotifyInfo();
            notifyInfo.Birthday = m_patientStruct.PatientBirthDate;
            if(bFindInExamedPatientSetList)
            {
                addedResultStudySet = new Set_Study();
                addedResultStudySet.StudyStruct = addStudyStruct;
                Set_ExamedPatients.GetInstance().PatientSetList[patientSetIndexInExaminedPatientSetList].StudySetList.Add(addedResultStudySet);
                // ChangePatientList writes the new date onto the same Struct_Patient already
                // placed in examedPatientStructList, so the Patient notification below carries the
                // updated date.
                ChangePatientList(Set_ExamedPatients.GetInstance().PatientSetList, patientSetIndexInExaminedPatientSetList, dtLastModifyDate);

                //Notify
                notifyInfo.ChangeStatus = (int)NotifyStatus.Insert;
                notifyInfo.AffectedStructList = studyStructList;
                affectedStudyStructList.Add(notifyInfo);
                Operator_BasicDatabase.Notify(NotifyDestination.LocalExamedPatientsSet, NotifyObject.Study, affectedStudyStructList, -1);

                // The same NotifyInfo and wrapper list are reused for the Patient notification, so
                // both are emptied first. Clearing AffectedStructList here also empties
                // studyStructList, the list it points to.
                notifyInfo.AffectedStructList.Clear();
                affectedStudyStructList.Clear();
                notifyInfo.ChangeStatus = (int)NotifyStatus.Update;
                notifyInfo.AffectedStructList = examedPatientStructList;
                affectedStudyStructList.Add(notifyInfo);
                Operator_BasicDatabase.Notify(NotifyDestination.LocalExamedPatientsSet, NotifyObject.Patient, affectedStudyStructList, -1);
                notifyInfo.AffectedStructList.Clear();
                affectedStudyStructList.Clear();
            }
            // The waiting list gets its own Set_Study wrapper and moves the patient to its front,
            // but sends no notification.
            if(bFindInWaitingPatientSetList)
            {
                addedResultStudySet = new Set_Study();
                addedResultStudySet.StudyStruct = addStudyStruct;
                Set_WaitingPatients.GetInstance().PatientSetList[patientSetIndexInWaitingPatientSetList].StudySetList.Add(addedResultStudySet);
                ChangePatientList(Set_WaitingPatients.GetInstance().PatientSetList, patientSetIndexInWaitingPatientSetList, dtLastModifyDate);
            }

            return addedResultStudySet;
        }
        
        #endregion

        #region Search and Judge

        /// <summary>
        /// Runs a SELECT on one StudyInfo column and returns the mapped Struct_Study objects, in
        /// the order the database returns them. bVague is passed to the WHERE builder unchanged.
        /// </summary>
        private ArrayList SearchStudyStruct(string searchField, string searchValue, bool bVague)
        {
            ArrayList listStudyStruct = new ArrayList();
            //Select * From...
            string szSelect = "SELECT * FROM StudyInfo ";
            //Where...
            string szWhere = string.Empty;
            szWhere = "WHERE " + Operator_BasicDatabase.GetStringSQLWhereSentence(searchField, searchValue, bVague);
            string szSql = szSelect + szWhere;

            try
            {
                Operator_DatabaseConnect.DBDataTableExcute(szSql);
                for(int i = 0; i < Operator_DatabaseConnect.ResultDataTable.Rows.Count; i++)
                {
                    listStudyStruct.Add((Struct_Study)Operator_BasicDatabase.GetStruct("ExamedStudyInfo", Operator_DatabaseConnect.ResultDataTable.Rows[i]));
                }

                //Dispose Basis Object to Free Memory 
                Operator_DatabaseConnect.ResultDataTable.Reset();
            }
            catch(Exception ex)
            {
                throw new DatabaseException(ex.Message);
            }

            return listStudyStruct;
        }

        /// <summary>
        /// Looks only at patients whose ID matches studyStruct.StudyPatientID, then at their
        /// studies by StudyInstanceUID. Both comparisons ignore case under the current culture. The
        /// first hit sets both indexes. On a miss the indexes are left as the caller set them.
        /// </summary>
        private bool FindStudy(Struct_Study studyStruct, List<Set_Patient> patientSetList, ref int patientSetIndex, ref int studySetIndex)
        {
            for(int i = 0; i < patientSetList.Count; i++)
            {
                if(patientSetList[i].PatientStruct.PatientID.Equals(studyStruct.StudyPatientID, StringComparison.CurrentCultureIgnoreCase))
                {
                    for(int j = 0; j < patientSetList[i].StudySetList.Count; j++)
                    {
                        if(studyStruct.StudyInstanceUID.Equals(patientSetList[i].StudySetList[j].StudyStruct.StudyInstanceUID, StringComparison.CurrentCultureIgnoreCase))
                        {
                            patientSetIndex = i;
                            studySetIndex = j;
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Searches only this patient's own list, with an ordinal, case-sensitive comparison.
        /// Unlike the other overloads, it sets studySetIndex to -1 when no study matches.
        /// </summary>
        public bool FindStudy(string szStudyInstanseUID, ref int studySetIndex)
        {
            if(m_studySetList == null)
            {
                return false;
            }

            for(int i = 0; i < m_studySetList.Count; i++)
            {
                if(m_studySetList[i].StudyStruct.StudyInstanceUID.Equals(szStudyInstanseUID))
                {
                    studySetIndex = i;
                    return true;
                }
            }

            studySetIndex = -1;
            return false;
        }

        #endregion

        #endregion

        #region Modify

        /// <summary>
        /// Stamps the patient's modified date and moves that patient to position 0, keeping the
        /// others in their order. For example, [A, B, C] with index 2 becomes [C, A, B]. Any index
        /// a caller holds for this list is stale afterwards.
        /// </summary>
        public static void ChangePatientList(List<Set_Patient> patientSetList, int patientSetIndex, DateTime dtLastModifyDate)
        {
            patientSetList[patientSetIndex].PatientStruct.PatientLastModifiedDate = dtLastModifyDate;
            Set_Patient tempPatientSet = patientSetList[patientSetIndex];
            patientSetList.RemoveAt(patientSetIndex);
            patientSetList.Insert(0, tempPatientSet);
        }

        #region Study

        /// <summary>
        /// Updates one of this patient's studies. It returns -2 when the study is not in the
        /// examined list, -1 when Compare finds no changed field, 0 when the study operator reports
        /// failure, and 1 on success. Database exceptions are rethrown as DatabaseException. Only
        /// the examined patient list is searched and updated; the waiting list is not touched.
        /// </summary>
        public int ModifyStudy(Struct_Study newStudyStruct, ref string errorMessage)
        {
            Struct_Study originalStudyStruct = new Struct_Study();

            bool bFind = false;
            DateTime dtLastModifyDate = new DateTime();

            ArrayList examedPatientStructList = new ArrayList();

            ArrayList studyStructList = new ArrayList();

            newStudyStruct.StudyPatientID = PatientStruct.PatientID;

            studyStructList.Add(newStudyStruct);

            int patientSetIndex = -1;
            int studySetIndex = -1;

            bFind = this.FindStudy(newStudyStruct, Set_ExamedPatients.GetInstance().PatientSetList, ref patientSetIndex, ref studySetIndex);

            if(!bFind)
            {
                errorMessage = "There is no study you want to modify!";
                return -2;
            }

            int autoNumber = 0;

            if(bFind)
            {
                autoNumber = Set_ExamedPatients.GetInstance().PatientSetList[patientSetIndex].PatientStruct.PatientAutoNumber;
                // originalStudyStruct becomes the in-memory struct itself. It is compared against
                // newStudyStruct and, on success, replaced by it.
                originalStudyStruct = Set_ExamedPatients.GetInstance().PatientSetList[patientSetIndex].StudySetList[studySetIndex].StudyStruct;

                examedPatientStructList.Add(Set_ExamedPatients.GetInstance().PatientSetList[patientSetIndex].PatientStruct);
            }

            // Only the fields Compare reports as changed are sent to the study operator. The same
            // list drives the memo text below.
            List<ModifyFieldValueStruct> listComparedResult = originalStudyStruct.Compare(newStudyStruct);
            if(listComparedResult.Count == 0)
            {
                errorMessage = "Study info has no change.";
                return -1;
            }

            try
            {
                bool seccedd = false;
                seccedd = m_studyOpt.ModifyStudy(newStudyStruct.StudyInstanceUID, listComparedResult);
                if(!seccedd)
                {
                    errorMessage = "Modify study failed!";
                    return 0;
                }

                dtLastModifyDate = DateTime.Now;
                //Modify Patient Info
                String szPatientSelect = string.Empty;
                String szPatientSql = string.Empty;
                szPatientSelect = "UPDATE PatientInfo SET " + Operator_BasicDatabase.GetSQLWhereSentence("PatientLastModifiedDate", dtLastModifyDate) + " ";
                szPatientSql = szPatientSelect + "WHERE " + Operator_BasicDatabase.GetStringSQLWhereSentence("PatientID", newStudyStruct.StudyPatientID, false);
                Operator_DatabaseConnect.DBSpecialExcute(szPatientSql);

                //Remember
                string modifyRemember = "[" + dtLastModifyDate.ToString("yyyy-MM-dd HH:mm:ss") + "] ";
                for(int i = 0; i < listComparedResult.Count; i++)
                {
                    modifyRemember += "StudyID = " + newStudyStruct.StudyID + " " + listComparedResult[i].ModifiedField + ":  changed " + listComparedResult[i].ModifiedOldValue.ToString() + " to " + listComparedResult[i].ModifiedNewValue.ToString() + "; ";
                }
                // The memo is stored against the patient's PatientAutoNumber, which was read from
                // the examined list before the update.
                m_patientBKOpt.AddPatientModifyMemo(autoNumber, modifyRemember);
            }
            catch(Exception ex)
            {
                throw new DatabaseException(ex.Message);
            }

            ArrayList affectedStudyStructList;
            NotifyInfo notifyInfo;

            affectedStudyStructList = new ArrayList();
            notifyInfo = new NotifyInfo();
            notifyInfo.Birthday = m_patientStruct.PatientBirthDate;
            if(bFind)
            {
                // newStudyStruct replaces the stored struct object rather than copying values into
                // it, so earlier holders of the old struct keep the old values.
                Set_ExamedPatients.GetInstance().PatientSetList[patientSetIndex].StudySetList[studySetIndex].StudyStruct = newStudyStruct;
                ChangePatientList(Set_ExamedPatients.GetInstance().PatientSetList, patientSetIndex, dtLastModifyDate);

                //Notify
                notifyInfo.ChangeStatus = (int)NotifyStatus.Update;
                notifyInfo.AffectedStructList = studyStructList;
                affectedStudyStructList.Add(notifyInfo);
                Operator_BasicDatabase.Notify(NotifyDestination.LocalExamedPatientsSet, NotifyObject.Study, affectedStudyStructList, -1);

                notifyInfo.AffectedStructList.Clear();
                affectedStudyStructList.Clear();
                notifyInfo.ChangeStatus = (int)NotifyStatus.Update;
                notifyInfo.AffectedStructList = examedPatientStructList;
                affectedStudyStructList.Add(notifyInfo);
                Operator_BasicDatabase.Notify(NotifyDestination.LocalExamedPatientsSet, NotifyObject.Patient, affectedStudyStructList, -1);
                notifyInfo.AffectedStructList.Clear();
                affectedStudyStructList.Clear();
            }

            return 1;
        }

        #endregion

        #endregion

        #region Delete

        #region Common

        /// <summary>
        /// Records where a study to delete was found. memoryType takes StudyStructMemoryType
        /// constants, and studyInstanceUID lets the location be found again after the lists have
        /// been reordered.
        /// </summary>
        private class PatientStudySetIndexInfo
        {
            public int memoryType = -1;
            public string studyInstanceUID = string.Empty;
            public int localPatientSetIndex = -1;
            public int localStudySetIndex = -1;
            public int searchPatientSetIndex = -1;
            public int searchStudySetIndex = -1;
        }

        /// <summary>
        /// Searches every patient's studies by StudyInstanceUID alone, with an exact,
        /// case-sensitive string comparison. The first match in list order wins, and a miss leaves
        /// both indexes unchanged.
        /// </summary>
        public static bool FindStudy(string studyInstanceUID, List<Set_Patient> patientSetList, ref int patientSetIndex, ref int studySetIndex)
        {
            for(int i = 0; i < patientSetList.Count; i++)
            {
                for(int j = 0; j < patientSetList[i].StudySetList.Count; j++)
                {
                    if(studyInstanceUID == patientSetList[i].StudySetList[j].StudyStruct.StudyInstanceUID)
                    {
                        patientSetIndex = i;
                        studySetIndex = j;
                        return true;
                    }
                }
            }
            return false;
        }

        #endregion

        /// <summary>
        /// Collects the study UIDs deleted for one patient, keyed by PatientAutoNumber, so that
        /// each patient gets a single memo.
        /// </summary>
        private class DeletingStudyPatientInfo
        {
            public int deletingPatientAutoNumber = -1;
            public List<string> listStudyInstanceUID = new List<string>();
        }

        #region Study

        /// <summary>
        /// Deletes the given studies from the database, then updates PatientInfo, writes one memo
        /// per patient and removes the studies from the examined list. It returns false only when
        /// the study operator reports failure, and in that case nothing in memory changes. UIDs not
        /// found in the examined list are still passed to the database delete but are skipped
        /// afterwards.
        /// </summary>
        public bool DeleteStudy(List<String> listStudyInstanceUID)
        {
            List<PatientStudySetIndexInfo> relativePatientStudySetIndexInfo = new List<PatientStudySetIndexInfo>();

            try
            {
                DateTime dtLastModifyDate = new DateTime();

                ArrayList affectedStudyStructList;
                ArrayList examedPatientStructList;
                ArrayList relatedPatientStructList;
                NotifyInfo notifyInfo;

                bool seccedd = false;
                seccedd = m_studyOpt.DeleteStudy(listStudyInstanceUID);
                if(!seccedd)
                {
                    return false;
                }

                // These two lists run in parallel: each distinct PatientAutoNumber is added to
                // both at the same time.
                List<int> patientAutoNumberList = new List<int>();
                
                List<DeletingStudyPatientInfo> deletingStudyPatientInfoList = new List<DeletingStudyPatientInfo>();

                // Groups the UIDs by patient. For example, u1 and u2 for patient 5 and u3 for
                // patient 7 give the entries 5:[u1,u2] and 7:[u3], and patientAutoNumberList
                // becomes [5, 7].
                for(int i = 0; i < listStudyInstanceUID.Count; i++)
                {
                    //Init
                    bool bFindInExamedPatientSetList = false;
                    bool bFindInWaitingPatientSetList = false;
                    int localPatientSetIndex = -1;
                    int localStudySetIndex = -1;

                    //Find in ExamedPatientSetList
                    bFindInExamedPatientSetList = FindStudy(listStudyInstanceUID[i], Set_ExamedPatients.GetInstance().PatientSetList, ref localPatientSetIndex, ref localStudySetIndex);
                    if(!bFindInExamedPatientSetList && !bFindInWaitingPatientSetList)
                    {
                        continue;
                    }

                    //Cache Index Info
                    PatientStudySetIndexInfo patientStudySetIndexInfo = new PatientStudySetIndexInfo();
                    int deletingStudyPatientAutoNumber = -1;
                    if(bFindInExamedPatientSetList)
                    {
                        deletingStudyPatientAutoNumber = Set_ExamedPatients.GetInstance().PatientSetList[localPatientSetIndex].PatientStruct.PatientAutoNumber;
                        patientStudySetIndexInfo.memoryType = StudyStructMemoryType.eInExaminedMemory;
                        patientStudySetIndexInfo.studyInstanceUID = listStudyInstanceUID[i];
                        patientStudySetIndexInfo.localPatientSetIndex = localPatientSetIndex;
                        patientStudySetIndexInfo.localStudySetIndex = localStudySetIndex;
                        relativePatientStudySetIndexInfo.Add(patientStudySetIndexInfo);
                    }
                    else
                    {
                        deletingStudyPatientAutoNumber = Set_ExamedPatients.GetInstance().PatientSetList[localPatientSetIndex].PatientStruct.PatientAutoNumber;
                        patientStudySetIndexInfo.memoryType = StudyStructMemoryType.eInNone;
                        patientStudySetIndexInfo.localPatientSetIndex = localPatientSetIndex;
                        patientStudySetIndexInfo.localStudySetIndex = localStudySetIndex;
                        relativePatientStudySetIndexInfo.Add(patientStudySetIndexInfo);
                    }
                    DeletingStudyPatientInfo deletingStudyPatientInfo = new DeletingStudyPatientInfo();
                    // For the first UID, an entry with an empty UID list is registered. The check
                    // loop below then finds it and adds the UID, so no duplicate entry is made.
                    if(i == 0)
                    {
                        deletingStudyPatientInfo.deletingPatientAutoNumber = deletingStudyPatientAutoNumber;
                        deletingStudyPatientInfoList.Add(deletingStudyPatientInfo);
                        patientAutoNumberList.Add(deletingStudyPatientAutoNumber);
                    }

                    //Check PatientAutoNumber
                    bool bFound = false;
                    for(int j = 0; j < deletingStudyPatientInfoList.Count; j++)
                    {
                        if(deletingStudyPatientAutoNumber == deletingStudyPatientInfoList[j].deletingPatientAutoNumber)
                        {
                            bFound = true;
                            deletingStudyPatientInfoList[j].listStudyInstanceUID.Add(listStudyInstanceUID[i]);
                            break;
                        }
                    }
                    if(!bFound)
                    {
                        deletingStudyPatientInfo.deletingPatientAutoNumber = deletingStudyPatientAutoNumber;
                        deletingStudyPatientInfo.listStudyInstanceUID.Add(listStudyInstanceUID[i]);
                        deletingStudyPatientInfoList.Add(deletingStudyPatientInfo);
                        patientAutoNumberList.Add(deletingStudyPatientAutoNumber);
                    }
                }

                dtLastModifyDate = DateTime.Now;
                //Modify Patient Info
                String szPatientSelect = string.Empty;
                String szPatientSql = string.Empty;
                szPatientSelect = "UPDATE PatientInfo SET " + Operator_BasicDatabase.GetSQLWhereSentence("PatientLastModifiedDate", dtLastModifyDate) + " ";
                // All affected patients are stamped by one UPDATE whose WHERE clause joins their
                // auto numbers with OR. It runs only when at least one patient was found.
                szPatientSql = szPatientSelect + "WHERE " + Operator_BasicDatabase.GetSQLWhereSentence("PatientAutoNumber", patientAutoNumberList, " OR ");
                if(patientAutoNumberList.Count != 0)
                {
                    Operator_DatabaseConnect.DBSpecialExcute(szPatientSql);
                }

                //Remember
                for(int i = 0; i < deletingStudyPatientInfoList.Count; i++)
                {
                    // A memo built from u1 and u2 ends in "u2, ". TrimEnd drops the trailing space
                    // and Substring drops the comma, so the result is "[ time ]u1, u2 deleted ".
                    string modifyRemember = "[ " + dtLastModifyDate.ToString("yyyy-MM-dd HH:mm:ss") + " ]";
                    for(int j = 0; j < deletingStudyPatientInfoList[i].listStudyInstanceUID.Count; j++)
                    {
                        modifyRemember += deletingStudyPatientInfoList[i].listStudyInstanceUID[j] + ", ";
                    }
                    if(modifyRemember.EndsWith(" "))
                    {
                        modifyRemember = modifyRemember.TrimEnd();
                        modifyRemember = modifyRemember.Substring(0, modifyRemember.Length - 1);
                    }
                    modifyRemember += " deleted ";
                    m_patientBKOpt.AddPatientModifyMemo(deletingStudyPatientInfoList[i].deletingPatientAutoNumber, modifyRemember);
                }

                affectedStudyStructList = new ArrayList();
                examedPatientStructList = new ArrayList();
                relatedPatientStructList = new ArrayList();
                notifyInfo = new NotifyInfo();

                //Delete study in Other ArrayList, no relation with database         
                for(int i = 0; i < relativePatientStudySetIndexInfo.Count; i++)
                {
                    PatientStudySetIndexInfo tempSetIndexInfo = relativePatientStudySetIndexInfo[i];
                    int tempMemoryType = tempSetIndexInfo.memoryType;

                    switch(tempMemoryType)
                    {
                        case StudyStructMemoryType.eInExaminedMemory:
                            {
                                // Earlier removals move patients and studies, so the indexes are found again.
                                FindStudy(tempSetIndexInfo.studyInstanceUID, Set_ExamedPatients.GetInstance().PatientSetList, ref tempSetIndexInfo.localPatientSetIndex, ref tempSetIndexInfo.localStudySetIndex);
                                affectedStudyStructList.Add(Set_ExamedPatients.GetInstance().PatientSetList[tempSetIndexInfo.localPatientSetIndex].StudySetList[tempSetIndexInfo.localStudySetIndex].StudyStruct);

                                // The Set_Patient object, not its PatientStruct, is added to this
                                // list once for each removed study. A patient losing two studies
                                // therefore appears twice in the Patient notification.
                                examedPatientStructList.Add(Set_ExamedPatients.GetInstance().PatientSetList[tempSetIndexInfo.localPatientSetIndex]);
                                Set_ExamedPatients.GetInstance().PatientSetList[tempSetIndexInfo.localPatientSetIndex].StudySetList.RemoveAt(tempSetIndexInfo.localStudySetIndex);
                                // Moving the patient to the front changes the indexes of the other
                                // entries, which is why each later removal looks its study up
                                // again.
                                ChangePatientList(Set_ExamedPatients.GetInstance().PatientSetList, tempSetIndexInfo.localPatientSetIndex, dtLastModifyDate);
                            }
                            break;
                        default:
                            break;
                    }
                }

                notifyInfo.Birthday = m_patientStruct.PatientBirthDate;
                //Notify
                if(examedPatientStructList.Count != 0)
                {
                    notifyInfo.AffectedStructList = affectedStudyStructList;
                    notifyInfo.ChangeStatus = (int)NotifyStatus.Delete;
                    relatedPatientStructList.Add(notifyInfo);
                    Operator_BasicDatabase.Notify(NotifyDestination.LocalExamedPatientsSet, NotifyObject.Study, relatedPatientStructList, -1);

                    // Clearing here empties affectedStudyStructList, after Notify has already been
                    // given it.
                    notifyInfo.AffectedStructList.Clear();
                    relatedPatientStructList.Clear();
                    notifyInfo.AffectedStructList = examedPatientStructList;
                    notifyInfo.ChangeStatus = (int)NotifyStatus.Delete;
                    relatedPatientStructList.Add(notifyInfo);
                    Operator_BasicDatabase.Notify(NotifyDestination.LocalExamedPatientsSet, NotifyObject.Patient, relatedPatientStructList, -1);
                    notifyInfo.AffectedStructList.Clear();
                    relatedPatientStructList.Clear();
                }
            }
            catch(Exception ex)
            {
                throw new DatabaseException(ex.Message);
            }

            return true;
        }

        #endregion

        #endregion
    }
}
