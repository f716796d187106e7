/*
 * Keeps one shared Manager that opens the database connection, holds the in-memory lists of
 * waiting, examined and remote studies and patients, and moves studies and patients between those
 * lists as an exam starts or is quit. The private constructor, reached through GetInstance, sets
 * the connection string, opens the connection, fetches each list's own singleton and subscribes
 * ExamQuit_Juage to MainConsole.MessagePatientListNoImage, so the static Init methods need
 * GetInstance to have run first. The status setters clone a study's struct, change one field and
 * hand both structs to ModifyStudy. The list moves edit the lists, then announce the change as a
 * NotifyInfo through Operator_BasicDatabase.Notify. The count queries read the connection's shared
 * ResultDataTable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Common;
using System.Collections;
using System.IO;
using XBasis;
using ALMEVIO.Basis;
using ALMEVIO.LogicOpt;
using PublicData;
using System.Xml;

namespace ALMEVIO.Operate
{
    /// <summary>
    /// The constructor is private, so instances come only from GetInstance.
    /// </summary>
    public class Manager
    {
        /// <summary>
        /// These three operators are used only by ExamQuit_Juage: m_studyOpt writes the quit and
        /// deletes series rows, m_RemoteStudyOpt checks the remote study, and m_studyBKOpt appends
        /// the modify memo.
        /// </summary>
        Operator_Study m_studyOpt = new Operator_Study();
        Operator_RemoteStudy m_RemoteStudyOpt = new Operator_RemoteStudy();
        Operator_BackupStudy m_studyBKOpt = new Operator_BackupStudy();

        private static Manager m_Instance = null;
        int ImageNum = 0;

        /// <summary>
        /// The list fields are static but are filled by the instance constructor, so they stay null
        /// until GetInstance has run once; the static Init methods below depend on that.
        /// </summary>
        private static Set_ExamedPatients m_LocalExamedPatientsSet = null;
        private static Set_WaitingPatients m_LocalWaitingPatientsSet = null;
        private static Set_WaitingStudy m_LocalWaitingStudySet = null;
        private static Set_ExamedStudy m_LocalExamedStudySet = null;
        private static Set_RemoteStudy m_LocalRemoteStudySet = null;
        private Manager()
        {
            string szOfficialPath = "D:\\IXRIRA\\Database\\Database_Polaris\\DR.mdb";
            string szUseDatabasePath = szOfficialPath;
            // Builds an OLE DB connection string for the fixed database file and opens it at once;
            // if opening throws, the exception leaves GetInstance with m_Instance still null, so
            // the next call tries again.
            Operator_DatabaseConnect.ConnectString = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + szUseDatabasePath + ";Jet OLEDB:Database Password=<DB_PASSWORD>;";
            Operator_DatabaseConnect.DBOpenConnect();
            m_LocalWaitingPatientsSet = Set_WaitingPatients.GetInstance();
            m_LocalWaitingStudySet = Set_WaitingStudy.GetInstance();
            m_LocalExamedPatientsSet = Set_ExamedPatients.GetInstance();
            m_LocalExamedStudySet = Set_ExamedStudy.GetInstance();
            m_LocalRemoteStudySet =Set_RemoteStudy.GetInstance();
            // The handler reads LoadingPatientStudyData rather than its argument, so that data
            // must describe the study being quit whenever MainConsole raises the event.
            MainConsole.MessagePatientListNoImage += new MessagePatientListNoImageHandler(ExamQuit_Juage);
        }

        /// <summary>
        /// Reloads the examined study set by calling InitStudySetList with true; it throws if
        /// GetInstance has not run yet, because the field is still null.
        /// </summary>
        public static void InitLocalExamedPatientSetList()
        {
            m_LocalExamedStudySet.InitStudySetList(true);
        }
        /// <summary>
        /// Reloads the waiting study set through InitWaitingStudySetList(true); the same
        /// GetInstance precondition applies.
        /// </summary>
        public static void InitLocalWaitingPatientSetList()
        {
            m_LocalWaitingStudySet.InitWaitingStudySetList(true);
        }

        /// <summary>
        /// Reloads the remote study set through InitRemoteStudySetList(true); the same GetInstance
        /// precondition applies.
        /// </summary>
        public static void InitLocalRemoteStudySetList()
        {
            m_LocalRemoteStudySet.InitRemoteStudySetList(true);
        }
        /// <summary>
        /// Creates the Manager on the first call and returns that same object on every later call
        /// while it exists.
        /// </summary>
        public static Manager GetInstance()
        {
            if (m_Instance == null)
            {
                m_Instance = new Manager();
            }
            return m_Instance;
        }
        /// <summary>
        /// The five properties hand out the shared static lists, so a change made through one
        /// reference is seen by every caller.
        /// </summary>
        public Set_ExamedPatients LocalExamedPatientsSet
        {
            get
            {
                return m_LocalExamedPatientsSet;
            }
        }
        public Set_WaitingPatients localWaitingPatientsSet
        {
            get
            {
                return m_LocalWaitingPatientsSet;
            }
        }
        public Set_WaitingStudy localWaitingStudySet
        {
            get
            {
                return m_LocalWaitingStudySet;
            }
        }
        public Set_ExamedStudy localExamedStudySet
        {
            get
            {
                return m_LocalExamedStudySet;
            }
        }
        public Set_RemoteStudy LocalRemoteStudySet
        {
            get
            {
                return m_LocalRemoteStudySet;
            }
        }
        /// <summary>
        /// 获得当前检查的图像数
        /// </summary>
        /// <param name="szStudyInstanceUID">检查库</param>
        public int GetCurrentStudyImageNumber(string szStudyInstanceUID)
        {
            // The subquery selects the study's series, so the count covers images in all series of
            // that study; a UID that matches no series gives 0.
            string SQL = "SELECT * FROM ImageInfo WHERE ImageSeriesInstanceUID IN (SELECT SeriesInstanceUID FROM SeriesInfo WHERE " +
                            Operator_BasicDatabase.GetStringSQLWhereSentence("SeriesStudyInstanceUID", szStudyInstanceUID, false) + ")";
            try
            {
                // The count is the number of ImageInfo rows in the study's series, read from the shared
                // ResultDataTable; the next query on the connection overwrites that table.
                Operator_DatabaseConnect.DBDataTableExcute(SQL);
                int nCurrentStudyImageNumber = Operator_DatabaseConnect.ResultDataTable.Rows.Count;
                return nCurrentStudyImageNumber;
            }
            catch (Exception e)
            {
                // Any failure, including bad SQL, is rethrown as DatabaseException carrying only
                // the message, so the original exception type and stack are not passed on.
                throw new DatabaseException(e.Message);
            }
        }
        /// <summary>
        /// 获得当前患者的检查数
        /// </summary>
        /// <param name="szPatientID">患者ID</param>
        public int GetCurrentStudyNumber(string szPatientID)
        {

            // Counts every StudyInfo row whose StudyPatientID matches the ID, giving 0 when none
            // match; the result is read from the shared ResultDataTable.
            string SQL = "SELECT * FROM StudyInfo WHERE " +
                            Operator_BasicDatabase.GetStringSQLWhereSentence("StudyPatientID", szPatientID, false);
            try
            {
                Operator_DatabaseConnect.DBDataTableExcute(SQL);
                int nCurrentSeriesNumber = Operator_DatabaseConnect.ResultDataTable.Rows.Count;
                return nCurrentSeriesNumber;
            }
            catch (Exception e)
            {
                throw new DatabaseException(e.Message);
            }
        }


        public int GetCurrentSeriesNumber(string szStudyInstanceUID)
        {

            // Counts the SeriesInfo rows that belong to the study, again through the shared
            // ResultDataTable.
            string SQL = "SELECT * FROM SeriesInfo WHERE " +
                            Operator_BasicDatabase.GetStringSQLWhereSentence("SeriesStudyInstanceUID", szStudyInstanceUID, false);
            try
            {
                Operator_DatabaseConnect.DBDataTableExcute(SQL);
                int nCurrentSeriesNumber = Operator_DatabaseConnect.ResultDataTable.Rows.Count;
                return nCurrentSeriesNumber;
            }
            catch (Exception e)
            {
                throw new DatabaseException(e.Message);
            }
        }

        /// <summary>
        /// 设置打印状态
        /// </summary>
        /// <param name="szPatientID">患者Id</param>
        /// <param name="szStudyInstanceUID">检查库</param>
        /// <param name="bPrinted">打印与否</param>
        public bool SetPrintSatatus(string szPatientID, string szStudyInstanceUID, bool bPrinted)
        {

            // FindStudy leaves studyIndex at -1 when the UID is not in the examined list; a
            // critical entry is logged only when FindStudy also sets bFindStudyError.
            int studyIndex = -1;
            bool bFindStudyError = false;
            m_LocalExamedStudySet.FindStudy(szStudyInstanceUID, localExamedStudySet.StudySetList, ref studyIndex, ref bFindStudyError);
            if (-1 != studyIndex)
            {
                List<Set_Study> lstStudySet = Manager.GetInstance().localExamedStudySet.StudySetList;

                // The edit goes onto a clone, so ModifyStudy gets the edited copy next to the
                // untouched current struct.
                Struct_Study newStudyStruct = Manager.GetInstance().localExamedStudySet.StudySetList[studyIndex].StudyStruct.Clone();
                string szErrorMessage = string.Empty;
                // With bPrinted false nothing is written, yet true is still returned; the result
                // reports only whether the study was found, not what ModifyStudy did.
                if (bPrinted)
                {
                    // The printed flag is stored in StudyReserve1 as the text "True".
                    newStudyStruct.StudyReserve1 = "True";
                    Manager.GetInstance().localExamedStudySet.ModifyStudy(newStudyStruct, Manager.GetInstance().localExamedStudySet.StudySetList[studyIndex].StudyStruct, ref szErrorMessage);
                }
            }
            else
            {
                if (bFindStudyError)
                {
                    string szProtrieveLoginfo = "但此时程序不应该执行到这里,SetPrintSatatus";
                    Foundation.Logger.Logger.WriteCritical(szProtrieveLoginfo, Foundation.Logger.ApplicationEnum.PCXDB);
                }
                return false;
            }
            return true;
        }

        public bool DeleteImage(int nPatientAutoNumber, string szStudyInstanceUID, string szImageSOPInstanceUID)
        {
            // The series comes from LoadingPatientStudyData, meaning the first series of the
            // loaded study; false is returned when that study or series cannot be found.
            Set_Series loadingSetSeries = GetLoadingSeriesSetFromExamedPatientsSet(LoadingPatientStudyData.m_nPatientAutoNumber, LoadingPatientStudyData.szStudyInstanceUID);
            if (loadingSetSeries == null)
            {
                return false;
            }
            List<string> lstDeletedImageSOPInstanceUID = new List<string>();
            lstDeletedImageSOPInstanceUID.Add(szImageSOPInstanceUID);
            // The image is removed from the series set before any of the study lookups below, so a
            // later false return does not put it back.
            loadingSetSeries.DeleteImage(szStudyInstanceUID, lstDeletedImageSOPInstanceUID);

            Struct_Study loadingStruct_Study = new Struct_Study();
            bool bGotStudyInfo = ALMEVIO.Operate.Operator_Study.GetStudyStruct(szStudyInstanceUID, ref loadingStruct_Study);
            if (!bGotStudyInfo)
            {
                return false;
            }
            string szErrorMessage = string.Empty;
            // ExamQuit_Juage branches on this field being 0, so each deleted image moves the study
            // toward that branch; for example 3 becomes 2.
            loadingStruct_Study.StudyReserveInt1 -= 1;

            int studyIndex = -1;
            bool bFindStudyError = false;
            List<Set_Study> lstStudySet = Manager.GetInstance().localExamedStudySet.StudySetList;
            // The struct read from the database is written back through the Set_Study found in the
            // examined list, and only a ModifyStudy result of 1 counts as success.
            Manager.GetInstance().localExamedStudySet.FindStudy(LoadingPatientStudyData.szStudyInstanceUID, lstStudySet, ref studyIndex, ref bFindStudyError);
            if (-1 == studyIndex)
            {
                return false;
            }
            Set_Study loadingSetStudy = lstStudySet[studyIndex];

            if (1 != loadingSetStudy.ModifyStudy(loadingStruct_Study, ref szErrorMessage))
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// 设置Disc刻录状态
        /// </summary>
        /// <param name="szStudyInstanceUID">检查库</param>
        /// <param name="bBackUp">状态</param>
        /// <returns></returns>
        public bool SetBackUpStatus(string  szStudyInstanceUID, bool bBackUp)
        {
            // Follows the same steps as SetPrintSatatus and writes the disc backup flag to
            // StudyBackUp as "True". A false bBackUp changes nothing but still returns true for a
            // study that was found.
            int studyIndex = -1;
            bool bFindStudyError = false;


            m_LocalExamedStudySet.FindStudy(szStudyInstanceUID, localExamedStudySet.StudySetList, ref studyIndex, ref bFindStudyError);
            if (-1 != studyIndex)
            {
                List<Set_Study> lstStudySet = Manager.GetInstance().localExamedStudySet.StudySetList;
                Struct_Study newStudyStruct = Manager.GetInstance().localExamedStudySet.StudySetList[studyIndex].StudyStruct.Clone();
                string szErrorMessage = string.Empty;
                if (bBackUp)
                {
                    newStudyStruct.StudyBackUp = "True";
                    Manager.GetInstance().localExamedStudySet.ModifyStudy(newStudyStruct, Manager.GetInstance().localExamedStudySet.StudySetList[studyIndex].StudyStruct, ref szErrorMessage);
                }
            }
            else
            {
                if (bFindStudyError)
                {
                    string szProtrieveLoginfo = "但此时程序不应该执行到这里,SetReportSatatus";
                    Foundation.Logger.Logger.WriteCritical(szProtrieveLoginfo, Foundation.Logger.ApplicationEnum.PCXDB);
                }
                return false;
            }
            return true;
        }
        /// <summary>
        /// 设置诊断状态
        /// </summary>
        /// <param name="szPatientID">患者Id</param>
        /// <param name="szStudyInstanceUID">检查库</param>
        /// <param name="bReported">报告与否</param>
        public bool SetReportSatatus(string szPatientID, string szStudyInstanceUID, bool bReported)
        {
            // Follows the same steps again and writes the report flag to StudyReserve2 as "True";
            // a study that is not found gives false.
            int studyIndex = -1;
            bool bFindStudyError = false;
            m_LocalExamedStudySet.FindStudy(szStudyInstanceUID, localExamedStudySet.StudySetList, ref studyIndex, ref bFindStudyError);
            if (-1 != studyIndex)
            {
                List<Set_Study> lstStudySet = Manager.GetInstance().localExamedStudySet.StudySetList;
                Struct_Study newStudyStruct = Manager.GetInstance().localExamedStudySet.StudySetList[studyIndex].StudyStruct.Clone();
                string szErrorMessage = string.Empty;
                if (bReported)
                {
                    newStudyStruct.StudyReserve2 = "True";
                    Manager.GetInstance().localExamedStudySet.ModifyStudy(newStudyStruct, Manager.GetInstance().localExamedStudySet.StudySetList[studyIndex].StudyStruct, ref szErrorMessage);
                }
            }
            else
            {
                if (bFindStudyError)
                {
                    string szProtrieveLoginfo = "但此时程序不应该执行到这里,SetReportSatatus";
                    Foundation.Logger.Logger.WriteCritical(szProtrieveLoginfo, Foundation.Logger.ApplicationEnum.PCXDB);
                }
                return false;
            }
            return true;
        }



        /// <summary>
        /// 等待检查列表中的一个检查开始进行检查
        /// </summary>
        /// <param name="studySet">要进行检查的检查库的实例</param>
        /// <returns>操作是否成功</returns>
        public bool WaitingStudyChangeExamedStudy(Set_Study studySet)
        {
            string szErrorMessage = string.Empty;

            // The study joins the examined list before the new StudyID is worked out, so the list
            // that FindStudyPatientID searches already holds it.
            GetInstance().localExamedStudySet.StudySetList.Add(studySet);

            ArrayList alInfo = new ArrayList();
            NotifyInfo info = new NotifyInfo();           

            Struct_Study modifiedStudyStruct = studySet.StudyStruct.Clone();
            //步骤2：设置希望的改变
            modifiedStudyStruct.StudyStatus = "Inspected";
            int nAutoNumber = GetInstance().localExamedStudySet.FindStudyPatientID(modifiedStudyStruct.StudyPatientID, GetInstance().localExamedStudySet.StudySetList);
            // The new StudyID is Common.PaddingNum of the lookup result plus one; a lookup result
            // of 2 gives PaddingNum(3).
            modifiedStudyStruct.StudyID = Common.PaddingNum(nAutoNumber + 1);
            //步骤3：删除原待检开始检查库 新库到达 
            GetInstance().localWaitingStudySet.ModifyStudy(modifiedStudyStruct, studySet.StudyStruct, ref szErrorMessage);
            string szStudyInstanceUID = modifiedStudyStruct.StudyInstanceUID;
            List<Set_Study> StudyTemp = GetInstance().localWaitingStudySet.StudySetList;

            // Removes only the first waiting entry whose StudyInstanceUID matches; if none
            // matches, the list is left as it is.
            for (int i = 0; i < StudyTemp.Count; i++)
            {
                if (szStudyInstanceUID == Set_WaitingStudy.GetInstance().StudySetList[i].StudyStruct.StudyInstanceUID)
                {
                    Set_WaitingStudy.GetInstance().StudySetList.RemoveAt(i);
                    break;
                }
            }
            // This ArrayList is also info.AffectedStructList, so clearing either one after Notify
            // empties both; Notify handlers must copy whatever they need before they return.
            ArrayList AffectedStudyList = new ArrayList();
            AffectedStudyList.Add(modifiedStudyStruct);
      
            if (AffectedStudyList.Count != 0)
            {
                info.ChangeStatus = NotifyInfo.DELETE;
                info.AffectedStructList = AffectedStudyList;
                alInfo.Add(info);
                // ChangeStatus DELETE sent to the waiting list tells its listeners that this study is
                // gone from it.
                Operator_BasicDatabase.Notify(NotifyDestination.LocalWaitingPatientsSet, NotifyObject.Study, alInfo, 1);
                info.AffectedStructList.Clear();
                alInfo.Clear();
            }
         
            AffectedStudyList.Clear();
            // The result is true whatever ModifyStudy reported in szErrorMessage.
            return true;
        }

        public bool WaitingPatientChangeExamedPatient(Set_Patient patientSet)
        {
            string szErrorMessage = string.Empty;
            // Mirrors the study move for a patient: the patient is added to the examined set,
            // PatientExamed is set true on a clone, the waiting set writes that clone, and the
            // first waiting patient with the same PatientAutoNumber is removed.
            GetInstance().LocalExamedPatientsSet.PatientSetList.Add(patientSet);
            ArrayList alInfo = new ArrayList();
            NotifyInfo info = new NotifyInfo();

            Struct_Patient  modifiedPatientStruct = patientSet.PatientStruct.Clone();

            modifiedPatientStruct.PatientExamed = true;     
            GetInstance().localWaitingPatientsSet.ModifyPatient(modifiedPatientStruct, patientSet.PatientStruct, ref szErrorMessage);

            int PatientAutoNumber = modifiedPatientStruct.PatientAutoNumber;
            List<Set_Patient> PatientTemp = GetInstance().localWaitingPatientsSet.PatientSetList;

            for (int i = 0; i < PatientTemp.Count; i++)
            {
                if (PatientAutoNumber == Set_WaitingPatients.GetInstance().PatientSetList[i].PatientStruct.PatientAutoNumber)
                {
                    Set_WaitingPatients.GetInstance().PatientSetList.RemoveAt(i);
                    break;
                }
            }
            ArrayList AffectedStudyList = new ArrayList();
            AffectedStudyList.Add(modifiedPatientStruct);
         
            if (AffectedStudyList.Count != 0)
            {
                info.ChangeStatus = NotifyInfo.DELETE;
                info.AffectedStructList = AffectedStudyList;
                alInfo.Add(info);
                // The patient DELETE notice goes to the waiting patient set with -1 as the last
                // argument, where the study move passes 1; the same clearing rule for the shared
                // lists applies.
                Operator_BasicDatabase.Notify(NotifyDestination.LocalWaitingPatientsSet, NotifyObject.Patient, alInfo, -1);
                info.AffectedStructList.Clear();
                alInfo.Clear();
            }
           
            AffectedStudyList.Clear();
            // The result is true whatever ModifyPatient reported.
            return true;
        }


 
        #region 其他函数
        /// <summary>
        /// Finds the study by UID in the examined study list through Set_Study's static FindStudy
        /// and returns the first series. It returns null and logs an error when the study is
        /// missing or has no series.
        /// </summary>
        public static Set_Series GetLoadingSeriesSetFromExamedPatientsSet(int nLoadingPatientAutoNumber, string szLoadingStudyInstanceUID)
        {
            Set_Series loadingSetSeries = null;
            int patientIndex = -1;
            int studyIndex = -1;
            bool bFindStudyFlag = Set_Study.FindStudy(szLoadingStudyInstanceUID, Set_ExamedStudy.GetInstance().StudySetList, ref studyIndex);
            if (!bFindStudyFlag)
            {
                Foundation.Logger.Logger.WriteError("Set_Study.FindStudy失败!", Foundation.Logger.ApplicationEnum.PCXDB);
                return null;
            }
            // seriesIndex holds the series count; any count of 1 or more allows the first series
            // to be read.
            int seriesIndex = Set_ExamedStudy.GetInstance().StudySetList[studyIndex].SeriesSetList.Count;
            if (seriesIndex <= 0)
            {
                Foundation.Logger.Logger.WriteError("SeriesSetList.Count<=0!", Foundation.Logger.ApplicationEnum.PCXDB);
                return null;
            }
            loadingSetSeries = Set_ExamedStudy.GetInstance().StudySetList[studyIndex].SeriesSetList[0];
            return loadingSetSeries;
        }


        /// <summary>
        /// 退出检查
        /// </summary>
        public void ExamQuit_Juage(int ImageNum)
        {
            // Runs when MainConsole raises MessagePatientListNoImage and works on the study named
            // by LoadingPatientStudyData; it returns without doing anything if that study is not
            // in the examined list.
            int studyIndex = -1;
            bool quitFlag = false;
            string studyInstanceUID = LoadingPatientStudyData.szStudyInstanceUID;
            List<Set_Study> lstStudySetTemp = GetInstance().localExamedStudySet.StudySetList;
            GetInstance().localExamedStudySet.FindStudy(studyInstanceUID, lstStudySetTemp, ref studyIndex);
            if (-1 == studyIndex)
            {
                return;
            }
            Set_Study studyOfLoading = lstStudySetTemp[studyIndex];
            // The maximum image number is copied into the in-memory struct before the branch, so
            // both paths carry it.
            lstStudySetTemp[studyIndex].StudyStruct.StudyMaxImageNumber = LoadingPatientStudyData.m_nStudyMaxImageNumber;
            long reserveInt1 = studyOfLoading.StudyStruct.StudyReserveInt1;
            // Indexing m_lstStudy[0] needs PostProcessData to hold at least one study; otherwise
            // this line throws before either branch runs.
            int nPostImageCount = PostProcessData.m_lstStudy[0].m_lstImage.Count;
            if (reserveInt1 == 0) //退出一个没有任何图片的检查链接
            {
                // newStudyOfLoading keeps the values before the quit for the memo; the edits below
                // change the study's own struct, which UpdateStudy_Quit writes.
                Struct_Study newStudyOfLoading = studyOfLoading.StudyStruct.Clone();
                Struct_Study deletedStudyOfLoading = studyOfLoading.StudyStruct;

                // Resets the study to a not-yet-examined state: an empty StudyID, status
                // "Uninspect" and the current time.
                deletedStudyOfLoading.StudyID = string.Empty;
                deletedStudyOfLoading.StudyStatus = "Uninspect";
                deletedStudyOfLoading.StudyDateTime = System.DateTime.Now;

                try
                {                   
                    quitFlag = m_studyOpt.UpdateStudy_Quit(studyOfLoading.StudyStruct);

                    // A failed write returns at once. The in-memory struct stays reset, and the
                    // series deletion, memo, notices and remote-study check below are all skipped.
                    if (!quitFlag)
                        return;

                    int seriesNumber = 0;
                    if (studyOfLoading.SeriesSetList != null)
                    {
                        seriesNumber = studyOfLoading.SeriesSetList.Count;
                    }
                    string szSeriestudyInstanceUID = string.Empty;
                    // Series rows are deleted one at a time, and the first failure returns;
                    // earlier series stay deleted and later ones remain.
                    for (int i = 0; i < seriesNumber;i++ )
                    {
                        szSeriestudyInstanceUID = studyOfLoading.SeriesSetList[i].SeriesStruct.SeriesInstanceUID;
                        quitFlag = m_studyOpt.DeleteSeriesInfo(szSeriestudyInstanceUID);
                        if (!quitFlag)
                            return;
                    }
                    //更改StudyModifyMemo字段;

                    string szMes = "[" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "] " +
                    "StudyID:" + "changed " + newStudyOfLoading.StudyID.ToString() + " to " + deletedStudyOfLoading.StudyID.ToString() +
                    "StudyStatus: " + "changed " + newStudyOfLoading.StudyStatus.ToString() + " to " + deletedStudyOfLoading.StudyStatus.ToString() +
                    " StudyDateTime: " + "changed " + newStudyOfLoading.StudyDateTime.ToString() + " to " + deletedStudyOfLoading.StudyDateTime.ToString() + "; ";

                    m_studyBKOpt.AddStudyModifyMemo(newStudyOfLoading.StudyInstanceUID, szMes);

                    // Drops the first examined entry with this UID before the listeners are told.
                    for (int i = 0; i < lstStudySetTemp.Count;i++ )
                    {
                        if (newStudyOfLoading.StudyInstanceUID == lstStudySetTemp[i].StudyStruct.StudyInstanceUID)
                        {
                            Set_ExamedStudy.GetInstance().StudySetList.RemoveAt(i);
                            break;
                        }
                    }
                    ArrayList AffectedStudyList = new ArrayList();
                    ArrayList alInfo = new ArrayList();
                    NotifyInfo info = new NotifyInfo();

                    //1:已检查中删除；
                    info.ChangeStatus = NotifyInfo.DELETE;
                    AffectedStudyList.Add(newStudyOfLoading);
                    info.AffectedStructList = AffectedStudyList;
                    alInfo.Add(info);
                    // The DELETE notice carries the clone, so listeners see the values the study
                    // had while it was examined.
                    Operator_BasicDatabase.Notify(NotifyDestination.LocalExamedPatientsSet, NotifyObject.Study, alInfo, -1);

                    // All three lists are emptied here, and the same info object and
                    // AffectedStudyList are reused for the ADD notice.
                    AffectedStudyList.Clear();
                    alInfo.Clear();
                    info.AffectedStructList.Clear();

                    //2:待检中添加；

                    info.ChangeStatus = NotifyInfo.ADD;
                    AffectedStudyList.Add(deletedStudyOfLoading);
                    info.AffectedStructList = AffectedStudyList;
                    alInfo.Add(info);
                    // The ADD notice carries the live, reset struct, which is the same object that
                    // is wrapped for the waiting list below.
                    Operator_BasicDatabase.Notify(NotifyDestination.LocalWaitingPatientsSet, NotifyObject.Study, alInfo, 1);

                    AffectedStudyList.Clear();
                    alInfo.Clear();
                    info.AffectedStructList.Clear();

                    // The waiting entry is a new Set_Study holding only the reset struct; no
                    // series set is attached to it here.
                    Set_Study studyTemp = new Set_Study();
                    studyTemp.StudyStruct = deletedStudyOfLoading;
                    Set_WaitingStudy.GetInstance().StudySetList.Add(studyTemp);
                
                }
                catch (Exception e)
                {
                    // Any exception on this path is rethrown as DatabaseException with only its
                    // message.
                    throw new DatabaseException(e.Message);
                }
             }
            else  //退出一个有图片的检查链接
            {
                if (1 == XBasis.DICOMINI.GetMonitorWorklist())//如果有其他应用需要监控worklist文件的变化
                {
                    int inSeriesNumber = 0;
                    if (studyOfLoading.SeriesSetList != null)
                    {
                        inSeriesNumber = studyOfLoading.SeriesSetList.Count;
                    }
                    // i is the image count of the last series, or 0 when there are no series. The
                    // XML file is written only when that series holds at least one image, and it
                    // names that series' last image.
                    int i = inSeriesNumber > 0 ? studyOfLoading.SeriesSetList[inSeriesNumber - 1].ImageStructList.Count : 0;
                    if (i > 0)
                    {
                        Foundation.Logger.Logger.WriteInformation("检查完成，XML文件写入", Foundation.Logger.ApplicationEnum.PCXDB);
                        string dcmPath = studyOfLoading.SeriesSetList[inSeriesNumber - 1].ImageStructList[i - 1].ImagePathName;
                        // Replace changes every ".dcm" in the path and is case-sensitive: img.dcm
                        // becomes img.jpg, but a path ending in ".DCM" is left unchanged.
                        string jpgPath = dcmPath.Replace(".dcm", ".jpg");
                        string ID = studyOfLoading.StudyStruct.PatientID;
                        Foundation.Logger.Logger.WriteInformation("写入信息，PatientID" + ID, Foundation.Logger.ApplicationEnum.PCXDB);
                        Foundation.Logger.Logger.WriteInformation("写入信息，jpgPath" + jpgPath, Foundation.Logger.ApplicationEnum.PCXDB);
                        Foundation.Logger.Logger.WriteInformation("写入信息，dcmPath" + dcmPath, Foundation.Logger.ApplicationEnum.PCXDB);
                        WriteXMLInformation(ID, dcmPath, jpgPath);
                     }
                }
            }
            // Runs after either branch unless the zero-image path returned or threw earlier; a
            // study still present in the remote list is removed from it. isDeleted holds the
            // result of the existence check.
            bool isDeleted = m_RemoteStudyOpt.RemoteStudyIsExist(studyOfLoading.StudyStruct.StudyInstanceUID);
            if (isDeleted)
            {
                bool b = GetInstance().LocalRemoteStudySet.DeleteRemoteStudy(studyOfLoading.StudyStruct.StudyInstanceUID);
            }
        }

        /// <summary>
        /// Writes one XML file per patient ID into the folder given by SystemINI.GetXMLWritePath
        /// and creates that folder if it is missing. Save replaces any earlier file with the same
        /// name, so a later quit for the same patient overwrites it.
        /// </summary>
        private void WriteXMLInformation(string ID, string dcmPath, string jpgPath)
        {
            try
            {
                string xmlPath = XBasis.SystemINI.GetXMLWritePath();
                if (!Directory.Exists(xmlPath))
                {
                    Directory.CreateDirectory(xmlPath);
                }
                //创建XmlDocument  
                XmlDocument xmlDoc = new XmlDocument();

                //create the root element(创建一个根节点(一级))  
                XmlElement rootEle = xmlDoc.CreateElement("BoneAge");
                xmlDoc.AppendChild(rootEle);
                //创建子节点(二级) 
                XmlElement segElement = xmlDoc.CreateElement("Version");

                segElement.InnerText = "1.0";
                rootEle.AppendChild(segElement);

                // The finished document is BoneAge holding Version ("1.0") and ImageInformation,
                // and ImageInformation holds PatientID, JpgPath and DcmPath in that order.
                XmlElement infoElement = xmlDoc.CreateElement("ImageInformation");
                rootEle.AppendChild(infoElement);

                //创建三级节点  
                XmlElement idElement = xmlDoc.CreateElement("PatientID");
                idElement.InnerText = ID;
                infoElement.AppendChild(idElement);

                XmlElement jpgpEle = xmlDoc.CreateElement("JpgPath");
                jpgpEle.InnerText = jpgPath;
                infoElement.AppendChild(jpgpEle);

                XmlElement dcmEle = xmlDoc.CreateElement("DcmPath");
                dcmEle.InnerText = dcmPath;
                infoElement.AppendChild(dcmEle);

                // The file name is the patient ID plus .xml, so an ID containing characters not
                // allowed in file names makes the write fail, and the catch below logs it.
                string filename = ID + ".xml";
                string xmlName = Path.Combine(xmlPath, filename);
                xmlDoc.Save(xmlName);
                Foundation.Logger.Logger.WriteInformation("XML文件写入完成", Foundation.Logger.ApplicationEnum.PCXDB);
            }
            catch (Exception e)
            {
                // Failures are logged as critical and not rethrown, so ExamQuit_Juage goes on to
                // the remote-study check.
                Foundation.Logger.Logger.WriteCritical(e.Message, Foundation.Logger.ApplicationEnum.PCXDB);
            }
        }
        #endregion
       

        /// <summary>
        ///  查询本地数据库中需要回传的图片数据集合
        /// </summary>
        /// <param name="StudyInstanceUID">检查库</param>
        /// <param name="szDirectory">DCM数据的路径</param>
        /// <returns>图片路径集合</returns>
        public string[] GetDCMFromDirectoryAndDB(string StudyInstanceUID, string szDirectory, bool bWithPreFile)
        {
            // A missing directory returns an empty array before any database lookup is made.
            if (!Directory.Exists(szDirectory))
                return new string[] { };

            List<string> strFileList = new List<string>();
            List<string> captureFileList = new List<string>();
            //从数据库中找出需要发送的样片数据

            string imagepath = string.Empty;
            List<string> imageSetPath = new List<string>();
            List<string> SeriesSetListTemp = new List<string>();
            List<string> ImageSetListTemp = new List<string>();


            // The study's series keys are read from the database first; the success flags from
            // these lookups do not stop the loops.
            bool bGetSeriesSetList = ALMEVIO.Operate.Operator_Study.FindSeries(StudyInstanceUID, ref SeriesSetListTemp);
            for (int i = 0; i < SeriesSetListTemp.Count; i++)
            {
                // Each call adds the images of one series to ImageSetListTemp.
                bGetSeriesSetList = ALMEVIO.Operate.Operator_Series.FindImage(SeriesSetListTemp[i], ref ImageSetListTemp);
            }
            for (int i = 0; i < ImageSetListTemp.Count; i++)
            {
                // FindImageIsDelete fills imagepath for each image key, and an empty path skips
                // the image. Resetting imagepath after each pass stops one image's path from
                // carrying over to the next.
                bool bGetImageNum = ALMEVIO.Operate.Operator_Image.FindImageIsDelete(ImageSetListTemp[i], ref imagepath);
                if (imagepath != "")
                {
                    // Only the file name after the last backslash is kept; for example
                    // a\b\img1.dcm gives img1.dcm.
                    string[] strArr = imagepath.Split('\\');
                    imageSetPath.Add(strArr[strArr.Length - 1]);
                }
                imagepath = string.Empty;
            }
            for (int i = 0; i < imageSetPath.Count; i++)
            {
                // 根据当前关键字从系统目录中查询DCM文件名列表
                string[] iFiles = Directory.GetFiles(szDirectory, imageSetPath[i], SearchOption.AllDirectories);
                strFileList = iFiles.ToList<string>();
                // Takes the first match only; an image with no file under the folder is skipped.
                if (strFileList.Count != 0)
                {
                    captureFileList.Add(strFileList[0]);
                }
            }
            // The results follow the database image order, and a name that appears twice adds the
            // same file twice.
            return captureFileList.ToArray();
        }
    }
}
