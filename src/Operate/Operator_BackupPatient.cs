/*
 * Writes patient backup rows to the PTBackupInfo table using SQL built as text: inserting a full
 * row from a Struct_BackupPatient, flagging a patient as deleted, and appending to its modify
 * memo. Text values go through EscapeSqlText before they are quoted, each statement runs through
 * Operator_DatabaseConnect.DBSpecialExcute, and failures are rethrown as DatabaseException.
 */
using System;
using System.Data.Common;
using System.Data.OleDb;

using ALMEVIO.Basis;

namespace ALMEVIO.Operate
{
    class Operator_BackupPatient
    {

        /// <summary>
        /// Doubles each single quote so the value stays inside its quoted SQL literal; for example
        /// it's becomes it''s. Null stays null, and string concatenation then turns it into an
        /// empty literal ''.
        /// </summary>
        private static string EscapeSqlText(string szValue)
        {
            if (szValue == null)
            {
                return null;
            }
            return szValue.Replace("'", "''");
        }

        public bool AddPatient(Struct_BackupPatient patientBKStruct)
        {
            bool bRet = false;
            string szSQL = string.Empty;
            // VALUES names no columns, so the 22 values must follow the table's column order: ID,
            // number, name, birth date, sex, other IDs, other names, path, status, create date,
            // ethnic group, comments, memo, deleted flag, five reserve texts and three reserve
            // numbers.
            szSQL = "INSERT INTO PTBackupInfo";
            szSQL += " VALUES";
            szSQL = szSQL + "('" + EscapeSqlText(patientBKStruct.PatientID) + "'," +
                                   patientBKStruct.PatientAutoNumber + ",'" +
                                   EscapeSqlText(patientBKStruct.PatientName) + "'," +
                                   "#" + patientBKStruct.PatientBirthDate.ToString("yyyy-MM-dd HH:mm:ss") + "#," +
                                   "'" + EscapeSqlText(patientBKStruct.PatientSex) + "'," +
                                   "'" + EscapeSqlText(patientBKStruct.PatientOtherIDs) + "'," +
                                   "'" + EscapeSqlText(patientBKStruct.PatientOtherNames) + "'," +
                                   "'" + EscapeSqlText(patientBKStruct.PatientPathName) + "'," +
                                   "'" + EscapeSqlText(patientBKStruct.PatientStatus) + "'," +

                                   "#" + patientBKStruct.PatientCreateDate.ToString("yyyy-MM-dd HH:mm:ss") + "#," +

                                   "'" + EscapeSqlText(patientBKStruct.PatientEthnicGroup) + "'," +
                                   "'" + EscapeSqlText(patientBKStruct.PatientComments) + "'," +
                                   "'" + EscapeSqlText(patientBKStruct.PatientModifyMemo) + "'," +

                                   "'";



            // The deleted flag is written as the quoted text '1' or '0'.
            if (patientBKStruct.PatientIsDeleted)
            {
                szSQL += "1";
            }
            else
            {
                szSQL += "0";
            }

            szSQL = szSQL + "'," +
                                    "'" + EscapeSqlText(patientBKStruct.PatientReserve1) + "'," +
                                    "'" + EscapeSqlText(patientBKStruct.PatientReserve2) + "'," +
                                    "'" + EscapeSqlText(patientBKStruct.PatientReserve3) + "'," +
                                    "'" + EscapeSqlText(patientBKStruct.PatientReserve4) + "'," +
                                    "'" + EscapeSqlText(patientBKStruct.PatientReserve5) + "'," +
                                    patientBKStruct.PatientReserveInt1 + "," +
                                    patientBKStruct.PatientReserveInt2 + "," +
                                    patientBKStruct.PatientReserveInt3 + ")";

            try
            {
                // The result is whatever DBSpecialExcute reports for the insert.
                bRet = Operator_DatabaseConnect.DBSpecialExcute(szSQL);

                return bRet;

            }
            catch (Exception e)
            {
                throw new DatabaseException(e.Message);
            }

        }

        public bool SetPatientDeleted( int patientAutoNumber)
        {
            bool bResult = true;

            string szSQL = string.Empty;
            // The SET part reuses GetSQLWhereSentence to build the assignment. Only rows not yet
            // deleted and carrying this PatientAutoNumber are changed, so a repeated call changes
            // no rows.
            szSQL =
                "UPDATE PTBackupInfo SET " + Operator_BasicDatabase.GetSQLWhereSentence("PatientIsDeleted", true) + " WHERE " +
                    Operator_BasicDatabase.GetSQLWhereSentence("PatientIsDeleted", false)
                + " AND " + Operator_BasicDatabase.GetSQLWhereSentence("PatientAutoNumber", patientAutoNumber);

            try
            {
                bResult = Operator_DatabaseConnect.DBSpecialExcute(szSQL);
               
            }

            catch (Exception e)
            {
                throw new DatabaseException(e.Message);
            }

            return bResult;
        }


        public bool AddPatientModifyMemo(int patientAutoNumber, string addMemo)
        {
            bool bResult = true;

            string szSQL = string.Empty;
            // Appends addMemo to the stored PatientModifyMemo with SQL string concatenation
            // instead of replacing it; quotes in the memo are doubled first.
            szSQL =
                "UPDATE PTBackupInfo SET PatientModifyMemo = PatientModifyMemo+'"+EscapeSqlText(addMemo)+"' WHERE " + Operator_BasicDatabase.GetSQLWhereSentence("PatientAutoNumber", patientAutoNumber);

            try
            {
                bResult = Operator_DatabaseConnect.DBSpecialExcute(szSQL);
           
            }

            catch (Exception e)
            {
                throw new DatabaseException(e.Message);
            }

            return bResult;
        }

    }
}
