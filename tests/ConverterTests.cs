/*
 * Builds a database in the old layout in its own file, runs the DataBaseConverter upgrade steps on
 * it in sequence, and then checks that Manager loads the moved studies and that the upgraded file
 * accepts new studies. Operator_DatabaseConnect holds one static connection and connection string
 * that every test shares. The test therefore closes that connection, points it at Old/DR.mdb, and
 * in finally puts back the original string, connection and UI culture. Each converter step's
 * result is asserted before the next step runs, so a failing step stops the test at that step.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using ALMEVIO.Basis;
using ALMEVIO.LogicOpt;
using ALMEVIO.Operate;
using Xunit;

namespace ALMEVIO.Tests
{
    /// <summary>
    /// An old database (study rows without patient data, patients in PatientInfo, the
    /// PatientInfoStudyInfo relationship, no StudyBackupInfo, an empty Version) is upgraded.
    /// </summary>
    public class ConverterTests
    {
        /// <summary>
        /// Old StudyInfo columns in Access DDL types, with no patient name, sex or birth date
        /// columns. AddOldStudy's VALUES list fills all 27 of them by position, so adding or
        /// reordering a column here breaks that insert.
        /// </summary>
        private const string OldStudyColumns = "StudyInstanceUID Text(150), StudyPatientID Text(50), StudyID Text(30), StudyPathName Text(255), StudyDateTime DateTime, StudyStatus Text(10), StudyReferringPhysicianName Text(50), StudyReferringPhysicianID Text(50), StudyAccessionNumber Text(50), StudyDescription Text(200), StudyAdmitDiagnoseDescription Text(150), StudyPatientSize Text(100), StudyPatientWeight Text(100), StudyOccupation Text(50), StudyPatientTelephoneNumber Text(50), StudyAdditionalPatientHistory Text(100), StudyPatientAddress Text(150), StudyDAP Double, StudyExamTime Double, StudyReserve1 Text(50), StudyReserve2 Text(50), StudyReserve3 Text(50), StudyReserve4 Text(50), StudyReserve5 Text(50), StudyReserveInt1 Long, StudyReserveInt2 Long, StudyMaxImageNumber Long";

        /// <summary>
        /// Writes a PatientInfo row through Operator_Patient. Only OLD-1 is marked examed and gets
        /// studies. OLD-2 has none, which is the case the import turns into a waiting study.
        /// </summary>
        private static void AddOldPatient(string patientID, string patientName, bool bExamed)
        {
            Struct_Patient patient = new Struct_Patient();
            patient.PatientID = patientID;
            patient.PatientName = patientName;
            patient.PatientSex = "F";
            patient.PatientBirthDate = new DateTime(1960, 7, 8);
            patient.PatientCreateDate = new DateTime(2010, 1, 1);
            patient.PatientExamed = bExamed;
            Assert.True(new Operator_Patient().AddPatient(patient));
        }

        private static void AddOldStudy(string patientID, string studyID)
        {
            // The UID joins the patient and study IDs, so each pair gives a distinct row. The date
            // uses Access's #...# literal, and the last three values set StudyReserveInt1 to 1,
            // StudyReserveInt2 to 0 and StudyMaxImageNumber to 1.
            Operator_DatabaseConnect.DBSpecialExcute("INSERT INTO StudyInfo VALUES ('1.2.840." + patientID + "." + studyID + "', '" + patientID + "', '" + studyID
                + "', 'D:\\Image\\" + studyID + "', #2011-02-03 10:00:00#, 'Inspected', '', '', '', 'Old exam', '', '', '', '', '', '', '', 0, 0, '', '', '', '', '', 1, 0, 1)");
        }

        [Fact]
        public void AnOldDatabaseIsUpgradedAndLoads()
        {
            Manager manager = TestDatabase.Reset();
            // Both values are static and shared, so they are saved here and restored in finally
            // for the tests that run after this one.
            string currentConnectString = Operator_DatabaseConnect.ConnectString;
            CultureInfo culture = CultureInfo.CurrentUICulture;
            try
            {
                // The connection has to be closed before ConnectString changes, because
                // DBOpenConnect opens whatever the string names at that moment.
                Operator_DatabaseConnect.DBCloseConnect();
                Operator_DatabaseConnect.ConnectString = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + Path.Combine(TestDatabase.Folder, "Old", "DR.mdb") + ";";
                Operator_DatabaseConnect.DBOpenConnect();
                // Turns the current schema into the old one: it drops the new StudyInfo and the
                // StudyBackupInfo that old databases lack, and empties Version so QueryVersion
                // reads 0.
                Operator_DatabaseConnect.DBDataTableExcute("DROP TABLE StudyInfo");
                Operator_DatabaseConnect.DBDataTableExcute("DROP TABLE StudyBackupInfo");
                Operator_DatabaseConnect.DBDataTableExcute("DELETE FROM Version");
                // The relationship below references PatientInfo.PatientID, and the referenced
                // column needs a unique index for the foreign key to be accepted.
                Operator_DatabaseConnect.DBDataTableExcute("CREATE UNIQUE INDEX PatientIDIndex ON PatientInfo (PatientID)");
                // The relationship gets the name PatientInfoStudyInfo, which is the one
                // DeleteConstraint removes.
                Operator_DatabaseConnect.DBDataTableExcute("CREATE TABLE StudyInfo (" + OldStudyColumns
                    + ", CONSTRAINT PatientInfoStudyInfo FOREIGN KEY (StudyPatientID) REFERENCES PatientInfo (PatientID))");
                AddOldPatient("OLD-1", "Ann Lee", true);
                AddOldPatient("OLD-2", "Bo Chen", false);
                AddOldStudy("OLD-1", "0001");
                AddOldStudy("OLD-1", "0002");

                Assert.Equal(0, DataBaseConverter.QueryVersion());
                // A return of 0 means the relationship was found and dropped. The second call
                // further down returns 1 once it is gone.
                Assert.Equal(0, DataBaseConverter.DeleteConstraint());
                DataBaseConverter.AddNewColumn();
                Assert.True(DataBaseConverter.CreateTableStudyBackupInfo());
                Assert.True(DataBaseConverter.ImportData());
                Assert.True(DataBaseConverter.InsertVersion());
                // InsertVersion writes the text V1.0, and QueryVersion then reads it back as 1.
                Assert.Equal("V1.0", DataBaseConverter.QueryVer());
                Assert.Equal(1, DataBaseConverter.QueryVersion());
                // A second run finds the relationship gone; the Chinese engine's message says so.
                CultureInfo.CurrentUICulture = new CultureInfo("zh-CN");
                Assert.Equal(1, DataBaseConverter.DeleteConstraint());

                // Both lists are reloaded from the upgraded file, so the assertions below see what
                // ImportData wrote rather than earlier memory.
                Manager.InitLocalExamedPatientSetList();
                Manager.InitLocalWaitingPatientSetList();
                Assert.Equal(new[] { "0001", "0002" }, manager.localExamedStudySet.StudySetList.Select(s => s.StudyStruct.StudyID).OrderBy(id => id));
                Struct_Study imported = manager.localExamedStudySet.StudySetList[0].StudyStruct;
                // Name and birth date come from PatientInfo. Both studies belong to OLD-1, so
                // checking either one is enough.
                Assert.Equal("Ann Lee", imported.PatientName);
                Assert.Equal(new DateTime(1960, 7, 8), imported.PatientBirthDate);
                // Each imported study gets its own PatientAutoNumber, 100000 and 100001, even
                // though both belong to the same patient.
                Assert.Equal(new[] { 100000, 100001 }, manager.localExamedStudySet.StudySetList.Select(s => s.StudyStruct.PatientAutoNumber).OrderBy(n => n));
                // OLD-2 had no study, so the import gives it one waiting study, numbered next at
                // 100002.
                Struct_Study placeholder = manager.localWaitingStudySet.StudySetList.Single().StudyStruct;
                Assert.Equal("OLD-2", placeholder.PatientID);
                Assert.Equal(100002, placeholder.PatientAutoNumber);
                // The placeholder has no exam time, so its StudyDateTime is the minimum date from
                // Common.GetMinDateTime.
                Assert.Equal(XBasis.Common.GetMinDateTime(), (DateTime)TestDatabase.Value("SELECT StudyDateTime FROM StudyInfo WHERE StudyStatus = 'Uninspect'"));

                // The upgraded database takes new studies with their backup copy.
                Set_Study added = TestDatabase.AddExamedStudy("NEW-1", "Cy Wu");
                // Numbering carries on after the imported rows: 100002 was the last one, so the
                // new study gets 100003.
                Assert.Equal(100003, added.StudyStruct.PatientAutoNumber);
                // The StudyBackupInfo table created by the converter receives the new study's
                // backup row.
                Assert.Equal(1, TestDatabase.Count("SELECT * FROM StudyBackupInfo"));

                // A patient without a birth date is not moved over, and the import says so.
                Operator_DatabaseConnect.DBSpecialExcute("UPDATE PatientInfo SET PatientBirthDate = NULL WHERE PatientID = 'OLD-2'");
                // A PatientInfo row with a null birth date makes ImportData return false.
                Assert.False(DataBaseConverter.ImportData());
            }
            finally
            {
                // The order here matters: restore the culture, close the old file, restore the
                // string, then reopen, so later tests use the regular database again.
                CultureInfo.CurrentUICulture = culture;
                Operator_DatabaseConnect.DBCloseConnect();
                Operator_DatabaseConnect.ConnectString = currentConnectString;
                Operator_DatabaseConnect.DBOpenConnect();
            }
        }
    }
}
