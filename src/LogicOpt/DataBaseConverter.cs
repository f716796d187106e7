/*
 * Static helpers that check and upgrade the database schema and move patient data, written in
 * Access-style SQL (autoincrement, Memo, #-delimited dates). Every method builds one SQL string
 * and runs it through Operator_DatabaseConnect, whose shared ResultDataTable holds any query
 * result. The method reads what it needs and then calls Reset so the next command starts from an
 * empty table. ImportData reads PatientInfo, turns each row into a Set_Patient through
 * GetPatientStudySetList, and passes each patient to UpdateStudy. UpdateStudy either rewrites that
 * patient's existing StudyInfo rows or inserts a new one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace ALMEVIO.LogicOpt
{
    /// <summary>
    /// All members share Operator_DatabaseConnect.ResultDataTable, so a result must be read before
    /// Reset clears it and before another command overwrites it.
    /// </summary>
    public static class DataBaseConverter
    {
        /// <summary>
        /// Returns how many rows the Version table holds, not a version string; for example one
        /// stored row gives 1. Exceptions are rethrown.
        /// </summary>
        public static int QueryVersion()
        {
            string updateDBCommandStr;
            updateDBCommandStr = "SELECT * FROM Version";

            try
            {
                ALMEVIO.Basis.Operator_DatabaseConnect.DBDataTableExcute(updateDBCommandStr);
                int VersionNum;
                // The count is taken before Reset, because Reset empties the table and would make
                // it 0.
                VersionNum = ALMEVIO.Basis.Operator_DatabaseConnect.ResultDataTable.Rows.Count;
                //调用Reset确保每次取出的数据不缓存在DataSet中
                ALMEVIO.Basis.Operator_DatabaseConnect.ResultDataTable.Reset();
                return VersionNum;
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// Drops the PatientInfoStudyInfo constraint from StudyInfo and returns a code instead of
        /// throwing: 0 when the drop ran, 1 when the error message matches the fixed text naming
        /// that constraint, and 2 for any other failure.
        /// </summary>
        public static int DeleteConstraint()
        {
            string updateDBCommandStr;
            updateDBCommandStr = "alter table StudyInfo drop constraint PatientInfoStudyInfo";
            try
            {
                ALMEVIO.Basis.Operator_DatabaseConnect.DBDataTableExcute(updateDBCommandStr);
                //调用Reset确保每次取出的数据不缓存在DataSet中
                ALMEVIO.Basis.Operator_DatabaseConnect.ResultDataTable.Reset();
                return 0;
            }
            catch (Exception exc)
            {
                // This is an exact string comparison against the provider's message, so any other
                // wording or language of the same error gives 2.
                if (exc.Message == "CHECK 约束 'PatientInfoStudyInfo' 不存在。")
                {
                    return 1;
                }
                else
                {
                    return 2;
                }
            }
        }

        /// <summary>
        /// Adds the extra study columns and the patient columns to StudyInfo in one ALTER
        /// statement, so the patient fields can be stored per study; failures are rethrown.
        /// </summary>
        public static void AddNewColumn()
        {
            string updateDBCommandStr;
            // PatientAutoNumber is autoincrement(100000,1), so numbering starts at 100000 and
            // rises by 1 (100000, 100001, ...).
            updateDBCommandStr = "ALTER TABLE StudyInfo ADD COLUMN StudySend1 Text,StudySend2 Text,StudySend3 Text,StudyBackUp Text,StudyReserve6 Text,StudyReserve7 Text,StudyReserve8 Text," +
                               "PatientAutoNumber autoincrement(100000,1)," +
                               "PatientID Text(100)," +
                               "PatientName Text(100)," +
                               "PatientBirthDate DateTime," +
                               "PatientSex Text(50)," +
                               "PatientOtherIDs Text(50)," +
                               "PatientOtherNames Text(50)," +
                               "PatientEthnicGroup Text(50)," +
                               "PatientComments Text(50)," +
                               "PatientLastModifyDate DateTime";
            try
            {
                ALMEVIO.Basis.Operator_DatabaseConnect.DBDataTableExcute(updateDBCommandStr);
                //调用Reset确保每次取出的数据不缓存在DataSet中
                ALMEVIO.Basis.Operator_DatabaseConnect.ResultDataTable.Reset();
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// Drops the StudyInfoSeriesInfo constraint from SeriesInfo; unlike DeleteConstraint, any
        /// failure is rethrown rather than turned into a code.
        /// </summary>
        static void OpenConstraint()
        {
            string updateDBCommandStr;
            updateDBCommandStr = "Alter Table SeriesInfo Drop Constraint StudyInfoSeriesInfo";
            try
            {
                ALMEVIO.Basis.Operator_DatabaseConnect.DBDataTableExcute(updateDBCommandStr);
                //调用Reset确保每次取出的数据不缓存在DataSet中
                ALMEVIO.Basis.Operator_DatabaseConnect.ResultDataTable.Reset();
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// Creates the StudyBackupInfo table, which puts the patient columns and the study columns
        /// in one row; returns true on success and turns any exception into false.
        /// </summary>
        public static bool CreateTableStudyBackupInfo()
        {
            string updateDBCommandStr;
            // Booleans use Bit, the long memo text uses Memo, and the numeric study values use
            // Real; PatientAutoNumber counts from 100000 in steps of 1, as in AddNewColumn.
            updateDBCommandStr =
                "CREATE TABLE StudyBackupInfo(" +
                " PatientAutoNumber autoincrement(100000,1) , " +
                " PatientID Text(100), " +
                " PatientName Text(100), " +
                " PatientBirthDate DateTime, " +
                " PatientSex Text(50), " +
                " PatientOtherIDs Text(50), " +
                " PatientOtherNames Text(50), " +
                " PatientEthnicGroup Text(50), " +
                " PatientComments Text(50), " +
                " StudyDeleted  Bit, " +
                " StudyInstanceUID  Text(150), " +
                " StudyPatientID  Text(50), " +
                " StudyID  Text(30), " +
                " StudyPathName  Text(50), " +
                " StudyDateTime  DateTime, " +
                " StudyModifyMemo  Memo, " +
                " StudyStatus   Text(10), " +
                " StudySend1    Text(50), " +
                " StudySend2    Text(50), " +
                " StudySend3    Text(50), " +
                " StudyBackUp   Text(50), " +
                " StudyReferringPhysicianName   Text(50), " +
                " StudyReferringPhysicianID    Text(50), " +
                " StudyAccessionNumber   Text(50), " +
                " StudyDescription    Text(200), " +
                " StudyAdmitDiagnoseDescription   Text(150), " +
                " StudyPatientSize   Text(100), " +
                " StudyPatientWeight   Text(100), " +
                " StudyOccupation    Text(50), " +
                " StudyPatientTelephoneNumber    Text(50), " +
                " StudyAdditionalPatientHistory    Text(100), " +
                " StudyPatientAddress    Text(150), " +
                " StudyDAP   Real, " +
                " StudyExamTime    Real, " +
                " StudyReserve1    Text(50), " +
                " StudyReserve2    Text(50), " +
                " StudyReserve3    Text(50), " +
                " StudyReserve4    Text(50), " +
                " StudyReserve5    Text(50), " +
                " StudyReserve6    Text(50), " +
                " StudyReserve7    Text(50), " +
                " StudyReserve8    Text(50), " +
                " StudyReserveInt1    Real, " +
                " StudyReserveInt2    Real, " +
                " StudyMaxImageNumber    Real " +
                " )";
            try
            {
                ALMEVIO.Basis.Operator_DatabaseConnect.DBDataTableExcute(updateDBCommandStr);
                //调用Reset确保每次取出的数据不缓存在DataSet中
                ALMEVIO.Basis.Operator_DatabaseConnect.ResultDataTable.Reset();

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Appends a single Version row with Ver 'V1.0' and a fixed reason text; true on success,
        /// false on any exception.
        /// </summary>
        public static bool InsertVersion()
        {
            bool blntest = false;
            string updateDBCommandStr;
            // QueryVersion counts rows, so each successful call here raises its result by one, for
            // example from 0 to 1.
            updateDBCommandStr = "INSERT INTO Version (Ver,Reason) VALUES('V1.0','更改数据库表结构，删除PatientInfo表，更改软件界面')";


            try
            {
                ALMEVIO.Basis.Operator_DatabaseConnect.DBDataTableExcute(updateDBCommandStr);
                //调用Reset确保每次取出的数据不缓存在DataSet中
                ALMEVIO.Basis.Operator_DatabaseConnect.ResultDataTable.Reset();
                return true;
            }
            catch (Exception)
            {
                return blntest;
            }
        }

        /// <summary>
        /// Returns the Ver value of the first row returned; with no ORDER BY, which row comes first
        /// is left to the database.
        /// </summary>
        public static string QueryVer()
        {
            bool blntest = false;
            string Ver = string.Empty;
            string SQLSelectVer = "SELECT Ver from Version";

            try
            {
                ALMEVIO.Basis.Operator_DatabaseConnect.DBDataTableExcute(SQLSelectVer);
                // An empty Version table makes Rows[0] throw, and that exception is rethrown to
                // the caller.
                Ver= ALMEVIO.Basis.Operator_DatabaseConnect.ResultDataTable.Rows[0][0].ToString();
                //调用Reset确保每次取出的数据不缓存在DataSet中
                ALMEVIO.Basis.Operator_DatabaseConnect.ResultDataTable.Reset();
                return Ver;
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// Moves each PatientInfo row into StudyInfo through UpdateStudy; false as soon as one
        /// UpdateStudy fails.
        /// </summary>
        public static bool ImportData()
        {
            bool blntest = false;

            List<Set_Patient> allPatientSetList = null;

            string updateDBCommandStr = "SELECT * FROM PatientInfo";
            try
            {
                ALMEVIO.Basis.Operator_DatabaseConnect.DBDataTableExcute(updateDBCommandStr);
                int oldNum = ALMEVIO.Basis.Operator_DatabaseConnect.ResultDataTable.Rows.Count;
                ArrayList tempInfoList1 = new ArrayList();


                // The shared result table is handed over directly; GetPatientStudySetList converts
                // every row before it resets that table, so UpdateStudy's later commands do not
                // see stale rows.
                allPatientSetList = GetPatientStudySetList(ALMEVIO.Basis.Operator_DatabaseConnect.ResultDataTable, ref tempInfoList1);
                Set_Patient sp = new Set_Patient();

                // Patients are processed in row order, and the loop stops at the first failure;
                // updates or inserts already done for earlier patients stay applied.
                for (int count = 0; count < allPatientSetList.Count; count++)
                {
                    sp = allPatientSetList[count];
                    blntest = UpdateStudy(sp.PatientStruct);
                    if (!blntest)
                    {
                        return false;
                    }
                }

                // An empty PatientInfo table makes no calls and still returns true.
                return true;

            }
            catch (Exception)
            {
                // A failure in the SELECT or in converting a row also comes back as false.
                return false;
            }
        }

        /// <summary>
        /// Builds one Set_Patient per DataTable row, in row order, with only PatientStruct filled
        /// and StudySetList left null.
        /// </summary>
        static List<Set_Patient> GetPatientStudySetList(DataTable dataTable, ref ArrayList studyStructList)
        {
            List<Set_Patient> patientTemp = new List<Set_Patient>();
            for (int loop = 0; loop < dataTable.Rows.Count; loop++)
            {
                Set_Patient patientSet = new Set_Patient();
                // GetStruct is given the table name "PatientInfo" and returns an object; the cast
                // throws InvalidCastException if it is not a Struct_Patient.
                patientSet.PatientStruct = (ALMEVIO.Basis.Struct_Patient)ALMEVIO.Operate.Operator_BasicDatabase.GetStruct("PatientInfo", (DataRow)dataTable.Rows[loop]);
                patientSet.StudySetList = null;

                patientTemp.Add(patientSet);
            }

            // When the caller passes ResultDataTable, as ImportData does, every row has already
            // been converted before this clears it.
            ALMEVIO.Basis.Operator_DatabaseConnect.ResultDataTable.Reset();

            return patientTemp;
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, for example
        /// it's becomes it''s; null stays null, and concatenating null gives an empty literal.
        /// </summary>
        static string EscapeSqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Writes one patient's data into StudyInfo: an examined patient updates all StudyInfo rows
        /// whose StudyPatientID equals PatientID, while any other patient gets one new StudyInfo
        /// row. The bool from DBSpecialExcute is returned, and any exception gives false.
        /// </summary>
        public static bool UpdateStudy(ALMEVIO.Basis.Struct_Patient addPatientStruct)
        {
            bool blntest = false;

            string updateDBCommandStr = string.Empty;
            string studyStatus = string.Empty;


            if (addPatientStruct.PatientExamed == true)
            {
                studyStatus = "Inspected";
                // Sets status Inspected, clears the send, backup and Reserve6–8 columns, and
                // copies every patient field. The same helper builds each SET item and the WHERE
                // condition, and the two dates go through GetSQLWhereSentence.
                updateDBCommandStr = "UPDATE StudyInfo SET "
                    + ALMEVIO.Operate.Operator_BasicDatabase.GetStringSQLWhereSentence("StudyStatus", studyStatus, false) + ","
                    + ALMEVIO.Operate.Operator_BasicDatabase.GetStringSQLWhereSentence("StudySend1", string.Empty, false) + ","
                    + ALMEVIO.Operate.Operator_BasicDatabase.GetStringSQLWhereSentence("StudySend2", string.Empty, false) + ","
                    + ALMEVIO.Operate.Operator_BasicDatabase.GetStringSQLWhereSentence("StudySend3", string.Empty, false) + ","
                    + ALMEVIO.Operate.Operator_BasicDatabase.GetStringSQLWhereSentence("StudyBackUp", string.Empty, false) + ","
                    + ALMEVIO.Operate.Operator_BasicDatabase.GetStringSQLWhereSentence("StudyReserve6", string.Empty, false) + ","
                    + ALMEVIO.Operate.Operator_BasicDatabase.GetStringSQLWhereSentence("StudyReserve7", string.Empty, false) + ","
                    + ALMEVIO.Operate.Operator_BasicDatabase.GetStringSQLWhereSentence("StudyReserve8", string.Empty, false)
                    + "," + ALMEVIO.Operate.Operator_BasicDatabase.GetStringSQLWhereSentence("PatientID", addPatientStruct.PatientID, false)
                    + "," + ALMEVIO.Operate.Operator_BasicDatabase.GetStringSQLWhereSentence("PatientName", addPatientStruct.PatientName, false)
                    + "," + ALMEVIO.Operate.Operator_BasicDatabase.GetSQLWhereSentence("PatientBirthDate", addPatientStruct.PatientBirthDate)
                    + "," + ALMEVIO.Operate.Operator_BasicDatabase.GetStringSQLWhereSentence("PatientSex", addPatientStruct.PatientSex, false)
                    + "," + ALMEVIO.Operate.Operator_BasicDatabase.GetStringSQLWhereSentence("PatientOtherIDs", addPatientStruct.PatientOtherIDs, false)
                    + "," + ALMEVIO.Operate.Operator_BasicDatabase.GetStringSQLWhereSentence("PatientOtherNames", addPatientStruct.PatientOtherNames, false)
                    + "," + ALMEVIO.Operate.Operator_BasicDatabase.GetStringSQLWhereSentence("PatientEthnicGroup", addPatientStruct.PatientEthnicGroup, false)
                    + "," + ALMEVIO.Operate.Operator_BasicDatabase.GetStringSQLWhereSentence("PatientComments", addPatientStruct.PatientComments, false)
                    + "," + ALMEVIO.Operate.Operator_BasicDatabase.GetSQLWhereSentence("PatientLastModifyDate", addPatientStruct.PatientLastModifiedDate)
                    + " WHERE " + ALMEVIO.Operate.Operator_BasicDatabase.GetStringSQLWhereSentence("StudyPatientID", addPatientStruct.PatientID, false);

            }
            else
            {
                // The new row is marked Uninspect, the value that separates it from the Inspected
                // rows updated above.
                studyStatus = "Uninspect";

                updateDBCommandStr = "INSERT INTO StudyInfo";
                // The column list has 43 names and must match the VALUES list below in count and
                // order: 34 study columns, then the 9 patient columns.
                updateDBCommandStr = updateDBCommandStr + " (StudyInstanceUID,StudyPatientID,StudyID,StudyPathName,StudyDateTime,StudyStatus,StudyReferringPhysicianName,StudyReferringPhysicianID,StudyAccessionNumber,StudyDescription,StudyAdmitDiagnoseDescription,StudyPatientSize,StudyPatientWeight,StudyOccupation,StudyPatientTelephoneNumber,StudyAdditionalPatientHistory,StudyPatientAddress,StudyDAP,StudyExamTime,StudyReserve1,StudyReserve2,StudyReserve3,StudyReserve4,StudyReserve5,StudyReserveInt1,StudyReserveInt2,StudyMaxImageNumber,StudySend1,StudySend2,StudySend3,StudyBackUp,StudyReserve6,StudyReserve7,StudyReserve8,PatientID,PatientName,PatientBirthDate,PatientSex,PatientOtherIDs,PatientOtherNames,PatientEthnicGroup,PatientComments,PatientLastModifyDate)";
                updateDBCommandStr = updateDBCommandStr + " VALUES";
                // The new row gets a fresh instance UID and the stored "no date" as its study date,
                // with empty text and zero numbers as placeholders.
                updateDBCommandStr = updateDBCommandStr + " ('" + XBasis.Common.CreateInstanceUID() + "','" + EscapeSqlText(addPatientStruct.PatientID) + "','" + String.Empty + "','" + String.Empty + "'," + "#" + XBasis.Common.GetMinDateTime() + "#" + ",'" + studyStatus + "','" + string.Empty + "','" + string.Empty + "','" + string.Empty + "','" + string.Empty + "','" + string.Empty + "','" + string.Empty + "','" + string.Empty + "','" + string.Empty + "','" + string.Empty + "','" + string.Empty + "','" + string.Empty + "'," + 0 + "," + 0 + ",'" + string.Empty + "','" + string.Empty + "','" + string.Empty + "','" + string.Empty + "','" + string.Empty + "'," + 0 + "," + 0 + "," + 0 + ",'" + string.Empty + "','" + string.Empty + "','" + string.Empty + "','" + string.Empty + "','" + string.Empty + "','" + string.Empty + "','" + string.Empty + "'";
                // The nine patient values fill the last nine columns; text goes through
                // EscapeSqlText, and both dates are written between # delimiters.
                updateDBCommandStr = updateDBCommandStr + ",'" + EscapeSqlText(addPatientStruct.PatientID) + "','" + EscapeSqlText(addPatientStruct.PatientName) + "',#"
                                                          + addPatientStruct.PatientBirthDate + "#,'" + EscapeSqlText(addPatientStruct.PatientSex) + "','" + EscapeSqlText(addPatientStruct.PatientOtherIDs) + "','" + EscapeSqlText(addPatientStruct.PatientOtherNames) + "','" + EscapeSqlText(addPatientStruct.PatientEthnicGroup) + "','"
                                                          + EscapeSqlText(addPatientStruct.PatientComments) + "',#" + addPatientStruct.PatientLastModifiedDate + "#)";

            }
            try
            {
                // Runs through DBSpecialExcute rather than DBDataTableExcute and returns its bool;
                // the shared table is still reset afterwards.
                blntest = ALMEVIO.Basis.Operator_DatabaseConnect.DBSpecialExcute(updateDBCommandStr);
                //调用Reset确保每次取出的数据不缓存在DataSet中
                ALMEVIO.Basis.Operator_DatabaseConnect.ResultDataTable.Reset();
                return blntest;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
