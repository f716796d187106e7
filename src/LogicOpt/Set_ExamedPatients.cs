/*
 * Keeps a single in-memory cache of examined patients from the PatientInfo table and keeps it in
 * step with database inserts, edits and deletes. Each load runs SQL through
 * Operator_DatabaseConnect, reads rows from its shared static ResultDataTable into Set_Patient
 * objects, resets that table, and then sends Insert, Update or Delete notices through
 * Operator_BasicDatabase.Notify. The main list holds the most recently modified patients, capped
 * by the configured display maximum. A separate list holds the results of NormalSearch and sends
 * no notices. Database errors are rethrown as DatabaseException carrying only the original
 * message.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using XBasis;
using ALMEVIO.Basis;
using ALMEVIO.Operate;

namespace ALMEVIO.LogicOpt
{
    /// <summary>
    /// 本地库患者集合类
    /// </summary>
    public class Set_ExamedPatients
    {
        /// <summary>
        /// Created eagerly when the type is first used; together with the private constructor it is
        /// the only instance, so GetInstance() inside this class is always this object.
        /// </summary>
        static Set_ExamedPatients m_patientsSet = new Set_ExamedPatients();

        /// <summary>
        /// Read once, when the single instance is built; it caps the main list in
        /// InitPatientSetList and sets the refill target in DeletePatient.
        /// </summary>
        int m_maxPatientCountConfig = DBINI.GetMaxDisplayPatientNum();
        Operator_Patient m_patientOpt = null;
        Operator_BackupPatient m_patientBKOpt = null;
        /// <summary>
        /// The main cached list, kept most-recently-modified first, and the list the Notify calls
        /// to LocalExamedPatientsSet describe.
        /// </summary>
        private List<Set_Patient> m_patientSetList = null;
        /// <summary>
        /// Stays null until NormalSearch first runs, so ClearNormalListData checks for null before
        /// clearing it.
        /// </summary>
        private List<Set_Patient> m_NormalPatientSetList = null;

        /// <summary>
        /// 构造函数
        /// </summary>
        private Set_ExamedPatients()
        {
            // Only the main list is created here; the normal-search list is built on demand.
            m_patientOpt = new Operator_Patient();
            m_patientBKOpt = new Operator_BackupPatient();

            m_patientSetList = new List<Set_Patient>();
        }

        /// <summary>
        /// 得到本地库患者集合的实例
        /// </summary>
        /// <returns>本地库患者集合类</returns> 
        public static Set_ExamedPatients GetInstance()
        {
            // Every caller gets the same object, so its lists are shared by the whole program.
            return m_patientsSet;
        }

        /// <summary>
        /// 病人类集合
        /// </summary>
        public List<Set_Patient> PatientSetList
        {
            get
            {
                return m_patientSetList;
            }
            set
            {
                // Replaces the list reference outright; later notices and lookups use whatever
                // list is set here.
                m_patientSetList = value;
            }
        }

        /// <summary>
        /// 得到患者集合
        /// </summary>
        /// <param name="dataTable">包括患者数据的数据表</param>
        /// <param name="maxPatientCount">显示的最大每次读取的患者数量</param>
        /// <returns>指定的患者的集合</returns> 
        private List<Set_Patient> GetPatientSetList(DataTable dataTable, int maxPatientCount, ref ArrayList patientStructList)
        {
            // A null patientStructList is replaced with a new one, so callers may pass null and
            // still get the filled list back through the ref parameter.
            if (patientStructList == null)
            {
                patientStructList = new ArrayList();
            }
            // 初始化患者类，添加到患者类集合
            for (int i = 0; i < maxPatientCount; i++)
            {
                Set_Patient patientSet = new Set_Patient();
                // Reads rows 0 to maxPatientCount-1, so maxPatientCount must not exceed the row
                // count of the table.
                patientSet.PatientStruct = (Struct_Patient)Operator_BasicDatabase.GetStruct("PatientInfo", dataTable.Rows[i]);
                // 如果病人生日为datetime.mindate，将其设为datetime.min
                if (Common.GetMinDateTime() == patientSet.PatientStruct.PatientBirthDate)
                {
                    // Maps the database's sentinel birth date to DateTime.MinValue in memory;
                    // AddPatient does the reverse mapping before it writes.
                    patientSet.PatientStruct.PatientBirthDate = DateTime.MinValue;
                }
                patientSet.StudySetList = null;
                // Appends to the field rather than to a new list, so callers clear
                // m_patientSetList first; the returned list is that same field.
                m_patientSetList.Add(patientSet);
                patientStructList.Add(patientSet.PatientStruct);
            }
            // The result table is static and shared, so it is reset once the rows are copied and
            // before any further query runs.
            Operator_DatabaseConnect.ResultDataTable.Reset();

            ArrayList notifyInfoList = new ArrayList();
            NotifyInfo notifyInfo = new NotifyInfo();
            notifyInfo.ChangeStatus = (int)NotifyStatus.Insert;
            notifyInfo.AffectedStructList = patientStructList;
            notifyInfoList.Add(notifyInfo);

            // All loaded patients are announced in one Insert notice before their studies load, so
            // listeners see patients whose StudySetList is still null.
            Operator_BasicDatabase.Notify(NotifyDestination.LocalExamedPatientsSet, NotifyObject.Patient, notifyInfoList, -1);

            //改为患者按顺序加载每个患者的检查
            for (int i = 0; i < m_patientSetList.Count; i++)
            {
                // Studies load one patient at a time, after the notice, in list order.
                m_patientSetList[i].InitStudySetList(true);
            }
            return m_patientSetList;
        }

        /// <summary>
        /// 得到患者集合
        /// </summary> 
        public void InitPatientSetList()
        {
            // Most recently modified patients come first, so the cap below keeps the newest ones.
            string szSQL = "SELECT * FROM PatientInfo WHERE PatientExamed = True  ORDER BY PatientLastModifiedDate DESC";
            try
            {
                Operator_DatabaseConnect.DBDataTableExcute(szSQL);
                int patientCount = Operator_DatabaseConnect.ResultDataTable.Rows.Count;
                // With 250 matching rows and a configured maximum of 100, patientCount becomes 100
                // and rows 0 to 99 are loaded.
                if (m_maxPatientCountConfig < patientCount)
                {
                    patientCount = m_maxPatientCountConfig;
                }

                ArrayList patientStructList = new ArrayList();
                if (m_patientsSet != null)
                {
                    // Emptied here because GetPatientSetList appends to this same list.
                    m_patientSetList.Clear();
                }
                m_patientSetList = GetPatientSetList(Operator_DatabaseConnect.ResultDataTable, patientCount, ref patientStructList);
                Operator_DatabaseConnect.ResultDataTable.Reset();
            }
            catch (Exception ex)
            {
                // Only the message text is kept in the new DatabaseException.
                throw new DatabaseException(ex.Message);
            }
        }

        /// <summary>
        /// 查询字符串拼接
        /// </summary>
        /// <param name="nIndex">查询选项Index</param>
        /// <param name="szSearchValue">值</param>
        /// <param name="dtBegin">查询开始时间</param>
        /// <param name="dtEnd">查询结束时间</param>
        /// <returns></returns>
        public string GetSearchString(int nIndex, string szSearchValue, DateTime dtBegin, DateTime dtEnd)
        {
            // Turns a filter choice into a WHERE fragment: 0 and 1 match name or ID, 2 to 6 filter
            // by creation date, 7 and 8 add a reserve-flag test to today's range, and 9 to 11
            // match sex; an unknown index gives an empty string.
            string szSearchCondition = string.Empty;
            string szSentence = string.Empty;
            switch (nIndex)
            {
                case 0:
                    {
                        // An empty search value gives an empty string, not a condition that
                        // matches everything.
                        if (string.IsNullOrEmpty(szSearchValue))
                        {
                            return string.Empty;
                        }
                        szSentence = "PatientName";
                        // Name and ID pass true as the third argument, the bVague flag that
                        // SearchPatientStruct describes as fuzzy matching; the exact-value filters
                        // below pass false.
                        szSearchCondition = Operator_BasicDatabase.GetStringSQLWhereSentence(szSentence, szSearchValue, true);
                    }
                    break;
                case 1:
                    {
                        if (string.IsNullOrEmpty(szSearchValue))
                        {
                            return string.Empty;
                        }
                        szSentence = "PatientID";
                        szSearchCondition = Operator_BasicDatabase.GetStringSQLWhereSentence(szSentence, szSearchValue, true);
                    }
                    break;
                case 2:
                    {
                        DateTime nowTime = System.DateTime.Now;
                        // Midnight at the start of the current day; the range runs from then until
                        // now.
                        DateTime today = new DateTime(nowTime.Year, nowTime.Month, nowTime.Day, 0, 0, 0);
                        szSentence = "PatientCreateDate";
                        szSearchCondition = Operator_BasicDatabase.GetSQLWhereSentence(szSentence, nowTime, today);
                    }
                    break;
                case 3:
                    {
                        DateTime nowTime = System.DateTime.Now;
                        TimeSpan nTs = new TimeSpan(3, 0, 0, 0);
                        // A rolling window: at 15:00, three days back is 15:00 three days earlier,
                        // not midnight.
                        DateTime timerecentDay = nowTime - nTs;
                        szSentence = "PatientCreateDate";
                        szSearchCondition = Operator_BasicDatabase.GetSQLWhereSentence(szSentence, nowTime, timerecentDay);
                    }
                    break;
                case 4:
                    {
                        DateTime nowTime = System.DateTime.Now;
                        TimeSpan nTs = new TimeSpan(7, 0, 0, 0);
                        DateTime timerecentWeek = nowTime - nTs;
                        szSentence = "PatientCreateDate";
                        szSearchCondition = Operator_BasicDatabase.GetSQLWhereSentence(szSentence, nowTime, timerecentWeek);
                    }
                    break;
                case 5:
                    {
                        DateTime nowTime = System.DateTime.Now;
                        TimeSpan nTs = new TimeSpan(30, 0, 0, 0);
                        DateTime timerecentMonth = nowTime - nTs;
                        szSentence = "PatientCreateDate";
                        szSearchCondition = Operator_BasicDatabase.GetSQLWhereSentence(szSentence, nowTime, timerecentMonth);
                    }
                    break;
                case 6:
                    {
                        // A range whose end is not after its start gives an empty string.
                        if (dtEnd <= dtBegin)
                        {
                            return string.Empty;
                        }
                        szSentence = "PatientCreateDate";
                        // As in the other date cases, the later time is passed before the earlier
                        // one.
                        szSearchCondition = Operator_BasicDatabase.GetSQLWhereSentence(szSentence, dtEnd, dtBegin);
                    }
                    break;
                case 7:
                    {
                        DateTime nowTime = System.DateTime.Now;
                        DateTime today = new DateTime(nowTime.Year, nowTime.Month, nowTime.Day, 0, 0, 0);
                        szSentence = "PatientCreateDate";
                        string szDateSentence = string.Empty;
                        szDateSentence = Operator_BasicDatabase.GetSQLWhereSentence(szSentence, nowTime, today);

                        string szValue = "False";
                        szSentence = "PatientReserve1";
                        string szQuerySentence = string.Empty;
                        szQuerySentence = Operator_BasicDatabase.GetStringSQLWhereSentence(szSentence, szValue, false);
                        // Matches records whose PatientReserve1 equals the text "False" and that
                        // were created today.
                        szSearchCondition = szQuerySentence + " AND " + szDateSentence;
                    }
                    break;
                case 8:
                    {
                        DateTime nowTime = System.DateTime.Now;
                        DateTime today = new DateTime(nowTime.Year, nowTime.Month, nowTime.Day, 0, 0, 0);
                        szSentence = "PatientCreateDate";
                        string szDateSentence = string.Empty;
                        szDateSentence = Operator_BasicDatabase.GetSQLWhereSentence(szSentence, nowTime, today);

                        string szValue = "False";
                        szSentence = "PatientReserve2";
                        string szQuerySentence = string.Empty;
                        szQuerySentence = Operator_BasicDatabase.GetStringSQLWhereSentence(szSentence, szValue, false);
                        // Same as case 7 but tests PatientReserve2.
                        szSearchCondition = szQuerySentence + " AND " + szDateSentence;

                    }
                    break;
                case 9:
                    {
                        string szValue = "M";
                        szSentence = "PatientSex";
                        // Cases 9 to 11 match PatientSex exactly against "M", "F" or "O".
                        szSearchCondition = Operator_BasicDatabase.GetStringSQLWhereSentence(szSentence, szValue, false);
                        break;
                    }
                case 10:
                    {
                        string szValue = "F";
                        szSentence = "PatientSex";
                        szSearchCondition = Operator_BasicDatabase.GetStringSQLWhereSentence(szSentence, szValue, false);
                    }
                    break;
                case 11:
                    {
                        string szValue = "O";
                        szSentence = "PatientSex";
                        szSearchCondition = Operator_BasicDatabase.GetStringSQLWhereSentence(szSentence, szValue, false);
                    }
                    break;
                default:
                    // Leaves szSearchCondition empty.
                    break;
            }
            return szSearchCondition;
        }

        /// <summary>
        /// 得到患者集合
        /// </summary>
        /// <param name="dataTable">包括患者数据的数据表</param>
        /// <param name="maxPatientCount">显示的最大每次读取的患者数量</param>
        /// <returns>指定的患者的集合</returns> 
        private List<Set_Patient> GetNormalPatientSetList(DataTable dataTable, int maxPatientCount)
        {
            // 初始化患者类，添加到患者类集合
            for (int i = 0; i < maxPatientCount; i++)
            {
                Set_Patient patientSet = new Set_Patient();
                patientSet.PatientStruct = (Struct_Patient)Operator_BasicDatabase.GetStruct("PatientInfo", dataTable.Rows[i]);
                // 如果病人生日为datetime.mindate，将其设为datetime.min
                if (Common.GetMinDateTime() == patientSet.PatientStruct.PatientBirthDate)
                {
                    patientSet.PatientStruct.PatientBirthDate = DateTime.MinValue;
                }
                patientSet.StudySetList = null;
                m_NormalPatientSetList.Add(patientSet);
            }
            Operator_DatabaseConnect.ResultDataTable.Reset();

            //改为患者按顺序加载每个患者的检查
            for (int i = 0; i < m_NormalPatientSetList.Count; i++)
            {
                m_NormalPatientSetList[i].InitStudySetList(false);
            }
            return m_NormalPatientSetList;
        }

        /// <summary>
        /// 按条件搜索患者
        /// </summary>
        /// <param name="szSerachCondition">搜索条件</param>
        /// <returns>按搜索条件返回结果</returns>
        public List<Set_Patient> NormalSearch(string szSerachCondition)
        {
            // Results go to the separate normal-search list, so the main cache and its listeners
            // are left alone; no cap applies here.
            if (m_NormalPatientSetList != null)
            {
                m_NormalPatientSetList.Clear();
            }
            m_NormalPatientSetList = new List<Set_Patient>();
            // The condition is joined after PatientExamed = True with And, so it must be a ready
            // WHERE fragment like those GetSearchString returns; newest-created patients come
            // first.
            string szSQL = "SELECT * FROM PatientInfo WHERE PatientExamed = True And " + szSerachCondition + " ORDER BY PatientCreateDate DESC";
            try
            {
                Operator_DatabaseConnect.ResultDataTable.Reset();
                Operator_DatabaseConnect.DBDataTableExcute(szSQL);
                int patientCount = Operator_DatabaseConnect.ResultDataTable.Rows.Count;

                // Loads studies with InitStudySetList(false), unlike the main list, and sends no
                // Insert notice.
                m_NormalPatientSetList = GetNormalPatientSetList(Operator_DatabaseConnect.ResultDataTable, patientCount);
                Operator_DatabaseConnect.ResultDataTable.Reset();
            }
            catch (Exception ex)
            {
                throw (new DatabaseException(ex.Message));
            }
            return m_NormalPatientSetList;

        }

        /// <summary>
        /// 清空普通查询患者列表
        /// </summary>
        public void ClearNormalListData()
        {
            // Empties the list only; the reference is kept for the next NormalSearch.
            if (m_NormalPatientSetList != null)
            {
                m_NormalPatientSetList.Clear();
            }
        }
        /// <summary>
        /// 按条件搜索患者
        /// </summary>
        /// <param name="szSerachCondition">搜索条件</param>
        public void Search(string szSerachCondition)
        {
            // Replaces the main cache with search results, without the display cap, ordered
            // newest-modified first.
            if (m_patientSetList != null)
            {
                m_patientSetList.Clear();
            }
            // Sends a notice with no struct list and a final argument of 1 before the new results
            // load.
            Operator_BasicDatabase.Notify(NotifyDestination.LocalExamedPatientsSet, NotifyObject.Patient, null, 1);
            m_patientSetList = new List<Set_Patient>();
            string szSQL = "SELECT * FROM PatientInfo WHERE PatientExamed = True And " + szSerachCondition + " ORDER BY PatientLastModifiedDate DESC";
            try
            {
                Operator_DatabaseConnect.ResultDataTable.Reset();
                Operator_DatabaseConnect.DBDataTableExcute(szSQL);
                int patientCount = Operator_DatabaseConnect.ResultDataTable.Rows.Count;

                ArrayList patientStructList = new ArrayList();
                // Sends the Insert notice for all matches and then loads each patient's studies.
                m_patientSetList = GetPatientSetList(Operator_DatabaseConnect.ResultDataTable, patientCount, ref patientStructList);
                Operator_DatabaseConnect.ResultDataTable.Reset();

            }
            catch (Exception ex)
            {
                throw (new DatabaseException(ex.Message));
            }

        }

        /// <summary>
        /// 插入影像患者。
        /// </summary>
        /// <param name="szPatientID">患者ID。</param>
        /// <param name="errorMessage">出错信息。</param>
        /// <returns>插入的患者。</returns>
        public Set_Patient AddPatientFromLocalDB(string szPatientID, ref string errorMessage)
        {
            // Looks up one patient by exact ID and adds it to the end of the main list; returns
            // null when nothing matches, and errorMessage is left unchanged.
            Set_Patient addPatient = new Set_Patient();
            try
            {
                // This lookup does not filter on PatientExamed.
                string szSQL = "SELECT * FROM PatientInfo WHERE " + Operator_BasicDatabase.GetStringSQLWhereSentence("PatientID", szPatientID, false);

                Operator_DatabaseConnect.ResultDataTable.Reset();
                Operator_DatabaseConnect.DBDataTableExcute(szSQL);
                int dbPatientNum = Operator_DatabaseConnect.ResultDataTable.Rows.Count;
                if (dbPatientNum <= 0)
                {
                    return null;
                }

                if (m_maxPatientCountConfig < dbPatientNum)
                {
                    dbPatientNum = m_maxPatientCountConfig;
                }

                // Only the first matching row is used.
                addPatient.PatientStruct = (Struct_Patient)Operator_BasicDatabase.GetStruct("PatientInfo", Operator_DatabaseConnect.ResultDataTable.Rows[0]);
                if (Common.GetMinDateTime() == addPatient.PatientStruct.PatientBirthDate)
                {
                    addPatient.PatientStruct.PatientBirthDate = DateTime.MinValue;
                }
                addPatient.StudySetList = null;
                // Appended at the end, after the existing cached patients.
                m_patientSetList.Add(addPatient);

                ArrayList structList = new ArrayList();
                structList.Add(addPatient.PatientStruct);

                Operator_DatabaseConnect.ResultDataTable.Reset();

                ArrayList notifyInfoList = new ArrayList();
                NotifyInfo notifyInfo = new NotifyInfo();
                notifyInfo.ChangeStatus = (int)NotifyStatus.Insert;
                notifyInfo.AffectedStructList = structList;
                notifyInfoList.Add(notifyInfo);

                // The single-patient Insert notice is sent before its studies load.
                Operator_BasicDatabase.Notify(NotifyDestination.LocalExamedPatientsSet, NotifyObject.Patient, notifyInfoList, -1);

                addPatient.InitStudySetList(true);
            }
            catch (Exception ex)
            {
                throw (new DatabaseException(ex.Message));
            }
            return addPatient;
        }

        /// <summary>
        /// 插入患者
        /// </summary>
        /// <param name="addPatientStruct">待插入的患者</param>
        /// <param name="nErrorCode">错误码.1:正常,0:操作失败，-1:患者已经存在</param>
        /// <param name="errorMessage">出错信息。</param>
        /// <returns>插入后的患者</returns> 
        public Set_Patient AddPatient(Struct_Patient addPatientStruct, ref int nErrorCode, ref string errorMessage)
        {
            // nErrorCode is -1 if the ID already exists, 0 if the insert fails, and 1 on success;
            // the returned Set_Patient is null except on success.
            Set_Patient patientSet = null;
            bool bIsOpt = false;
            nErrorCode = 0;
            // The duplicate check runs against the database, not only the cache.
            if (Operator_Patient.PatientIsExist(addPatientStruct.PatientID))
            {
                String szLanguage = SystemINI.GetLanguage();
                // The message language follows SystemINI; any setting other than "zh-CN" gets the
                // English text.
                if (szLanguage == "zh-CN")
                {
                    errorMessage = "患者ID:" + addPatientStruct.PatientID + " 已经存在!";
                }
                else
                {
                    errorMessage = "Patient ID:" + addPatientStruct.PatientID + " already exists!";
                }

                nErrorCode = -1;
                return patientSet;
            }
            else
            {
                try
                {
                    // Converts an in-memory minimum birth date to the stored sentinel before
                    // writing.
                    if (Common.IsMinDateTime(addPatientStruct.PatientBirthDate))
                    {
                        addPatientStruct.PatientBirthDate = Common.GetMinDateTime();
                    }

                    // Every patient added here is marked examed, so it matches the PatientExamed =
                    // True queries.
                    addPatientStruct.PatientExamed = true;
                    bIsOpt = m_patientOpt.AddPatient(addPatientStruct);
                    if (!bIsOpt)
                    {
                        nErrorCode = 0;
                        return patientSet;
                    }
                    // The new auto number and path come from the operator after a successful
                    // insert; PatientLastModifiedDate is set only on the in-memory struct.
                    addPatientStruct.PatientAutoNumber = m_patientOpt.PatientAutoNumberList[0];
                    addPatientStruct.PatientPathName = m_patientOpt.PatientPathName;
                    addPatientStruct.PatientLastModifiedDate = System.DateTime.Now;


                    // A copy of the patient goes to the backup store, with an empty modify memo
                    // and not marked deleted.
                    Struct_BackupPatient backupPatientStruct = new Struct_BackupPatient();
                    backupPatientStruct.PatientID = addPatientStruct.PatientID;
                    backupPatientStruct.PatientAutoNumber = addPatientStruct.PatientAutoNumber;
                    backupPatientStruct.PatientName = addPatientStruct.PatientName;

                    if (Common.IsMinDateTime(addPatientStruct.PatientBirthDate))
                    {
                        backupPatientStruct.PatientBirthDate = Common.GetMinDateTime();
                    }
                    else
                    {
                        backupPatientStruct.PatientBirthDate = addPatientStruct.PatientBirthDate;
                    }
                    backupPatientStruct.PatientSex = addPatientStruct.PatientSex;
                    backupPatientStruct.PatientOtherIDs = addPatientStruct.PatientOtherIDs;
                    backupPatientStruct.PatientOtherNames = addPatientStruct.PatientOtherNames;
                    backupPatientStruct.PatientPathName = addPatientStruct.PatientPathName;
                    backupPatientStruct.PatientStatus = addPatientStruct.PatientStatus;
                    backupPatientStruct.PatientCreateDate = addPatientStruct.PatientCreateDate;
                    backupPatientStruct.PatientEthnicGroup = addPatientStruct.PatientEthnicGroup;
                    backupPatientStruct.PatientComments = addPatientStruct.PatientComments;
                    backupPatientStruct.PatientModifyMemo = string.Empty;
                    backupPatientStruct.PatientIsDeleted = false;
                    backupPatientStruct.PatientReserve1 = addPatientStruct.PatientReserve1;
                    backupPatientStruct.PatientReserve2 = addPatientStruct.PatientReserve2;
                    backupPatientStruct.PatientReserve3 = addPatientStruct.PatientReserve3;
                    backupPatientStruct.PatientReserve4 = addPatientStruct.PatientReserve4;
                    backupPatientStruct.PatientReserve5 = addPatientStruct.PatientReserve5;
                    backupPatientStruct.PatientReserveInt1 = addPatientStruct.PatientReserveInt1;
                    backupPatientStruct.PatientReserveInt2 = addPatientStruct.PatientReserveInt2;
                    backupPatientStruct.PatientReserveInt3 = addPatientStruct.PatientReserveInt3;

                    bIsOpt = m_patientBKOpt.AddPatient(backupPatientStruct);

                    patientSet = new Set_Patient();
                    patientSet.PatientStruct = addPatientStruct;
                    // Inserted at index 0 to match the newest-modified-first order of the main
                    // list.
                    m_patientSetList.Insert(0, patientSet);

                    ArrayList structList = new ArrayList();
                    structList.Insert(0, addPatientStruct);

                    ArrayList notifyInfoList = new ArrayList();
                    NotifyInfo notifyInfo = new NotifyInfo();
                    notifyInfo.ChangeStatus = (int)NotifyStatus.Insert;
                    notifyInfo.AffectedStructList = structList;
                    notifyInfoList.Add(notifyInfo);
                    Operator_BasicDatabase.Notify(NotifyDestination.LocalExamedPatientsSet, NotifyObject.Patient, notifyInfoList, -1);

                    // The notice lists are cleared after Notify returns, so a handler that keeps
                    // AffectedStructList will later find it empty.
                    structList.Clear();
                    notifyInfoList.Clear();
                }
                catch (Exception ex)
                {
                    throw (new DatabaseException(ex.Message));
                }
                // Reached only after a successful insert.
                nErrorCode = 1;
                return patientSet;
            }
        }

        /// <summary>
        /// 删除患者
        /// </summary>
        /// <param name="listPatientAutoNumber">待删除的患者号的集合。</param>
        /// <returns>删除是否成功</returns> 
        public bool DeletePatient(List<int> listPatientAutoNumber)
        {
            // Returns false if the database delete fails; otherwise it updates the backup store,
            // removes the patients from the cache, notifies, and tops the cache back up.
            try
            {
                bool bIsOpt = false; ;
                bIsOpt = m_patientOpt.DeletePatient(listPatientAutoNumber);
                if (!bIsOpt)
                {
                    return false;
                }

                for (int i = 0; i < m_patientOpt.PatientAutoNumberList.Count; i++)
                {
                    // Each deleted auto number is marked deleted in the backup store, not removed
                    // from it.
                    m_patientBKOpt.SetPatientDeleted(listPatientAutoNumber[i]);
                }
                
                ArrayList structList = new ArrayList();
                for (int j = 0; j < listPatientAutoNumber.Count; j++)
                {
                    // For each auto number only the first matching cached patient is removed;
                    // numbers that are not cached are skipped.
                    for (int i = 0; i < Set_ExamedPatients.GetInstance().PatientSetList.Count; i++)
                    {
                        if (listPatientAutoNumber[j] == Set_ExamedPatients.GetInstance().PatientSetList[i].PatientStruct.PatientAutoNumber)
                        {
                            structList.Add(Set_ExamedPatients.GetInstance().PatientSetList[i].PatientStruct);
                            Set_ExamedPatients.GetInstance().PatientSetList.RemoveAt(i);
                            break;
                        }
                    }
                }

                ArrayList notifyInfoList = new ArrayList();
                NotifyInfo notifyInfo = new NotifyInfo();
                if (structList.Count != 0)
                {
                    notifyInfo.ChangeStatus = (int)NotifyStatus.Delete;
                    notifyInfo.AffectedStructList = structList;
                    notifyInfoList.Add(notifyInfo);
                    Operator_BasicDatabase.Notify(NotifyDestination.LocalExamedPatientsSet, NotifyObject.Patient, notifyInfoList, -1);
                    // AffectedStructList is the same object as structList, so this also empties
                    // structList.
                    notifyInfo.AffectedStructList.Clear();
                    notifyInfoList.Clear();
                }
                structList.Clear();

                // An empty cache is reloaded in full; InitPatientSetList sends its own Insert
                // notice, and the reloaded patients are then also announced to the Search
                // destination.
                if (Set_ExamedPatients.GetInstance().PatientSetList.Count == 0)
                {
                    InitPatientSetList();
                    for (int i = 0; i < Set_ExamedPatients.GetInstance().PatientSetList.Count; i++)
                    {
                        structList.Add(Set_ExamedPatients.GetInstance().PatientSetList[i].PatientStruct);
                    }
                    if (structList.Count != 0)
                    {
                        notifyInfo.ChangeStatus = (int)NotifyStatus.Insert;
                        notifyInfo.AffectedStructList = structList;
                        notifyInfoList.Add(notifyInfo);
                        Operator_BasicDatabase.Notify(NotifyDestination.Search, NotifyObject.Patient, notifyInfoList, -1);
                        notifyInfo.AffectedStructList.Clear();
                        notifyInfoList.Clear();
                        structList.Clear();
                    }
                }
                else if (Set_ExamedPatients.GetInstance().PatientSetList.Count < m_maxPatientCountConfig)
                {
                    List<Struct_Patient> listPatientStruct = null;
                    // With a maximum of 100 and 97 patients left after deleting 3, num is 3.
                    int num = m_maxPatientCountConfig - Set_ExamedPatients.GetInstance().PatientSetList.Count;
                    // Fetches patients modified before the last cached one, which is the oldest
                    // because of the list order, so the refill continues the list.
                    listPatientStruct = m_patientOpt.SearchPatientBeforeBeginDateTime(num, Set_ExamedPatients.GetInstance().PatientSetList[Set_ExamedPatients.GetInstance().PatientSetList.Count - 1].PatientStruct.PatientLastModifiedDate);
                    if (listPatientStruct.Count != 0)
                    {
                        for (int i = 0; i < listPatientStruct.Count; i++)
                        {
                            Set_Patient addPatient = new Set_Patient();
                            addPatient.PatientStruct = listPatientStruct[i];
                            // Studies for each refilled patient load before the patient is
                            // appended and announced.
                            addPatient.InitStudySetList(true);
                            Set_ExamedPatients.GetInstance().PatientSetList.Add(addPatient);
                            structList.Add(listPatientStruct[i]);
                        }
                        notifyInfo.ChangeStatus = (int)NotifyStatus.Insert;
                        notifyInfo.AffectedStructList = structList;
                        notifyInfoList.Add(notifyInfo);
                        Operator_BasicDatabase.Notify(NotifyDestination.Search, NotifyObject.Patient, notifyInfoList, -1);
                        notifyInfo.AffectedStructList.Clear();
                        notifyInfoList.Clear();
                        structList.Clear();
                    }
                }
            }
            catch (Exception ex)
            {
                throw (new DatabaseException(ex.Message));
            }
            return true;
        }

        /// <summary>
        /// 查询病人
        /// </summary>
        /// <param name="searchField">查询字段名称</param>
        /// <param name="searchValue">查询字段的值</param>
        /// <param name="bVague">查询字段的值是否维模糊查询，true-模糊查询，false-非模糊查询</param>
        /// <returns>查询到的匹配患者信息的集合</returns>
        private ArrayList SearchPatientStruct(string searchField, string searchValue, bool bVague)
        {
            // Returns raw structs for every matching row with no birth-date mapping and no cache
            // change; the shared result table is reset afterward.
            ArrayList patientStructList = new ArrayList();
            string szGetTableSQL = "SELECT * FROM PatientInfo WHERE " + Operator_BasicDatabase.GetStringSQLWhereSentence(searchField, searchValue, bVague);
            try
            {
                Operator_DatabaseConnect.DBDataTableExcute(szGetTableSQL);
                for (int i = 0; i < Operator_DatabaseConnect.ResultDataTable.Rows.Count; i++)
                {
                    patientStructList.Add((Struct_Patient)Operator_BasicDatabase.GetStruct("PatientInfo", Operator_DatabaseConnect.ResultDataTable.Rows[i]));
                }
                Operator_DatabaseConnect.ResultDataTable.Reset();
            }
            catch (Exception ex)
            {
                throw (new DatabaseException(ex.Message));
            }
            return patientStructList;
        }

        /// <summary>
        /// 找到与输入的自动号相同的病人码
        /// </summary>
        /// <param name="patientAutoNumber">输入的自动号</param>
        /// <param name="patientSetList">病人类集合</param>
        /// <param name="patientSetIndex">病人在病人类集合中的位置</param>
        /// <returns>找到返回true,否则返回false</returns>
        public bool FindPatient(int patientAutoNumber, List<Set_Patient> patientSetList, ref int patientSetIndex)
        {
            // Linear scan; the first match wins, and patientSetIndex is left unchanged when
            // nothing matches.
            for (int i = 0; i < patientSetList.Count; i++)
            {
                // 找到与输入的自动号相同的病人码
                if (patientAutoNumber == patientSetList[i].PatientStruct.PatientAutoNumber)
                {
                    patientSetIndex = i;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 找到与输入的病人ID相同的病人码
        /// </summary>
        /// <param name="szPatientID">输入的病人ID</param>
        /// <param name="patientSetList">病人类集合</param>
        /// <param name="patientSetIndex">病人在病人类集合中的位置</param>
        /// <param name="bIsDBExited">PatientSetList中不存在该病人，数据库中是否存在</param>
        /// <returns>找到返回true,否则返回false</returns>
        public bool FindPatient(string szPatientID, List<Set_Patient> patientSetList,
            ref int patientSetIndex, ref bool bIsDBExited)
        {
            for (int i = 0; i < patientSetList.Count; i++)
            {
                // 找到与输入的病人ID相同的病人码
                if (szPatientID.ToLower() == patientSetList[i].PatientStruct.PatientID.ToLower())
                {
                    patientSetIndex = i;
                    bIsDBExited = true;
                    return true;
                }
            }
            // Checked only when the cache has no match; bIsDBExited then tells whether the ID
            // exists in the database.
            bIsDBExited = Operator_Patient.PatientIsExist(szPatientID);
            return false;
        }

        /// <summary>
        /// 更改病人信息。
        /// </summary>
        /// <param name="newPatientStruct">改后的病人信息。</param>
        /// <param name="oldPatientStruct">改前的病人信息。</param>
        /// <param name="errorMessage">出错信息。</param>
        /// <returns>-3:要更新的ID在数据库中存在;-2:没有你想要更改的患者;-1:患者信息没有改变;0:操作失败;1:操作成功。</returns> 
        public int ModifyPatient(Struct_Patient newPatientStruct, Struct_Patient oldPatientStruct, ref string errorMessage)
        {
            // Returns -2 if the patient is not cached, -3 if the new ID belongs to another record,
            // -1 if nothing changed, 0 if the write fails, and 1 on success.
            bool bIsOpt = false;
            int patientSetIndex = -1;
            bIsOpt = FindPatient(newPatientStruct.PatientAutoNumber, Set_ExamedPatients.GetInstance().PatientSetList, ref patientSetIndex);
            if (!bIsOpt)
            {
                errorMessage = "There is no patient you want to modify!";
                return -2;
            }

            // The oldPatientStruct argument is replaced by the cached struct, so changes are
            // measured against the in-memory copy.
            oldPatientStruct = Set_ExamedPatients.GetInstance().PatientSetList[patientSetIndex].PatientStruct;
            Struct_Patient patientStructTemp = Operator_Patient.FindPatient(newPatientStruct.PatientID);
            if (patientStructTemp != null)
            {
                // When the ID is unchanged, the lookup finds this same patient and the test
                // passes.
                if (oldPatientStruct.PatientID != patientStructTemp.PatientID)
                {
                    return -3;
                }
            }

            // Compare yields one entry per changed field; an empty list ends the method with -1
            // before any write.
            List<ModifyFieldValueStruct> listFieldWithModifiedValue = oldPatientStruct.Compare(newPatientStruct);
            if (listFieldWithModifiedValue.Count != 0)
            {
                ModifyFieldValueStruct modifyFieldValueStruct = new ModifyFieldValueStruct();
                DateTime dtModify = System.DateTime.Now;
                // The last-modified time is written together with the changed fields, using the
                // same time as the memo.
                modifyFieldValueStruct.ModifiedField = "PatientLastModifiedDate";
                modifyFieldValueStruct.ModifiedOldValue = oldPatientStruct.PatientLastModifiedDate;
                modifyFieldValueStruct.ModifiedNewValue = dtModify;
                listFieldWithModifiedValue.Add(modifyFieldValueStruct);

                try
                {
                    bIsOpt = m_patientOpt.ModifyPatient(newPatientStruct.PatientAutoNumber, listFieldWithModifiedValue);
                    if (!bIsOpt)
                    {
                        errorMessage = "Modify patient failed!";
                        return 0;
                    }

                    // A memo looks like "[2024-01-02 03:04:05] PatientName:  changed A to B; ",
                    // with one "changed" clause for each field, including PatientLastModifiedDate.
                    string modifyMemo = "[" + dtModify.ToString("yyyy-MM-dd HH:mm:ss") + "] ";
                    for (int i = 0; i < listFieldWithModifiedValue.Count; i++)
                    {
                        modifyMemo += listFieldWithModifiedValue[i].ModifiedField + ":  changed " + listFieldWithModifiedValue[i].ModifiedOldValue.ToString() + " to "
                            + listFieldWithModifiedValue[i].ModifiedNewValue.ToString() + "; ";

                    }
                    m_patientBKOpt.AddPatientModifyMemo(oldPatientStruct.PatientAutoNumber, modifyMemo);

                    ArrayList oldStructList = new ArrayList();
                    oldStructList.Add(newPatientStruct);

                    ArrayList notifyInfoList = new ArrayList();

                    NotifyInfo notifyInfo = new NotifyInfo();
                    notifyInfo.ChangeStatus = (int)NotifyStatus.Update;
                    notifyInfo.AffectedStructList = oldStructList;
                    notifyInfoList.Add(notifyInfo);

                    if (bIsOpt)
                    {
                        // The cache takes the caller's new struct once the database write has
                        // succeeded.
                        Set_ExamedPatients.GetInstance().PatientSetList[patientSetIndex].PatientStruct = newPatientStruct;
                        // Set_Patient.ChangePatientList receives the list, the patient's index and
                        // the modification time before the Update notice is sent.
                        Set_Patient.ChangePatientList(Set_ExamedPatients.GetInstance().PatientSetList, patientSetIndex, dtModify);

                        Operator_BasicDatabase.Notify(NotifyDestination.LocalExamedPatientsSet, NotifyObject.Patient, notifyInfoList, -1);
                    }
                }
                catch (Exception ex)
                {
                    throw (new DatabaseException(ex.Message));
                }
                return 1;
            }
            else
            {
                errorMessage = "Patient info has no change.";
                return -1;
            }
        }
    }
} // namespace ALMEVIO.LogicOpt
