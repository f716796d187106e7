/*
 * Keeps one shared in-memory list of patients still waiting for examination, loaded from the
 * patient table, and keeps it in step with the database, a backup patient table and any listeners.
 * Adding, deleting and modifying follow the same order: write through Operator_Patient, mirror to
 * Operator_BackupPatient, edit m_patientSetList, then build a NotifyInfo list and send it with
 * Operator_BasicDatabase.Notify. Queries go through the shared
 * Operator_DatabaseConnect.ResultDataTable, which the querying methods read straight after running
 * the SQL and reset before returning. Errors inside the try blocks are rethrown as
 * DatabaseException carrying only the original message.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using XBasis;
using ALMEVIO.Basis;
using ALMEVIO.Operate;

namespace ALMEVIO.LogicOpt
{
	/// <summary>
    /// 待检患者集合
	/// </summary>
	public class Set_WaitingPatients
	{
        /// <summary>
        /// Returns the single instance created by the static field initializer. The constructor is
        /// private, so every caller shares this one list and the operators it owns.
        /// </summary>
        public static Set_WaitingPatients GetInstance() { return m_WaitingPatientsSet; }

        /// <summary>
        /// Upper bound on rows loaded by InitPatientSetList, and the size DeletePatient refills the
        /// list toward. AddPatient does not check it, so the list can grow past 50.
        /// </summary>
        private const int m_maxPatientCountConfig = 50; //最大读取条数

        /// <summary>
        /// 存储患者数据的集合
        /// </summary>
        public List<Set_Patient> PatientSetList
        {
            // Returns the live list, not a copy, so callers that add or remove entries change the
            // set every method here works on.
            get { return m_patientSetList; }
            // Replaces the list outright without sending any notification.
            set { m_patientSetList = value; }
        }

        private Operator_Patient m_patientOpt = null;
        private Operator_BackupPatient m_patientBKOpt = null;

        /// <summary>
        /// 存储患者数据的集合
        /// </summary>
        private List<Set_Patient> m_patientSetList = null;

        private static Set_WaitingPatients m_WaitingPatientsSet = new Set_WaitingPatients();

        /// <summary>
        /// 构造函数
        /// </summary>
        Set_WaitingPatients()
        {
            m_patientOpt = new Operator_Patient();
            m_patientBKOpt = new Operator_BackupPatient();
            m_patientSetList = new List<Set_Patient>();
        }
        /// <summary>
        /// Turns the first maxPatientCount rows into Set_Patient entries and appends each
        /// Struct_Patient to patientStructList, creating that list if it is null. It then resets
        /// the shared table, announces the batch as an insert to the waiting-patients listeners,
        /// and only after that loads each patient's studies. maxPatientCount must not exceed
        /// dataTable.Rows.Count, or Rows[i] throws; InitPatientSetList clamps it.
        /// </summary>
        private List<Set_Patient> GetPatientSetList(DataTable dataTable, int maxPatientCount, ref ArrayList patientStructList)
        {
            List<Set_Patient> newPatientSetList = new List<Set_Patient>();
            if (patientStructList == null)
            {
                patientStructList = new ArrayList();
            }
            for (int i = 0; i < maxPatientCount; i++)
            {
                Set_Patient patientSet = new Set_Patient();
                // When called from InitPatientSetList, dataTable is the shared ResultDataTable
                // itself, so every row must be read here, before the Reset below empties it.
                patientSet.PatientStruct = (Struct_Patient)Operator_BasicDatabase.GetStruct(TableName.PatientInfo, dataTable.Rows[i]);
                patientSet.StudySetList = null;
                newPatientSetList.Add(patientSet);
                patientStructList.Add(patientSet.PatientStruct);
            }
            Operator_DatabaseConnect.ResultDataTable.Reset();

            #region  重置待检患者集合
            ArrayList groupNotifyInfoList = new ArrayList();
            NotifyInfo patientNotifyInfo = new NotifyInfo();
            patientNotifyInfo.ChangeStatus = (int)NotifyStatus.Insert;
            patientNotifyInfo.AffectedStructList = patientStructList;
            groupNotifyInfoList.Add(patientNotifyInfo);
            // Sent even when no rows were read, with an empty affected list. The list passed is
            // the caller's patientStructList object, not a copy.
            Operator_BasicDatabase.Notify(NotifyDestination.LocalWaitingPatientsSet, NotifyObject.Patient, groupNotifyInfoList, -1);
            #endregion

            for (int i = 0; i < newPatientSetList.Count; i++)
            {
                newPatientSetList[i].InitStudySetList(true); //初始化患者的检查集合
            }

            return newPatientSetList;
        }
        /// <summary>
        /// 初始化患者集合
        /// </summary>
        public void InitPatientSetList()
        {
            // Boolean.FalseString is the text False, so this selects patients whose examined flag
            // holds False. There is no ORDER BY, so which rows fall within the first 50 depends on
            // the order the database returns.
            string sqlWord = "SELECT * FROM " + TableName.PatientInfo + " WHERE " + PatientInfoFields.PatientExamed + " = " + Boolean.FalseString;
            try
            {
                Operator_DatabaseConnect.DBDataTableExcute(sqlWord);

                int readCount = Operator_DatabaseConnect.ResultDataTable.Rows.Count;
                // Example: 120 matching rows give a readCount of 50, 30 rows give 30, and 0 rows
                // give an empty list that is still announced.
                if (m_maxPatientCountConfig < readCount)
                    readCount = m_maxPatientCountConfig;

                ArrayList patientStructList = new ArrayList();
                // Replaces the whole list, so entries added earlier by AddPatient stay only if
                // they are among the rows read.
                m_patientSetList = GetPatientSetList(Operator_DatabaseConnect.ResultDataTable, readCount, ref patientStructList);

                Operator_DatabaseConnect.ResultDataTable.Reset();
            }
            catch (Exception e)
            {
                throw new DatabaseException(e.Message);
            }
        }

        /// <summary>
        /// 判断是否已经存在该患者ID
        /// </summary>
        /// <param name="patientID"></param>
        /// <returns></returns>
        private bool PatientIsExist(string patientID)
        {
            // Matches PatientID exactly (false is the non-vague choice, as for bVague in
            // SearchPatientStruct) against the whole patient table, not only the waiting list.
            string sqlWord = "SELECT * FROM " + TableName.PatientInfo + " WHERE " + Operator_BasicDatabase.GetStringSQLWhereSentence(PatientInfoFields.PatientID, patientID, false);
            try
            {
                Operator_DatabaseConnect.DBDataTableExcute(sqlWord);
                if (Operator_DatabaseConnect.ResultDataTable.Rows.Count > 0)
                {
                    Console.WriteLine("have been existed: " + patientID);
                    // Both return paths reset the shared table, so the next query starts from an
                    // empty result.
                    Operator_DatabaseConnect.ResultDataTable.Reset();
                    return true;
                }
                Operator_DatabaseConnect.ResultDataTable.Reset();
                return false;
            }
            catch (Exception e)
            {
                throw new DatabaseException(e.Message);
            }
        }

        /// <summary>
        /// 添加患者,返回患者修改集合
        /// </summary>
        /// <param name="addPatientStruct"></param>
        /// <returns></returns>
        public Set_Patient AddPatient(Struct_Patient addPatientStruct, ref int nErrorCode, ref String errorMessage)
        {
            // nErrorCode on return is -1 when the ID is taken, 0 when the operator's insert fails
            // and 1 on success. The returned Set_Patient is null in the first two cases.
            Set_Patient returnInfo = null;
            bool bRet = false;
            nErrorCode = 0;
            if (PatientIsExist(addPatientStruct.PatientID) == true)
            {
                string resourceFileValue = SystemINI.GetLanguage();
                // Any language setting other than zh-CN gets the English message.
                if (resourceFileValue == "zh-CN")
                {
                    errorMessage = "患者ID:" + addPatientStruct.PatientID + " 已经存在!";
                }
                else
                {
                    errorMessage = "Patient ID:" + addPatientStruct.PatientID + " already exists!";
                }

                nErrorCode = -1;
                return returnInfo;
            }
            try
            {
                bRet = m_patientOpt.AddPatient(addPatientStruct);
                if (bRet == false)
                {
                    // errorMessage is left unchanged on this path, so only the code tells this
                    // failure apart from success.
                    nErrorCode = 0;
                    return returnInfo;
                }
                // The auto number, taken from the first entry of PatientAutoNumberList, and the
                // storage path come back on the operator after its AddPatient call, so they are
                // read here before m_patientOpt runs anything else.
                addPatientStruct.PatientAutoNumber = m_patientOpt.PatientAutoNumberList[0];
                addPatientStruct.PatientPathName = m_patientOpt.PatientPathName;
                // Stamped with the current time in memory. Together with the insert at index 0
                // below, this puts the newest patient at the front, while DeletePatient refills
                // from the last entry's date.
                addPatientStruct.PatientLastModifiedDate = DateTime.Now;

                #region 添加到备份数据库
                // The backup copy takes every field the backup patient table defines, with an
                // empty modify memo and the deleted flag set to false.
                Struct_BackupPatient modelBackup = new Struct_BackupPatient();
                modelBackup.PatientID = addPatientStruct.PatientID;
                modelBackup.PatientAutoNumber = addPatientStruct.PatientAutoNumber;
                modelBackup.PatientName = addPatientStruct.PatientName;
                modelBackup.PatientBirthDate = addPatientStruct.PatientBirthDate;
                modelBackup.PatientSex = addPatientStruct.PatientSex;
                modelBackup.PatientOtherIDs = addPatientStruct.PatientOtherIDs;
                modelBackup.PatientOtherNames = addPatientStruct.PatientOtherNames;
                modelBackup.PatientPathName = addPatientStruct.PatientPathName;
                modelBackup.PatientStatus = addPatientStruct.PatientStatus;
                modelBackup.PatientCreateDate = addPatientStruct.PatientCreateDate;
                modelBackup.PatientEthnicGroup = addPatientStruct.PatientEthnicGroup;
                modelBackup.PatientComments = addPatientStruct.PatientComments;
                modelBackup.PatientModifyMemo = string.Empty;
                modelBackup.PatientIsDeleted = false;
                modelBackup.PatientReserve1 = addPatientStruct.PatientReserve1;
                modelBackup.PatientReserve2 = addPatientStruct.PatientReserve2;
                modelBackup.PatientReserve3 = addPatientStruct.PatientReserve3;
                modelBackup.PatientReserve4 = addPatientStruct.PatientReserve4;
                modelBackup.PatientReserve5 = addPatientStruct.PatientReserve5;
                modelBackup.PatientReserveInt1 = addPatientStruct.PatientReserveInt1;
                modelBackup.PatientReserveInt2 = addPatientStruct.PatientReserveInt2;
                modelBackup.PatientReserveInt3 = addPatientStruct.PatientReserveInt3;
                bRet = m_patientBKOpt.AddPatient(modelBackup);
                #endregion

                returnInfo = new Set_Patient();
                returnInfo.PatientStruct = addPatientStruct;
                // Inserted at index 0. InitStudySetList is not called here, unlike for entries
                // read from the table.
                m_patientSetList.Insert(0, returnInfo);//添加到集合最前面

                ArrayList affectedInfoList = new ArrayList();
                affectedInfoList.Insert(0, addPatientStruct);
                ArrayList notifyInfoList = new ArrayList();
                NotifyInfo notifyInfo = new NotifyInfo();
                notifyInfo.ChangeStatus = (int)NotifyStatus.Insert;
                notifyInfo.AffectedStructList = affectedInfoList;
                notifyInfoList.Add(notifyInfo);
                Operator_BasicDatabase.Notify(NotifyDestination.LocalWaitingPatientsSet, NotifyObject.Patient, notifyInfoList, -1);
                // The lists are cleared right after Notify returns, so a listener that keeps the
                // list reference later sees it empty and must copy what it needs during the call.
                affectedInfoList.Clear();
                notifyInfoList.Clear();

            }
            catch (Exception e)
            {
                throw new DatabaseException(e.Message);
            }

            nErrorCode = 1;
            return returnInfo;
        }

        /// <summary>
        /// 删除待检患者，并更新全局集合(添加)
        /// </summary>
        /// <param name="listPatientAutoNumber"></param>
        public bool DeletePatient(List<int> listPatientAutoNumber)
        {
            try
            {
                #region  删除待检患者，并更新本地待检集合和备份库
                bool bRet = false;
                // When the operator's delete fails, this returns false and nothing in memory or in
                // the backup table is touched.
                bRet = m_patientOpt.DeletePatient(listPatientAutoNumber);
                if (bRet == false)
                {
                    return false;
                }
                // The loop bound is the operator's PatientAutoNumberList count, while the index
                // reads listPatientAutoNumber, so the operator's list must not be longer than the
                // argument or the lookup throws.
                for (int i = 0; i < m_patientOpt.PatientAutoNumberList.Count; i++)
                {
                    m_patientBKOpt.SetPatientDeleted(listPatientAutoNumber[i]);
                }
                #endregion

                #region 删除本地集合， 更新待检患者集合
                ArrayList affectedInfoList = new ArrayList(); //添加或更改或删除时的信息
                // Each requested number removes at most its first match from the list. Numbers not
                // in memory remove nothing.
                for (int i = 0; i < listPatientAutoNumber.Count; i++)
                {
                    // GetInstance() is the same object as this, because the private constructor
                    // runs only for the static field.
                    for (int k = 0; k < GetInstance().PatientSetList.Count; k++)
                    {
                        if (listPatientAutoNumber[i] == GetInstance().PatientSetList[k].PatientStruct.PatientAutoNumber)
                        {
                            affectedInfoList.Add(GetInstance().PatientSetList[k].PatientStruct);
                            GetInstance().PatientSetList.RemoveAt(k);
                            break;
                        }
                    }
                }
                ArrayList notifyInfoList = new ArrayList();
                NotifyInfo notifyInfo = new NotifyInfo();
                // No Delete notification is sent when none of the numbers were in memory.
                if (affectedInfoList.Count != 0)
                {
                    notifyInfo.ChangeStatus = (int)NotifyStatus.Delete;
                    notifyInfo.AffectedStructList = affectedInfoList;
                    notifyInfoList.Add(notifyInfo);
                    Operator_BasicDatabase.Notify(NotifyDestination.LocalWaitingPatientsSet, NotifyObject.Patient, notifyInfoList, -1);
                    // AffectedStructList is affectedInfoList itself, so this empties it;
                    // notifyInfo is reused for the refill notification below.
                    notifyInfo.AffectedStructList.Clear();
                    notifyInfoList.Clear();
                }
                affectedInfoList.Clear();

                // Refill rule: an emptied list is reloaded from the table, a list below 50 is
                // topped up to 50, and a list at 50 or above is left as it is.
                if (GetInstance().PatientSetList.Count == 0)
                {
                    #region 读取头m_maxPatientCountConfig个
                    // InitPatientSetList already announces the reload to the waiting-patients
                    // listeners; the loop below announces the same entries to the search listeners
                    // as well.
                    InitPatientSetList();

                    for (int i = 0; i < GetInstance().PatientSetList.Count; i++)
                    {
                        affectedInfoList.Add(GetInstance().PatientSetList[i].PatientStruct);
                    }
                    if (affectedInfoList.Count != 0)
                    {
                        notifyInfo.ChangeStatus = (int)NotifyStatus.Insert;
                        notifyInfo.AffectedStructList = affectedInfoList;
                        notifyInfoList.Add(notifyInfo);
                        Operator_BasicDatabase.Notify(NotifyDestination.Search, NotifyObject.Patient, notifyInfoList, -1);
                        notifyInfo.AffectedStructList.Clear();
                        notifyInfoList.Clear();
                        affectedInfoList.Clear();
                    }
                    #endregion
                }
                else if (GetInstance().PatientSetList.Count < m_maxPatientCountConfig)
                {
                    #region 添加本地集合至最大条数
                    List<Struct_Patient> tempPatientStructList = null; //批量返回
                    // Example: 50 entries with 3 deleted leaves 47, so up to 3 patients are
                    // requested.
                    int lackCountNum = m_maxPatientCountConfig - GetInstance().PatientSetList.Count;
                    // The date comes from the last entry, which exists because the empty case is
                    // handled above.
                    tempPatientStructList = m_patientOpt.SearchPatientBeforeBeginDateTime(lackCountNum, GetInstance().PatientSetList[GetInstance().PatientSetList.Count - 1].PatientStruct.PatientLastModifiedDate);
                    if (tempPatientStructList.Count > 0)
                    {
                        for (int i = 0; i < tempPatientStructList.Count; i++)
                        {
                            Set_Patient patientSet = new Set_Patient();
                            patientSet.PatientStruct = tempPatientStructList[i];
                            patientSet.InitStudySetList(true); //初始化患者的检查集合
                            GetInstance().PatientSetList.Add(patientSet);
                            affectedInfoList.Add(tempPatientStructList[i]);
                        }
                        notifyInfo.ChangeStatus = (int)NotifyStatus.Insert;
                        notifyInfo.AffectedStructList = affectedInfoList;
                        notifyInfoList.Add(notifyInfo);
                        // Top-up patients are announced to the search listeners, not to the
                        // waiting-patients listeners that received the Delete above.
                        Operator_BasicDatabase.Notify(NotifyDestination.Search, NotifyObject.Patient, notifyInfoList, -1);
                        notifyInfo.AffectedStructList.Clear();
                        notifyInfoList.Clear();
                        affectedInfoList.Clear();
                    }
                    #endregion
                }

                #endregion
            }
            catch (Exception e)
            {
                throw new DatabaseException(e.Message);
            }

            return true;
        }
        /// <summary>
        /// Drops the first entry with this auto number from memory only, with no database or backup
        /// change, and sends a Delete notification if one was found. It returns 1 whether or not a
        /// match existed.
        /// </summary>
        public int DeletePatientFromWaitingPatients(int nPatientAutoNumber)
        {

            ArrayList affectedInfoList = new ArrayList();
            ArrayList notifyInfoList = new ArrayList();
            NotifyInfo notifyInfo = new NotifyInfo();

            for(int i = 0;i < GetInstance().PatientSetList.Count; i++)
            {
                if(nPatientAutoNumber == GetInstance().PatientSetList[i].PatientStruct.PatientAutoNumber)
                {
                    affectedInfoList.Add(GetInstance().PatientSetList[i].PatientStruct);
                    GetInstance().PatientSetList.RemoveAt(i);
                    break;
                }
            }

            if (affectedInfoList.Count != 0)
            {
                notifyInfo.ChangeStatus = (int)NotifyStatus.Delete;
                notifyInfo.AffectedStructList = affectedInfoList;
                notifyInfoList.Add(notifyInfo);
                Operator_BasicDatabase.Notify(NotifyDestination.LocalWaitingPatientsSet, NotifyObject.Patient, notifyInfoList, -1);
                notifyInfo.AffectedStructList.Clear();
                notifyInfoList.Clear();
            }
            affectedInfoList.Clear();

            return 1;
        }
        /// <summary>
        /// 模糊读取符合条件的患者信息
        /// </summary>
        /// <param name="searchField"></param>
        /// <param name="searchValue"></param>
        /// <param name="bVague"></param>
        /// <returns>符合条件的患者信息集合</returns>
        private ArrayList SearchPatientStruct(string searchField, string searchValue, bool bVague)
        {
            // Looks up any patient column, passing bVague to GetStringSQLWhereSentence, and
            // returns every matching Struct_Patient from the whole table, with no limit of 50.
            ArrayList patientStructList = new ArrayList();
            string sqlWord = "SELECT * FROM " + TableName.PatientInfo + " WHERE " + Operator_BasicDatabase.GetStringSQLWhereSentence(searchField, searchValue, bVague);
            try
            {
                Operator_DatabaseConnect.DBDataTableExcute(sqlWord);
                for (int i = 0; i < Operator_DatabaseConnect.ResultDataTable.Rows.Count; i++)
                {
                    patientStructList.Add((Struct_Patient)Operator_BasicDatabase.GetStruct(TableName.PatientInfo, Operator_DatabaseConnect.ResultDataTable.Rows[i]));
                }

                Operator_DatabaseConnect.ResultDataTable.Reset();
                return patientStructList;
            }
            catch (Exception e)
            {
                throw new DatabaseException(e.Message);
            }

        }
        /// <summary>
        /// Linear search by auto number. patientSetIndex is written only on a match, so on false it
        /// keeps whatever value the caller passed.
        /// </summary>
        public bool FindPatient(int patientAutoNumber, List<Set_Patient> patientSetList, ref int patientSetIndex)
        {
            for (int i = 0; i < patientSetList.Count; i++)
            {
                if (patientAutoNumber == patientSetList[i].PatientStruct.PatientAutoNumber)
                {
                    patientSetIndex = i;
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 修改患者信息(异常处理写)
        /// </summary>
        /// <param name="newPatientStruct">修改后需要将患者集合中的数据改变为的数据,同时尽量保证此时为最新更改数据</param>
        /// <param name="oldPatientStruct">修改前的患者集合中的数据,如果不涉及到他人时,可以为null</param>
        /// <param name="errorMessage"></param>
        /// <returns></returns>
        public int ModifyPatient(Struct_Patient newPatientStruct, Struct_Patient oldPatientStruct, ref string errorMessage)
        {
            // Return codes: -2 when the patient is not in the waiting list, -3 when the new ID
            // belongs to another patient, 0 when the database update fails, -1 when nothing
            // changed and 1 when the change is saved. errorMessage is set for -2, 0 and -1 but not
            // for -3.
            string result = string.Empty;
            bool bRet = false;
            int patientSetIndex = -1;

            bRet = FindPatient(newPatientStruct.PatientAutoNumber, GetInstance().PatientSetList, ref patientSetIndex);
            if (bRet == false)
            {
                errorMessage = "There is no patient you want to modify!";
                return -2;
            }
            if (bRet == true)
            {
                // The oldPatientStruct argument is always replaced by the cached entry, so the
                // comparison and the memo use the set's copy whatever the caller passed.
                oldPatientStruct = GetInstance().PatientSetList[patientSetIndex].PatientStruct;
            }

            #region  PatientID相同时判断
            Struct_Patient compareStruct = Operator_Patient.FindPatient(newPatientStruct.PatientID);
            if (compareStruct != null)
            {
                // Example: changing a cached ID of A001 to B002 while another patient has B002
                // gives -3. Keeping A001 finds the same patient, the IDs match, and the check
                // passes.
                if (oldPatientStruct.PatientID != compareStruct.PatientID)
                {
                    return -3;
                }
            }
            #endregion

            #region  有变化时修改患者信息
            // Compare lists only the fields that differ; an empty result returns -1 without
            // touching the database.
            List<ModifyFieldValueStruct> changedFieldValueList = oldPatientStruct.Compare(newPatientStruct);
            if (changedFieldValueList.Count != 0)
            {
                //最终修改时间
                ModifyFieldValueStruct lastModifiedDateFieldValue = new ModifyFieldValueStruct();
                DateTime lastModifiedDateTime = DateTime.Now;
                lastModifiedDateFieldValue.ModifiedField = PatientInfoFields.PatientLastModifiedDate;
                lastModifiedDateFieldValue.ModifiedOldValue = oldPatientStruct.PatientLastModifiedDate;
                lastModifiedDateFieldValue.ModifiedNewValue = lastModifiedDateTime;
                // Added after Compare, so this date change is written along with the others and
                // also appears in the memo.
                changedFieldValueList.Add(lastModifiedDateFieldValue);

                try
                {
                    #region 修改数据库并通知修改
                    bRet = false;
                    bRet = m_patientOpt.ModifyPatient(newPatientStruct.PatientAutoNumber, changedFieldValueList);
                    if (bRet == false)
                    {
                        errorMessage = "Modify patient failed!";
                        return 0;
                    }

                    #region 添加修改信息
                    // Example memo: "[timestamp] PatientSex:  changed M to F;
                    // PatientLastModifiedDate:  changed old to new; ", with one entry per change,
                    // stored under the patient's auto number in the backup table.
                    String memo = "[" + lastModifiedDateTime.ToString("yyyy-MM-dd HH:mm:ss") + "] ";
                    for (int i = 0; i < changedFieldValueList.Count; i++)
                    {
                        memo += changedFieldValueList[i].ModifiedField + ":  changed " + changedFieldValueList[i].ModifiedOldValue.ToString()
                                        + " to " + changedFieldValueList[i].ModifiedNewValue.ToString() + "; ";
                    }
                    m_patientBKOpt.AddPatientModifyMemo(oldPatientStruct.PatientAutoNumber, memo);
                    #endregion

                    #endregion

                    #region 更新检查集合
                    //发送消息更新本地界面
                    ArrayList affectedInfoList = new ArrayList();
                    affectedInfoList.Add(newPatientStruct);
                    ArrayList notifyInfoList = new ArrayList();
                    NotifyInfo notifyInfo = new NotifyInfo();
                    notifyInfo.ChangeStatus = (int)NotifyStatus.Update;
                    notifyInfo.AffectedStructList = affectedInfoList;
                    notifyInfoList.Add(notifyInfo);
                    if (bRet == true)
                    {
                        // The cached entry becomes the caller's newPatientStruct object, and
                        // ChangePatientList receives the same save time that was written to the
                        // database.
                        GetInstance().PatientSetList[patientSetIndex].PatientStruct = newPatientStruct;
                        Set_Patient.ChangePatientList(GetInstance().PatientSetList, patientSetIndex, lastModifiedDateTime);

                        Operator_BasicDatabase.Notify(NotifyDestination.LocalWaitingPatientsSet, NotifyObject.Patient, notifyInfoList, -1);
                        //若患者检查结束状态变化，则更新已检查患者集合
                        foreach (ModifyFieldValueStruct modifyfieldValue in changedFieldValueList)
                        {
                            // Fires whenever PatientExamed is among the changes, whatever value it
                            // changed to, and announces the patient as an insert to the
                            // examined-patients set.
                            if (PatientInfoFields.PatientExamed == modifyfieldValue.ModifiedField)
                            {
                                ArrayList examedAffectedInfoList = new ArrayList();
                                examedAffectedInfoList.Add(newPatientStruct);
                                ArrayList examedNotifyInfoList = new ArrayList();
                                NotifyInfo examedNotifyInfo = new NotifyInfo();
                                examedNotifyInfo.ChangeStatus = (int)NotifyStatus.Insert;
                                examedNotifyInfo.AffectedStructList = examedAffectedInfoList;
                                examedNotifyInfoList.Add(examedNotifyInfo);
                                Operator_BasicDatabase.Notify(NotifyDestination.LocalExamedPatientsSet, NotifyObject.Patient, examedNotifyInfoList, -1);
                            }
                        }
                    }
                    #endregion


                }
                catch (Exception e)
                {
                    throw new DatabaseException(e.Message);
                }

                return 1; //传入值与集合中内容不一致
            }
            errorMessage = "Patient info has no change.";
            return -1; //传入值与集合中内容相同
            #endregion
        }
    }
}
