/*
 * Maintains the WorkListInfo table with four operations: removing every row, inserting one entry
 * from a Struct_RemoteStudy, checking whether a StudyInstanceUID is present, and deleting the rows
 * for one StudyInstanceUID. Each builds SQL text, runs it through the static
 * Operator_DatabaseConnect helpers and rethrows any failure as a DatabaseException built from the
 * message. The insert, the check and the single-study delete call Reset on the shared
 * ResultDataTable afterwards.
 */
using ALMEVIO.Basis;
using System;
using System.Linq;

namespace ALMEVIO.Operate
{
    /// <summary>
    ///  操作远程WorkList类
    /// </summary>
    public class Operator_RemoteStudy
    {
        /// <summary>
        /// Prepares text for a single-quoted literal: null yields an empty string and every single
        /// quote is doubled.
        /// </summary>
        private static string SqlEscape(object value)
        {
            return value == null ? string.Empty : value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// Prepares a value for the #-delimited date literal by removing every # it holds, so A#B
        /// becomes AB and cannot end the literal early; null yields an empty string, giving ## in
        /// the statement.
        /// </summary>
        private static string SqlDateLiteral(object value)
        {
            return value == null ? string.Empty : value.ToString().Replace("#", string.Empty);
        }

        #region 删除工作列表信息表记录


        /// <summary>
        /// 删除工作列表信息表所有记录
        /// </summary>
        /// <returns>true为删除成功，false为其他情况</returns>
        public bool DeleteWorkListInfo()
        {
            bool flag = false;
            string strsql = string.Empty;

            // No WHERE clause, so every WorkListInfo row is removed.
            strsql = "delete from WorkListInfo";
            try
            {
                flag = Operator_DatabaseConnect.DBSpecialExcute(strsql);
                return flag;
            }
            catch (Exception ex)
            {
                throw new DatabaseException(ex.Message);
            }
        }
        #endregion

        #region 增加工作列表
        /// <summary>
        /// 增加工作列表
        /// </summary>
        /// <param name="addRemoteStudyStruct">已赋值的Struct_RemoteStudy结构体</param>
        /// <returns>true为增加成功，false为其他情况</returns>
        public bool AddRemoteStudy(Struct_RemoteStudy addRemoteStudyStruct)
        {

            bool flag = false;
            string strsql = string.Empty;

            strsql = "INSERT INTO WorkListInfo";
            // The 17 named columns pair by position with the 17 values below; StudyAccessionNumber
            // lands in AccessionNumber and Birthday in PatientBirthday, so a change must edit both
            // lists at the same position.
            strsql += " (PatientID,PatientName,PatientGender,PatientBirthday,AccessionNumber,StudyInstanceUID," +
                            "Modality,StationAETitle,ProcedureStepStartDate,ProcedureStepStartTime,ProcedureStepStartDescription," +
                            "ProcedureStepStartID,PerformingPhysicianName,ReferringPhysicianName,RequestedProcedureID,RequestedProcedureDescription,CharacterSet)";
            strsql += " VALUES";
            // Birthday is the only value written as a date literal; ProcedureStepStartDate and
            // ProcedureStepStartTime are stored as quoted text.
            strsql += " ('" + SqlEscape(addRemoteStudyStruct.PatientID) + "'" + ",'" + SqlEscape(addRemoteStudyStruct.PatientName) + "'" + ",'"
                            + SqlEscape(addRemoteStudyStruct.PatientGender) + "'" + ",#" + SqlDateLiteral(addRemoteStudyStruct.Birthday) + "#" + ",'"
                            + SqlEscape(addRemoteStudyStruct.StudyAccessionNumber) + "'" + ",'" + SqlEscape(addRemoteStudyStruct.StudyInstanceUID) + "'" + ",'"
                            + SqlEscape(addRemoteStudyStruct.Modality) + "'" + ",'" + SqlEscape(addRemoteStudyStruct.StationAETitle) + "'" + ",'"
                            + SqlEscape(addRemoteStudyStruct.ProcedureStepStartDate) + "'" + ",'" + SqlEscape(addRemoteStudyStruct.ProcedureStepStartTime) + "'" + ",'"
                            + SqlEscape(addRemoteStudyStruct.ProcedureStepStartDescription) + "'" + ",'" + SqlEscape(addRemoteStudyStruct.ProcedureStepStartID) + "'" + ",'"
                            + SqlEscape(addRemoteStudyStruct.PerformingPhysicianName) + "'" + ",'" + SqlEscape(addRemoteStudyStruct.ReferringPhysicianName) + "'" + ",'"
                            + SqlEscape(addRemoteStudyStruct.RequestedProcedureID) + "'" + ",'" + SqlEscape(addRemoteStudyStruct.RequestedProcedureDescription) + "'" + ",'"
                            + SqlEscape(addRemoteStudyStruct.CharacterSet) + "')";

            try
            {
                flag = Operator_DatabaseConnect.DBSpecialExcute(strsql);
                // Reset is applied before the result is returned, so ResultDataTable must not be
                // null when this runs.
                Operator_DatabaseConnect.ResultDataTable.Reset();
                return flag;
            }
            catch (Exception ex)
            {
                throw new DatabaseException(ex.Message);
            }

        }
        #endregion

        #region 远程检查是否已经存在
        /// <summary>
        /// 远程检查是否已经存在
        /// </summary>
        /// <param name="szStudyInstanceUID">远程检查的StudyInstanceUID</param>
        /// <returns>true为已经存在，false为其他情况</returns>
        public bool RemoteStudyIsExist(string szStudyInstanceUID)
        {

            string strSQL = string.Empty;
            string strWhere = string.Empty;

            strWhere = Operator_BasicDatabase.GetStringSQLWhereSentence("StudyInstanceUID", szStudyInstanceUID, false);
            strSQL = "SELECT * FROM WorkListInfo WHERE " + strWhere;

            try
            {
                // Cleared first so an earlier query's rows cannot be counted; any row count above
                // zero means at least one entry has this StudyInstanceUID.
                if (null != Operator_DatabaseConnect.ResultDataTable)
                {
                    Operator_DatabaseConnect.ResultDataTable.Clear();
                }
                Operator_DatabaseConnect.DBDataTableExcute(strSQL);
                if (Operator_DatabaseConnect.ResultDataTable.Rows.Count != 0)
                {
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
        #endregion

        #region 删除远程检查

        /// <summary>
        /// 删除远程检查
        /// </summary>
        /// <param name="StudyInstanceUID">远程检查的StudyInstanceUID号</param>
        /// <returns>true为删除成功，false为其他情况</returns>
        public bool DeleteRemoteStudy(string StudyInstanceUID)
        {

            bool flag = false;

            string strSQL = String.Empty;
            string strWhere = String.Empty;

            strWhere = Operator_BasicDatabase.GetStringSQLWhereSentence("StudyInstanceUID", StudyInstanceUID, false);

            // Removes every row with this StudyInstanceUID, not only the first.
            strSQL = "DELETE FROM WorkListInfo WHERE " + strWhere;

            try
            {
                flag = Operator_DatabaseConnect.DBSpecialExcute(strSQL);
                Operator_DatabaseConnect.ResultDataTable.Reset();
                return flag;
            }
            catch (Exception ex)
            {
                throw new DatabaseException(ex.Message);
            }
        }
        #endregion
    }
}
