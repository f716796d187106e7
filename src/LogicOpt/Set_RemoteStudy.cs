/*
 * Loads every row of the WorkListInfo table into an in-memory list of Set_Study entries, each
 * wrapping one Struct_RemoteStudy. When asked, it also announces that list through
 * Operator_BasicDatabase.Notify as an ADD notice. InitRemoteStudySetList runs the query on the
 * shared Operator_DatabaseConnect.ResultDataTable and hands the table to GetRemoteStudySetList,
 * which converts the rows and sends the notice. AddRemoteStudy and DeleteRemoteStudy write through
 * an Operator_RemoteStudy. Only the delete also edits memory, and it edits the list of the
 * instance returned by GetInstance rather than the one it is called on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using ALMEVIO.Basis;
using ALMEVIO.Operate;

namespace ALMEVIO.LogicOpt
{
    //****************************************************************************
    //**    * 描述    ： 病人类(工单列表)                                        **
    //**    * 类名    ： Set_RemoteStudy                                        **
    //**    * 父类    ：                                                        **
    //****************************************************************************
    public class Set_RemoteStudy
    {
        //****************************************************************************
        //**    * 函数    ：GetInstance()                                        **
        //**    * 描述    ：获取一个Set_RemoteStudy类型的单例对象                  **
        //**    * 返回    ：Set_RemoteStudy                                      **
        //****************************************************************************
        public static Set_RemoteStudy GetInstance()
        {
            // Returns the instance built by the static field initializer. The constructor is
            // public, so other instances can exist, but DeleteRemoteStudy always works on this
            // instance's list.
            return m_RemotestudySet;
        }

        //****************************************************************************
        //**    * 属性    ：StudySetList                                         **
        //**    * 描述    ：工单病人列表                                        **
        //**    * 类型    ：List<Set_Study>                                       **
        //**    * 取值    ：                                                     **
        //****************************************************************************
        public List<Set_Study> StudySetList { get { return m_studySetList; } set { m_studySetList = value; } }

        //****************************************************************************
        //**    * 属性    ：RemoteStudyStruct                                    **
        //**    * 描述    ：工单病人结构                                         **
        //**    * 类型    ：Basis.Struct_RemoteStudy                             **
        //**    * 取值    ：                                                     **
        //****************************************************************************
        public Struct_RemoteStudy RemoteStudyStruct { get { return m_RemotestudyStruct; } set { m_RemotestudyStruct = value; } }
        /// <summary>
        /// Created empty by the constructor and exposed through RemoteStudyStruct; the list, add
        /// and delete methods neither read nor write it.
        /// </summary>
        private Struct_RemoteStudy m_RemotestudyStruct = null;//工单病人结构
        /// <summary>
        /// Does the database insert and delete for AddRemoteStudy and DeleteRemoteStudy; it is
        /// created once per instance.
        /// </summary>
        private Operator_RemoteStudy m_RemoteStudyOpt = null;//工单病人操作



        //****************************************************************************
        //**    * 字段    ：m_studySetList                                       **
        //**    * 描述    ：工单病人列表                                        **
        //**    * 类型    ：List<Set_Study>                                      **
        //****************************************************************************
        private List<Set_Study> m_studySetList = null;

        //****************************************************************************
        //**   * 函数    ：Set_RemoteStudy                                      **
        //**     * 描述    ：病人集合类的构造函数                                  **
        //**     * 调用    ：                                                     **
        //**                                                                      **
        //**     * 参数    ：无                                                   **
        //**     * 返回    ：无                                                   **
        //****************************************************************************
        public Set_RemoteStudy()
        {
            m_RemotestudyStruct = new Struct_RemoteStudy();
            m_RemoteStudyOpt = new Operator_RemoteStudy();
        }
        //****************************************************************************

        //****************************************************************************
        //**   * 函数    ：InitRemoteStudySetList                                  **
        //**    * 描述    ：初始化工单病人列表                                        **
        //**                                                                      **
        //**     * 参数    ：无                                                   **
        //**     * 返回    ：无                                                   **
        //****************************************************************************
        public void InitRemoteStudySetList(bool bNotify = true)
        {
            string strSQL = "SELECT * FROM WorkListInfo";
            try
            {
                // The result table is a static shared with the other loaders shown here, so the
                // previous query's rows are cleared before this one fills it.
                if (Operator_DatabaseConnect.ResultDataTable != null)
                { Operator_DatabaseConnect.ResultDataTable.Clear(); }
                Operator_DatabaseConnect.DBDataTableExcute(strSQL);
                ArrayList RemoteStudyStructList = new ArrayList();//将病人结构体存储起来，传递给通知功能，减少数据库查询时间
                // Clear empties the old list object in place, so a caller still holding the list
                // it got earlier from StudySetList sees it empty before the new list is assigned.
                if (m_studySetList != null) m_studySetList.Clear();
                m_studySetList =
                    GetRemoteStudySetList(Operator_DatabaseConnect.ResultDataTable, ref RemoteStudyStructList, bNotify);
                Operator_DatabaseConnect.ResultDataTable.Reset();
            }
            catch (System.Exception ex)
            {
                // The wrapper is built from the message text alone, so callers catching
                // DatabaseException get neither the original exception as an inner exception nor
                // its stack trace.
                throw new DatabaseException(ex.Message);
            }
        }

        //****************************************************************************
        //**   * 函数    ：GetRemoteStudySetList                                   **
        //**    * 描述    ：获取工单病人列表(按照表格属性进行排列)                    **
        //**                                                                      **
        //**     * 参数    ：dataTable [in]，为病人信息表格属性                   **
        //**              ：studyStructList[in|out]，为病人信息结构体组           **
        //**              ：bNotify[in]，是否发送病人信息的通知                    **
        //**     * 返回    ：List<Set_Study>，返回病人列表                        **
        //****************************************************************************
        private List<Set_Study> GetRemoteStudySetList(DataTable dataTable, ref ArrayList RemoteStudyStructList, bool bNotify)
        {
            List<Set_Study> outStudySetList = new List<Set_Study>();
            // A null list passed by reference is replaced, and the replacement reaches the caller
            // through ref, so the Add below never runs on null.
            if (RemoteStudyStructList == null)
                RemoteStudyStructList = new ArrayList();
            // An empty table yields an empty list. With bNotify set, an ADD notice still goes out,
            // carrying an empty struct list.
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                Set_Study studySet = new Set_Study();
                // GetStruct maps the row with the WorkListInfo layout and returns an object. The
                // cast throws if that object is not a Struct_RemoteStudy, and the caller turns the
                // exception into a DatabaseException.
                studySet.RemoteStudyStruct =
                    (Struct_RemoteStudy)Operator_BasicDatabase.GetStruct("WorkListInfo", dataTable.Rows[i]);

                outStudySetList.Add(studySet);
                RemoteStudyStructList.Add(studySet.RemoteStudyStruct);
            }

            // Reset removes the columns as well as the rows, so the next query fills a table with
            // no leftover schema.
            Operator_DatabaseConnect.ResultDataTable.Reset();//这里不只需要，以后做的时候需要多结果集读取                        

            if (bNotify == true)
            {
                ArrayList roleInfoList = new ArrayList();
                NotifyInfo roleInfo = new NotifyInfo();
                roleInfo.ChangeStatus = NotifyInfo.ADD;
                roleInfo.AffectedStructList = RemoteStudyStructList;
                roleInfoList.Add(roleInfo);
                Operator_BasicDatabase.Notify(NotifyDestination.LocalWaitingPatientsSet,
                    NotifyObject.Study, roleInfoList, -1);
            }

            return outStudySetList;
        }

        /// <summary>
        /// nErrorCode is 0 while the insert runs and when it reports failure, and 1 after it succeeds;
        /// the return value is always null.
        /// </summary>
        public Set_RemoteStudy AddRemoteStudy( Struct_RemoteStudy addRemoteStudyStruct, ref int nErrorCode, ref string errorMessage)
        {
            Set_RemoteStudy studySet = null;//返回值， STUDYERROR;
            bool bSucceed = false;
            nErrorCode = 0;
            try
            {
                // Only the database is written here; the in-memory list is not changed and no
                // notice is sent.
                bSucceed = m_RemoteStudyOpt.AddRemoteStudy(addRemoteStudyStruct);
            }
            catch (Exception ex)
            {
                throw new DatabaseException(ex.Message);
            }
            if (!bSucceed)
            {
                return studySet;
            }

            nErrorCode = 1;
            return studySet;
        }

        /// <summary>
        /// Deletes in the database first and touches memory only when that succeeds, so a false
        /// return leaves the list unchanged. The removal relies on the singleton's StudySetList
        /// having been filled by InitRemoteStudySetList, and no notice is sent.
        /// </summary>
        public bool DeleteRemoteStudy(string StudyInstanceUID)
        {

            try
            {
                bool bSucceed = false;
                bSucceed = m_RemoteStudyOpt.DeleteRemoteStudy(StudyInstanceUID);
                if (!bSucceed)
                    return false;


                // Only the first entry with the matching UID is removed: for UIDs [a, b, a],
                // deleting a leaves [b, a]. A UID that is not in the list leaves it as it is, and
                // the method still returns true.
                for (int i = 0; i < Set_RemoteStudy.GetInstance().StudySetList.Count; i++)
                {
                    if (StudyInstanceUID == Set_RemoteStudy.GetInstance().StudySetList[i].RemoteStudyStruct.StudyInstanceUID)
                    {
                        Set_RemoteStudy.GetInstance().StudySetList.RemoveAt(i);
                        break;
                    }
                }
            }
            catch (System.Exception ex)
            {
                throw new DatabaseException(ex.Message);
            }
            return true;
        }
        /// <summary>
        /// Built during type initialization, so GetInstance never returns null. The constructor run
        /// here creates the struct and the operator but not the list.
        /// </summary>
        private static Set_RemoteStudy m_RemotestudySet = new Set_RemoteStudy();
    }
}
