/*
 * Keeps one shared in-memory list of studies whose StudyInfo status is 'Uninspect', newest
 * PatientLastModifyDate first, in step with the database, a backup table and the UI listeners.
 * InitWaitingStudySetList loads the rows through the shared
 * Operator_DatabaseConnect.ResultDataTable, and GetWaitingStudySetList turns them into Set_Study
 * entries. AddStudy, ModifyStudy, ModifyAllStudy and DeleteStudy each write StudyInfo through
 * Operator_Study first. They then record the change through Operator_BackupStudy, update the list
 * and send NotifyInfo lists through Operator_BasicDatabase.Notify. The modify methods find entries
 * with FindStudy by StudyInstanceUID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Foundation.Logger;
using ALMEVIO.Basis;
using ALMEVIO.Operate;

namespace ALMEVIO.LogicOpt
{
    //****************************************************************************
    //**    * 描述    ： 病人类(等待列表)                                        **
    //**    * 类名    ： Set_WaitingStudy                                       **
    //**    * 父类    ：                                                        **
    //****************************************************************************
    public class Set_WaitingStudy
    {
        //****************************************************************************
        //**    * 函数    ：GetInstance()                                        **
        //**    * 描述    ：获取一个Set_WaitingStudy类型的单例对象                  **
        //**    * 返回    ：Set_WaitingStudy                                      **
        //****************************************************************************
        public static Set_WaitingStudy GetInstance()
        {
            // The constructor is private and the static field is the only place that creates an
            // instance, so every call returns the same object.
            return m_studySet;
        }

        //****************************************************************************
        //**    * 属性    ：StudySetList                                         **
        //**    * 描述    ：等待病人列表                                        **
        //**    * 类型    ：List<Set_Study>                                       **
        //**    * 取值    ：                                                     **
        //****************************************************************************
        public List<Set_Study> StudySetList { get { return m_studySetList; } set { m_studySetList = value; } }

        //****************************************************************************
        private Struct_Study m_studyStruct = null;//病人信息结构
        /// <summary>
        /// Writes StudyInfo rows. After NewAddStudy it also exposes PatientAutoNumberList and
        /// PatientPathName, which AddStudy reads back.
        /// </summary>
        private Operator_Study m_studyOpt = null;//病人信息操作
        /// <summary>
        /// Mirrors changes into the backup table: a full copy on add, a change memo on modify and a
        /// deleted flag on delete.
        /// </summary>
        private Operator_BackupStudy m_studyBKOpt = null;
        /// <summary>
        /// Starts as an empty list from the constructor, so AddStudy and DeleteStudy can run before
        /// the first load; InitWaitingStudySetList replaces the object.
        /// </summary>
        private List<Set_Study> m_studySetList = null;//病人集合

        //****************************************************************************
        //**   * 函数    ：Set_WaitingStudy                                     **
        //**     * 描述    ：病人集合类的构造函数                                  **
        //**     * 调用    ：                                                     **
        //**                                                                      **
        //**     * 参数    ：无                                                   **
        //**     * 返回    ：无                                                   **
        //****************************************************************************
        private Set_WaitingStudy()
        {
            m_studyOpt = new Operator_Study();
            m_studyBKOpt = new Operator_BackupStudy();
            m_studySetList = new List<Set_Study>();
        }
        //****************************************************************************

        //****************************************************************************
        //**   * 函数    ：InitWaitingStudySetList                                  **
        //**    * 描述    ：初始化病人列表                                        **
        //**                                                                      **
        //**     * 参数    ：无                                                   **
        //**     * 返回    ：无                                                   **
        //****************************************************************************
        public void InitWaitingStudySetList(bool bNotify = true)
        {
            // Only the listed columns are read, and only rows with StudyStatus 'Uninspect' are
            // kept. Ordering by PatientLastModifyDate descending puts the most recently modified
            // study at index 0, the same place AddStudy inserts new ones.
            string strSQL =
                "select " +
                " PatientAutoNumber" +
                ",PatientID" +
                ",PatientName" +
                ",PatientBirthDate" +
                ",PatientSex" +
                ",PatientOtherIDs" +
                ",PatientOtherNames" +
                ",PatientEthnicGroup" +
                ",PatientComments" +
                ",PatientLastModifyDate" +
                ",StudyInstanceUID" +
                ",StudyAccessionNumber" +
                ",StudyStatus" +
                ",StudyDescription" +
                ",StudyPatientID" +
                ",StudyReserve4" +
                ",StudyReserve5" +
                ",StudyPathName" +
                " from StudyInfo" + " where StudyStatus='Uninspect' ORDER BY PatientLastModifyDate DESC";
            try
            {
                // The result table is a static shared by every query shown here, so the previous
                // result's rows are cleared first.
                if (Operator_DatabaseConnect.ResultDataTable != null)
                    Operator_DatabaseConnect.ResultDataTable.Clear();

                Operator_DatabaseConnect.DBDataTableExcute(strSQL);

                ArrayList studyStructList = new ArrayList();//将病人结构体存储起来，传递给通知功能，减少数据库查询时间

                // Clear empties the old list object in place, so a caller still holding it from
                // StudySetList sees it empty, not stale, before the new list is assigned.
                if (m_studySetList != null)
                    m_studySetList.Clear();

                m_studySetList =
                    GetWaitingStudySetList(Operator_DatabaseConnect.ResultDataTable, ref studyStructList, bNotify);

                // Leaves the shared table reset, rows and columns, for whichever query runs next.
                Operator_DatabaseConnect.ResultDataTable.Reset();
            }
            catch (System.Exception ex)
            {
                // Only the message is carried into the DatabaseException; the original exception
                // is not attached.
                throw new DatabaseException(ex.Message);
            }
        }

        //****************************************************************************
        //**   * 函数    ：GetWaitingStudySetList                                   **
        //**    * 描述    ：获取病人列表(按照表格属性进行排列)                    **
        //**                                                                      **
        //**     * 参数    ：dataTable [in]，为病人信息表格属性                   **
        //**              ：studyStructList[in|out]，为病人信息结构体组           **
        //**              ：bNotify[in]，是否发送病人信息的通知                    **
        //**     * 返回    ：List<Set_Study>，返回病人列表                        **
        //****************************************************************************
        private List<Set_Study> GetWaitingStudySetList(DataTable dataTable, ref ArrayList studyStructList, bool bNotify)
        {
            List<Set_Study> outStudySetList = new List<Set_Study>();

            // A null ref argument is replaced and handed back to the caller, so the Add calls
            // below never see null.
            if (studyStructList == null)
            {
                studyStructList = new ArrayList();
            }

            // An empty result gives an empty list. With bNotify set, an ADD notice with an empty
            // struct list is still sent.
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                Set_Study studySet = new Set_Study();
                // GetStruct uses the WaitingStudyInfo mapping for the columns selected above. The
                // cast throws if it returns another type, and the caller wraps that as a
                // DatabaseException.
                studySet.StudyStruct =
                    (Struct_Study)Operator_BasicDatabase.GetStruct("WaitingStudyInfo", dataTable.Rows[i]);
                // Series are not loaded by this query, so every entry starts with no series list.
                studySet.SeriesSetList = null;

                outStudySetList.Add(studySet);
                studyStructList.Add(studySet.StudyStruct);
            }

            Operator_DatabaseConnect.ResultDataTable.Reset();//这里不只需要，以后做的时候需要多结果集读取                        

            // All loaded studies go out in a single ADD notice to LocalWaitingPatientsSet; the
            // list and the notice hold the same struct objects.
            if (bNotify == true)
            {
                ArrayList roleInfoList = new ArrayList();
                NotifyInfo roleInfo = new NotifyInfo();
                roleInfo.ChangeStatus = NotifyInfo.ADD;
                roleInfo.AffectedStructList = studyStructList;
                roleInfoList.Add(roleInfo);
                Operator_BasicDatabase.Notify(NotifyDestination.LocalWaitingPatientsSet,
                    NotifyObject.Study, roleInfoList, 1);
            }

            return outStudySetList;
        }

        //****************************************************************************
        //**   * 函数    ：FindStudy                                                **
        //**    * 描述    ：在病人列表中查找对应的病人信息                           **
        //**                                                                      **
        //**     * 参数    ：studyInstanceUID[in]，病人唯一标识信息的UID号        **
        //**              ：studySetList[in]，为病人列表                         **
        //**              ：studySetIndex[out]，返回集合中病人信息所在位置         **
        //**     * 返回    ：bool，返回是否查找到对应的病人信息                     **
        //****************************************************************************
        public bool FindStudy(string studyInstanceUID,
            List<Set_Study> studySetList, ref int studySetIndex)
        {
            // A linear scan that stops at the first match: for UIDs [a, b, b] and key b,
            // studySetIndex becomes 1 and the result is true. When nothing matches, studySetIndex
            // keeps the value the caller set, which is -1 in both modify methods.
            for (int i = 0; i < studySetList.Count; i++)
            {
                if (studyInstanceUID == studySetList[i].StudyStruct.StudyInstanceUID)
                { studySetIndex = i; return true; }
            }
            return false;
        }

        /// <summary>
        /// Applies patient-level changes to every study of the same patient. Returns -2 when the
        /// UID is not in the waiting list, -1 when nothing differs, 0 when the database update
        /// reports failure and 1 on success. The oldStudyStruct argument is replaced by the
        /// in-memory entry, so the value a caller passes has no effect.
        /// </summary>
        public int ModifyAllStudy(Struct_Study newStudyStruct, Struct_Study oldStudyStruct,
            ref string errorMessage)
        {
            List<Struct_Study> studysStruct = new List<Struct_Study>();
            string studyID = string.Empty;//判断是否需要覆盖ic卡。
            bool bResult = false;//返回结果。
            int nStudySetIndex = -1;
            bResult = FindStudy(newStudyStruct.StudyInstanceUID,
                Set_WaitingStudy.GetInstance().StudySetList, ref nStudySetIndex); //检索内存中的病人列表

            if (bResult == false)
            {
                errorMessage = "There is no patient you want to modify!";
                return -2;
            }
            if (bResult == true)
            {
                oldStudyStruct = Set_WaitingStudy.GetInstance().StudySetList[nStudySetIndex].StudyStruct;
            }
            // The patient's studies are fetched by the old PatientID before anything is written.
            studysStruct = Operator_Study.FindAllStudy(oldStudyStruct.PatientID);
            // Compare yields one entry per changed field; an empty list ends the method with -1
            // and nothing written.
            List<ModifyFieldValueStruct> fieldValues = oldStudyStruct.Compare(newStudyStruct);

            if (fieldValues.Count != 0)
            {
                // A PatientLastModifyDate entry is added to every non-empty change set, so it is
                // written with the other fields and appears in the memo.
                ModifyFieldValueStruct modifyInfo = new ModifyFieldValueStruct();
                DateTime modifyTime = DateTime.Now;
                modifyInfo.ModifiedField = "PatientLastModifyDate";
                modifyInfo.ModifiedOldValue = oldStudyStruct.PatientLastModifyDate;
                modifyInfo.ModifiedNewValue = modifyTime;
                fieldValues.Add(modifyInfo);
                //将修改的信息添加到历史记录；
                try
                {
                    // This call gets the old PatientID together with all changed fields, whereas
                    // ModifyStudy passes a StudyInstanceUID.
                    bResult = m_studyOpt.ModifyStudyID(oldStudyStruct.PatientID, fieldValues);
                    if (!bResult)
                    {
                        errorMessage = "Modify patient failed!";
                        return 0;
                    }
                    // The memo reads like "[timestamp] PatientName:  changed A to B;
                    // PatientLastModifyDate:  changed ...; ", one clause per changed field. A null
                    // old or new value makes ToString throw, which surfaces as a
                    // DatabaseException.
                    string memo = "[" + modifyTime.ToString("yyyy-MM-dd HH:mm:ss") + "] ";
                    for (int i = 0; i < fieldValues.Count; i++)
                    {
                        memo = memo + fieldValues[i].ModifiedField + ":  changed " +
                               fieldValues[i].ModifiedOldValue.ToString() + " to " +
                               fieldValues[i].ModifiedNewValue.ToString() + "; ";
                    }
                    // The memo is stored only against the edited study's UID, even though the
                    // change is applied to all of the patient's studies.
                    m_studyBKOpt.AddStudyModifyMemo(oldStudyStruct.StudyInstanceUID, memo);

                    ArrayList valueList = new ArrayList();
                    ArrayList tempList = new ArrayList();
                    NotifyInfo notInfo = new NotifyInfo();
                    if (bResult)
                    {
                        // Only these patient-level fields are copied from newStudyStruct; each
                        // study keeps its own UID, status, description and other study fields.
                        for (int i = 0; i < studysStruct.Count; i++)
                        {
                            studysStruct[i].PatientID = newStudyStruct.PatientID;
                            studysStruct[i].StudyPatientID = newStudyStruct.StudyPatientID;
                            studysStruct[i].PatientName = newStudyStruct.PatientName;
                            studysStruct[i].StudyAccessionNumber = newStudyStruct.StudyAccessionNumber;
                            studysStruct[i].PatientSex = newStudyStruct.PatientSex;
                            studysStruct[i].StudyReserve4 = newStudyStruct.StudyReserve4;
                            studysStruct[i].PatientBirthDate = newStudyStruct.PatientBirthDate;
                            studysStruct[i].PatientEthnicGroup = newStudyStruct.PatientEthnicGroup;
                            studysStruct[i].PatientOtherNames = newStudyStruct.PatientOtherNames;
                            studysStruct[i].PatientOtherIDs = newStudyStruct.PatientOtherIDs;
                            studysStruct[i].PatientComments = newStudyStruct.PatientComments;
                        }

                        // Each waiting-list entry whose UID matches a fetched study is replaced by
                        // that struct object. Fetched studies that are not in the waiting list,
                        // such as ones with another status, are not added.
                        for (int i = 0; i < Set_WaitingStudy.GetInstance().StudySetList.Count; i++)
                        {
                            for (int k = 0; k < studysStruct.Count; k++)
                            {
                                if (studysStruct[k].StudyInstanceUID ==
                                    Set_WaitingStudy.GetInstance().StudySetList[i].StudyStruct.StudyInstanceUID)
                                {
                                    Set_WaitingStudy.GetInstance().StudySetList[i].StudyStruct = studysStruct[k];
                                }
                            }
                        }
                        // One notice carries all of the patient's studies.
                        for (int i = 0; i < studysStruct.Count; i++)
                        {
                            valueList.Add(studysStruct[i]);
                        }
                        notInfo.ChangeStatus = NotifyInfo.MODIFY;
                        notInfo.AffectedStructList = valueList;
                        tempList.Add(notInfo);
                        // The notice lists every fetched study, including ones that are not in the
                        // waiting list.
                        Operator_BasicDatabase.Notify(NotifyDestination.LocalWaitingPatientsSet, NotifyObject.Study, tempList, 1);
                    }
                }
                catch (System.Exception ex)
                {
                    // An exception thrown after the database update returned true, for example by
                    // the memo or the notice, still reaches the caller as a DatabaseException.
                    throw new DatabaseException(ex.Message);
                }
                return 1;
            }
            else
            {
                errorMessage = "Patient info has no change.";
                return -1;
            }
        }

        /// <summary>
        /// Changes one study, found by newStudyStruct.StudyInstanceUID, with the same return codes
        /// as ModifyAllStudy: -2 not in the waiting list, -1 no difference, 0 update failed, 1
        /// done. The passed oldStudyStruct is replaced by the in-memory entry before comparing.
        /// </summary>
        public int ModifyStudy(Struct_Study newStudyStruct, Struct_Study oldStudyStruct,
            ref string errorMessage)
        {
            string studyID = string.Empty;//判断是否需要覆盖ic卡。
            bool bResult = false;//返回结果。
            int nStudySetIndex = -1;
            //检索内存中的病人列表
            bResult = FindStudy(newStudyStruct.StudyInstanceUID,
                Set_WaitingStudy.GetInstance().StudySetList, ref nStudySetIndex);
            //newStudyStruct是内存中被修改的病人。
            if (bResult == false)
            {
                errorMessage = "There is no patient you want to modify!";
                return -2;
            }
            if (bResult == true)
            {
                oldStudyStruct = Set_WaitingStudy.GetInstance().StudySetList[nStudySetIndex].StudyStruct;
            }
            List<ModifyFieldValueStruct> fieldValues = oldStudyStruct.Compare(newStudyStruct);

            if (fieldValues.Count != 0)
            {
                ModifyFieldValueStruct modifyInfo = new ModifyFieldValueStruct();
                DateTime modifyTime = DateTime.Now;
                modifyInfo.ModifiedField = "PatientLastModifyDate";
                modifyInfo.ModifiedOldValue = oldStudyStruct.PatientLastModifyDate;
                modifyInfo.ModifiedNewValue = modifyTime;
                fieldValues.Add(modifyInfo);
                // Stamping newStudyStruct with the same time keeps the object stored in the list
                // and sent in the notice consistent with what is written to the database.
                newStudyStruct.PatientLastModifyDate = modifyTime;

                try
                {
                    bResult = m_studyOpt.ModifyStudy(newStudyStruct.StudyInstanceUID, fieldValues);

                    if (!bResult)
                    {
                        errorMessage = "Modify patient failed!";
                        return 0;
                    }
                    //将修改的信息添加到历史记录；
                    string memo = "[" + modifyTime.ToString("yyyy-MM-dd HH:mm:ss") + "] ";
                    for (int i = 0; i < fieldValues.Count; i++)
                    {
                        memo = memo + fieldValues[i].ModifiedField + ":  changed " +
                               fieldValues[i].ModifiedOldValue.ToString() + " to " +
                               fieldValues[i].ModifiedNewValue.ToString() + "; ";
                    }

                    // The memo is recorded only after the update succeeds; a failed update returns
                    // 0 with no memo.
                    m_studyBKOpt.AddStudyModifyMemo(oldStudyStruct.StudyInstanceUID, memo);

                    ArrayList valueList = new ArrayList();
                    valueList.Add(newStudyStruct);

                    ArrayList tempList = new ArrayList();
                    NotifyInfo notInfo = new NotifyInfo();
                    notInfo.ChangeStatus = NotifyInfo.MODIFY;
                    notInfo.AffectedStructList = valueList;
                    tempList.Add(notInfo);

                    if (bResult)
                    {
                        // The caller's newStudyStruct object itself is stored, so later edits the
                        // caller makes to that object show in the list without another call.
                        GetInstance().StudySetList[nStudySetIndex].StudyStruct = newStudyStruct;
                        Set_Study.ChangeStudyList(GetInstance().StudySetList, nStudySetIndex);

                        Operator_BasicDatabase.Notify(NotifyDestination.LocalWaitingPatientsSet, NotifyObject.Study, tempList, 1);
                        // A change to PatientExamed also sends an ADD notice for this study to
                        // LocalExamedPatientsSet; the study is not removed from the waiting list
                        // here.
                        foreach (ModifyFieldValueStruct fv in fieldValues)
                        {
                            if ("PatientExamed" == fv.ModifiedField)
                            {
                                ArrayList list = new ArrayList();
                                list.Add(newStudyStruct);
                                ArrayList listNotify = new ArrayList();
                                NotifyInfo notify = new NotifyInfo();
                                notify.ChangeStatus = NotifyInfo.ADD;
                                notify.AffectedStructList = list;
                                listNotify.Add(notify);
                                Operator_BasicDatabase.Notify(NotifyDestination.LocalExamedPatientsSet,
                                    NotifyObject.Study, listNotify, -1);
                            }
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    throw new DatabaseException(ex.Message);
                }
                return 1;
            }
            else
            {
                errorMessage = "Patient info has no change.";
                return -1;
            }
        }

        /// <summary>
        /// 添加病人
        /// </summary>
        /// <param name="addStudyStruct">新加病人信息</param>
        /// <param name="nErrorCode">函数执行结果，小于0表示失败。当病人ID已存在时，根据ID和日期判断时更新旧病人信息
        /// ，还是删除旧病人信息再增加新病人。</param>
        /// <param name="errorMessage">错误信息。</param>
        /// <returns>增加病人的信息结构，当=null时表示增加病人失败。</returns>
        public Set_Study AddStudy(Struct_Study addStudyStruct, ref int nErrorCode, ref string errorMessage)
        {
            // Returns the new Set_Study with nErrorCode 1, or null with nErrorCode 0 when
            // NewAddStudy reports failure; on failure nErrorCode is 0, not negative.
            Set_Study studySet = null;//返回值， STUDYERROR;
            bool bSucceed = false;
            nErrorCode = 0;
            try
            {
                // 插入病人信息
                bSucceed = m_studyOpt.NewAddStudy(addStudyStruct);

                if (!bSucceed)
                {
                    nErrorCode = 0;//对应错误说明资料夹已存在的情况
                    return studySet;
                }
                else
                {
                    
                    Logger.WriteInformation(
                        string.Format("新建患者信息: ID：{0}，姓名：{1}，UID：{2}", addStudyStruct.PatientID,
                            addStudyStruct.PatientName, addStudyStruct.StudyInstanceUID), ApplicationEnum.ALMEVIO);
                    
                }
         
                // The auto number and study folder path that NewAddStudy leaves on the operator
                // are copied onto the caller's struct before the backup copy, so the backup row,
                // the in-memory entry and the notice all carry them. This relies on
                // PatientAutoNumberList holding at least one element; an empty list throws, which
                // is wrapped as a DatabaseException.
                addStudyStruct.PatientAutoNumber = m_studyOpt.PatientAutoNumberList[0];
                addStudyStruct.StudyPathName = m_studyOpt.PatientPathName;
                // Every field is copied one by one into a backup struct with StudyDeleted set to
                // false; StudyReserve3 fills both StudyModifyMemo and StudyReserve3.
                Struct_BackupStudy addStudyBKStruct = new Struct_BackupStudy();

                addStudyBKStruct.PatientAutoNumber = addStudyStruct.PatientAutoNumber;
                addStudyBKStruct.PatientID = addStudyStruct.PatientID;
                addStudyBKStruct.PatientName = addStudyStruct.PatientName;
                addStudyBKStruct.PatientBirthDate = addStudyStruct.PatientBirthDate;
                addStudyBKStruct.PatientSex = addStudyStruct.PatientSex;
                addStudyBKStruct.PatientOtherIDs = addStudyStruct.PatientOtherIDs;
                addStudyBKStruct.PatientOtherNames = addStudyStruct.PatientOtherNames;
                addStudyBKStruct.PatientEthnicGroup = addStudyStruct.PatientEthnicGroup;
                addStudyBKStruct.PatientComments = addStudyStruct.PatientComments;
                addStudyBKStruct.StudyDeleted = false;
                addStudyBKStruct.StudyInstanceUID = addStudyStruct.StudyInstanceUID;
                addStudyBKStruct.StudyPatientID = addStudyStruct.StudyPatientID;
                addStudyBKStruct.StudyID = addStudyStruct.StudyID;
                addStudyBKStruct.StudyPathName = addStudyStruct.StudyPathName;
                addStudyBKStruct.StudyDateTime = addStudyStruct.StudyDateTime;
                addStudyBKStruct.StudyModifyMemo = addStudyStruct.StudyReserve3;
                addStudyBKStruct.StudyStatus = addStudyStruct.StudyStatus;
                addStudyBKStruct.StudySend1 = addStudyStruct.StudySend1;
                addStudyBKStruct.StudySend2 = addStudyStruct.StudySend2;
                addStudyBKStruct.StudySend3 = addStudyStruct.StudySend3;
                addStudyBKStruct.StudyBackUp = addStudyStruct.StudyBackUp;
                addStudyBKStruct.StudyReferringPhysicianName = addStudyStruct.StudyReferringPhysicianName;
                addStudyBKStruct.StudyReferringPhysicianID = addStudyStruct.StudyReferringPhysicianID;
                addStudyBKStruct.StudyAccessionNumber = addStudyStruct.StudyAccessionNumber;
                addStudyBKStruct.StudyDescription = addStudyStruct.StudyDescription;
                addStudyBKStruct.StudyAdmitDiagnoseDescription = addStudyStruct.StudyAdmitDiagnoseDescription;
                addStudyBKStruct.StudyPatientSize = addStudyStruct.StudyPatientSize;
                addStudyBKStruct.StudyPatientWeight = addStudyStruct.StudyPatientWeight;
                addStudyBKStruct.StudyOccupation = addStudyStruct.StudyOccupation;
                addStudyBKStruct.StudyPatientTelephoneNumber = addStudyStruct.StudyPatientTelephoneNumber;
                addStudyBKStruct.StudyAdditionalPatientHistory = addStudyStruct.StudyAdditionalPatientHistory;
                addStudyBKStruct.StudyPatientAddress = addStudyStruct.StudyPatientAddress;
                addStudyBKStruct.StudyDAP = addStudyStruct.StudyDAP;
                addStudyBKStruct.StudyExamTime = addStudyStruct.StudyExamTime;
                addStudyBKStruct.StudyReserve1 = addStudyStruct.StudyReserve1;
                addStudyBKStruct.StudyReserve2 = addStudyStruct.StudyReserve2;
                addStudyBKStruct.StudyReserve3 = addStudyStruct.StudyReserve3;
                addStudyBKStruct.StudyReserve4 = addStudyStruct.StudyReserve4;
                addStudyBKStruct.StudyReserve5 = addStudyStruct.StudyReserve5;
                addStudyBKStruct.StudyReserve6 = addStudyStruct.StudyReserve6;
                addStudyBKStruct.StudyReserve7 = addStudyStruct.StudyReserve7;
                addStudyBKStruct.StudyReserve8 = addStudyStruct.StudyReserve8;
                addStudyBKStruct.StudyReserveInt1 = addStudyStruct.StudyReserveInt1;
                addStudyBKStruct.StudyReserveInt2 = addStudyStruct.StudyReserveInt2;
                addStudyBKStruct.StudyMaxImageNumber = addStudyStruct.StudyMaxImageNumber;
                // The backup insert's result is assigned but not checked, so the in-memory insert
                // and the notice follow whatever it returns.
                bSucceed = m_studyBKOpt.AddStudy(addStudyBKStruct);//病人备份表

                studySet = new Set_Study();
                studySet.StudyStruct = addStudyStruct;

              
                // Inserting at index 0 matches the newest-first order that InitWaitingStudySetList
                // produces.
                m_studySetList.Insert(0, studySet);

                ArrayList valueList = new ArrayList();
                valueList.Insert(0, addStudyStruct);

                ArrayList tempList = new ArrayList();
                NotifyInfo notInfo = new NotifyInfo();
                notInfo.ChangeStatus = NotifyInfo.ADD;
                notInfo.AffectedStructList = valueList;
                tempList.Add(notInfo);

                Operator_BasicDatabase.Notify(NotifyDestination.LocalWaitingPatientsSet, NotifyObject.Study, tempList, 1);
                // These calls clear the very lists passed to Notify, so a listener that kept a
                // reference to AffectedStructList finds it empty afterwards.
                valueList.Clear();
                tempList.Clear();
            }
            catch (System.Exception ex)
            {
                throw new DatabaseException(ex.Message);
            }
            // Reached only when NewAddStudy succeeded and nothing later threw.
            nErrorCode = 1;
            return studySet;
        }

        //****************************************************************************
        //**   * 函数    ：DeleteStudy                                             **
        //**    * 描述    ：删除指定病人的属性                                  **
        //**                                                                      **
        //**     * 参数    ：studyInstanceUID[in]，为病人唯一标识信息            **
        //**     * 返回    ：bool，是否删除病人的属性成功                          **
        //****************************************************************************
        public bool DeleteStudy(List<string> listStudyInstanceUID)
        {
            // Deletes all UIDs in one database call, and on false nothing else changes. Otherwise
            // each UID is flagged deleted in the backup table and removed from the waiting list,
            // and all removals go out in one DELETE notice. The list is reloaded if it ends up
            // empty.
            try
            {
                bool bResult = false;
                bResult = m_studyOpt.DeleteStudy(listStudyInstanceUID);
                if (!bResult)
                    return false;

                //处理备份表
                for (int k = 0; k < listStudyInstanceUID.Count; k++)
                {
                    // Every requested UID is flagged, including ones that were not in the
                    // in-memory list.
                    m_studyBKOpt.SetStudyDeleted(listStudyInstanceUID[k]);
                }
                ArrayList valueList = new ArrayList();
                for (int j = 0; j < listStudyInstanceUID.Count; j++)
                {
                    // For each UID only the first matching entry is removed and collected for the
                    // notice; UIDs not in memory are skipped. Example: deleting [a, x] from [a, b]
                    // gives a notice for a and leaves [b].
                    for (int i = 0; i < GetInstance().StudySetList.Count; i++)
                    {
                        if (listStudyInstanceUID[j] == GetInstance().StudySetList[i].StudyStruct.StudyInstanceUID)
                        {
                            valueList.Add(GetInstance().StudySetList[i].StudyStruct);
                            GetInstance().StudySetList.RemoveAt(i);
                            break;
                        }
                    }
                }

                ArrayList tempList = new ArrayList();
                NotifyInfo notInfo = new NotifyInfo();
                // No DELETE notice is sent when none of the UIDs were in memory.
                if (valueList.Count != 0)
                {
                    notInfo.ChangeStatus = NotifyInfo.DELETE;
                    notInfo.AffectedStructList = valueList;
                    tempList.Add(notInfo);
                    Operator_BasicDatabase.Notify(NotifyDestination.LocalWaitingPatientsSet,
                        NotifyObject.Study, tempList, 1);
                    // Clearing after Notify empties the same list object the notice carried;
                    // notInfo itself is reused below.
                    notInfo.AffectedStructList.Clear();
                    tempList.Clear();
                }

                valueList.Clear();
                // When the deletion empties the list, it is reloaded from the database.
                // InitWaitingStudySetList sends its own ADD notice to LocalWaitingPatientsSet, and
                // the reloaded entries are then announced again to the Search destination, unless
                // the reload is empty.
                if (GetInstance().StudySetList.Count == 0)
                {
                    Set_WaitingStudy.GetInstance().InitWaitingStudySetList(true);
                    //将病人结构体存储起来，传递给通知功能，减少数据库查询时间
                    for (int j = 0; j < GetInstance().StudySetList.Count; j++)
                    {
                        valueList.Add(GetInstance().StudySetList[j].StudyStruct);
                    }

                    if (valueList.Count != 0)
                    {
                        notInfo.ChangeStatus = NotifyInfo.ADD;
                        notInfo.AffectedStructList = valueList;
                        tempList.Add(notInfo);
                        Operator_BasicDatabase.Notify(NotifyDestination.Search, NotifyObject.Study, tempList, -1);
                        notInfo.AffectedStructList.Clear();
                        tempList.Clear();

                        valueList.Clear();
                    }

                }
            }
            catch (System.Exception ex)
            {
                throw new DatabaseException(ex.Message);
            }
            return true;
        }

        //****************************************************************************
        //**   * 函数    ：StudyIsExist                                             **
        //**    * 描述    ：判断病人是否已经存在                                  **
        //**                                                                      **
        //**     * 参数    ：patientID[in]，为病人编号信息                        **
        //**     * 返回    ：bool，是否病人已存在                                  **
        //****************************************************************************
        private bool StudyIsExist(string patientID)
        {
            // Checks for any StudyInfo row with this PatientID, using the where clause built by
            // GetStringSQLWhereSentence. Unlike the list loaders, it does not clear the shared
            // table before the query, and it resets the table on both outcomes.
            string strSQL = "SELECT * FROM StudyInfo WHERE " +
                            Operator_BasicDatabase.GetStringSQLWhereSentence("PatientID", patientID, false);
            try
            {
                Operator_DatabaseConnect.DBDataTableExcute(strSQL);

                // Any matching row counts, so a patient with several studies still gives true.
                if (Operator_DatabaseConnect.ResultDataTable.Rows.Count != 0)
                {
                    Console.WriteLine("have been existed: " + patientID);
                    Operator_DatabaseConnect.ResultDataTable.Reset();
                    return true;
                }
                Operator_DatabaseConnect.ResultDataTable.Reset();
                return false;
            }
            catch (System.Exception ex)
            {
                throw new DatabaseException(ex.Message);
            }
        }

        //****************************************************************************
        private static Set_WaitingStudy m_studySet = new Set_WaitingStudy();
    }
}
