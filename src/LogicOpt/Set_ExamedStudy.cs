/*
 * Keeps one shared in-memory list of examined studies (StudyInfo rows whose StudyStatus is
 * 'Inspected') and keeps it matched to the database. Add, modify and delete methods write through
 * Operator_Study, then write a mirrored record or a change memo through Operator_BackupStudy.
 * After that they patch the list and send a notification to LocalExamedPatientsSet so listeners
 * can refresh. The search methods clear the list, announce the reset and rebuild the list from a
 * WHERE fragment that the caller supplies, often one built by GetSearchString. Every query passes
 * through the static Operator_DatabaseConnect.ResultDataTable, so each method reads its rows out
 * of that table before it resets the table or runs another query.
 */
using Foundation.Logger;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using XBasis;
using ALMEVIO.Basis;
using ALMEVIO.Operate;

namespace ALMEVIO.LogicOpt
{
    /// <summary>
    /// Instances come only from GetInstance, because the constructor is private. Several methods
    /// reach the list through GetInstance().StudySetList, which is this same object.
    /// </summary>
    public class Set_ExamedStudy
    {
        #region Instance
        /// <summary>
        /// Created eagerly by the static initializer on first use of the class. The field
        /// initializers below therefore run once, including the call to
        /// DBINI.GetMaxDisplayPatientNum, and they run before the constructor body.
        /// </summary>
        private static Set_ExamedStudy m_studySet = new Set_ExamedStudy();

        /// <summary>
        /// 获取实例
        /// </summary>
        public static Set_ExamedStudy GetInstance()
        {
            // Returns the same object on every call, so all callers share one study list and one
            // pair of operators.
            return m_studySet;
        }
        #endregion

        #region Member

        private Struct_Study m_studyStruct = null;
        /// <summary>
        /// Read once, when the singleton is built. InitStudySetList and AddStudyFromLocalDB clamp
        /// their row counts to it, and DeleteStudy tops the list back up to this size. Search,
        /// NewSearch, Relevant_Search and NormalSearch load every matching row without applying it.
        /// </summary>
        private int m_maxPatientCountConfig = DBINI.GetMaxDisplayPatientNum();
        /// <summary>
        /// Performs the primary-table writes. After NewAddStudy it also holds PatientAutoNumberList
        /// and PatientPathName for the row it just inserted, and the add methods read those values
        /// back.
        /// </summary>
        private Operator_Study m_studyOpt = null;
        /// <summary>
        /// Writes the mirrored backup rows, appends modify memos and sets the deleted flag. The
        /// primary table is not touched through this field.
        /// </summary>
        private Operator_BackupStudy m_studyBKOpt = null;
        /// <summary>
        /// The live list, with the most recently modified study first when it is loaded by
        /// InitStudySetList. The constructor makes it non-null, and the methods that index or
        /// insert into it rely on that, so assigning null through the setter makes them throw.
        /// </summary>
        private List<Set_Study> m_studySetList = null;
        /// <summary>
        /// Separate result list for NormalSearch. It stays null until the first NormalSearch call,
        /// and no other method reads it.
        /// </summary>
        private List<Set_Study> m_NormalStudySetList = null;

        /// <summary>
        /// 获取／设置当前检查
        /// </summary>
        public List<Set_Study> StudySetList
        {
            get { return this.m_studySetList; }
            // Replaces only the reference. Code that fetched the old list keeps the old object,
            // and the next Init or search clears that old object before the field is swapped.
            set { this.m_studySetList = value; }
        }

        #endregion 

        #region 构造

        /// <summary>
        /// 构造函数
        /// </summary>
        private Set_ExamedStudy()
        {
            // Created here so that AddNewStudy, AddStudy and AddStudyFromLocalDB can insert into
            // the list even before any load or search has run.
            m_studySetList = new List<Set_Study>();
            m_studyOpt = new Operator_Study();
            m_studyBKOpt = new Operator_BackupStudy();
        }
        #endregion 

        #region Clear
        /// <summary>
        /// 清除
        /// </summary>
        public void ClearNormalListData()
        {
            // The null check is needed because the list is null until NormalSearch has run; before
            // that this call does nothing.
            if (this.m_NormalStudySetList != null)
            {
                // Empties the same object that NormalSearch returned, so any caller still holding
                // that result sees it become empty.
                m_NormalStudySetList.Clear();
            }
        }
        #endregion

        #region Data
        /// <summary>
        /// 获取非筛查患者病史列表集合
        /// </summary>
        public void InitStudySetList(bool bNotify = true)
        {
            string szSearchCondition;
            // Sorting by PatientLastModifyDate descending puts the most recently changed study at
            // index 0. DeleteStudy depends on this when it treats the last entry as the oldest
            // loaded one.
            szSearchCondition = "select * from StudyInfo where StudyStatus='Inspected' ORDER BY PatientLastModifyDate DESC ";
            try
            {
                // Fills the shared ResultDataTable. Unlike most methods here, it does not reset
                // the table beforehand.
                Operator_DatabaseConnect.DBDataTableExcute(szSearchCondition);
                // Example: with 250 matching rows and a configured maximum of 100, the count
                // becomes 100; with 40 rows and the same maximum, it stays 40. The clamp also
                // keeps the value within Rows.Count, which GetStudySetList requires.
                int maxPatientCount = Operator_DatabaseConnect.ResultDataTable.Rows.Count;
                //获取数据表中总患者条数和设置中显示的最大患者条数中的较小者
                if (m_maxPatientCountConfig < maxPatientCount)
                    maxPatientCount = m_maxPatientCountConfig;
                ArrayList studyStructList = new ArrayList();
                if (m_studySetList != null)
                {
                    // The old list object is cleared before the field is reassigned, so holders of
                    // the previous reference see an empty list instead of stale entries.
                    m_studySetList.Clear();
                }
                // bNotify is passed straight through; when it is false, listeners get no Insert
                // notification for this reload.
                m_studySetList = GetStudySetList(Operator_DatabaseConnect.ResultDataTable, maxPatientCount, ref studyStructList, bNotify);
                // The table is emptied again after the list is built, so no rows are left for the
                // next query to see.
                Operator_DatabaseConnect.ResultDataTable.Reset();
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as DatabaseException built from the message alone, so
                // callers see one exception type and the original type is not passed on.
                throw new DatabaseException(ex.Message);
            }
        }
        /// <summary>
        /// 从数据集获取病史列表集合
        /// </summary>
        private List<Set_Study> GetStudySetList(DataTable dataTable, int maxPatientCount, ref ArrayList studyStructList, bool bNotify)
        {
            // Builds one Set_Study per row for rows 0 to maxPatientCount-1. maxPatientCount must
            // not exceed dataTable.Rows.Count, or Rows[i] throws. Every caller passes
            // ResultDataTable itself, so all rows are read before the reset below.
            List<Set_Study> studySetList = new List<Set_Study>();
            // Because the parameter is passed by ref, a null list is replaced here and the caller
            // gets the new list back.
            if (studyStructList == null)
                studyStructList = new ArrayList();
            for (int i = 0; i < maxPatientCount; i++)
            {
                Set_Study studySet = new Set_Study();
                // GetStruct with the "ExamedStudyInfo" key maps the row to a Struct_Study; the
                // same key is used in AddStudyFromLocalDB and GetNormalStudySetList.
                studySet.StudyStruct = (Struct_Study)Operator_BasicDatabase.GetStruct("ExamedStudyInfo", dataTable.Rows[i]);
                // Series are not loaded at this point; the loop at the end fills them once the
                // notification has been sent.
                studySet.SeriesSetList = null;
                studySetList.Add(studySet);
                // studyStructList collects the same struct objects that the Set_Study entries
                // hold, so the notification carries references to the list's own data.
                studyStructList.Add(studySet.StudyStruct);
            }
            // This clears the table passed in as dataTable, because callers pass ResultDataTable
            // itself. It must come after the loop has read every row.
            Operator_DatabaseConnect.ResultDataTable.Reset();
            // A single Insert NotifyInfo carries all the loaded structs to LocalExamedPatientsSet.
            // The trailing -1 matches the other change notifications in this class, while the
            // list-reset notices pass 1 with a null list.
            if (bNotify)
            {
                ArrayList structChangeList = new ArrayList();
                NotifyInfo notifyInfo = new NotifyInfo();
                notifyInfo.ChangeStatus = (int)NotifyStatus.Insert;
                notifyInfo.AffectedStructList = studyStructList;
                structChangeList.Add(notifyInfo);
                Operator_BasicDatabase.Notify(ALMEVIO.Basis.NotifyDestination.LocalExamedPatientsSet, ALMEVIO.Basis.NotifyObject.Study, structChangeList, -1);
            }
            // Series lists are initialised after the notification, so listeners get the study
            // structs before SeriesSetList is filled for any of them.
            for (int i = 0; i < studySetList.Count; i++)
            {
                studySetList[i].InitSeriesSetList();
            }
            return studySetList;
        }
        #endregion

        #region Check
        /// <summary>
        /// 判断当前病史列表集合中是否存在指定病史
        /// </summary>
        public bool FindStudy(int studyAutoNumber, List<Set_Study> studySetList, ref int studySetIndex)
        {
            
            return false;
        }

        /// <summary>
        /// 判断当前病史列表集合中是否存在指定病史
        /// </summary>
        /// <param name="studyInstanceUID">病史的UID</param>
        /// <param name="studySetList">匹配的病史列表集合</param>
        /// <param name="studySetIndex">输出值，匹配到的病史在病史列表集合中的索引值</param>
        /// <returns>存在返回true;不存在返回false</returns>
        public bool FindStudy(String studyInstanceUID, List<Set_Study> studySetList, ref int studySetIndex)
        {
            // Scans the list in order and returns the first entry whose StudyInstanceUID matches,
            // using ordinal case-sensitive string equality. On a miss, studySetIndex is left as it
            // was passed in, and a null list throws.
            for (int i = 0; i < studySetList.Count; i++)
            {
                if (studyInstanceUID == studySetList[i].StudyStruct.StudyInstanceUID)
                {
                    studySetIndex = i;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the largest numeric StudyID among entries whose StudyPatientID matches, or 0
        /// when no entry matches. Example: matches with StudyID "3", "12" and "7" return 12,
        /// because the values are compared as integers and not as text.
        /// </summary>
        public int  FindStudyPatientID(String studypatientID, List<Set_Study> studySetList)
        {
            List<int> studyids = new List<int>();
            int counts = 0;
            int Autonumb = 0;
            for (int i = 0; i < studySetList.Count; i++)
            {
                if (studypatientID == studySetList[i].StudyStruct.StudyPatientID)
                {
                    // Entries whose StudyID renders as an empty string are skipped. Any other
                    // non-numeric text makes Convert.ToInt32 throw FormatException.
                    if (studySetList[i].StudyStruct.StudyID.ToString()!= String.Empty)
                    {
                        studyids.Add(Convert.ToInt32(studySetList[i].StudyStruct.StudyID.ToString()));
                        counts = counts+1;
                    }

                }
            }
            // counts always equals studyids.Count here, so the scan starts from the first
            // collected ID and keeps the running maximum.
            if (counts!=0)
            {
                Autonumb = studyids[0];
                for (int j = 1; j < counts; j++)
                {
                    if (Autonumb< studyids[j])
                    {
                        Autonumb = studyids[j];
                    }
                }
                return Autonumb;
            }
            else
                return 0;
        }


        /// <summary>
        /// 检查数据库中是否存在指定病史
        /// </summary>
        /// <param name="szStudyInstanceUID">病史的UID</param>
        /// <param name="studySetList">匹配的病史列表集合</param>
        /// <param name="studySetIndex">输出值，匹配到的病史在病史列表集合中的索引值</param>
        /// <param name="bIsDBExited">输出值，若在病史列表集合中没有找到匹配病史，则匹配数据库中的病史</param>
        /// <returns>存在返回true;不存在返回false</returns>
        public bool FindStudy(String szStudyInstanceUID, List<Set_Study> studySetList, ref int studySetIndex, ref bool bIsDBExited)
        {
            // Checks the in-memory list first. On a hit it sets studySetIndex and bIsDBExited and
            // returns true. On a miss it asks the database through Operator_Study.StudyIsExist and
            // still returns false. The pair (false, true) therefore means the study exists in the
            // database but is not loaded in this list.
            for (int i = 0; i < studySetList.Count; i++)
            {
                if (szStudyInstanceUID == studySetList[i].StudyStruct.StudyInstanceUID)
                {
                    studySetIndex = i;
                    bIsDBExited = true;
                    return true;
                }
            }
            //在数据库中查询是否存在指定病史
            //存在 bIsDBExited 返回true,不存在则返回false;
            bIsDBExited = Operator_Study.StudyIsExist(szStudyInstanceUID);
            return false;
        }
        #endregion

        #region Add
        /// <summary>
        /// 执行存库中添加病史方法，并在病史列表集合中添加病史
        /// </summary>
        public Set_Study AddNewStudy(Struct_Study addStudyStruct, ref int nErrorCode, ref string errorMessage)
        {
            // Inserts the study into the primary table, writes a backup copy, logs the add, puts
            // the study at the front of the list and sends an Insert notification. nErrorCode is 1
            // on success and 0 when the primary insert fails, and errorMessage is not assigned on
            // any path.
            Set_Study addStudySet = null;
            bool bSuccess = false;
            nErrorCode = 0;
            try
            {
                // A birth date that XBasis.Common identifies as minimal is rewritten to
                // GetMinDateTime, so every stored empty birth date uses the same form.
                // AddStudyFromLocalDB and GetNormalStudySetList map that form back to
                // DateTime.MinValue when they read.
                if (XBasis.Common.IsMinDateTime(addStudyStruct.PatientBirthDate))
                {
                    addStudyStruct.PatientBirthDate =XBasis.Common.GetMinDateTime();
                }
                // If the primary insert reports failure, the method returns null at once, with no
                // backup write, no list change and no notification.
                bSuccess = m_studyOpt.NewAddStudy(addStudyStruct);
                if (!bSuccess)
                {
                    nErrorCode = 0;
                    return addStudySet;
                }

                // The generated auto number and path name are read from the operator's state left
                // by NewAddStudy. These reads must stay directly after that call, before anything
                // else uses m_studyOpt.
                addStudyStruct.PatientAutoNumber = m_studyOpt.PatientAutoNumberList[0];
                addStudyStruct.StudyPathName = m_studyOpt.PatientPathName;

                // The backup record copies the listed patient and study fields from the
                // now-completed struct. It starts with an empty StudyModifyMemo and StudyDeleted
                // set to false, and ModifyStudy later appends memos to it.
                Struct_BackupStudy backupStudyStruct = new Struct_BackupStudy();
                backupStudyStruct.PatientAutoNumber = addStudyStruct.PatientAutoNumber;
                backupStudyStruct.PatientID = addStudyStruct.PatientID;
                backupStudyStruct.PatientName = addStudyStruct.PatientName;
                if (XBasis.Common.IsMinDateTime(addStudyStruct.PatientBirthDate))
                {
                    backupStudyStruct.PatientBirthDate = XBasis.Common.GetMinDateTime();
                }
                else
                {
                    backupStudyStruct.PatientBirthDate = addStudyStruct.PatientBirthDate;
                }
                backupStudyStruct.PatientSex = addStudyStruct.PatientSex;
                backupStudyStruct.PatientOtherIDs = addStudyStruct.PatientOtherIDs;
                backupStudyStruct.PatientOtherNames = addStudyStruct.PatientOtherNames;
                backupStudyStruct.PatientEthnicGroup = addStudyStruct.PatientEthnicGroup;
                backupStudyStruct.PatientComments = addStudyStruct.PatientComments;
                backupStudyStruct.StudyInstanceUID = addStudyStruct.StudyInstanceUID;
                backupStudyStruct.StudyPatientID = addStudyStruct.StudyPatientID;
                backupStudyStruct.StudyID = addStudyStruct.StudyID;
                backupStudyStruct.StudyPathName = addStudyStruct.StudyPathName;
                backupStudyStruct.StudyDateTime = addStudyStruct.StudyDateTime;
                backupStudyStruct.StudyStatus = addStudyStruct.StudyStatus;
                backupStudyStruct.StudySend1 = addStudyStruct.StudySend1;
                backupStudyStruct.StudySend2 = addStudyStruct.StudySend2;
                backupStudyStruct.StudySend3 = addStudyStruct.StudySend3;
                backupStudyStruct.StudyBackUp = addStudyStruct.StudyBackUp;
                backupStudyStruct.StudyReferringPhysicianName = addStudyStruct.StudyReferringPhysicianName;
                backupStudyStruct.StudyReferringPhysicianID = addStudyStruct.StudyReferringPhysicianID;
                backupStudyStruct.StudyAccessionNumber = addStudyStruct.StudyAccessionNumber;
                backupStudyStruct.StudyDescription = addStudyStruct.StudyDescription;
                backupStudyStruct.StudyAdmitDiagnoseDescription = addStudyStruct.StudyAdmitDiagnoseDescription;
                backupStudyStruct.StudyPatientSize = addStudyStruct.StudyPatientSize;
                backupStudyStruct.StudyPatientWeight = addStudyStruct.StudyPatientWeight;
                backupStudyStruct.StudyOccupation = addStudyStruct.StudyOccupation;
                backupStudyStruct.StudyPatientTelephoneNumber = addStudyStruct.StudyPatientTelephoneNumber;
                backupStudyStruct.StudyAdditionalPatientHistory = addStudyStruct.StudyAdditionalPatientHistory;
                backupStudyStruct.StudyPatientAddress = addStudyStruct.StudyPatientAddress;
                backupStudyStruct.StudyDAP = addStudyStruct.StudyDAP;
                backupStudyStruct.StudyExamTime = addStudyStruct.StudyExamTime;
                backupStudyStruct.StudyReserve1 = addStudyStruct.StudyReserve1;
                backupStudyStruct.StudyReserve2 = addStudyStruct.StudyReserve2;
                backupStudyStruct.StudyReserve3 = addStudyStruct.StudyReserve3;
                backupStudyStruct.StudyReserve4 = addStudyStruct.StudyReserve4;
                backupStudyStruct.StudyReserve5 = addStudyStruct.StudyReserve5;
                backupStudyStruct.StudyReserve6 = addStudyStruct.StudyReserve6;
                backupStudyStruct.StudyReserve7 = addStudyStruct.StudyReserve7;
                backupStudyStruct.StudyReserve8 = addStudyStruct.StudyReserve8;
                backupStudyStruct.StudyReserveInt1 = addStudyStruct.StudyReserveInt1;
                backupStudyStruct.StudyReserveInt2 = addStudyStruct.StudyReserveInt2;
                backupStudyStruct.StudyMaxImageNumber = addStudyStruct.StudyMaxImageNumber;
                backupStudyStruct.StudyModifyMemo = string.Empty;
                backupStudyStruct.StudyDeleted = false;
                // The result of the backup write does not change what follows: the log entry, the
                // list insert and the notification happen either way.
                bSuccess = m_studyBKOpt.AddStudy(backupStudyStruct);

                // Logged under the ApplicationRegistry category with patient ID and name, and only
                // after the primary insert has succeeded.
                string curLog = string.Format("Set_Study.AddNewStudy 添加患者信息: 患者ID：{0}, 患者姓名：{1}", addStudyStruct.PatientID, addStudyStruct.PatientName);
                Logger.WriteInformation(curLog, ApplicationEnum.ApplicationRegistry);

                addStudySet = new Set_Study();
                addStudySet.StudyStruct = addStudyStruct;
                // Inserted at index 0 to follow the newest-first order. Nothing trims the list, so
                // it can grow past the configured maximum.
                this.m_studySetList.Insert(0, addStudySet);
                ArrayList studyList = new ArrayList();
                // The notification carries only the new struct, with status Insert, to
                // LocalExamedPatientsSet.
                studyList.Insert(0, addStudyStruct);
                ArrayList structChangeList = new ArrayList();
                NotifyInfo notifyInfo = new NotifyInfo();
                notifyInfo.ChangeStatus = (int)NotifyStatus.Insert;
                notifyInfo.AffectedStructList = studyList;
                structChangeList.Add(notifyInfo);
                Operator_BasicDatabase.Notify(ALMEVIO.Basis.NotifyDestination.LocalExamedPatientsSet, ALMEVIO.Basis.NotifyObject.Study, structChangeList, -1);
                // Both lists are cleared after Notify returns, so a listener that keeps the
                // AffectedStructList reference finds it empty later and must copy what it needs
                // during the call.
                studyList.Clear();
                structChangeList.Clear();
            }
            catch (Exception ex)
            {
                // An exception raised after NewAddStudy succeeded leaves the primary row in the
                // database without a matching list entry or notification.
                throw new DatabaseException(ex.Message);
            }

            nErrorCode = 1;
            return addStudySet;
        }

        /// <summary>
        /// Follows the same steps as AddNewStudy. It differs in its log message, which also records
        /// the StudyInstanceUID under the ApplicationDBOpt category, and in a StudyIDIsExist lookup
        /// on PatientID made before the try block.
        /// </summary>
        public Set_Study AddStudy(Struct_Study addStudyStruct, ref int nErrorCode, ref string errorMessage)
        {
            Set_Study addStudySet = null;
            bool bSuccess = false;
            nErrorCode = 0;
             // This lookup sits outside the try, so an exception from it reaches the caller as it
             // is and not wrapped in DatabaseException.
             if (Operator_Study.StudyIDIsExist(addStudyStruct.PatientID))
            {
                String studypaient = addStudyStruct.PatientID;
            }
            try
            {
                if (XBasis.Common.IsMinDateTime(addStudyStruct.PatientBirthDate))
                {
                    addStudyStruct.PatientBirthDate = XBasis.Common.GetMinDateTime();
                }
                // On failure the method returns null with nErrorCode 0, and the list and backup
                // table are left untouched.
                bSuccess = m_studyOpt.NewAddStudy(addStudyStruct);
                if (!bSuccess)
                {
                    nErrorCode = 0;
                    return addStudySet;
                }

                // Logged right after the primary insert, before the auto number and path are
                // copied onto the struct.
                string curLog = string.Format("添加患者信息成功，ID：{0}，姓名：{1}，UID：{2}", addStudyStruct.PatientID, addStudyStruct.PatientName, addStudyStruct.StudyInstanceUID);
                Logger.WriteInformation(curLog, ApplicationEnum.ApplicationDBOpt);

                // Read from m_studyOpt's state left by the NewAddStudy call just above, as in
                // AddNewStudy.
                addStudyStruct.PatientAutoNumber = m_studyOpt.PatientAutoNumberList[0];
                addStudyStruct.StudyPathName = m_studyOpt.PatientPathName;

                Struct_BackupStudy backupStudyStruct = new Struct_BackupStudy();
                backupStudyStruct.PatientAutoNumber = addStudyStruct.PatientAutoNumber;
                backupStudyStruct.PatientID = addStudyStruct.PatientID;
                backupStudyStruct.PatientName = addStudyStruct.PatientName;
                if (XBasis.Common.IsMinDateTime(addStudyStruct.PatientBirthDate))
                {
                    backupStudyStruct.PatientBirthDate = XBasis.Common.GetMinDateTime();
                }
                else
                {
                    backupStudyStruct.PatientBirthDate = addStudyStruct.PatientBirthDate;
                }
                backupStudyStruct.PatientSex = addStudyStruct.PatientSex;
                backupStudyStruct.PatientOtherIDs = addStudyStruct.PatientOtherIDs;
                backupStudyStruct.PatientOtherNames = addStudyStruct.PatientOtherNames;
                backupStudyStruct.PatientEthnicGroup = addStudyStruct.PatientEthnicGroup;
                backupStudyStruct.PatientComments = addStudyStruct.PatientComments;
                backupStudyStruct.StudyInstanceUID = addStudyStruct.StudyInstanceUID;
                backupStudyStruct.StudyPatientID = addStudyStruct.StudyPatientID;
                backupStudyStruct.StudyID = addStudyStruct.StudyID;
                backupStudyStruct.StudyPathName = addStudyStruct.StudyPathName;
                backupStudyStruct.StudyDateTime = addStudyStruct.StudyDateTime;
                backupStudyStruct.StudyStatus = addStudyStruct.StudyStatus;
                backupStudyStruct.StudySend1 = addStudyStruct.StudySend1;
                backupStudyStruct.StudySend2 = addStudyStruct.StudySend2;
                backupStudyStruct.StudySend3 = addStudyStruct.StudySend3;
                backupStudyStruct.StudyBackUp = addStudyStruct.StudyBackUp;
                backupStudyStruct.StudyReferringPhysicianName = addStudyStruct.StudyReferringPhysicianName;
                backupStudyStruct.StudyReferringPhysicianID = addStudyStruct.StudyReferringPhysicianID;
                backupStudyStruct.StudyAccessionNumber = addStudyStruct.StudyAccessionNumber;
                backupStudyStruct.StudyDescription = addStudyStruct.StudyDescription;
                backupStudyStruct.StudyAdmitDiagnoseDescription = addStudyStruct.StudyAdmitDiagnoseDescription;
                backupStudyStruct.StudyPatientSize = addStudyStruct.StudyPatientSize;
                backupStudyStruct.StudyPatientWeight = addStudyStruct.StudyPatientWeight;
                backupStudyStruct.StudyOccupation = addStudyStruct.StudyOccupation;
                backupStudyStruct.StudyPatientTelephoneNumber = addStudyStruct.StudyPatientTelephoneNumber;
                backupStudyStruct.StudyAdditionalPatientHistory = addStudyStruct.StudyAdditionalPatientHistory;
                backupStudyStruct.StudyPatientAddress = addStudyStruct.StudyPatientAddress;
                backupStudyStruct.StudyDAP = addStudyStruct.StudyDAP;
                backupStudyStruct.StudyExamTime = addStudyStruct.StudyExamTime;
                backupStudyStruct.StudyReserve1 = addStudyStruct.StudyReserve1;
                backupStudyStruct.StudyReserve2 = addStudyStruct.StudyReserve2;
                backupStudyStruct.StudyReserve3 = addStudyStruct.StudyReserve3;
                backupStudyStruct.StudyReserve4 = addStudyStruct.StudyReserve4;
                backupStudyStruct.StudyReserve5 = addStudyStruct.StudyReserve5;
                backupStudyStruct.StudyReserve6 = addStudyStruct.StudyReserve6;
                backupStudyStruct.StudyReserve7 = addStudyStruct.StudyReserve7;
                backupStudyStruct.StudyReserve8 = addStudyStruct.StudyReserve8;
                backupStudyStruct.StudyReserveInt1 = addStudyStruct.StudyReserveInt1;
                backupStudyStruct.StudyReserveInt2 = addStudyStruct.StudyReserveInt2;
                backupStudyStruct.StudyMaxImageNumber = addStudyStruct.StudyMaxImageNumber;
                backupStudyStruct.StudyModifyMemo = string.Empty;
                backupStudyStruct.StudyDeleted = false;
                // As in AddNewStudy, the backup result is not checked before the list and
                // notification are updated.
                bSuccess = m_studyBKOpt.AddStudy(backupStudyStruct);

                addStudySet = new Set_Study();
                addStudySet.StudyStruct = addStudyStruct;
                // Goes to the front of the list and is not trimmed against the configured maximum.
                this.m_studySetList.Insert(0, addStudySet);
                ArrayList studyList = new ArrayList();
                studyList.Insert(0, addStudyStruct);
                ArrayList structChangeList = new ArrayList();
                NotifyInfo notifyInfo = new NotifyInfo();
                notifyInfo.ChangeStatus = (int)NotifyStatus.Insert;
                notifyInfo.AffectedStructList = studyList;
                structChangeList.Add(notifyInfo);
                Operator_BasicDatabase.Notify(ALMEVIO.Basis.NotifyDestination.LocalExamedPatientsSet, ALMEVIO.Basis.NotifyObject.Study, structChangeList, -1);
                studyList.Clear();
                structChangeList.Clear();
            }
            catch (Exception ex)
            {
                throw new DatabaseException(ex.Message);
            }

            nErrorCode = 1;
            return addStudySet;
        }
        #endregion

        #region Modify
        /// <summary>
        /// Applies one set of patient-level changes to every study of the patient. The study is
        /// located in the list by newStudyStruct.StudyInstanceUID. Returns -2 when it is not
        /// loaded, -1 when Compare finds no change, the Failed status cast to int when the database
        /// update fails, and Success otherwise. errorMessage is set only on the three non-success
        /// paths.
        /// </summary>
        public int ModifyAllStudy(Struct_Study newStudyStruct, Struct_Study oldStudyStruct, ref string errorMessage)
        {
            List<Struct_Study> lstStudy = new List<Struct_Study>();
            String strErrorMessage = string.Empty;
            bool bIsDBExited = false;
            int studySetIndex = -1;
            int defaultStudyPosition = -1;  //获取当前默认检查在病史列表集合中的索引变量
            // This is the list-only overload, so here bIsDBExited just means found in the list.
            // Every path that continues past the -2 return has it true.
            bIsDBExited = FindStudy(newStudyStruct.StudyInstanceUID, Set_ExamedStudy.GetInstance().StudySetList, ref studySetIndex);
            if (!bIsDBExited)
            {
                errorMessage = "There is no patient you want to modify!";
                return -2;
            }
            // The caller's oldStudyStruct argument is replaced by the list's own struct. Because
            // the parameter is not passed by ref, the caller's variable is unchanged.
            oldStudyStruct = Set_ExamedStudy.GetInstance().StudySetList[studySetIndex].StudyStruct;

            // Fetches all studies for the old PatientID before the update runs, so the lookup
            // still finds them even when PatientID is one of the changed fields.
            lstStudy = Operator_Study.FindAllStudy(oldStudyStruct.PatientID);

            // Compare yields one entry per differing field. An empty list ends the method with -1
            // and writes nothing.
            List<ModifyFieldValueStruct> list = oldStudyStruct.Compare(newStudyStruct);
            if (list.Count != 0)
            {
                // A PatientLastModifyDate entry carrying the current time is appended, so the
                // database update also moves the modify date.
                ModifyFieldValueStruct LastModefiedFieldValue = new ModifyFieldValueStruct();
                DateTime SystemTime = DateTime.Now;
                LastModefiedFieldValue.ModifiedField = "PatientLastModifyDate";
                LastModefiedFieldValue.ModifiedOldValue = oldStudyStruct.PatientLastModifyDate;
                LastModefiedFieldValue.ModifiedNewValue = SystemTime;
                list.Add(LastModefiedFieldValue);
                try
                {
                    bool bSuccess = false;
                    // The update is keyed by the old PatientID together with the change list, so
                    // it reaches every study of that patient and not only the one located above.
                    bSuccess = m_studyOpt.ModifyStudyID(oldStudyStruct.PatientID, list);
                    if (!bSuccess)
                    {
                        errorMessage = "Modify study failed!";
                        return (int)SqlReturnStatus.Failed;
                    }

                    // The memo is a bracketed timestamp in yyyy-MM-dd HH:mm:ss form, followed by
                    // one "Field:  changed old to new; " segment per change, including the
                    // PatientLastModifyDate entry. Values are rendered with ToString.
                    string modifyMemo = "[" + SystemTime.ToString("yyyy-MM-dd HH:mm:ss") + "] ";
                    for (int i = 0; i < list.Count; i++)
                    {
                        modifyMemo += list[i].ModifiedField + ":  changed " + list[i].ModifiedOldValue.ToString()
                                    + " to " + list[i].ModifiedNewValue.ToString() + "; ";
                    }

                    // The same memo is appended to the backup record of each study fetched by
                    // FindAllStudy.
                    for (int i = 0; i < lstStudy.Count; i++)
                    {
                        bSuccess = m_studyBKOpt.AddStudyModifyMemo(lstStudy[i].StudyInstanceUID, modifyMemo);
                    }

                    ArrayList studyList = new ArrayList();
                    ArrayList structChangeList = new ArrayList();
                    NotifyInfo notifyInfo = new NotifyInfo();
                    if (bIsDBExited)
                    {
                        // Only these patient-level fields are copied onto each fetched struct.
                        // Study-level fields keep the values read from the database.
                        for (int i = 0; i < lstStudy.Count; i++)
                        {
                            lstStudy[i].PatientID =  newStudyStruct.PatientID;
                            lstStudy[i].StudyPatientID = newStudyStruct.StudyPatientID;
                            lstStudy[i].PatientName = newStudyStruct.PatientName;
                            lstStudy[i].StudyAccessionNumber = newStudyStruct.StudyAccessionNumber;
                            lstStudy[i].PatientSex = newStudyStruct.PatientSex;
                            lstStudy[i].StudyReserve4 = newStudyStruct.StudyReserve4;
                            lstStudy[i].PatientBirthDate = newStudyStruct.PatientBirthDate;
                            lstStudy[i].PatientEthnicGroup = newStudyStruct.PatientEthnicGroup;
                            lstStudy[i].PatientOtherNames = newStudyStruct.PatientOtherNames;
                            lstStudy[i].PatientOtherIDs = newStudyStruct.PatientOtherIDs;
                            lstStudy[i].PatientComments = newStudyStruct.PatientComments;
                        }
                        // Every loaded list entry whose UID matches a fetched study is replaced
                        // with the updated struct. Studies of the patient that are not loaded are
                        // not added to the list.
                        for (int i = 0; i < Set_ExamedStudy.GetInstance().StudySetList.Count; i++)
                        {
                            for (int j = 0; j < lstStudy.Count; j++)
                            {
                                if (lstStudy[j].StudyInstanceUID == Set_ExamedStudy.GetInstance().StudySetList[i].StudyStruct.StudyInstanceUID)
                                {
                                    Set_ExamedStudy.GetInstance().StudySetList[i].StudyStruct = lstStudy[j];
                                }
                            }
                        }
                        for (int i = 0; i < lstStudy.Count; i++)
                        {
                            studyList.Add(lstStudy[i]);
                            notifyInfo.ChangeStatus = (int)NotifyStatus.Update;
                            notifyInfo.AffectedStructList = studyList;
                            structChangeList.Add(notifyInfo);
                            Operator_BasicDatabase.Notify(ALMEVIO.Basis.NotifyDestination.LocalExamedPatientsSet,
                            ALMEVIO.Basis.NotifyObject.Study, structChangeList, -1);
                        }

                    }
                }
                catch (Exception ex)
                {
                    throw new DatabaseException(ex.Message);
                }
                // Success is reached after the database update and list patch, even if a memo
                // write returned false.
                return (int)SqlReturnStatus.Success;
            }
            else
            {
                errorMessage = "Patient info has no change.";
                return -1;
            }
        }
        /// <summary>
        /// 执行存库并更新病史列表集合的修改病史方法
        /// </summary>
        public int ModifyStudy(Struct_Study newStudyStruct, Struct_Study oldStudyStruct, ref string errorMessage)
        {
            // Updates a single study, keyed by its StudyInstanceUID, and returns the same codes as
            // ModifyAllStudy: -2 when not loaded, -1 when unchanged, Failed when the database
            // update fails, Success otherwise.
            String strErrorMessage = string.Empty;
            bool bIsDBExited = false;
            int studySetIndex = -1;
            int defaultStudyPosition = -1;  //获取当前默认检查在病史列表集合中的索引变量
            // The list-only overload; bIsDBExited stays true on every path past the -2 return.
            bIsDBExited = FindStudy(newStudyStruct.StudyInstanceUID, Set_ExamedStudy.GetInstance().StudySetList, ref studySetIndex);
            if (!bIsDBExited)
            {
                errorMessage = "There is no patient you want to modify!";
                return -2;
            }
            // The struct from the list replaces the caller's argument as the baseline for Compare,
            // as in ModifyAllStudy.
            oldStudyStruct = Set_ExamedStudy.GetInstance().StudySetList[studySetIndex].StudyStruct;

            List<ModifyFieldValueStruct> list = oldStudyStruct.Compare(newStudyStruct);
            if (list.Count != 0)
            {
                ModifyFieldValueStruct LastModefiedFieldValue = new ModifyFieldValueStruct();
                DateTime SystemTime = DateTime.Now;
                LastModefiedFieldValue.ModifiedField = "PatientLastModifyDate";
                LastModefiedFieldValue.ModifiedOldValue = oldStudyStruct.PatientLastModifyDate;
                LastModefiedFieldValue.ModifiedNewValue = SystemTime;
                list.Add(LastModefiedFieldValue);
                // The new modify date is also set on newStudyStruct, so the struct that goes into
                // the list matches what the database now holds.
                newStudyStruct.PatientLastModifyDate = SystemTime;
                try
                {
                    bool bSuccess = false;
                    // The update is keyed by StudyInstanceUID, so only this study's row changes,
                    // unlike the PatientID-keyed update in ModifyAllStudy.
                    bSuccess = m_studyOpt.ModifyStudy(newStudyStruct.StudyInstanceUID,
                        list);
                    if (!bSuccess)
                    {
                        errorMessage = "Modify study failed!";
                        return (int)SqlReturnStatus.Failed;
                    }

                    // Same memo format as in ModifyAllStudy: a bracketed timestamp followed by one
                    // changed-from-to segment per field.
                    string modifyMemo = "[" + SystemTime.ToString("yyyy-MM-dd HH:mm:ss") + "] ";
                    for (int i = 0; i < list.Count; i++)
                    {
                        modifyMemo += list[i].ModifiedField + ":  changed " + list[i].ModifiedOldValue.ToString()
                                    + " to " + list[i].ModifiedNewValue.ToString() + "; ";
                    }
                    // The memo is appended only to this study's backup record.
                    bSuccess = m_studyBKOpt.AddStudyModifyMemo(oldStudyStruct.StudyInstanceUID, modifyMemo);

                    ArrayList studyList = new ArrayList();
                    studyList.Add(newStudyStruct);
                    ArrayList structChangeList = new ArrayList();
                    NotifyInfo notifyInfo = new NotifyInfo();
                    notifyInfo.ChangeStatus = (int)NotifyStatus.Update;
                    notifyInfo.AffectedStructList = studyList;
                    structChangeList.Add(notifyInfo);
                    if (bIsDBExited)
                    {
                        // The list now holds the caller's newStudyStruct object itself, so later
                        // changes the caller makes to that object show up in the list entry.
                        Set_ExamedStudy.GetInstance().StudySetList[studySetIndex].StudyStruct = newStudyStruct;
                        // Set_Study.ChangeStudyList is called with the list and the index of the
                        // entry just replaced, before the Update notification is sent.
                        Set_Study.ChangeStudyList(Set_ExamedStudy.GetInstance().StudySetList, studySetIndex);
                        Operator_BasicDatabase.Notify(ALMEVIO.Basis.NotifyDestination.LocalExamedPatientsSet,
                            ALMEVIO.Basis.NotifyObject.Study, structChangeList, -1);
                    }
                }
                catch (Exception ex)
                {
                    // If the exception comes after the database update, the list may still hold
                    // the old struct.
                    throw new DatabaseException(ex.Message);
                }
                return (int)SqlReturnStatus.Success;
            }
            else
            {
                errorMessage = "Patient info has no change.";
                return -1;
            }
        }
        #endregion

        /// <summary>
        /// 从数据库中添加病史
        /// </summary>
        /// <param name="szStudyInstanceUID">病史的UID</param>
        /// <param name="errorMessage">输出错误信息</param>
        /// <returns>成功返回添加的病史集合信息；失败返回null</returns>
        public Set_Study AddStudyFromLocalDB(String szStudyInstanceUID, ref string errorMessage)
        {
            // Loads one study by StudyInstanceUID from the database, appends it to the end of the
            // list, sends an Insert notification and initialises its series. Returns null when no
            // row matches, and errorMessage is not assigned on any path.
            Set_Study addStudySet = new Set_Study();
            try
            {
                string szSearchCondition;
                // The WHERE clause is built by GetStringSQLWhereSentence with false as its last
                // argument. GetSearchString passes true to the same helper for its name and ID
                // searches and false for the other exact-value fields.
                szSearchCondition = "SELECT * FROM StudyInfo WHERE " + Operator_BasicDatabase.
                    GetStringSQLWhereSentence("StudyInstanceUID", szStudyInstanceUID, false);
                // The shared table is reset before the query so no rows from an earlier query
                // remain.
                Operator_DatabaseConnect.ResultDataTable.Reset();
                Operator_DatabaseConnect.DBDataTableExcute(szSearchCondition);
                int maxPatientCount = Operator_DatabaseConnect.ResultDataTable.Rows.Count;
                if (maxPatientCount <= 0)
                {
                    return null;
                }
                //获取数据表中总患者条数和设置中显示的最大患者条数中的较小者
                if (m_maxPatientCountConfig < maxPatientCount)
                    maxPatientCount = m_maxPatientCountConfig;
                // Only the first row is converted. A UID that matches several rows still adds a
                // single entry.
                addStudySet.StudyStruct = (Struct_Study)Operator_BasicDatabase.GetStruct("ExamedStudyInfo",
                    Operator_DatabaseConnect.ResultDataTable.Rows[0]);
                // Maps the stored empty-birth-date form back to DateTime.MinValue for the
                // in-memory struct.
                if (Common.GetMinDateTime() == addStudySet.StudyStruct.PatientBirthDate)
                {
                    addStudySet.StudyStruct.PatientBirthDate = DateTime.MinValue;
                }
                // Appended at the end, unlike the add methods, which insert at index 0; the list's
                // newest-first order is not kept here.
                this.m_studySetList.Add(addStudySet);
                ArrayList studyList = new ArrayList();
                studyList.Add(addStudySet.StudyStruct);
                // The table is reset after the struct has been copied out of Rows[0] and before
                // the notification and series loading run.
                Operator_DatabaseConnect.ResultDataTable.Reset();
                ArrayList structChangeList = new ArrayList();
                NotifyInfo notifyInfo = new NotifyInfo();
                notifyInfo.ChangeStatus = (int)NotifyStatus.Insert;
                notifyInfo.AffectedStructList = studyList;
                structChangeList.Add(notifyInfo);
                Operator_BasicDatabase.Notify(ALMEVIO.Basis.NotifyDestination.LocalExamedPatientsSet,
                    ALMEVIO.Basis.NotifyObject.Study, structChangeList, -1);
                addStudySet.InitSeriesSetList();
            }
            catch (Exception ex)
            {
                throw new DatabaseException(ex.Message);
            }
            return addStudySet;
        }

        /// <summary>
        /// 重新进行本地最近检查查询并更新病史集合
        /// </summary>
        /// <param name="szSearchCondition">查询条件</param>
        public void Search(string szSearchCondition)
        {
            // Clears the list, announces the reset, then reloads every matching inspected study,
            // newest-modified first. szSearchCondition is inserted into the SQL as it is, so it
            // must be a non-empty valid condition, such as a non-empty result of GetSearchString;
            // an empty string would leave "And" followed directly by ORDER BY.
            if (this.m_studySetList != null)
            {
                // The old list object is emptied before the reset notice goes out, so listeners
                // that hold it find it empty.
                this.m_studySetList.Clear();
            }
            //发出搜索条件改变信号,因为搜索条件改变将导致本地最近病史集合改变
            Operator_BasicDatabase.Notify(ALMEVIO.Basis.NotifyDestination.LocalExamedPatientsSet,
                ALMEVIO.Basis.NotifyObject.Study, null, 1);
            m_studySetList = new List<Set_Study>();
            string szTemp;
            szTemp = "select * from StudyInfo where StudyStatus='Inspected' And " + szSearchCondition + " ORDER BY PatientLastModifyDate DESC ";
            try
            {
                Operator_DatabaseConnect.ResultDataTable.Reset();
                Operator_DatabaseConnect.DBDataTableExcute(szTemp);
                int maxPatientCount = Operator_DatabaseConnect.ResultDataTable.Rows.Count;
                ArrayList studyList = new ArrayList();
                // No clamp is applied, so every matching row is loaded and included in the Insert
                // notification.
                m_studySetList = GetStudySetList(Operator_DatabaseConnect.ResultDataTable, maxPatientCount, ref studyList, true);
                Operator_DatabaseConnect.ResultDataTable.Reset();
            }
            catch (Exception ex)
            {
                throw new DatabaseException(ex.Message);
            }
        }

        /// <summary>
        /// Rebuilds the list from two queries with no ordering and no cap. The first uses the
        /// szSearchName condition and excludes rows whose PatientID equals szPatientID; the second
        /// uses the szSearchID condition and its rows are appended after. Each query sends its own
        /// Insert notification. A row matching both conditions whose PatientID differs from
        /// szPatientID is loaded by both queries and appears twice.
        /// </summary>
        public void Relevant_Search(string szSearchID, string szSearchName, string szPatientID)
        {
            if (this.m_studySetList != null)
            {
                this.m_studySetList.Clear();
            }
            //发出搜索条件改变信号,因为搜索条件改变将导致本地最近病史集合改变
            Operator_BasicDatabase.Notify(ALMEVIO.Basis.NotifyDestination.LocalExamedPatientsSet,
                ALMEVIO.Basis.NotifyObject.Study, null, 1);
            m_studySetList = new List<Set_Study>();
            string szTemp;
            // Only szPatientID is quoted here, with a null value treated as empty and each single
            // quote doubled, so O'Neil becomes O''Neil inside the literal. szSearchName and
            // szSearchID are inserted as they are and must be valid conditions.
            szTemp = "SELECT * FROM StudyInfo WHERE " + szSearchName + " And StudyStatus = 'Inspected' And PatientID <> '"
                + (szPatientID ?? string.Empty).Replace("'", "''") + "'";
            try
            {
                Operator_DatabaseConnect.ResultDataTable.Reset();
                Operator_DatabaseConnect.DBDataTableExcute(szTemp);
                int maxPatientCount = Operator_DatabaseConnect.ResultDataTable.Rows.Count;
                ArrayList studyList = new ArrayList();
                m_studySetList = GetStudySetList(Operator_DatabaseConnect.ResultDataTable, maxPatientCount, ref studyList, true);
                Operator_DatabaseConnect.ResultDataTable.Reset();
                szTemp = string.Empty;
            }
            catch (Exception ex)
            {
                throw new DatabaseException(ex.Message);
            }

            szTemp = "SELECT * FROM StudyInfo WHERE " + szSearchID + " And StudyStatus = 'Inspected' ";
            try
            {
                // The table is reset between the two queries so the second result set does not mix
                // with rows from the first.
                Operator_DatabaseConnect.ResultDataTable.Reset();
                Operator_DatabaseConnect.DBDataTableExcute(szTemp);
                int maxPatientCount = Operator_DatabaseConnect.ResultDataTable.Rows.Count;
                ArrayList studyList = new ArrayList();
                // AddRange keeps the first query's entries in front, with the szSearchID results
                // following them.
                m_studySetList.AddRange(GetStudySetList(Operator_DatabaseConnect.ResultDataTable, maxPatientCount, ref studyList, true));
                Operator_DatabaseConnect.ResultDataTable.Reset();
                szTemp = string.Empty;
            }
            catch (Exception ex)
            {
                throw new DatabaseException(ex.Message);
            }
        }

        /// <summary>
        /// 重新进行本地最近检查查询并更新病史列表集合
        /// </summary>
        /// <param name="szSearchCondition">查询条件</param>
        public void NewSearch(string szSearchCondition)
        {
            // Same effect as Search: clear, reset notice, then load every matching inspected
            // study, newest-modified first and without the configured cap. Only the position of
            // the status condition in the SQL differs, so szSearchCondition must likewise be a
            // non-empty valid condition.
            if (this.m_studySetList != null)
            {
                this.m_studySetList.Clear();
            }
            //发出搜索条件改变信号,因为搜索条件改变将导致本地最近病史集合改变
            Operator_BasicDatabase.Notify(ALMEVIO.Basis.NotifyDestination.LocalExamedPatientsSet,
                ALMEVIO.Basis.NotifyObject.Study, null, 1);
            m_studySetList = new List<Set_Study>();
            string szTemp;
            szTemp = "SELECT * FROM StudyInfo WHERE StudyStatus = 'Inspected' And " + szSearchCondition + " ORDER BY PatientLastModifyDate DESC";
            try
            {
                Operator_DatabaseConnect.ResultDataTable.Reset();
                Operator_DatabaseConnect.DBDataTableExcute(szTemp);
                int maxPatientCount = Operator_DatabaseConnect.ResultDataTable.Rows.Count;
                ArrayList studyList = new ArrayList();
                m_studySetList = GetStudySetList(Operator_DatabaseConnect.ResultDataTable, maxPatientCount, ref studyList, true);
                Operator_DatabaseConnect.ResultDataTable.Reset();
            }
            catch (Exception ex)
            {
                throw new DatabaseException(ex.Message);
            }
        }

        /// <summary>
        /// Deletes the studies from the primary table, marks their backup records deleted, removes
        /// loaded entries from the list and sends a Delete notification. It then refills the list:
        /// a full reload when it became empty, or a top-up toward the configured size when it fell
        /// short. Returns false only when the primary delete fails, before anything else changes.
        /// </summary>
        public bool DeleteStudy(List<string> listStudyInstanceUID)
        {
            try
            {
                bool bSuccess = false;
                // The primary delete runs first; if it fails, neither the backup flags nor the
                // list are touched.
                bSuccess = m_studyOpt.DeleteStudy(listStudyInstanceUID);
                if (!bSuccess)
                {
                    return false;
                }
                for (int i = 0; i < listStudyInstanceUID.Count; i++)
                {
                    // The backup records are flagged for every requested UID, loaded or not, and
                    // the results are not checked.
                    m_studyBKOpt.SetStudyDeleted(listStudyInstanceUID[i]);
                }
                //从病史集合中删除指定对象

                ArrayList IListStudy = new ArrayList();
                // For each UID, the first matching list entry is removed. The break after RemoveAt
                // stops the inner scan, so the shifted indexes are never read. UIDs that are not
                // loaded are skipped.
                for (int j = 0; j < listStudyInstanceUID.Count; j++)
                {
                    for (int i = 0; i < Set_ExamedStudy.GetInstance().StudySetList.Count; i++)
                    {
                        if (listStudyInstanceUID[j] == Set_ExamedStudy.GetInstance().StudySetList[i].StudyStruct.StudyInstanceUID)
                        {
                            IListStudy.Add(Set_ExamedStudy.GetInstance().StudySetList[i].StudyStruct);
                            Set_ExamedStudy.GetInstance().StudySetList.RemoveAt(i);
                            break;
                        }
                    }
                }

                ArrayList structChangeList = new ArrayList();
                NotifyInfo notifyInfo = new NotifyInfo();
                // Only studies that were actually in the list are reported, all in a single Delete
                // notification. Nothing is sent if none were loaded.
                if (IListStudy.Count != 0)
                {
                    notifyInfo.ChangeStatus = (int)NotifyStatus.Delete;
                    notifyInfo.AffectedStructList = IListStudy;
                    structChangeList.Add(notifyInfo);
                    Operator_BasicDatabase.Notify(ALMEVIO.Basis.NotifyDestination.LocalExamedPatientsSet,
                        ALMEVIO.Basis.NotifyObject.Study, structChangeList, -1);
                    // AffectedStructList is the IListStudy object, so this call empties
                    // IListStudy, and the same NotifyInfo is reused for the refill notices below.
                    notifyInfo.AffectedStructList.Clear();
                    structChangeList.Clear();
                }
                //如果查询的病史记录集合已经删除完毕，则重新进行查询，并通知界面显示
                IListStudy.Clear();         //缓存病史结构体列表
                // An empty list is reloaded through InitStudySetList(true), which itself sends an
                // Insert to LocalExamedPatientsSet. The reloaded structs are then sent again as an
                // Insert to the Search destination.
                if (Set_ExamedStudy.GetInstance().StudySetList.Count == 0)
                {
                    InitStudySetList(true);
                    for (int i = 0; i < Set_ExamedStudy.GetInstance().StudySetList.Count; i++)
                    {
                        IListStudy.Add(Set_ExamedStudy.GetInstance().StudySetList[i].StudyStruct);
                    }
                    if (IListStudy.Count != 0)
                    {
                        notifyInfo.ChangeStatus = (int)NotifyStatus.Insert;
                        notifyInfo.AffectedStructList = IListStudy;
                        structChangeList.Add(notifyInfo);
                        Operator_BasicDatabase.Notify(ALMEVIO.Basis.NotifyDestination.Search, ALMEVIO.Basis.NotifyObject.Study,
                                structChangeList, -1);
                        notifyInfo.AffectedStructList.Clear();
                        structChangeList.Clear();
                        IListStudy.Clear();
                    }
                }
                else if (Set_ExamedStudy.GetInstance().StudySetList.Count < m_maxPatientCountConfig)
                {
                    List<Struct_Study> studySetStructList = null;
                    // Example: with a maximum of 100 and 97 entries left, nOffset is 3. The
                    // boundary is the PatientLastModifyDate of the last entry, which is the oldest
                    // loaded one under the newest-first order; indexing Count-1 is valid because
                    // this branch requires at least one entry.
                    int nOffset = m_maxPatientCountConfig - Set_ExamedStudy.GetInstance().StudySetList.Count;   //求查询偏移量
                    studySetStructList = m_studyOpt.SearchStudyBeforeModifyDateTime(nOffset,
                        Set_ExamedStudy.GetInstance().StudySetList[Set_ExamedStudy.GetInstance().StudySetList.Count - 1].StudyStruct.PatientLastModifyDate);
                    if (studySetStructList.Count != 0)
                    {
                        for (int i = 0; i < studySetStructList.Count; i++)
                        {
                            // Each fetched study gets its series initialised before it is appended
                            // at the end of the list, so a listener gets complete entries.
                            Set_Study studyStruct_ExamedPatient = new Set_Study();
                            studyStruct_ExamedPatient.StudyStruct = studySetStructList[i];
                            studyStruct_ExamedPatient.InitSeriesSetList();
                            Set_ExamedStudy.GetInstance().StudySetList.Add(studyStruct_ExamedPatient);
                            IListStudy.Add(studySetStructList[i]);      //缓存结构体列表
                        }

                        notifyInfo.ChangeStatus = (int)NotifyStatus.Insert;
                        notifyInfo.AffectedStructList = IListStudy;
                        structChangeList.Add(notifyInfo);

                        // The top-up Insert notification goes to the Search destination only, not
                        // to LocalExamedPatientsSet.
                        Operator_BasicDatabase.Notify(NotifyDestination.Search, NotifyObject.Study,
                                structChangeList, -1);
                        notifyInfo.AffectedStructList.Clear();
                        structChangeList.Clear();
                        IListStudy.Clear();
                    }
                }
            }
            catch (Exception ex)
            {
                throw new DatabaseException(ex.Message);
            }
            // Returns true once the primary delete has succeeded, even if none of the UIDs was
            // loaded in the list.
            return true;
        }
        /// <summary>
        /// 获取查询的语句
        /// </summary>
        /// <param name="nIndex">查询的索引</param>
        /// <param name="szSearchValue">查询的信息</param>
        /// <param name="dtBegin">开始时间</param>
        /// <param name="dtEnd">结束时间</param>
        /// <returns>查询语句</returns>
        public string GetSearchString(int nIndex, string szSearchValue, DateTime dtBegin, DateTime dtEnd)
        {
            // Turns a search-mode index into a WHERE fragment for Search, NewSearch or
            // NormalSearch. The result is empty for an index outside 0 to 11, for an empty search
            // value in modes 0 and 1, and for an invalid period in mode 6, so callers must check
            // for empty before building a query. Each date range is passed to GetSQLWhereSentence
            // with the later time first.
            string sinSQLWhereSentence = string.Empty;
            string szFieldName = string.Empty;

            switch (nIndex)
            {
                case 0://Search By PatientName
                    if (String.IsNullOrEmpty(szSearchValue))
                    {
                        return string.Empty;
                    }
                    szFieldName = "PatientName";
                    sinSQLWhereSentence = Operator_BasicDatabase.GetStringSQLWhereSentence(szFieldName, szSearchValue, true);
                    break;
                case 1://Search By PatientID
                    if (String.IsNullOrEmpty(szSearchValue))
                    {
                        return string.Empty;
                    }
                    szFieldName = "PatientID";
                    sinSQLWhereSentence = Operator_BasicDatabase.GetStringSQLWhereSentence(szFieldName, szSearchValue, true);
                    break;
                case 2://Today's Exam 当日
                    DateTime toDay = DateTime.Now;
                    // Today covers midnight to the current moment; for example, at 15:20 the range
                    // is 00:00 to 15:20 of the same day.
                    DateTime start = new DateTime(toDay.Year, toDay.Month, toDay.Day, 0, 0, 0);
                    szFieldName = "StudyDateTime";
                    sinSQLWhereSentence = Operator_BasicDatabase.GetSQLWhereSentence(szFieldName, toDay, start);
                    break;
                case 3://Last 3 Days 3天
                    DateTime today3 = DateTime.Now;
                    // A rolling window of 3 × 24 hours, not whole calendar days: at 15:20 the
                    // start is 15:20 three days earlier. Modes 4 and 5 work the same way with 7
                    // and 30 days.
                    TimeSpan ts3 = new TimeSpan(3, 0, 0, 0);
                    DateTime start3 = today3 - ts3;
                    szFieldName = "StudyDateTime";
                    sinSQLWhereSentence = Operator_BasicDatabase.GetSQLWhereSentence(szFieldName, today3, start3);
                    break;
                case 4://Last 7 Days 7天
                    DateTime today7 = DateTime.Now;
                    TimeSpan ts7 = new TimeSpan(7, 0, 0, 0);
                    DateTime start7 = today7 - ts7;
                    szFieldName = "StudyDateTime";
                    sinSQLWhereSentence = Operator_BasicDatabase.GetSQLWhereSentence(szFieldName, today7, start7);
                    break;
                case 5://Last 30 Days 30天
                    DateTime today30 = DateTime.Now;
                    TimeSpan ts30 = new TimeSpan(30, 0, 0, 0);
                    DateTime start30 = today30 - ts30;
                    szFieldName = "StudyDateTime";
                    sinSQLWhereSentence = Operator_BasicDatabase.GetSQLWhereSentence(szFieldName, today30, start30);
                    break;
                case 6://Period 时间段内
                    bool IsDateChanged = false;
                    // dtEnd must be strictly later than dtBegin. Equal or reversed bounds return
                    // an empty string, not a query that finds nothing.
                    if (dtEnd <= dtBegin)
                    {
                        return string.Empty;
                    }
                    szFieldName = "StudyDateTime";
                    sinSQLWhereSentence = Operator_BasicDatabase.GetSQLWhereSentence(szFieldName, dtEnd, dtBegin);
                    break;
                case 7://Today's Exam display 
                    DateTime printNow = DateTime.Now;
                    DateTime printToday = new DateTime(printNow.Year, printNow.Month, printNow.Day, 0, 0, 0);
                    szFieldName = "StudyDateTime";
                    string strToday = string.Empty;
                    strToday = Operator_BasicDatabase.GetSQLWhereSentence(szFieldName, printNow, printToday);
                    // Today's range is combined with an exact match of StudyReserve1 to the text
                    // False, with the StudyReserve1 condition first.
                    string szNotPrinted = "False";
                    szFieldName = "StudyReserve1";
                    string szNotPrintedSentence = string.Empty;
                    szNotPrintedSentence = Operator_BasicDatabase.GetStringSQLWhereSentence(szFieldName, szNotPrinted, false);
                    sinSQLWhereSentence = szNotPrintedSentence + " AND " + strToday;
                    break;
                case 8://Today's Exam hide 
                    DateTime reportNow = DateTime.Now;
                    DateTime reportToday = new DateTime(reportNow.Year, reportNow.Month, reportNow.Day, 0, 0, 0);
                    szFieldName = "StudyDateTime";
                    string strReportToday = string.Empty;
                    strReportToday = Operator_BasicDatabase.GetSQLWhereSentence(szFieldName, reportNow, reportToday);
                    // Same pattern as mode 7, but the exact match of the text False is on
                    // StudyReserve2.
                    string szNotReported = "False";
                    szFieldName = "StudyReserve2";
                    string szNotReportedSentence = string.Empty;
                    szNotReportedSentence = Operator_BasicDatabase.GetStringSQLWhereSentence(szFieldName, szNotReported, false);
                    sinSQLWhereSentence = szNotReportedSentence + " AND " + strReportToday;
                    break;
                case 9://男性
                    // Modes 9 to 11 match PatientSex exactly against the single-letter codes M, F
                    // and O.
                    string szMale = "M";
                    szFieldName = "PatientSex";
                    sinSQLWhereSentence = Operator_BasicDatabase.GetStringSQLWhereSentence(szFieldName, szMale, false);
                    break;
                case 10://女性
                    string szFemale = "F";
                    szFieldName = "PatientSex";
                    sinSQLWhereSentence = Operator_BasicDatabase.GetStringSQLWhereSentence(szFieldName, szFemale, false);
                    break;
                case 11://其他/未知
                    string szOther = "O";
                    szFieldName = "PatientSex";
                    sinSQLWhereSentence = Operator_BasicDatabase.GetStringSQLWhereSentence(szFieldName, szOther, false);
                    break;
            }
            // Returns an empty string for any nIndex with no case, because the variable starts
            // empty.
            return sinSQLWhereSentence;
        }
        /// <summary>
        /// 查询病史集合
        /// </summary>
        /// <param name="szSerachCondition">查询条件(多个条件查询)</param>
        public List<Set_Study> NormalSearch(String szSerachCondition)
        {
            // Loads every matching inspected study into the separate normal list, newest
            // StudyDateTime first. It sends no notification and applies no cap, and the main
            // StudySetList is left untouched. szSerachCondition must be a non-empty valid
            // condition.
            if (this.m_NormalStudySetList != null)
            {
                // The previous result object is emptied before a new one is created, so callers
                // holding the earlier return value see it cleared.
                this.m_NormalStudySetList.Clear();
            }
            // The field must be non-null before GetNormalStudySetList runs, because that method
            // adds directly into it.
            m_NormalStudySetList = new List<Set_Study>();
            String name = "SELECT * FROM StudyInfo WHERE StudyStatus = 'Inspected' And " + szSerachCondition + " ORDER BY StudyDateTime DESC";
            try
            {
                Operator_DatabaseConnect.ResultDataTable.Reset();
                Operator_DatabaseConnect.DBDataTableExcute(name);
                int maxStudyCount = Operator_DatabaseConnect.ResultDataTable.Rows.Count;
                // GetNormalStudySetList returns the same object it filled, so this assignment
                // leaves the field unchanged.
                m_NormalStudySetList = GetNormalStudySetList(Operator_DatabaseConnect.ResultDataTable, maxStudyCount);
                Operator_DatabaseConnect.ResultDataTable.Reset();
            }
            catch (Exception ex)
            {
                throw new DatabaseException(ex.Message);
            }
            return m_NormalStudySetList;
        }
        /// <summary>
        /// 从数据集获取病史列表集合
        /// </summary>
        private List<Set_Study> GetNormalStudySetList(DataTable dataTable, int maxStudyCount)
        {

            // Fills m_NormalStudySetList in place instead of a local list, then returns that
            // field. maxStudyCount must not exceed Rows.Count, and NormalSearch passes exactly
            // Rows.Count.
            for (int i = 0; i < maxStudyCount; i++)
            {
                Set_Study studySet = new Set_Study();
                studySet.StudyStruct = (Struct_Study)Operator_BasicDatabase.GetStruct("ExamedStudyInfo", dataTable.Rows[i]);
                // Maps the stored empty-birth-date form back to DateTime.MinValue, as
                // AddStudyFromLocalDB does.
                if (Common.GetMinDateTime() == studySet.StudyStruct.PatientBirthDate)
                {
                    studySet.StudyStruct.PatientBirthDate = DateTime.MinValue;
                }
                m_NormalStudySetList.Add(studySet);
            }
            // The shared table is reset after all rows are read and before the series are loaded.
            Operator_DatabaseConnect.ResultDataTable.Reset();
            for (int i = 0; i < m_NormalStudySetList.Count; i++)
            {
                // Uses InitNormalSeriesSetList, not the InitSeriesSetList used for entries of the
                // main list.
                m_NormalStudySetList[i].InitNormalSeriesSetList();
            }
            return m_NormalStudySetList;
        }

        /// <summary>
        /// 查询病史集合中病史的开始时间
        /// </summary>
        /// <returns></returns>
        public DateTime GetBeginTime()
        {
            // Returns the earliest StudyDateTime among inspected studies, or DateTime.MinValue
            // when there are none. A null value in the first sorted row makes the DateTime cast
            // throw, which is then rethrown as DatabaseException.
            DateTime dt = DateTime.MinValue;
            string szSearchCondition;
            szSearchCondition = "SELECT StudyDateTime FROM StudyInfo WHERE StudyStatus = 'Inspected'  ORDER BY StudyDateTime ASC ";
            try
            {
                // The table is neither reset before this query nor after it, so these rows remain
                // until the next method resets it.
                Operator_DatabaseConnect.DBDataTableExcute(szSearchCondition);
                int maxPatientCount = Operator_DatabaseConnect.ResultDataTable.Rows.Count;
                if (maxPatientCount != 0)
                {
                    dt = (DateTime)Operator_DatabaseConnect.ResultDataTable.Rows[0][0];
                }

            }
            catch (Exception ex)
            {
                throw new DatabaseException(ex.Message);
            }
            return dt;
        }
    }
}
