/*
 * Holds one study's record and its series, and keeps them in step with the database and with the
 * shared examined-study list. The two Init methods run a SeriesInfo query through the static
 * Operator_DatabaseConnect, turn each result row into a Set_Series stamped with this study's
 * patient ID, reset the shared result table, and only then build the image lists. The add, delete
 * and modify methods write through the operator objects first and change in-memory lists only
 * after the write reports success. Most of them then send a NotifyInfo to LocalExamedPatientsSet.
 * Study-level methods search and reorder the singleton Set_ExamedStudy list, moving the touched
 * entry to the front. Failures inside their try blocks are rethrown as DatabaseException carrying
 * only the original message.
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
    //////////////////////////////////////////////////////////////////////////
    ///检查结束信息集对象类
    //////////////////////////////////////////////////////////////////////////
    public class Set_Study
    {
        //患者基本信息
        private Struct_Study m_studyStruct = null;
        /// <summary>
        /// InitSeriesSetList and InitNormalSeriesSetList read StudyInstanceUID and StudyPatientID
        /// from this struct, so it must be set before either is called.
        /// </summary>
        public Struct_Study StudyStruct
        {
            get
            {
                return m_studyStruct;
            }
            set
            {
                m_studyStruct = value;
            }
        }

        //远程操作，这里既有 _study，又有 _Remotestudy，是因为之前的同事为了尽量少的修改代码
        //即分开放了，同时也更符合 Operator_RemoteStudy.cs 与 Operator_Study.cs 的方法的命名
        private Struct_RemoteStudy m_RemotestudyStruct = null;
        /// <summary>
        /// The constructor creates this struct; none of the methods below read it.
        /// </summary>
        public Struct_RemoteStudy RemoteStudyStruct
        {
            get
            {
                return m_RemotestudyStruct;
            }
            set
            {
                m_RemotestudyStruct = value;
            }
        }

        //一个病人的检查列表
        private List<Set_Series> m_seriesSetList = null;
        /// <summary>
        /// Each Init method replaces this list, and AddSeries and DeleteSeries edit it in place.
        /// The constructor starts it empty, so those edits work even before any Init.
        /// </summary>
        public List<Set_Series> SeriesSetList
        {
            get
            {
                return m_seriesSetList;
            }
            set
            {
                m_seriesSetList = value;
            }
        }

        //检查操作符
        private Operator_Series m_seriesOpt = null;

        /// <summary>
        /// Study writes go through this instance. AddExamedStudy and AddStudy read its
        /// PatientAutoNumberList, and AddExamedStudy also reads its PatientPathName, right after
        /// NewAddStudy, so those values belong to the last call.
        /// </summary>
        private Operator_Study m_studyOpt = null;
        private Operator_RemoteStudy m_RemoteStudyOpt = null;
        /// <summary>
        /// Only AddExamedStudy uses this, to write the StudyBackup copy of a new study.
        /// </summary>
        private Operator_BackupStudy m_studyBKOpt = null;
        //构造
        public Set_Study()
        {
            // Every field is created here, so the properties and operators are non-null unless a
            // setter later assigns null.
            m_studyOpt = new Operator_Study();
            m_seriesOpt = new Operator_Series();
            m_studyStruct = new Struct_Study();
            m_seriesSetList = new List<Set_Series>();

            m_studyBKOpt = new Operator_BackupStudy();
            m_RemotestudyStruct = new Struct_RemoteStudy();
            m_RemoteStudyOpt = new Operator_RemoteStudy();
        }
        //获取普通的检查结果集对象列表
        private List<Set_Series> GetNormalSeriesSetList(DataTable dataTable, ref ArrayList seriesStructList)
        {
            // Builds the series sets without any UI notification, then loads each one through
            // InitNormalImageStructList. GetSeriesSetList is the variant that notifies the UI and
            // calls InitImageStructList instead.
            List<Set_Series> normalSeriesSetList = new List<Set_Series>();

            // A null ref list is replaced with a new one, so callers may pass null and still get
            // the filled list back.
            if (seriesStructList == null)
                seriesStructList = new ArrayList();

            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                Set_Series seriesSet = new Set_Series();
                // GetStruct maps the row onto a Struct_Series using the SeriesInfo layout. The
                // patient ID is then overwritten from this study, which needs StudyStruct to be
                // set.
                seriesSet.SeriesStruct = (Struct_Series)Operator_BasicDatabase.GetStruct("SeriesInfo", dataTable.Rows[i]);
                seriesSet.ImageStructList = null;
                //病历号赋值
                seriesSet.SeriesStruct.SeriesPatientID = this.StudyStruct.StudyPatientID;

                normalSeriesSetList.Add(seriesSet);
                seriesStructList.Add(seriesSet.SeriesStruct);
            }
            
            // When called from InitNormalSeriesSetList, dataTable is this same shared
            // ResultDataTable. Every row must therefore be turned into a struct before this reset
            // empties it.
            Operator_DatabaseConnect.ResultDataTable.Reset();

            // Image lists are filled only after the reset, and only once every series set exists.
            for (int i = 0; i < normalSeriesSetList.Count; i++)
            {
                normalSeriesSetList[i].InitNormalImageStructList();
            }

            return normalSeriesSetList;
        }
        //获取检查集对象列表
        private List<Set_Series> GetSeriesSetList(DataTable dataTable, ref ArrayList seriesStructList)
        {
            List<Set_Series> seriesSetList = new List<Set_Series>();

            if (seriesStructList == null)
                seriesStructList = new ArrayList();

            // Each row follows the same steps as in GetNormalSeriesSetList: map the row, clear the
            // image list, and stamp this study's patient ID.
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                Set_Series seriesSet = new Set_Series();

                seriesSet.SeriesStruct = (Struct_Series)Operator_BasicDatabase.GetStruct("SeriesInfo", dataTable.Rows[i]);
                seriesSet.ImageStructList = null;
                //病历号赋值
                seriesSet.SeriesStruct.SeriesPatientID = this.StudyStruct.StudyPatientID;

                seriesSetList.Add(seriesSet);
                seriesStructList.Add(seriesSet.SeriesStruct);
            }
            
            // Empties the shared table, which is the dataTable passed in by InitSeriesSetList, so
            // the loop above has to finish first.
            Operator_DatabaseConnect.ResultDataTable.Reset();
            //通知UI
            ArrayList notifyInfoList = new ArrayList();
            NotifyInfo notifyInfo = new NotifyInfo();
            // The notification carries the ArrayList the caller passed by ref, so the caller's
            // list and the notified list are the same object.
            notifyInfo.AffectedStructList = seriesStructList;
            notifyInfo.ChangeStatus = NotifyInfo.ADD;
            notifyInfoList.Add(notifyInfo);
            // The UI hears about the new series before their image lists are initialized below.
            Operator_BasicDatabase.Notify(NotifyDestination.LocalExamedPatientsSet,
                NotifyObject.Series, notifyInfoList, -1);

            for (int i = 0; i < seriesSetList.Count; i++)
            {
                seriesSetList[i].InitImageStructList();
            }

            return seriesSetList;
        }
        //初始化序列集对象列表（普通）
        public void InitNormalSeriesSetList()
        {
            // Selects every series whose SeriesStudyInstanceUID matches this study, ordered by
            // SeriesInstanceUID so the list keeps the same order across loads.
            string sqlSelect = "SELECT * FROM SeriesInfo WHERE " +
                Operator_BasicDatabase.GetStringSQLWhereSentence("SeriesStudyInstanceUID", m_studyStruct.StudyInstanceUID, false) +
                " ORDER BY SeriesInstanceUID";

            try
            {
                // The result lands in the static ResultDataTable, which GetNormalSeriesSetList
                // reads and then resets. The reset after the call runs again on the already
                // emptied table.
                Operator_DatabaseConnect.DBDataTableExcute(sqlSelect);
                ArrayList seriesStructList = new ArrayList();
                m_seriesSetList = this.GetNormalSeriesSetList(Operator_DatabaseConnect.ResultDataTable, ref seriesStructList);
                Operator_DatabaseConnect.ResultDataTable.Reset();
            }
            catch (Exception exc)
            {
                // Errors from the query or from building series and image lists end up here.
                // m_seriesSetList keeps its previous value if the error happens before the
                // assignment.
                throw new DatabaseException(exc.Message);
            }
        }
        //初始化序列集对象列表
        public void InitSeriesSetList()
        {
            string sqlSelect = "SELECT * FROM SeriesInfo WHERE " +
                Operator_BasicDatabase.GetStringSQLWhereSentence("SeriesStudyInstanceUID", m_studyStruct.StudyInstanceUID, false) +
                " ORDER BY SeriesInstanceUID";

            try
            {
                // Runs the same query as InitNormalSeriesSetList, but hands the rows to
                // GetSeriesSetList, which also notifies the UI and uses InitImageStructList.
                Operator_DatabaseConnect.DBDataTableExcute(sqlSelect);
                ArrayList seriesStructList = new ArrayList();
                m_seriesSetList = this.GetSeriesSetList(Operator_DatabaseConnect.ResultDataTable, ref seriesStructList);
                Operator_DatabaseConnect.ResultDataTable.Reset();
            }
            catch (Exception exc)
            {
                throw new DatabaseException(exc.Message);
            }
        }
        //增加序列，返回新增加的序列集对象
        public Set_Series AddSeries(Struct_Series addSeriesStruct)
        {
            // Returns null when the database add reports failure; otherwise returns the new set.
            Set_Series seriesSet = null;
            bool isSucceeded = false;

            try
            {
                // Example: StudyPathName "Root\St7" with SeriesNumber 3 gives SeriesPathName
                // "Root\St7\3". These two assignments change the caller's struct even when the add
                // below fails.
                addSeriesStruct.SeriesPathName = m_studyStruct.StudyPathName + "\\" + addSeriesStruct.SeriesNumber;
                addSeriesStruct.SeriesPatientID = StudyStruct.StudyPatientID;

                // This uses the static Operator_Series.AddSeries, while deletion goes through the
                // m_seriesOpt instance.
                isSucceeded = Operator_Series.AddSeries(addSeriesStruct);
                if (!isSucceeded)
                    return seriesSet;

                seriesSet = new Set_Series();
                seriesSet.SeriesStruct = addSeriesStruct;
                // The new set gets no image list here, and no UI notification is sent for it.
                m_seriesSetList.Add(seriesSet);
            }
            catch (Exception exc)
            {
                throw new DatabaseException(exc.Message);
            }

            return seriesSet;
        }
        //删除一组序列
        public bool DeleteSeries(List<string> listSeriesInstanceUID)
        {
            try
            {
                bool isSucceeded = false;
                // The database delete comes first. If it fails, the local list is left untouched
                // and false is returned.
                isSucceeded = m_seriesOpt.DeleteSeries(listSeriesInstanceUID);
                if (!isSucceeded)
                    return false;

                ArrayList deletedSeriesStructList = new ArrayList();
                // For each UID, only the first matching set is removed. UIDs with no local match
                // are skipped. Matching is exact, case-sensitive string equality.
                for (int i = 0; i < listSeriesInstanceUID.Count; i++)
                {
                    for (int j = 0; j < m_seriesSetList.Count; j++)
                    {
                        if (listSeriesInstanceUID[i] == m_seriesSetList[j].SeriesStruct.SeriesInstanceUID)
                        {
                            deletedSeriesStructList.Add(m_seriesSetList[j].SeriesStruct);
                            // RemoveAt is followed at once by break, so the inner loop never walks
                            // over the shifted indexes.
                            m_seriesSetList.RemoveAt(j);
                            break;
                        }
                    }
                }

                // The UI hears only about series that were in memory. True is still returned when
                // none of them matched.
                if (deletedSeriesStructList.Count != 0)
                {//通知UI
                    ArrayList notifyInfoList = new ArrayList();
                    NotifyInfo notifyInfo = new NotifyInfo();
                    notifyInfo.AffectedStructList = deletedSeriesStructList;
                    notifyInfo.ChangeStatus = NotifyInfo.DELETE;
                    notifyInfoList.Add(notifyInfo);
                    Operator_BasicDatabase.Notify(NotifyDestination.LocalExamedPatientsSet,
                       NotifyObject.Series, notifyInfoList, -1);
                }
            }
            catch (Exception exc)
            {
                throw new DatabaseException(exc.Message);
            }

            return true;
        }

        //新增加检查
        public Set_Study NewAddStudy(Struct_Study addStudyStruct, ref string errorMessage)
        {
            // Returns null, with errorMessage set, when the patient is missing. Also returns null
            // when the update reports failure.
            Set_Study studySet = null;
            bool isSucceeded = false;
            bool isFound = false;
            int studySetIndex = -1;
            ArrayList affectedStudyStructList = new ArrayList();

            // The patient is looked up by StudyPatientID in the shared examined-study list. Only
            // the first entry with that ID counts.
            isFound = FindStudyForAdd(addStudyStruct.StudyPatientID,
                Set_ExamedStudy.GetInstance().StudySetList, ref studySetIndex);
            if (!isFound)
            {
                errorMessage = "The patient doesn't exist!";
                return studySet;
            }

            // An unset (minimum) study time becomes the current time here. AddStudy and
            // AddExamedStudy keep the minimum value instead.
            if (Common.IsMinDateTime(addStudyStruct.StudyDateTime))
            {
                addStudyStruct.StudyDateTime = DateTime.Now;
            }

            affectedStudyStructList.Add(addStudyStruct);

            try
            {
                // The study is written through m_studyOpt.UpdateStudy. A false result returns null
                // without changing the list or notifying the UI.
                isSucceeded = m_studyOpt.UpdateStudy(addStudyStruct);
                if (!isSucceeded)
                    return studySet;
            }
            catch (Exception exc)
            {
                throw new DatabaseException(exc.Message);
            }

            //通知UI
            ArrayList notifyInfoList = new ArrayList();
            NotifyInfo notifyInfo = new NotifyInfo();
            if (isFound)
            {
                studySet = new Set_Study();
                studySet.StudyStruct = addStudyStruct;

                // Moves any entry that has the new study's UID to the front of the shared list.
                // The new Set_Study itself is not inserted, so nothing moves if that UID is not
                // already listed.
                ChangeStudyList(Set_ExamedStudy.GetInstance().StudySetList, studySet.StudyStruct.StudyInstanceUID);
                notifyInfo.ChangeStatus = NotifyInfo.ADD;
                notifyInfo.AffectedStructList = affectedStudyStructList;
                notifyInfoList.Add(notifyInfo);
                Operator_BasicDatabase.Notify(NotifyDestination.LocalExamedPatientsSet,
                    NotifyObject.Study, notifyInfoList, -1);
                // These calls empty affectedStudyStructList itself, because AffectedStructList
                // refers to it. Anything that kept that list after Notify sees it empty.
                notifyInfo.AffectedStructList.Clear();
                notifyInfoList.Clear();
            }

            return studySet;
        }

        /// <summary>
        /// Moves every entry whose StudyInstanceUID equals the given one (ordinal, case-sensitive)
        /// to index 0. Moving item i shifts items 0..i-1 up by one and leaves later items in place,
        /// so the loop can keep going: [A,B,C] with C matching becomes [C,A,B].
        /// </summary>
        public static void ChangeStudyList(List<Set_Study> studySetList, string studyInstanceUID)
        {
            for (int i = 0; i < studySetList.Count; i++)
            {
                if (studyInstanceUID == studySetList[i].StudyStruct.StudyInstanceUID)
                {
                    Set_Study studySet = studySetList[i];
                    studySetList.RemoveAt(i);
                    studySetList.Insert(0, studySet);
                }
            }
        }
        //仅自助检查用（为了给自助treeListView添加 未直接放到适合的位置）
        public Set_Study AddExamedStudy(Struct_Study addStudyStruct, ref string errorMessage)
        {
            // Unlike AddStudy, this does no patient lookup and reorders nothing. The study is
            // written, copied to the backup table, and announced.
            Set_Study studySet = null;
            bool isSucceeded = false;
            bool isFound = false;
            int studySetIndex = -1;
            ArrayList affectedStudyStructList = new ArrayList();

            // A minimum study time is reset to Common.GetMinDateTime, so it stays the minimum
            // value.
            if (Common.IsMinDateTime(addStudyStruct.StudyDateTime))
            {
                addStudyStruct.StudyDateTime = Common.GetMinDateTime();
            }

            affectedStudyStructList.Add(addStudyStruct);
            try
            {
                //这个返回的 PatientAutoNumber 与 PatientPathName 在后面使用到了
                isSucceeded = m_studyOpt.NewAddStudy(addStudyStruct);
                // A false result returns null before the operator's state is read, before any
                // backup row is written and before any notification.
                if (!isSucceeded)
                    return studySet;

                //将上面得到的 PatientAutoNumber 与 PatientPathName 赋值 //注：只是 存储到 StudyBackup 表格， 不添加到 m_studySetList
                addStudyStruct.PatientAutoNumber = m_studyOpt.PatientAutoNumberList[0];
                // StudyPathName is overwritten with the operator's PatientPathName.
                // PatientAutoNumber, assigned above from PatientAutoNumberList[0], needs that list
                // to hold at least one entry.
                addStudyStruct.StudyPathName = m_studyOpt.PatientPathName;

                #region ====== StudyBackup在 检查开始 时备份 ======
                // The backup copy is made after the auto number and path are assigned, so it
                // carries the values just produced by NewAddStudy.
                Struct_BackupStudy addBackupStudyStruct = new Struct_BackupStudy();
                //基本信息
                addBackupStudyStruct.PatientAutoNumber = addStudyStruct.PatientAutoNumber;
                addBackupStudyStruct.PatientID = addStudyStruct.PatientID;
                addBackupStudyStruct.PatientName = addStudyStruct.PatientName;

                //信息栏
                if (Common.IsMinDateTime(addStudyStruct.PatientBirthDate))
                {
                    // A minimum birth date is normalized to Common.GetMinDateTime; any other birth
                    // date is copied unchanged.
                    addBackupStudyStruct.PatientBirthDate = Common.GetMinDateTime();
                }
                else
                {
                    addBackupStudyStruct.PatientBirthDate = addStudyStruct.PatientBirthDate;
                }
                addBackupStudyStruct.PatientSex = addStudyStruct.PatientSex;
                addBackupStudyStruct.PatientOtherIDs = addStudyStruct.PatientOtherIDs;
                addBackupStudyStruct.PatientOtherNames = addStudyStruct.PatientOtherNames;
                addBackupStudyStruct.PatientEthnicGroup = addStudyStruct.PatientEthnicGroup;
                addBackupStudyStruct.PatientComments = addStudyStruct.PatientComments;
                addBackupStudyStruct.StudyInstanceUID = addStudyStruct.StudyInstanceUID;
                addBackupStudyStruct.StudyPatientID = addStudyStruct.StudyPatientID;
                addBackupStudyStruct.StudyID = addStudyStruct.StudyID;
                addBackupStudyStruct.StudyPathName = addStudyStruct.StudyPathName;
                addBackupStudyStruct.StudyDateTime = addStudyStruct.StudyDateTime;
                addBackupStudyStruct.StudyStatus = addStudyStruct.StudyStatus;
                addBackupStudyStruct.StudySend1 = addStudyStruct.StudySend1;
                addBackupStudyStruct.StudySend2 = addStudyStruct.StudySend2;
                addBackupStudyStruct.StudySend3 = addStudyStruct.StudySend3;
                addBackupStudyStruct.StudyBackUp = addStudyStruct.StudyBackUp;
                addBackupStudyStruct.StudyReferringPhysicianName = addStudyStruct.StudyReferringPhysicianName;
                addBackupStudyStruct.StudyReferringPhysicianID = addStudyStruct.StudyReferringPhysicianID;
                addBackupStudyStruct.StudyAccessionNumber = addStudyStruct.StudyAccessionNumber;
                addBackupStudyStruct.StudyDescription = addStudyStruct.StudyDescription;
                addBackupStudyStruct.StudyAdmitDiagnoseDescription = addStudyStruct.StudyAdmitDiagnoseDescription;
                addBackupStudyStruct.StudyPatientSize = addStudyStruct.StudyPatientSize;
                addBackupStudyStruct.StudyPatientWeight = addStudyStruct.StudyPatientWeight;
                addBackupStudyStruct.StudyOccupation = addStudyStruct.StudyOccupation;
                addBackupStudyStruct.StudyPatientTelephoneNumber = addStudyStruct.StudyPatientTelephoneNumber;
                addBackupStudyStruct.StudyAdditionalPatientHistory = addStudyStruct.StudyAdditionalPatientHistory;
                addBackupStudyStruct.StudyPatientAddress = addStudyStruct.StudyPatientAddress;
                addBackupStudyStruct.StudyDAP = addStudyStruct.StudyDAP;
                addBackupStudyStruct.StudyExamTime = addStudyStruct.StudyExamTime;
                addBackupStudyStruct.StudyReserve1 = addStudyStruct.StudyReserve1;
                addBackupStudyStruct.StudyReserve2 = addStudyStruct.StudyReserve2;
                addBackupStudyStruct.StudyReserve3 = addStudyStruct.StudyReserve3;
                addBackupStudyStruct.StudyReserve4 = addStudyStruct.StudyReserve4;
                addBackupStudyStruct.StudyReserve5 = addStudyStruct.StudyReserve5;
                addBackupStudyStruct.StudyReserve6 = addStudyStruct.StudyReserve6;
                addBackupStudyStruct.StudyReserve7 = addStudyStruct.StudyReserve7;
                addBackupStudyStruct.StudyReserve8 = addStudyStruct.StudyReserve8;
                addBackupStudyStruct.StudyReserveInt1 = addStudyStruct.StudyReserveInt1;
                addBackupStudyStruct.StudyReserveInt2 = addStudyStruct.StudyReserveInt2;
                addBackupStudyStruct.StudyMaxImageNumber = addStudyStruct.StudyMaxImageNumber;
                // The memo starts empty and the deleted flag starts false for this fresh backup
                // record.
                addBackupStudyStruct.StudyModifyMemo = string.Empty;
                addBackupStudyStruct.StudyDeleted = false;

                // If this write throws, the catch turns it into a DatabaseException, even though
                // the study row was already added above.
                isSucceeded = m_studyBKOpt.AddStudy(addBackupStudyStruct);
                #endregion
            }
            catch (Exception exc)
            {
                throw new DatabaseException(exc.Message);
            }

            //通知UI
            ArrayList notifyInfoList = new ArrayList();

            NotifyInfo notifyInfo = new NotifyInfo();
            // Birthday is taken from this instance's m_studyStruct, not from addStudyStruct.
            notifyInfo.Birthday = m_studyStruct.PatientBirthDate;

            // The returned set wraps the same struct that was written, including its new auto
            // number and path.
            studySet = new Set_Study();
            studySet.StudyStruct = addStudyStruct;

            notifyInfo.ChangeStatus = NotifyInfo.ADD;
            notifyInfo.AffectedStructList = affectedStudyStructList;
            notifyInfoList.Add(notifyInfo);


            Operator_BasicDatabase.Notify(NotifyDestination.LocalExamedPatientsSet,
                NotifyObject.Study, notifyInfoList, -1);


            notifyInfo.AffectedStructList.Clear();
            notifyInfoList.Clear();


            return studySet;
        }
        //增加检查,返回新增加的检查结果集对象
        public Set_Study AddStudy(Struct_Study addStudyStruct, ref string errorMessage)
        {
            Set_Study studySet = null;
            bool isSucceeded = false;
            bool isFound = false;
            int studySetIndex = -1;
            ArrayList affectedStudyStructList = new ArrayList();

            // As in NewAddStudy, the patient must already have an entry in the shared list. The
            // index of the first match is used below.
            isFound = FindStudyForAdd(addStudyStruct.StudyPatientID,
                Set_ExamedStudy.GetInstance().StudySetList, ref studySetIndex);
            if (!isFound)
            {
                errorMessage = "The patient doesn't exist!";
                return studySet;
            }

            if (isFound)
            {
                // The new study's folder goes under the path of the matched entry. For example,
                // path "Root\P01" with StudyID "S5" gives "Root\P01\S5".
                addStudyStruct.StudyPathName = Set_ExamedStudy.GetInstance().StudySetList[studySetIndex].StudyStruct.StudyPathName +
                "\\" + addStudyStruct.StudyID;
            }
            
            // A minimum study time is normalized to Common.GetMinDateTime instead of being
            // replaced by the current time.
            if (Common.IsMinDateTime(addStudyStruct.StudyDateTime))
            {
                addStudyStruct.StudyDateTime = Common.GetMinDateTime();
            }

            affectedStudyStructList.Add(addStudyStruct);

            try
            {
                isSucceeded = m_studyOpt.NewAddStudy(addStudyStruct);
                if (!isSucceeded)
                    return studySet;
                // Only the auto number is taken from the operator. StudyPathName keeps the value
                // built above, and PatientAutoNumberList must not be empty.
                addStudyStruct.PatientAutoNumber = m_studyOpt.PatientAutoNumberList[0];
            }
            catch (Exception exc)
            {
                throw new DatabaseException(exc.Message);
            }
            //通知UI
            ArrayList notifyInfoList = new ArrayList();
            NotifyInfo notifyInfo = new NotifyInfo();
            notifyInfo.Birthday = m_studyStruct.PatientBirthDate;
            if (isFound)
            {
                studySet = new Set_Study();
                studySet.StudyStruct = addStudyStruct;

                // The index overload moves the patient's existing entry (the one FindStudyForAdd
                // matched), not the new study, to the front.
                ChangeStudyList(Set_ExamedStudy.GetInstance().StudySetList, studySetIndex);
                notifyInfo.ChangeStatus = NotifyInfo.ADD;
                notifyInfo.AffectedStructList = affectedStudyStructList;
                notifyInfoList.Add(notifyInfo);
                Operator_BasicDatabase.Notify(NotifyDestination.LocalExamedPatientsSet,
                    NotifyObject.Study, notifyInfoList, -1);
                notifyInfo.AffectedStructList.Clear();
                notifyInfoList.Clear();
            }

            return studySet;
        }
        /// <summary>
        /// Runs the same linear search as FindStudyForAdd, but by StudyInstanceUID. On a miss,
        /// studySetIndex keeps its incoming value.
        /// </summary>
        private bool NewFindStudyForAdd(string studyInstanceUID, List<Set_Study> studySetList, ref int studySetIndex)
        {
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
        /// Returns the first entry whose StudyPatientID equals the given ID (ordinal comparison).
        /// For a patient with several studies, the earliest one in list order wins.
        /// </summary>
        private bool FindStudyForAdd(string studyPatientID, List<Set_Study> studySetList, ref int studySetIndex)
        {
            for (int i = 0; i < studySetList.Count; i++)
            {
                if (studyPatientID == studySetList[i].StudyStruct.StudyPatientID)
                {
                    studySetIndex = i;
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Moves the entry at studySetIndex to index 0. An index outside the list throws
        /// ArgumentOutOfRangeException from the List indexer.
        /// </summary>
        public static void ChangeStudyList(List<Set_Study> studySetList, int studySetIndex)
        {
            Set_Study studySet = studySetList[studySetIndex];
            studySetList.RemoveAt(studySetIndex);
            studySetList.Insert(0, studySet);
        }

        /// <summary>
        /// Stamps PatientLastModifyDate on the entry's struct before moving that entry to the
        /// front.
        /// </summary>
        public static void ChangeStudyList(List<Set_Study> studySetList, int studySetIndex, DateTime dtLastModifyDate)
        {
            studySetList[studySetIndex].StudyStruct.PatientLastModifyDate = dtLastModifyDate;
            Set_Study studySet = studySetList[studySetIndex];
            studySetList.RemoveAt(studySetIndex);
            studySetList.Insert(0, studySet);
        }
        //修改检查
        public int ModifyStudy(Struct_Study newStudyStruct, ref string errorMessage)
        {
            // Returns -2 when the study is not in the shared list, -1 when nothing changed, 0 when
            // the database update reports failure, and 1 on success.
            Struct_Study oldStructStudy = new Struct_Study();
            bool isSucceeded = false;
            ArrayList affectedStudyStructList = new ArrayList();

            // StudyPatientID is forced to equal PatientID before the comparison, so the two IDs
            // are stored together.
            newStudyStruct.StudyPatientID = newStudyStruct.PatientID;
            newStudyStruct.PatientLastModifyDate = DateTime.Now;//修改2012年10月23日，现在病人姓名改了，病人列表不刷新，因为这里通知时病人时间没改

            affectedStudyStructList.Add(newStudyStruct);

            int studySetIndex = -1;
            // This is the private FindStudy overload, which matches StudyInstanceUID ignoring case
            // under the current culture.
            isSucceeded = this.FindStudy(newStudyStruct, Set_ExamedStudy.GetInstance().StudySetList, ref studySetIndex);
            if (!isSucceeded)
            {
                errorMessage = "There is no study you want to modify!";
                return -2;
            }

            if (isSucceeded)
            {
                // The old struct is the live object in the shared list. It is only compared here,
                // and it is swapped out after the database write succeeds.
                oldStructStudy = Set_ExamedStudy.GetInstance().StudySetList[studySetIndex].StudyStruct;
            }
            
            List<ModifyFieldValueStruct> refModifyFieldValueStructList = new List<ModifyFieldValueStruct>();
            // Compare returns the fields that differ between the old and new structs. Only those
            // fields are passed to ModifyStudy, and an empty result stops here.
            refModifyFieldValueStructList = oldStructStudy.Compare(newStudyStruct);
            if (refModifyFieldValueStructList.Count == 0)
            {
                errorMessage = "Study info has no change.";
                return -1;
            }            

            try
            {
                isSucceeded = m_studyOpt.ModifyStudy(newStudyStruct.StudyInstanceUID, refModifyFieldValueStructList);
                if (!isSucceeded)
                {
                    errorMessage = "Modify study failed!";
                    return 0;
                }
            }
            catch (Exception exc)
            {
                throw new DatabaseException(exc.Message);
            }
            
            //通知UI
            ArrayList notifyInfoList = new ArrayList();
            NotifyInfo notifyInfo = new NotifyInfo();
            notifyInfo.Birthday = m_studyStruct.PatientBirthDate;
            if (isSucceeded)
            {
                // The list entry now refers to newStudyStruct, and that entry is moved to index 0
                // before the MODIFY notification goes out.
                Set_ExamedStudy.GetInstance().StudySetList[studySetIndex].StudyStruct = newStudyStruct;

                ChangeStudyList(Set_ExamedStudy.GetInstance().StudySetList, studySetIndex);
                notifyInfo.ChangeStatus = NotifyInfo.MODIFY;
                notifyInfo.AffectedStructList = affectedStudyStructList;
                notifyInfoList.Add(notifyInfo);
                Operator_BasicDatabase.Notify(NotifyDestination.LocalExamedPatientsSet,
                    NotifyObject.Study, notifyInfoList, -1);
                // As in the add methods, this empties affectedStudyStructList, the same list the
                // notification referenced.
                notifyInfo.AffectedStructList.Clear();
                notifyInfoList.Clear();
            }

            return 1;
        }
        //查找此检查对象是否存在
        private bool FindStudy(Struct_Study studyStruct, List<Set_Study> studySetList, ref int studySetIndex)
        {
            // Case-insensitive, current-culture match. A null StudyInstanceUID on the argument
            // throws NullReferenceException.
            for (int i = 0; i < studySetList.Count; i++)
            {
                if (studyStruct.StudyInstanceUID.Equals(studySetList[i].StudyStruct.StudyInstanceUID, StringComparison.CurrentCultureIgnoreCase))
                {
                    studySetIndex = i;
                    return true;
                }
            }
            return false;
        }
        //根据UID查找此检查对象是否存在
        public static bool FindStudy(string studyInstanceUID, List<Set_Study> studySetList, ref int studySetIndex)
        {
            // Ordinal, case-sensitive match, unlike the private overload above. It returns the
            // first hit and leaves studySetIndex unchanged on a miss.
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
    }
}
