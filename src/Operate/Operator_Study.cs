/*
 * Stores and reads study records in the StudyInfo table, plus series records in SeriesInfo, by
 * building SQL text and running it through the static Operator_DatabaseConnect helper. Write
 * methods build one INSERT, UPDATE or DELETE and return the helper's success flag; DeleteStudy
 * runs a batch of statements as a transaction. Read methods run a SELECT, read rows from the
 * shared Operator_DatabaseConnect.ResultDataTable and usually Reset that table afterwards, so a
 * call always depends on the previous one having left the table usable. NewAddStudy is the only
 * method that writes instance state, filling the auto-number list and patient path exposed by the
 * properties. Any exception from a database call is rethrown as a DatabaseException that carries
 * only the original message.
 */
using System;
using System.Collections.Generic;
using ALMEVIO.Basis;
using Foundation.Logger;
using XBasis;
using System.Runtime.ExceptionServices;
using PublicData;

namespace ALMEVIO.Operate
{
    /// <summary>
    /// 检查操作器类
    /// </summary>
    public class Operator_Study
    {
        #region 成员定义
        /// <summary>
        /// 病人表StudyInstanceUID列表
        /// </summary>
        private List<string> m_studyInstanceUID = null;
        /// <summary>
        /// 病人表StudyInstanceUID列表
        /// </summary>
        public List<string> StudyInstanceUID
        {
            get { return m_studyInstanceUID; }
        }
        /// <summary>
        /// 病人表自动序号列表
        /// </summary>
        private List<int> m_patientAutoNumberList = null;
        /// <summary>
        /// 病人表自动序号列表
        /// </summary>
        public List<int> PatientAutoNumberList
        {
            // Filled only by NewAddStudy, which clears it on each call and adds at most one
            // number: the PatientAutoNumber read back for the new row.
            get { return m_patientAutoNumberList; }
        }
        /// <summary>
        /// 病人目录
        /// </summary>
        private string m_patientPathName;
        /// <summary>
        /// 病人目录
        /// </summary>
        public string PatientPathName
        {
            // Set by NewAddStudy to the database path plus a backslash and the new row's
            // PatientAutoNumber; stays null until that method has run.
            get { return m_patientPathName; }
        }
        /// <summary>
        /// 病人检查修改日期时间
        /// </summary>
        private DateTime m_patientLastModifyDate;
        #endregion
        #region 方法定义
        /// <summary>
        /// Operator_Study 构造函数
        /// </summary>
        public Operator_Study()
        {
            // Both lists are created here, so the properties never return null, even before any
            // insert.
            m_studyInstanceUID = new List<string>();
            m_patientAutoNumberList = new List<int>();
        }
        /// <summary>
        /// 转义SQL文本值中的单引号
        /// </summary>
        /// <param name="value">文本值</param>
        /// <returns>转义后的文本</returns>
        private static string EscapeSqlText(object value)
        {
            // Doubles every single quote so the value can sit inside a quoted SQL literal; for
            // example, it's becomes it''s. Null becomes an empty string, so a null field is stored
            // as '' rather than NULL.
            return value == null ? string.Empty : value.ToString().Replace("'", "''");
        }
        /// <summary>
        /// 删除序列信息
        /// </summary>
        /// <param name="SeriesInstanceUID"></param>
        /// <returns></returns>
        public bool DeleteSeriesInfo(string SeriesInstanceUID)
        {
            bool bSuccess = false;
            string strSQL = string.Empty;
            // The condition fragment comes from GetStringSQLWhereSentence; the same helper also
            // builds the column=value pieces of SET lists elsewhere in this class.
            strSQL = "DELETE FROM SeriesInfo WHERE " + Operator_BasicDatabase.GetStringSQLWhereSentence("SeriesInstanceUID", SeriesInstanceUID, false);
            try
            {
                // The helper's boolean is returned unchanged; false means the statement did not
                // succeed, while thrown errors go to the catch below.
                bSuccess = Operator_DatabaseConnect.DBSpecialExcute(strSQL);
                return bSuccess;
            }
            catch (Exception ex)
            {
                // Only the message is kept, so the original exception type and stack are not
                // carried into DatabaseException.
                throw new DatabaseException(ex.Message);
            }
        }
        /// <summary>
        /// 检查退出更新检查信息表
        /// </summary>
        /// <param name="addStudyStruct">检查结构体</param>
        /// <returns>是否成功</returns>
        public bool UpdateStudy_Quit(Struct_Study addStudyStruct)
        {
            bool bSuccess = false;
            string strSQL = string.Empty;

            // Differs from UpdateStudy only in also rewriting StudyID; both find the row by
            // StudyInstanceUID and set StudyDateTime and StudyStatus.
            strSQL = "UPDATE StudyInfo SET "
                + Operator_BasicDatabase.GetStringSQLWhereSentence("StudyID", addStudyStruct.StudyID, false) + "," 
                + Operator_BasicDatabase.GetSQLWhereSentence("StudyDateTime", addStudyStruct.StudyDateTime) + "," 
                + Operator_BasicDatabase.GetStringSQLWhereSentence("StudyStatus", addStudyStruct.StudyStatus, false) 
                + " WHERE " + Operator_BasicDatabase.GetStringSQLWhereSentence("StudyInstanceUID", addStudyStruct.StudyInstanceUID, false);
            try
            {
                bSuccess = Operator_DatabaseConnect.DBSpecialExcute(strSQL);
                return bSuccess;
            }
            catch (Exception ex)
            {
                throw new DatabaseException(ex.Message);
            }
        }
        /// <summary>
        /// 更新检查信息表
        /// </summary>
        /// <param name="addStudyStruct">检查结构体</param>
        /// <returns>是否成功</returns>
        public bool UpdateStudy(Struct_Study addStudyStruct)
        {
            bool bSuccess = false;
            string strSQL = string.Empty;
            // Touches only StudyDateTime and StudyStatus of the row with this StudyInstanceUID;
            // every other column keeps its value.
            strSQL = "UPDATE StudyInfo SET " 
                + Operator_BasicDatabase.GetSQLWhereSentence("StudyDateTime", addStudyStruct.StudyDateTime) + "," 
                + Operator_BasicDatabase.GetStringSQLWhereSentence("StudyStatus", addStudyStruct.StudyStatus, false) 
                + " WHERE " + Operator_BasicDatabase.GetStringSQLWhereSentence("StudyInstanceUID", addStudyStruct.StudyInstanceUID, false);
            try
            {
                bSuccess = Operator_DatabaseConnect.DBSpecialExcute(strSQL);
                return bSuccess;
            }
            catch (Exception ex)
            {
                throw new DatabaseException(ex.Message);
            }
        }
        /// <summary>
        /// 新增检查信息表
        /// </summary>
        /// <param name="addStudyStruct">检查结构体</param>
        /// <returns>是否成功</returns>
        public bool AddStudy(Struct_Study addStudyStruct)
        {
            bool bSuccess = false;
            string strSQL = string.Empty;

            strSQL = "INSERT INTO StudyInfo";
            // The column list and the VALUES list below are matched by position, so a column added
            // or moved here must be added or moved at the same place in the value list.
            strSQL = strSQL + " (PatientAutoNumber,PatientID,PatientName,PatientBirthDate,PatientSex,PatientOtherIDs,PatientOtherNames,PatientEthnicGroup,PatientComments,PatientLastModifyDate,StudyInstanceUID,StudyPatientID,StudyID,StudyPathName,StudyDateTime,StudyStatus,StudySend1,StudySend2,StudySend3,StudyBackUp,StudyReferringPhysicianName,StudyReferringPhysicianID,StudyAccessionNumber,StudyDescription,StudyAdmitDiagnoseDescription,StudyPatientSize,StudyPatientWeight,StudyOccupation,StudyPatientTelephoneNumber,StudyAdditionalPatientHistory,StudyPatientAddress,StudyDAP,StudyExamTime,StudyReserve1,StudyReserve2,StudyReserve3,StudyReserve4,StudyReserve5,StudyReserve6,StudyReserve7,StudyReserve8,StudyReserveInt1,StudyReserveInt2,StudyMaxImageNumber)";
            strSQL = strSQL + " VALUES";
            // PatientAutoNumber is written explicitly here; NewAddStudy leaves it out.
            // PatientBirthDate goes in single quotes using the default DateTime.ToString, so its
            // text depends on the current culture.
            strSQL = strSQL + "(" + addStudyStruct.PatientAutoNumber + ",'" + EscapeSqlText(addStudyStruct.PatientID) + "','" + EscapeSqlText(addStudyStruct.PatientName) + "','" + addStudyStruct.PatientBirthDate + "','" + EscapeSqlText(addStudyStruct.PatientSex)
                + "','" + EscapeSqlText(addStudyStruct.PatientOtherIDs) + "','" + EscapeSqlText(addStudyStruct.PatientOtherNames) + "','" + EscapeSqlText(addStudyStruct.PatientEthnicGroup) + "','" + EscapeSqlText(addStudyStruct.PatientComments) + "'"
                + ",#" + addStudyStruct.PatientLastModifyDate + "#" + ",'" + EscapeSqlText(addStudyStruct.StudyInstanceUID) + "','" + EscapeSqlText(addStudyStruct.StudyPatientID) + "','" + EscapeSqlText(addStudyStruct.StudyID) + "'"
                + ",'" + EscapeSqlText(addStudyStruct.StudyPathName) + "'," + "#" + addStudyStruct.StudyDateTime.ToString("yyyy-MM-dd HH:mm:ss") + "#" + ",'" + EscapeSqlText(addStudyStruct.StudyStatus) + "'"
                + ",'" + EscapeSqlText(addStudyStruct.StudySend1) + "','" + EscapeSqlText(addStudyStruct.StudySend2) + "','" + EscapeSqlText(addStudyStruct.StudySend3) + "','" + EscapeSqlText(addStudyStruct.StudyBackUp) + "'"
                + ",'" + EscapeSqlText(addStudyStruct.StudyReferringPhysicianName) + "','" + EscapeSqlText(addStudyStruct.StudyReferringPhysicianID) + "'"
                + ",'" + EscapeSqlText(addStudyStruct.StudyAccessionNumber) + "','" + EscapeSqlText(addStudyStruct.StudyDescription) + "','" + EscapeSqlText(addStudyStruct.StudyAdmitDiagnoseDescription) + "'"
                + ",'" + EscapeSqlText(addStudyStruct.StudyPatientSize) + "','" + EscapeSqlText(addStudyStruct.StudyPatientWeight) + "'"
                + ",'" + EscapeSqlText(addStudyStruct.StudyOccupation) + "','" + EscapeSqlText(addStudyStruct.StudyPatientTelephoneNumber) + "','" + EscapeSqlText(addStudyStruct.StudyAdditionalPatientHistory) + "'"
                + ",'" + EscapeSqlText(addStudyStruct.StudyPatientAddress) + "'," + addStudyStruct.StudyDAP.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + addStudyStruct.StudyExamTime.ToString(System.Globalization.CultureInfo.InvariantCulture)
                + ",'" + EscapeSqlText(addStudyStruct.StudyReserve1) + "','" + EscapeSqlText(addStudyStruct.StudyReserve2) + "','" + EscapeSqlText(addStudyStruct.StudyReserve3) + "'"
                + ",'" + EscapeSqlText(addStudyStruct.StudyReserve4) + "','" + EscapeSqlText(addStudyStruct.StudyReserve5) + "','" + EscapeSqlText(addStudyStruct.StudyReserve6) + "'"
                + ",'" + EscapeSqlText(addStudyStruct.StudyReserve7) + "','" + EscapeSqlText(addStudyStruct.StudyReserve8) + "'"
                + "," + addStudyStruct.StudyReserveInt1 + "," + addStudyStruct.StudyReserveInt2 + ","
                + addStudyStruct.StudyMaxImageNumber + ")";
            try
            {
                bSuccess = Operator_DatabaseConnect.DBSpecialExcute(strSQL);
                return bSuccess;
            }
            catch (Exception ex)
            {
                throw new DatabaseException(ex.Message);
            }
        }
        /// <summary>
        /// 新增检查信息表 New
        /// </summary>
        /// <param name="addStudyStruct">检查结构体</param>
        /// <returns>是否成功</returns>
        public bool NewAddStudy(Struct_Study addStudyStruct)
        {
            bool bSuccess = false;
            string strSQL = string.Empty;

            strSQL = "INSERT INTO StudyInfo";
            // Unlike AddStudy, this list leaves out PatientAutoNumber, StudyPathName and
            // StudyExamTime; the first two are filled in after the insert.
            strSQL = strSQL + " (PatientID,PatientName,PatientBirthDate,PatientSex,PatientOtherIDs,PatientOtherNames,PatientEthnicGroup,PatientComments,PatientLastModifyDate,StudyInstanceUID,StudyPatientID,StudyID,StudyDateTime,StudyStatus,StudySend1,StudySend2,StudySend3,StudyBackUp,StudyReferringPhysicianName,StudyReferringPhysicianID,StudyAccessionNumber,StudyDescription,StudyAdmitDiagnoseDescription,StudyPatientSize,StudyPatientWeight,StudyOccupation,StudyPatientTelephoneNumber,StudyAdditionalPatientHistory,StudyPatientAddress,StudyDAP,StudyReserve1,StudyReserve2,StudyReserve3,StudyReserve4,StudyReserve5,StudyReserve6,StudyReserve7,StudyReserve8,StudyReserveInt1,StudyReserveInt2,StudyMaxImageNumber)";
            strSQL = strSQL + " VALUES";
            // PatientBirthDate is written here as a # date with a fixed pattern, unlike AddStudy,
            // which quotes the default ToString text.
            strSQL = strSQL + " ('" + EscapeSqlText(addStudyStruct.PatientID) + "','" + EscapeSqlText(addStudyStruct.PatientName) + "',#" + addStudyStruct.PatientBirthDate.ToString("yyyy-MM-dd HH:mm:ss") + "#,'" + EscapeSqlText(addStudyStruct.PatientSex)
                + "','" + EscapeSqlText(addStudyStruct.PatientOtherIDs) + "','" + EscapeSqlText(addStudyStruct.PatientOtherNames) + "','" + EscapeSqlText(addStudyStruct.PatientEthnicGroup) + "','" + EscapeSqlText(addStudyStruct.PatientComments) + "'"
                + ",#" + addStudyStruct.PatientLastModifyDate + "#" + ",'" + EscapeSqlText(addStudyStruct.StudyInstanceUID) + "','" + EscapeSqlText(addStudyStruct.StudyPatientID) + "','" + EscapeSqlText(addStudyStruct.StudyID) + "'"
                + ",#" + addStudyStruct.StudyDateTime.ToString("yyyy-MM-dd HH:mm:ss") + "#" + ",'" + EscapeSqlText(addStudyStruct.StudyStatus) + "'"
                + ",'" + EscapeSqlText(addStudyStruct.StudySend1) + "','" + EscapeSqlText(addStudyStruct.StudySend2) + "','" + EscapeSqlText(addStudyStruct.StudySend3) + "','" + EscapeSqlText(addStudyStruct.StudyBackUp) + "'"
                + ",'" + EscapeSqlText(addStudyStruct.StudyReferringPhysicianName) + "','" + EscapeSqlText(addStudyStruct.StudyReferringPhysicianID) + "'"
                + ",'" + EscapeSqlText(addStudyStruct.StudyAccessionNumber) + "','" + EscapeSqlText(addStudyStruct.StudyDescription) + "','" + EscapeSqlText(addStudyStruct.StudyAdmitDiagnoseDescription) + "'"
                + ",'" + EscapeSqlText(addStudyStruct.StudyPatientSize) + "','" + EscapeSqlText(addStudyStruct.StudyPatientWeight) + "'"
                + ",'" + EscapeSqlText(addStudyStruct.StudyOccupation) + "','" + EscapeSqlText(addStudyStruct.StudyPatientTelephoneNumber) + "','" + EscapeSqlText(addStudyStruct.StudyAdditionalPatientHistory) + "'"
                + ",'" + EscapeSqlText(addStudyStruct.StudyPatientAddress) + "'" + ",'" + addStudyStruct.StudyDAP + "','" + EscapeSqlText(addStudyStruct.StudyReserve1) + "','" + EscapeSqlText(addStudyStruct.StudyReserve2) + "','" + EscapeSqlText(addStudyStruct.StudyReserve3) + "'"
                + ",'" + EscapeSqlText(addStudyStruct.StudyReserve4) + "','" + EscapeSqlText(addStudyStruct.StudyReserve5) + "','" + EscapeSqlText(addStudyStruct.StudyReserve6) + "'"
                + ",'" + EscapeSqlText(addStudyStruct.StudyReserve7) + "','" + EscapeSqlText(addStudyStruct.StudyReserve8) + "'"
                + "," + addStudyStruct.StudyReserveInt1 + "," + addStudyStruct.StudyReserveInt2 + ","
                + addStudyStruct.StudyMaxImageNumber + ")";
            try
            {
                bSuccess = Operator_DatabaseConnect.DBSpecialExcute(strSQL);
                // If the insert fails, the method stops before the read-back, so the auto-number
                // list and patient path keep their previous values.
                if (!bSuccess)
                {
                    return false;
                }

                // Reset clears the shared table before the SELECT, so no rows from an earlier
                // query are mixed into the result.
                Operator_DatabaseConnect.ResultDataTable.Reset();
                // 取得TABLE--StudyInfo记录序号
                string strGetPatientIndexSQLSelectCommand = "SELECT PatientAutoNumber FROM StudyInfo WHERE " + Operator_BasicDatabase.GetStringSQLWhereSentence("StudyInstanceUID", addStudyStruct.StudyInstanceUID, false);
                // PatientAutoNumber was not in the INSERT, so its value comes from the database;
                // it is fetched by the UID just written.
                Operator_DatabaseConnect.DBDataTableExcute(strGetPatientIndexSQLSelectCommand);
                m_patientAutoNumberList.Clear();
                if (Operator_DatabaseConnect.ResultDataTable.Rows.Count != 0)
                {
                    // The first column of the first row is cast directly to int, so the stored
                    // value must come back as a boxed Int32 or the cast throws.
                    m_patientAutoNumberList.Add(((int)(Operator_DatabaseConnect.ResultDataTable.Rows[0][0])));
                    Operator_DatabaseConnect.ResultDataTable.Reset();
                }
                // The path is the database path, a backslash and the auto number; with number 17
                // it ends in \17. If no row was found the list is empty, indexing [0] throws, and
                // the catch turns that into a DatabaseException after the row was already
                // inserted.
                m_patientPathName = Common.GetDatabasePath() + @"\" + Convert.ToString(m_patientAutoNumberList[0]);

                // The time is kept in the field and written in the same UPDATE as the path, so the
                // stored row and the object share one timestamp.
                m_patientLastModifyDate = DateTime.Now;
                strSQL = "UPDATE StudyInfo SET "
                    + Operator_BasicDatabase.GetStringSQLWhereSentence("StudyPathName", m_patientPathName, false) + ", "
                    + Operator_BasicDatabase.GetSQLWhereSentence("PatientLastModifyDate", m_patientLastModifyDate)
                    + " WHERE " + Operator_BasicDatabase.GetStringSQLWhereSentence("StudyInstanceUID", addStudyStruct.StudyInstanceUID, false);
                bSuccess = Operator_DatabaseConnect.DBSpecialExcute(strSQL);

                // Returns the result of the follow-up UPDATE; the insert has already succeeded at
                // this point.
                return bSuccess;
            }
            catch (Exception ex)
            {
                throw new DatabaseException(ex.Message);
            }
        }
        /// <summary>
        /// 删除“检查信息表”中满足特定检查UID的记录
        /// </summary>
        /// <param name="listStudyInstanceUID">要删除检查序号</param>
        /// <returns>是否成功</returns>
        public bool DeleteStudy(List<string> listStudyInstanceUID)
        {
            bool bSuccess = true;
            // 每30个检查为一条删除语句，全部语句作为一个事务执行
            int totalTransNum = listStudyInstanceUID.Count / 30;
            string strSQL = string.Empty;
            string StrStudyInstanceUIDWhere = string.Empty;
            List<string> strTransactionSQLList = new List<string>();
            List<string> StudyInstanceUIDList = new List<string>();
            // Each full batch becomes one DELETE whose condition ORs the 30 UIDs together.
            for (int i = 0; i < totalTransNum; i++)
            {
                // GetRange returns a new list, so the Clear below empties only that list and never
                // the caller's.
                StudyInstanceUIDList = listStudyInstanceUID.GetRange(i * 30, 30);
                StrStudyInstanceUIDWhere = Operator_BasicDatabase.GetSQLWhereSentence("StudyInstanceUID", StudyInstanceUIDList, " OR ");
                strSQL = "DELETE FROM StudyInfo WHERE " + StrStudyInstanceUIDWhere;
                strTransactionSQLList.Add(strSQL);
                StudyInstanceUIDList.Clear();
            }
            // The remainder starts after the full batches: for 65 UIDs, GetRange(60, 5). For 60
            // UIDs it has count 0.
            StudyInstanceUIDList = listStudyInstanceUID.GetRange(totalTransNum * 30, listStudyInstanceUID.Count - totalTransNum * 30);
            StrStudyInstanceUIDWhere = Operator_BasicDatabase.GetSQLWhereSentence("StudyInstanceUID", StudyInstanceUIDList, " OR ");
            strSQL = "DELETE FROM StudyInfo WHERE " + StrStudyInstanceUIDWhere;
            // An empty remainder adds no statement. For an empty input list no statement is added
            // at all, and an empty list goes to the transaction call.
            if (StudyInstanceUIDList.Count != 0)
                strTransactionSQLList.Add(strSQL);
            try
            {
                // All batches go to the helper together as one transaction; its boolean is
                // returned as the result.
                bSuccess = Operator_DatabaseConnect.DBTransactionExcute(strTransactionSQLList);
            }
            catch (Exception ex)
            {
                throw new DatabaseException(ex.Message);
            }
            return bSuccess;
        }
        /// <summary>
        /// 修改检查信息表
        /// </summary>
        /// <param name="modifyStudyStruct">检查信息结构体</param>
        /// <returns>是否成功</returns>
        public static bool ModifyStudy(Struct_Study modifyStudyStruct)
        {
            bool bSuccess = false;
            string strSQL = string.Empty;

            // Static, unlike the other update methods. It sets the study columns listed below by
            // StudyInstanceUID; the patient columns, StudyReserve6–8 and StudyExamTime are not in
            // the SET list and keep their values.
            strSQL = "UPDATE StudyInfo SET ";
            strSQL = strSQL + Operator_BasicDatabase.GetStringSQLWhereSentence("StudyPatientID", modifyStudyStruct.StudyPatientID, false) + ","
                + Operator_BasicDatabase.GetStringSQLWhereSentence("StudyID", modifyStudyStruct.StudyID, false) + ","
                + Operator_BasicDatabase.GetStringSQLWhereSentence("StudyPathName", modifyStudyStruct.StudyPathName, false) + ","
                + Operator_BasicDatabase.GetSQLWhereSentence("StudyDateTime", modifyStudyStruct.StudyDateTime) + ","
                + Operator_BasicDatabase.GetStringSQLWhereSentence("StudyStatus", modifyStudyStruct.StudyStatus, false) + ","
                + Operator_BasicDatabase.GetStringSQLWhereSentence("StudyReferringPhysicianName", modifyStudyStruct.StudyReferringPhysicianName, false) + ","
                + Operator_BasicDatabase.GetStringSQLWhereSentence("StudyReferringPhysicianID", modifyStudyStruct.StudyReferringPhysicianID, false) + ","
                + Operator_BasicDatabase.GetStringSQLWhereSentence("StudyAccessionNumber", modifyStudyStruct.StudyAccessionNumber, false) + ","
                + Operator_BasicDatabase.GetStringSQLWhereSentence("StudyDescription", modifyStudyStruct.StudyDescription, false) + ","
                + Operator_BasicDatabase.GetStringSQLWhereSentence("StudyAdmitDiagnoseDescription", modifyStudyStruct.StudyAdmitDiagnoseDescription, false) + ","
                + Operator_BasicDatabase.GetStringSQLWhereSentence("StudyPatientSize", modifyStudyStruct.StudyPatientSize, false) + ","
                + Operator_BasicDatabase.GetStringSQLWhereSentence("StudyPatientWeight", modifyStudyStruct.StudyPatientWeight, false) + ","
                + Operator_BasicDatabase.GetStringSQLWhereSentence("StudyOccupation", modifyStudyStruct.StudyOccupation, false) + ","
                + Operator_BasicDatabase.GetStringSQLWhereSentence("StudyPatientTelephoneNumber", modifyStudyStruct.StudyPatientTelephoneNumber, false) + ","
                + Operator_BasicDatabase.GetStringSQLWhereSentence("StudyAdditionalPatientHistory", modifyStudyStruct.StudyAdditionalPatientHistory, false) + ","
                + Operator_BasicDatabase.GetStringSQLWhereSentence("StudyPatientAddress", modifyStudyStruct.StudyPatientAddress, false) + ","
                + Operator_BasicDatabase.GetSQLWhereSentence("StudyDAP", modifyStudyStruct.StudyDAP) + ","
                + Operator_BasicDatabase.GetStringSQLWhereSentence("StudyReserve1", modifyStudyStruct.StudyReserve1, false) + ","
                + Operator_BasicDatabase.GetStringSQLWhereSentence("StudyReserve2", modifyStudyStruct.StudyReserve2, false) + ","
                + Operator_BasicDatabase.GetStringSQLWhereSentence("StudyReserve3", modifyStudyStruct.StudyReserve3, false) + ","
                + Operator_BasicDatabase.GetStringSQLWhereSentence("StudyReserve4", modifyStudyStruct.StudyReserve4, false) + ","
                + Operator_BasicDatabase.GetStringSQLWhereSentence("StudyReserve5", modifyStudyStruct.StudyReserve5, false) + ","
                + Operator_BasicDatabase.GetSQLWhereSentence("StudyReserveInt1", modifyStudyStruct.StudyReserveInt1) + ","
                + Operator_BasicDatabase.GetSQLWhereSentence("StudyReserveInt2", modifyStudyStruct.StudyReserveInt2) + ","
                + Operator_BasicDatabase.GetSQLWhereSentence("StudyMaxImageNumber", modifyStudyStruct.StudyMaxImageNumber)
                + " WHERE " + Operator_BasicDatabase.GetStringSQLWhereSentence("StudyInstanceUID", modifyStudyStruct.StudyInstanceUID, false);
            try
            {
                bSuccess = Operator_DatabaseConnect.DBSpecialExcute(strSQL);
                return bSuccess;
            }
            catch (Exception ex)
            {
                throw new DatabaseException(ex.Message);
            }

        }
        /// <summary>
        /// 通过病人检查编号修改检查信息表
        /// </summary>
        /// <param name="PatientID">病人检查编号</param>
        /// <param name="modifiedStructList">修改字段</param>
        /// <returns></returns>
        public bool ModifyStudyID(string PatientID, List<ModifyFieldValueStruct> modifiedStructList)
        {
            bool bSuccess = false;
            string strSQL = string.Empty;
            // Builds a SET list from caller-chosen column names, applied to every row with this
            // PatientID, which can be several studies.
            strSQL = "UPDATE StudyInfo SET ";
            for (int i = 0; i < modifiedStructList.Count; i++)
            {
                // The type is checked by name, so only exact string values take the string path; a
                // null value makes GetType throw before the try, so that error is not wrapped.
                if (modifiedStructList[i].ModifiedNewValue.GetType().ToString() == "System.String")
                {
                    strSQL = strSQL + Operator_BasicDatabase.GetStringSQLWhereSentence(modifiedStructList[i].ModifiedField, (string)modifiedStructList[i].ModifiedNewValue, false);
                }
                else
                {
                    strSQL = strSQL + Operator_BasicDatabase.GetSQLWhereSentence(modifiedStructList[i].ModifiedField, modifiedStructList[i].ModifiedNewValue);
                }
                // Each fragment is followed by ", ", and the trailing separator is removed once
                // after the loop.
                strSQL = strSQL + ", ";
            }

            // With fragments F1 and F2, the text ends "F1, F2, "; TrimEnd gives "F1, F2," and
            // cutting at the last comma leaves "F1, F2". An empty list leaves "UPDATE StudyInfo
            // SET ", where no comma is found, so Substring(0, -1) throws; callers must pass at
            // least one field.
            if (strSQL.EndsWith(" "))
            {
                strSQL = strSQL.TrimEnd();
                strSQL = strSQL.Substring(0, strSQL.LastIndexOf(","));
            }
            // The WHERE is built from PatientID, so the update reaches all of that patient's study
            // rows.
            strSQL = strSQL + " WHERE " + Operator_BasicDatabase.GetStringSQLWhereSentence("PatientID", PatientID, false);

            try
            {
                bSuccess = Operator_DatabaseConnect.DBSpecialExcute(strSQL);
            }
            catch (Exception ex)
            {
                throw new DatabaseException(ex.Message);
            }
            return bSuccess;
        }
        /// <summary>
        /// 通过检查编号修改检查信息表
        /// </summary>
        /// <param name="modifyingStudyInstanceID">检查编号</param>
        /// <param name="modifiedStructList">修改字段</param>
        /// <returns></returns>
        public bool ModifyStudy(string modifyingStudyInstanceID, List<ModifyFieldValueStruct> modifiedStructList)
        {
            bool bSuccess = false;
            string strSQL = string.Empty;
            // Same building steps as ModifyStudyID, including the trailing-separator trim and the
            // need for a non-empty list, but it targets the single row with this StudyInstanceUID.
            strSQL = "UPDATE StudyInfo SET ";
            for (int i = 0; i < modifiedStructList.Count; i++)
            {
                // A null ModifiedNewValue throws from GetType here, outside the try block.
                if (modifiedStructList[i].ModifiedNewValue.GetType().ToString() == "System.String")
                {
                    strSQL = strSQL + Operator_BasicDatabase.GetStringSQLWhereSentence(modifiedStructList[i].ModifiedField, (string)modifiedStructList[i].ModifiedNewValue, false);
                }
                else
                {
                    strSQL = strSQL + Operator_BasicDatabase.GetSQLWhereSentence(modifiedStructList[i].ModifiedField, modifiedStructList[i].ModifiedNewValue);
                }
                strSQL = strSQL + ", ";
            }

            if (strSQL.EndsWith(" "))
            {
                strSQL = strSQL.TrimEnd();
                // Removes the final ", " left by the loop; with one field F1 the text becomes
                // "UPDATE StudyInfo SET F1".
                strSQL = strSQL.Substring(0, strSQL.LastIndexOf(","));
            }
            strSQL = strSQL + " WHERE " + Operator_BasicDatabase.GetStringSQLWhereSentence("StudyInstanceUID", modifyingStudyInstanceID, false);

            try
            {
                bSuccess = Operator_DatabaseConnect.DBSpecialExcute(strSQL);
            }
            catch (Exception ex)
            {
                throw new DatabaseException(ex.Message);
            }
            return bSuccess;
        }
        /// <summary>
        /// 病人是否存在
        /// </summary>
        /// <param name="PatientID">病人编号</param>
        /// <param name="PatientName">病人姓名</param>
        /// <returns>是否存在</returns>
        public static bool StudyIDNameIsExist(string PatientID, string PatientName)
        {
            // Both PatientID and PatientName must match; returns true if any StudyInfo row has
            // that pair.
            string strSQL = "SELECT * FROM StudyInfo WHERE " + Operator_BasicDatabase.GetStringSQLWhereSentence("PatientID", PatientID, false) + " AND " + Operator_BasicDatabase.GetStringSQLWhereSentence("PatientName", PatientName, false);
            try
            {

                Operator_DatabaseConnect.DBDataTableExcute(strSQL);

                if (Operator_DatabaseConnect.ResultDataTable.Rows.Count == 0)
                {

                    Console.WriteLine("have been existed: " + PatientID ?? "");
                    // The shared table is Reset on both paths so the next query starts from a
                    // clean table.
                    Operator_DatabaseConnect.ResultDataTable.Reset();

                    return false;

                }
                else
                {

                    Operator_DatabaseConnect.ResultDataTable.Reset();
                    return true;
                }
            }
            catch (Exception ex)
            {
                throw new DatabaseException(ex.Message);
            }
        }
        /// <summary>
        /// 检查是否存在
        /// </summary>
        /// <param name="szStudyPatientID">病人编号</param>
        /// <param name="szStudyName">病人编号姓名</param>
        /// <returns>是否存在</returns>
        public static bool CheckStudy(string szStudyPatientID, ref List<string> szStudyName)
        {
            // Matches on PatientID, so several study rows can come back.
            string strSQL = "SELECT * FROM StudyInfo WHERE " + Operator_BasicDatabase.GetStringSQLWhereSentence("PatientID", szStudyPatientID, false);
            try
            {

                // Reset runs before the query as well as after it, so rows left by an earlier
                // caller are not counted.
                Operator_DatabaseConnect.ResultDataTable.Reset();
                Operator_DatabaseConnect.DBDataTableExcute(strSQL);

                if (Operator_DatabaseConnect.ResultDataTable.Rows.Count == 0)
                {

                    Operator_DatabaseConnect.ResultDataTable.Reset();

                    return false;

                }
                else
                {
                    for (int i = 0; i < Operator_DatabaseConnect.ResultDataTable.Rows.Count; i++)
                    {
                        // Reads the column at position 36 of SELECT *, so this depends on the
                        // physical column order of StudyInfo. Values are appended to the caller's
                        // list, which is not cleared first.
                        szStudyName.Add(Operator_DatabaseConnect.ResultDataTable.Rows[i][36].ToString());
                    }
                    Operator_DatabaseConnect.ResultDataTable.Reset();
                    return true;
                }
            }
            catch (Exception ex)
            {
                throw new DatabaseException(ex.Message);
            }
        }
        /// <summary>
        /// 病人编号是否存在
        /// </summary>
        /// <param name="szStudyPatientID">病人编号</param>
        /// <returns>是否存在</returns>
        public static bool StudyIDIsExist(string szStudyPatientID)
        {
            string strSQL = "SELECT * FROM StudyInfo WHERE " + Operator_BasicDatabase.GetStringSQLWhereSentence("PatientID", szStudyPatientID, false);
            try
            {
                // Clear keeps the table's columns and drops its rows; the null check means this
                // works even before any query has created the table.
                if (Operator_DatabaseConnect.ResultDataTable != null)
                {
                    Operator_DatabaseConnect.ResultDataTable.Clear();
                }
                Operator_DatabaseConnect.DBDataTableExcute(strSQL);

                if (Operator_DatabaseConnect.ResultDataTable.Rows.Count != 0)
                {
                    Console.WriteLine("have been existed: " + szStudyPatientID);
                    // A found ID is also written to the error log under the HisAgent application
                    // tag, besides the console.
                    Foundation.Logger.Logger.WriteError("have been existed:" + szStudyPatientID, ApplicationEnum.HisAgent);
                    Operator_DatabaseConnect.ResultDataTable.Reset();
                    // True means at least one row has this PatientID; the table is Reset before
                    // returning.
                    return true;

                }
                else
                {
                    Operator_DatabaseConnect.ResultDataTable.Reset();
                    return false;
                }
            }
            catch (Exception ex)
            {
                throw new DatabaseException(ex.Message);
            }
        }

        /// <summary>
        /// 检查记录是否存在
        /// </summary>
        /// <param name="szStudyInstanceUID">检查编号</param>
        /// <returns>是否存在</returns>
        public static bool StudyIsExist(string szStudyInstanceUID)
        {
            string strSQL = "SELECT * FROM StudyInfo WHERE " + Operator_BasicDatabase.GetStringSQLWhereSentence("StudyInstanceUID", szStudyInstanceUID, false);
            try
            {
                // Same pattern as StudyIDIsExist, but keyed on StudyInstanceUID and without
                // writing to the logger.
                if (Operator_DatabaseConnect.ResultDataTable != null)
                {
                    Operator_DatabaseConnect.ResultDataTable.Clear();
                }
                Operator_DatabaseConnect.DBDataTableExcute(strSQL);
                if (Operator_DatabaseConnect.ResultDataTable.Rows.Count != 0)
                {

                    Console.WriteLine("have been existed: " + szStudyInstanceUID);
                    Operator_DatabaseConnect.ResultDataTable.Reset();
                    return true;

                }
                else
                {
                    Operator_DatabaseConnect.ResultDataTable.Reset();
                    return false;
                }
            }
            catch (Exception ex)
            {
                throw new DatabaseException(ex.Message);
            }
        }
        /// <summary>
        /// 获取特定病人的检查
        /// </summary>
        /// <param name="szStudyInstanceUID"></param>
        /// <param name="studyStruct"></param>
        /// <returns></returns>
        public static bool GetStudyStruct(string szStudyInstanceUID, ref Struct_Study studyStruct)
        {
            string strSQL = "SELECT * FROM StudyInfo WHERE " + Operator_BasicDatabase.GetStringSQLWhereSentence("StudyInstanceUID", szStudyInstanceUID, false);
            try
            {

                Operator_DatabaseConnect.ResultDataTable.Reset();
                Operator_DatabaseConnect.DBDataTableExcute(strSQL);
                if (Operator_DatabaseConnect.ResultDataTable.Rows.Count != 0)
                {
                    // The first row is mapped through GetStruct with the name "ExamedStudyInfo"
                    // and cast to Struct_Study; the ref parameter is assigned only when a row is
                    // found.
                    studyStruct = (Struct_Study)(Operator_BasicDatabase.GetStruct("ExamedStudyInfo", Operator_DatabaseConnect.ResultDataTable.Rows[0]));
                    Operator_DatabaseConnect.ResultDataTable.Reset();
                    return true;
                }
                else
                {
                    // On no match the ref parameter is left unchanged and false is returned.
                    return false;
                }
            }
            catch (Exception ex)
            {
                throw new DatabaseException(ex.Message);
            }
        }
        /// <summary>
        /// 检查申请单号是否存在
        /// </summary>
        /// <param name="szStudyAccessionNumber">检查申请单号</param>
        /// <param name="szStudyPatientID">病人编号</param>
        /// <returns></returns>
        public static bool FindStudyAccessionNumber(string szStudyAccessionNumber, string szStudyPatientID)
        {
            // Both conditions are substring LIKE matches, so an empty argument matches any
            // non-null value in that column, and any number of matching rows makes the result
            // true.
            string strSQL = "SELECT StudyAccessionNumber FROM StudyInfo WHERE StudyAccessionNumber LIKE '%" + EscapeSqlText(szStudyAccessionNumber) +
                "%' AND StudyPatientID LIKE '%" + EscapeSqlText(szStudyPatientID) + "%'";
            try
            {

                Operator_DatabaseConnect.ResultDataTable.Reset();
                Operator_DatabaseConnect.DBDataTableExcute(strSQL);
                if (Operator_DatabaseConnect.ResultDataTable.Rows.Count != 0)
                {
                    // The shared table is not Reset on this path, so its rows stay there for the
                    // next caller.
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                throw new DatabaseException(ex.Message);
            }
        }
        /// <summary>
        /// 检查id是否存在
        /// </summary>
        /// <param name="szStudyInstanceUID">检查id</param>
        /// <returns>是否存在</returns>
        public static Struct_Study FindStudyUID(string szStudyInstanceUID)
        {
            string strSQL = "SELECT * FROM StudyInfo WHERE " + Operator_BasicDatabase.GetStringSQLWhereSentence("StudyInstanceUID", szStudyInstanceUID, false);
            try
            {

                Operator_DatabaseConnect.ResultDataTable.Reset();
                Operator_DatabaseConnect.DBDataTableExcute(strSQL);
                if (Operator_DatabaseConnect.ResultDataTable.Rows.Count != 0)
                {
                    // Only the first matching row is mapped; null is returned when there is no
                    // match.
                    Struct_Study studyStruct = (Struct_Study)(Operator_BasicDatabase.GetStruct("ExamedStudyInfo", Operator_DatabaseConnect.ResultDataTable.Rows[0]));
                    Operator_DatabaseConnect.ResultDataTable.Reset();
                    return studyStruct;
                }
                else
                {

                    return null;
                }
            }
            catch (Exception ex)
            {
                throw new DatabaseException(ex.Message);
            }
        }
        /// <summary>
        /// 查询检查信息表中所有记录
        /// </summary>
        /// <param name="szPatientID">病人编号</param>
        /// <returns>所有检查</returns>
        public static List<Struct_Study> FindAllStudy(string szPatientID)
        {
            // The list starts empty, so a patient with no studies yields an empty list rather than
            // null.
            List<Struct_Study> studyStructlist = new List<Struct_Study>();
            string strSQL = "SELECT * FROM StudyInfo WHERE " + Operator_BasicDatabase.GetStringSQLWhereSentence("PatientID", szPatientID, false);
            try
            {

                Operator_DatabaseConnect.ResultDataTable.Reset();
                Operator_DatabaseConnect.DBDataTableExcute(strSQL);
                for (int i = 0; i < Operator_DatabaseConnect.ResultDataTable.Rows.Count; i++)
                {
                    // Each row is mapped with the same "ExamedStudyInfo" conversion as the
                    // single-row lookups; the table is not Reset after the loop.
                    Struct_Study studyStruct = (Struct_Study)(Operator_BasicDatabase.GetStruct("ExamedStudyInfo", Operator_DatabaseConnect.ResultDataTable.Rows[i]));
                    studyStructlist.Add(studyStruct);
                }
                return studyStructlist;
            }
            catch (Exception ex)
            {
                throw new DatabaseException(ex.Message);
            }
        }
        /// <summary>
        /// 查询检查信息表中特定病人的记录
        /// </summary>
        /// <param name="szPatientID">病人检查编号</param>
        /// <returns>检查信息结构体</returns>
        public static Struct_Study FindStudy(string szPatientID)
        {
            string strSQL = "SELECT * FROM StudyInfo WHERE " + Operator_BasicDatabase.GetStringSQLWhereSentence("PatientID", szPatientID, false);
            try
            {
                Operator_DatabaseConnect.ResultDataTable.Reset();
                Operator_DatabaseConnect.DBDataTableExcute(strSQL);
                if (Operator_DatabaseConnect.ResultDataTable.Rows.Count != 0)
                {
                    // Only the first row for this PatientID is returned, even if the patient has
                    // several studies; the rows come back in whatever order the query returns
                    // them, since no ORDER BY is given.
                    Struct_Study studyStruct = (Struct_Study)(Operator_BasicDatabase.GetStruct("ExamedStudyInfo", Operator_DatabaseConnect.ResultDataTable.Rows[0]));
                    Operator_DatabaseConnect.ResultDataTable.Reset();
                    return studyStruct;
                }
                else
                {

                    return null;
                }
            }
            catch (Exception ex)
            {
                throw new DatabaseException(ex.Message);
            }
        }
        /// <summary>
        /// 搜索检查信息表时间
        /// </summary>
        /// <param name="addStudyCount">搜索检查数</param>
        /// <param name="dtModifyDateTime">时间</param>
        /// <returns>检查集合</returns>
        public List<Struct_Study> SearchStudyBeforeModifyDateTime(int addStudyCount, DateTime dtModifyDateTime)
        {
            List<Struct_Study> studyStructList = new List<Struct_Study>();
            // Returns at most addStudyCount rows with status 'Inspected' modified strictly before
            // the given time, newest first. Convert.ToDateTime on a DateTime returns the same
            // value, and the fixed pattern gives the # date literal, for example #2020-01-31
            // 08:05:00#.
            string strSQL = "SELECT TOP " + addStudyCount.ToString() + " * FROM StudyInfo WHERE StudyStatus='Inspected' AND PatientLastModifyDate < #" + Convert.ToDateTime(dtModifyDateTime).ToString("yyyy-MM-dd HH:mm:ss") + "# ORDER BY PatientLastModifyDate DESC";
            try
            {
                // The shared table is not Reset before this query, unlike most lookups here.
                Operator_DatabaseConnect.DBDataTableExcute(strSQL);
                for (int i = 0; i < Operator_DatabaseConnect.ResultDataTable.Rows.Count; i++)
                {
                    studyStructList.Add((Struct_Study)(Operator_BasicDatabase.GetStruct("ExamedStudyInfo", Operator_DatabaseConnect.ResultDataTable.Rows[i])));
                }
                Operator_DatabaseConnect.ResultDataTable.Reset();
                return studyStructList;
            }
            catch (Exception ex)
            {
                throw new DatabaseException(ex.Message);
            }
        }
        /// <summary>
        /// 查找病人编号
        /// </summary>
        /// <param name="studyPatientID">病人编号</param>
        /// <param name="strRes">病人编号结果</param>
        /// <returns>是否存在</returns>
        public static bool FindStudyPatientID(string studyPatientID, ref string strRes)
        {
            // The substring match is sorted by StudyPatientID in descending text order, so the
            // first row holds the greatest matching ID; for example, for "P1" with P10 and P12
            // present, strRes becomes P12.
            string strSQL = "SELECT StudyPatientID FROM StudyInfo WHERE StudyPatientID LIKE '%" + EscapeSqlText(studyPatientID) + "%' ORDER BY StudyPatientID DESC";

            try
            {
                Operator_DatabaseConnect.ResultDataTable.Reset();
                Operator_DatabaseConnect.DBDataTableExcute(strSQL);
                if (Operator_DatabaseConnect.ResultDataTable.Rows.Count != 0)
                {
                    // strRes is assigned only when a row is found; the shared table is not Reset
                    // on this path.
                    strRes = Operator_DatabaseConnect.ResultDataTable.Rows[0][0].ToString();
                    return true;
                }
            }
            catch (Exception ex)
            {
                throw new DatabaseException(ex.Message);
            }

            return false;
        }
        /// <summary>
        /// 获取检查过的检查路径
        /// </summary>
        /// <param name="szStudyInstanceUID">检查编号</param>
        /// <param name="szStudyPathName">检查过的检查路径</param>
        /// <returns>是否成功</returns>
        public static bool GetStudyPath(string szStudyInstanceUID, ref string szStudyPathName)
        {
            string strSQL = "SELECT * FROM StudyInfo WHERE " + Operator_BasicDatabase.GetStringSQLWhereSentence("StudyInstanceUID", szStudyInstanceUID, false);
            try
            {
                // The full row is mapped to a Struct_Study just to read StudyPathName; the table
                // is Reset only when a row was found.
                Operator_DatabaseConnect.DBDataTableExcute(strSQL);
                if (Operator_DatabaseConnect.ResultDataTable.Rows.Count != 0)
                {
                    Struct_Study studyStruct = (Struct_Study)(Operator_BasicDatabase.GetStruct("ExamedStudyInfo", Operator_DatabaseConnect.ResultDataTable.Rows[0]));
                    szStudyPathName = studyStruct.StudyPathName;
                    Operator_DatabaseConnect.ResultDataTable.Reset();
                    return true;
                }
                else
                {

                    return false;
                }
            }
            catch (Exception ex)
            {
                throw new DatabaseException(ex.Message);
            }
        }
        /// <summary>
        /// 通过申请单号匹配检查
        /// </summary>
        /// <param name="strAccessionNumber">申请单号</param>
        /// <param name="StudyInstanceUID">检查编号</param>
        /// <returns>是否成功</returns>
        public static bool FindAccessionNumber(string strAccessionNumber, ref List<string> StudyInstanceUID)
        {
            // Exact match on StudyAccessionNumber; column 0 of each row is StudyInstanceUID, the
            // first column in the SELECT list.
            string strSQL = "SELECT StudyInstanceUID,StudyAccessionNumber FROM StudyInfo WHERE " + Operator_BasicDatabase.GetStringSQLWhereSentence("StudyAccessionNumber", strAccessionNumber, false);
            try
            {
                Operator_DatabaseConnect.ResultDataTable.Reset();
                Operator_DatabaseConnect.DBDataTableExcute(strSQL);
                int iRecordCount = Operator_DatabaseConnect.ResultDataTable.Rows.Count;
                if (iRecordCount != 0)
                {
                    for (int i = 0; i < iRecordCount; i++)
                    {
                        // UIDs are appended to the caller's list without clearing it first, so
                        // repeated calls add to the same list.
                        StudyInstanceUID.Add(Operator_DatabaseConnect.ResultDataTable.Rows[i][0].ToString());
                    }
                    Operator_DatabaseConnect.ResultDataTable.Reset();
                    return true;
                }
            }
            catch (Exception ex)
            {
                throw new DatabaseException(ex.Message);
            }

            return false;
        }
        /// <summary>
        /// 查询序列
        /// </summary>
        /// <param name="StudyInstanceUID"></param>
        /// <param name="SeriesInstanceUID"></param>
        /// <returns></returns>
        public static bool FindSeries(string StudyInstanceUID, ref List<string> SeriesInstanceUID)
        {
            // Reads SeriesInfo rows whose SeriesStudyInstanceUID equals the given study UID,
            // collecting each SeriesInstanceUID.
            string strSQL = "SELECT SeriesInstanceUID FROM SeriesInfo WHERE " + Operator_BasicDatabase.GetStringSQLWhereSentence("SeriesStudyInstanceUID", StudyInstanceUID, false);
            try
            {
                Operator_DatabaseConnect.ResultDataTable.Reset();
                Operator_DatabaseConnect.DBDataTableExcute(strSQL);
                int iRecordCount = Operator_DatabaseConnect.ResultDataTable.Rows.Count;
                if (iRecordCount != 0)
                {
                    for (int i = 0; i < iRecordCount; i++)
                    {
                        // As in FindAccessionNumber, results are appended to the caller's list,
                        // and false is returned when no series row matches.
                        SeriesInstanceUID.Add(Operator_DatabaseConnect.ResultDataTable.Rows[i][0].ToString());
                    }
                    Operator_DatabaseConnect.ResultDataTable.Reset();
                    return true;
                }
            }
            catch (Exception ex)
            {
                throw new DatabaseException(ex.Message);
            }

            return false;
        }

        #endregion
    }
}
