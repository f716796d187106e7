/*
 * Stores and updates study backup records in the StudyBackupInfo table by building SQL text and
 * passing it to Basis.Operator_DatabaseConnect.DBSpecialExcute. AddStudy inserts one row from a
 * Struct_BackupStudy, SetStudyDeleted flags matching rows as deleted, and AddStudyModifyMemo
 * appends text to a row's memo. Free-text values go through EscapeSqlText before they are placed
 * inside quotes. Any exception from execution is rethrown as Basis.DatabaseException carrying only
 * the original message.
 */
namespace ALMEVIO.Operate
{
    public class Operator_BackupStudy
    {
        public bool AddStudy(Struct_BackupStudy studyBKStruct)
        {
            bool falg = false;
            string strSQL = string.Empty;

            // No column list is given, so the values below must match the table's column order and
            // count exactly.
            strSQL = "INSERT INTO StudyBackupInfo";
            strSQL += " VALUES";
            strSQL += "(" + studyBKStruct.PatientAutoNumber + ",'" + EscapeSqlText(studyBKStruct.PatientID) + "','" + EscapeSqlText(studyBKStruct.PatientName) + "'";
            // Dates are written between # signs in a fixed year-month-day form, the Access/Jet
            // date literal syntax, so the current culture's date format does not change the text.
            strSQL += ",#" + studyBKStruct.PatientBirthDate.ToString("yyyy-MM-dd HH:mm:ss") + "#,'" + EscapeSqlText(studyBKStruct.PatientSex) + "'";
            strSQL += ",'" + EscapeSqlText(studyBKStruct.PatientOtherIDs) + "','" + EscapeSqlText(studyBKStruct.PatientOtherNames) + "','" + EscapeSqlText(studyBKStruct.PatientEthnicGroup) + "','" + EscapeSqlText(studyBKStruct.PatientComments) + "'";
            // The deleted flag is written as a quoted '1' or '0' rather than a bare number.
            strSQL += ",'";
            if (studyBKStruct.StudyDeleted)
            {
                strSQL += "1";
            }
            else
            {
                strSQL += "0";
            }
            strSQL += "','" + EscapeSqlText(studyBKStruct.StudyInstanceUID) + "','" + EscapeSqlText(studyBKStruct.StudyPatientID) + "','" + EscapeSqlText(studyBKStruct.StudyID) + "','" + EscapeSqlText(studyBKStruct.StudyPathName) + "'";
            strSQL += ",#" + studyBKStruct.StudyDateTime.ToString("yyyy-MM-dd HH:mm:ss") + "#";
            strSQL += ",'" + EscapeSqlText(studyBKStruct.StudyModifyMemo) + "','" + EscapeSqlText(studyBKStruct.StudyStatus) + "','" + EscapeSqlText(studyBKStruct.StudySend1) + "','" + EscapeSqlText(studyBKStruct.StudySend2) + "','" + EscapeSqlText(studyBKStruct.StudySend3) + "'";
            strSQL += ",'" + EscapeSqlText(studyBKStruct.StudyBackUp) + "','" + EscapeSqlText(studyBKStruct.StudyReferringPhysicianName) + "','" + EscapeSqlText(studyBKStruct.StudyReferringPhysicianID) + "','" + EscapeSqlText(studyBKStruct.StudyAccessionNumber) + "'";
            strSQL += ",'" + EscapeSqlText(studyBKStruct.StudyDescription) + "','" + EscapeSqlText(studyBKStruct.StudyAdmitDiagnoseDescription) + "','" + EscapeSqlText(studyBKStruct.StudyPatientSize) + "','" + EscapeSqlText(studyBKStruct.StudyPatientWeight) + "'";
            strSQL += ",'" + EscapeSqlText(studyBKStruct.StudyOccupation) + "','" + EscapeSqlText(studyBKStruct.StudyPatientTelephoneNumber) +  "','" + EscapeSqlText(studyBKStruct.StudyAdditionalPatientHistory) + "','" + EscapeSqlText(studyBKStruct.StudyPatientAddress) + "'";
            // InvariantCulture keeps the decimal separator a dot; a culture using a comma would
            // turn 12.5 into 12,5 and add an extra value to the list.
            strSQL += "," + studyBKStruct.StudyDAP.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + studyBKStruct.StudyExamTime.ToString(System.Globalization.CultureInfo.InvariantCulture);
            strSQL += ",'" + EscapeSqlText(studyBKStruct.StudyReserve1) + "','" + EscapeSqlText(studyBKStruct.StudyReserve2) + "','" + EscapeSqlText(studyBKStruct.StudyReserve3) + "','" + EscapeSqlText(studyBKStruct.StudyReserve4) + "'";
            strSQL += ",'" + EscapeSqlText(studyBKStruct.StudyReserve5) + "','" + EscapeSqlText(studyBKStruct.StudyReserve6) + "','" + EscapeSqlText(studyBKStruct.StudyReserve7) + "','" + EscapeSqlText(studyBKStruct.StudyReserve8) + "'";
            strSQL += "," + studyBKStruct.StudyReserveInt1 + "," + studyBKStruct.StudyReserveInt2 + "," + studyBKStruct.StudyMaxImageNumber;
            strSQL += ")";

            try
            {
                falg = Basis.Operator_DatabaseConnect.DBSpecialExcute(strSQL);
                return falg;
            }
            catch (System.Exception ex)
            {
                // Only the message is carried over, so the original exception type and stack trace
                // are not kept.
                throw new Basis.DatabaseException(ex.Message);
            }
        }

        public bool SetStudyDeleted(string studyInstanceUID)
        {
            bool falg = true;
            string strSQL = string.Empty;

            // The same helper builds the SET assignment and the WHERE condition, with true and
            // false as the flag value.
            strSQL = "UPDATE StudyBackupInfo SET " + Operator_BasicDatabase.GetSQLWhereSentence("StudyDeleted", true);
            // Only rows not yet flagged as deleted and matching the UID are changed, so flagging
            // an already deleted study changes no rows.
            strSQL += " WHERE " + Operator_BasicDatabase.GetSQLWhereSentence("StudyDeleted", false) + " AND " + Operator_BasicDatabase.GetStringSQLWhereSentence("StudyInstanceUID", studyInstanceUID, false);

            try
            {
                falg = Basis.Operator_DatabaseConnect.DBSpecialExcute(strSQL);
            }
            catch (System.Exception ex)
            {
                throw new Basis.DatabaseException(ex.Message);
            }

            return falg;
        }

        public bool AddStudyModifyMemo(string studyInstanceUID, string addMemo)
        {
            bool falg = true;
            string strSQL = string.Empty;

            // The memo is appended in SQL by concatenating onto the stored value rather than
            // replacing it.
            strSQL = "UPDATE StudyBackupInfo SET StudyModifyMemo=StudyModifyMemo+'" + EscapeSqlText(addMemo) + "' WHERE " + Operator_BasicDatabase.GetStringSQLWhereSentence("StudyInstanceUID", studyInstanceUID, false);

            try
            {
                falg = Basis.Operator_DatabaseConnect.DBSpecialExcute(strSQL);
            }
            catch (System.Exception ex)
            {
                throw new Basis.DatabaseException(ex.Message);
            }
            return falg;
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside its quoted literal, for example
        /// O'Brien becomes O''Brien. A null input returns null, and concatenating null adds nothing
        /// in C#, so the callers write an empty '' literal.
        /// </summary>
        private static string EscapeSqlText(object value)
        {
            if (value == null)
            {
                return null;
            }
            return value.ToString().Replace("'", "''");
        }
    }
}
