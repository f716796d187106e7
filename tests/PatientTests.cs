/*
 * Covers the patient-based sets Set_ExamedPatients and Set_WaitingPatients: adding, modifying,
 * searching and deleting patients, a patient's own studies, and the PTBackupInfo rows that log
 * each change. Both sets come from GetInstance, so what one call adds is visible to later calls in
 * the same test. TestDatabase.Reset empties the database first. Assertions check PatientInfo,
 * StudyInfo and PTBackupInfo together with the in-memory lists, including the exact memo text each
 * change writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ALMEVIO.Basis;
using ALMEVIO.LogicOpt;
using ALMEVIO.Operate;
using Xunit;

namespace ALMEVIO.Tests
{
    /// <summary>
    /// The patient lists on PatientInfo, a patient's studies, the patient backup.
    /// </summary>
    public class PatientTests
    {
        /// <summary>
        /// Every patient gets the same sex and birth date, so the tests tell patients apart only by
        /// ID and name.
        /// </summary>
        private static Struct_Patient NewPatient(string patientID, string patientName)
        {
            Struct_Patient patient = new Struct_Patient();
            patient.PatientID = patientID;
            patient.PatientName = patientName;
            patient.PatientSex = "M";
            patient.PatientBirthDate = new DateTime(1970, 2, 3);
            patient.PatientCreateDate = TestDatabase.Now();
            return patient;
        }

        private static Set_Patient AddExamedPatient(string patientID, string patientName)
        {
            // The code starts at -1, so reading 1 afterwards shows that AddPatient set it on
            // success.
            int nErrorCode = -1;
            string error = string.Empty;
            Set_Patient patient = Set_ExamedPatients.GetInstance().AddPatient(NewPatient(patientID, patientName), ref nErrorCode, ref error);
            Assert.Equal(1, nErrorCode);
            return patient;
        }

        private static Set_Patient AddWaitingPatient(string patientID, string patientName)
        {
            int nErrorCode = -1;
            string error = string.Empty;
            Set_Patient patient = Set_WaitingPatients.GetInstance().AddPatient(NewPatient(patientID, patientName), ref nErrorCode, ref error);
            Assert.Equal(1, nErrorCode);
            return patient;
        }

        private static Set_Study AddPatientStudy(Set_Patient patient, string studyID)
        {
            // The study starts as Inspected with its StudyID replaced. AddStudy returns null on
            // failure, and NotNull stops the test at that point.
            Struct_Study study = TestDatabase.NewStudy(patient.PatientStruct.PatientID, patient.PatientStruct.PatientName, "Inspected");
            study.StudyID = studyID;
            string error = string.Empty;
            Set_Study added = patient.AddStudy(study, ref error);
            Assert.NotNull(added);
            return added;
        }

        private static string PatientMemo(int patientAutoNumber)
        {
            // The memo grows with each change, so callers match a substring with Contains or
            // EndsWith rather than the whole text.
            return (string)TestDatabase.Value("SELECT PatientModifyMemo FROM PTBackupInfo WHERE PatientAutoNumber = " + patientAutoNumber);
        }

        [Fact]
        public void PatientListsLoadExamedAndWaitingPatientsWithTheirStudies()
        {
            TestDatabase.Reset();
            Set_Patient ann = AddExamedPatient("P-1", "Ann Lee");
            AddPatientStudy(ann, "000001");
            AddPatientStudy(ann, "000002");
            AddExamedPatient("P-2", "Bo Chen");
            AddWaitingPatient("W-1", "Cy Wu");

            using (NoticeRecorder recorder = new NoticeRecorder())
            {
                Set_ExamedPatients.GetInstance().InitPatientSetList();
                // Initialising the examed set raises one "patient" notice listing both examed
                // patients. The waiting patient is not included.
                Assert.Contains(recorder.Notices, n => n.Key == "patient" && n.Value.AffectedStructList.Count == 2);
            }
            Set_WaitingPatients.GetInstance().InitPatientSetList();

            List<Set_Patient> examed = Set_ExamedPatients.GetInstance().PatientSetList;
            Assert.Equal(new[] { "P-1", "P-2" }, examed.Select(p => p.PatientStruct.PatientID).OrderBy(id => id));
            Set_Patient loaded = examed.Single(p => p.PatientStruct.PatientID == "P-1");
            // Studies load newest StudyID first, the reverse of the order they were added.
            Assert.Equal(new[] { "000002", "000001" }, loaded.StudySetList.Select(s => s.StudyStruct.StudyID));
            // A study's folder is the patient's folder plus a backslash and the StudyID.
            Assert.Equal(loaded.PatientStruct.PatientPathName + "\\000002", loaded.StudySetList[0].StudyStruct.StudyPathName);
            // The expected birth date differs from the one NewPatient gives the patient, so the
            // loaded study keeps its own value rather than the patient's.
            Assert.Equal(new DateTime(1980, 5, 17), loaded.StudySetList[0].StudyStruct.PatientBirthDate);
            // A study without series still gets an empty, non-null series list.
            Assert.NotNull(loaded.StudySetList[0].SeriesSetList);
            Set_Patient waiting = Set_WaitingPatients.GetInstance().PatientSetList.Single();
            Assert.Equal("Cy Wu", waiting.PatientStruct.PatientName);
            Assert.False(waiting.PatientStruct.PatientExamed);
        }

        [Fact]
        public void PatientsAreAddedModifiedFoundAndDeletedWithTheirBackup()
        {
            TestDatabase.Reset();
            Set_ExamedPatients examed = Set_ExamedPatients.GetInstance();
            Set_Patient ann = AddExamedPatient("P-1", "Ann Lee");
            Set_Patient bo = AddExamedPatient("P-2", "Bo Chen");
            // A patient's folder is the database path plus a backslash and the PatientAutoNumber.
            Assert.Equal(XBasis.Common.GetDatabasePath() + "\\" + ann.PatientStruct.PatientAutoNumber, ann.PatientStruct.PatientPathName);
            // Each add writes a PTBackupInfo row with PatientIsDeleted 0.
            Assert.Equal(2, TestDatabase.Count("SELECT * FROM PTBackupInfo WHERE PatientIsDeleted = 0"));

            int nErrorCode = 0;
            string error = string.Empty;
            // A second patient with an existing ID is refused: the result is null, the code is -1
            // and the message names the ID.
            Assert.Null(examed.AddPatient(NewPatient("P-1", "Someone Else"), ref nErrorCode, ref error));
            Assert.Equal(-1, nErrorCode);
            Assert.Equal("Patient ID:P-1 already exists!", error);

            Struct_Patient renamed = ann.PatientStruct.Clone();
            renamed.PatientName = "Ann Li";
            // A return of 1 means the row and memory were updated. The set then holds the passed
            // struct itself, and the memo reads field name, two spaces, "changed", old value,
            // "to", new value, semicolon.
            Assert.Equal(1, examed.ModifyPatient(renamed, null, ref error));
            Assert.Equal("Ann Li", Operator_Patient.FindPatient("P-1").PatientName);
            Assert.Same(renamed, examed.PatientSetList[0].PatientStruct);
            Assert.Contains("PatientName:  changed Ann Lee to Ann Li; ", PatientMemo(ann.PatientStruct.PatientAutoNumber));
            Struct_Patient clash = renamed.Clone();
            clash.PatientID = "P-2";
            // Changing the ID to one another patient already has returns -3.
            Assert.Equal(-3, examed.ModifyPatient(clash, null, ref error));

            int index = -1;
            bool bIsDBExited = false;
            // The lookup ignores case, so p-2 finds P-2, and index is set to its position in the
            // list.
            Assert.True(examed.FindPatient("p-2", examed.PatientSetList, ref index, ref bIsDBExited));
            Assert.Same(bo, examed.PatientSetList[index]);

            // The patient row is removed from PatientInfo and from the list, but its backup row
            // stays with PatientIsDeleted set to true.
            Assert.True(examed.DeletePatient(new List<int> { bo.PatientStruct.PatientAutoNumber }));
            Assert.Null(Operator_Patient.FindPatient("P-2"));
            Assert.Equal(new[] { "P-1" }, examed.PatientSetList.Select(p => p.PatientStruct.PatientID));
            Assert.True((bool)TestDatabase.Value("SELECT PatientIsDeleted FROM PTBackupInfo WHERE PatientAutoNumber = " + bo.PatientStruct.PatientAutoNumber));

            // The waiting set, the same way.
            Set_WaitingPatients waitingSet = Set_WaitingPatients.GetInstance();
            Set_Patient cy = AddWaitingPatient("W-1", "Cy Wu");
            Set_Patient di = AddWaitingPatient("W-2", "Di Fu");
            Struct_Patient moved = cy.PatientStruct.Clone();
            moved.PatientComments = "wheelchair";
            Assert.Equal(1, waitingSet.ModifyPatient(moved, null, ref error));
            // The old comment was empty, so the memo shows two spaces between "changed" and "to".
            Assert.Contains("PatientComments:  changed  to wheelchair; ", PatientMemo(cy.PatientStruct.PatientAutoNumber));
            Assert.True(waitingSet.DeletePatient(new List<int> { di.PatientStruct.PatientAutoNumber, cy.PatientStruct.PatientAutoNumber }));
            // Only P-1 is left in PatientInfo, and both W- backup rows are marked deleted.
            Assert.Equal(1, TestDatabase.Count("SELECT * FROM PatientInfo"));
            Assert.Equal(2, TestDatabase.Count("SELECT * FROM PTBackupInfo WHERE PatientIsDeleted = 1 AND PatientID LIKE 'W-%'"));
        }

        [Fact]
        public void APatientsStudiesAreAddedModifiedAndDeleted()
        {
            TestDatabase.Reset();
            Set_Patient ann = AddExamedPatient("P-1", "Ann Lee");
            Set_Patient bo = AddExamedPatient("P-2", "Bo Chen");
            Set_Study first = AddPatientStudy(ann, "000001");
            Set_Study second = AddPatientStudy(ann, "000002");
            // Study IDs are per patient, so a second patient can reuse 000001.
            Set_Study third = AddPatientStudy(bo, "000001");
            string error = string.Empty;
            // A Set_Patient with no stored patient refuses the study and reports why.
            Assert.Null(new Set_Patient().AddStudy(TestDatabase.NewStudy("P-9", "Nobody", "Inspected"), ref error));
            Assert.Equal("The patient doesn't exist!", error);
            // Two studies were added for P-1, so the count is 2.
            Assert.Equal(2, Manager.GetInstance().GetCurrentStudyNumber("P-1"));

            Struct_Study edited = second.StudyStruct.Clone();
            edited.StudyDescription = "Knee AP";
            using (NoticeRecorder recorder = new NoticeRecorder())
            {
                // Modifying a study raises MODIFY for both the study and its patient, and the
                // patient's memo gains a line that starts with the StudyID.
                Assert.Equal(1, ann.ModifyStudy(edited, ref error));
                Assert.Equal(NotifyInfo.MODIFY, recorder.Last("study").ChangeStatus);
                Assert.Equal(NotifyInfo.MODIFY, recorder.Last("patient").ChangeStatus);
            }
            Assert.Equal("Knee AP", (string)TestDatabase.Value("SELECT StudyDescription FROM StudyInfo WHERE StudyInstanceUID = '" + edited.StudyInstanceUID + "'"));
            Assert.Contains("StudyID = 000002 StudyDescription:  changed Chest PA to Knee AP; ", PatientMemo(ann.PatientStruct.PatientAutoNumber));
            // A second call with values identical to the stored ones returns -1.
            Assert.Equal(-1, ann.ModifyStudy(edited.Clone(), ref error));

            using (NoticeRecorder recorder = new NoticeRecorder())
            {
                // The unknown UID is skipped and the other three are deleted, including the one
                // that belongs to the other patient. The notice therefore lists 3.
                Assert.True(ann.DeleteStudy(new List<string> { "1.2.3.unknown", first.StudyStruct.StudyInstanceUID, edited.StudyInstanceUID, third.StudyStruct.StudyInstanceUID }));
                Assert.Equal(3, recorder.Last("study").AffectedStructList.Count);
                Assert.Equal(NotifyInfo.DELETE, recorder.Last("study").ChangeStatus);
            }
            Assert.Equal(0, TestDatabase.Count("SELECT * FROM StudyInfo"));
            Assert.All(Set_ExamedPatients.GetInstance().PatientSetList, p => Assert.Empty(p.StudySetList));
            // The calling patient's memo ends with its own two UIDs joined by a comma and the word
            // deleted. The other patient's UID is not in it.
            Assert.EndsWith(first.StudyStruct.StudyInstanceUID + ", " + edited.StudyInstanceUID + " deleted ", PatientMemo(ann.PatientStruct.PatientAutoNumber));
            // A study that is no longer in memory.
            Assert.True(ann.DeleteStudy(new List<string> { first.StudyStruct.StudyInstanceUID }));

            // Reloading from the database confirms no study rows are left for the patient.
            ann.InitStudySetList(false);
            Assert.Empty(ann.StudySetList);
        }

        [Fact]
        public void ExamedPatientsAreSearched()
        {
            TestDatabase.Reset();
            AddExamedPatient("P-1", "Ann Lee");
            AddExamedPatient("P-2", "Bo Chen");
            AddWaitingPatient("W-1", "Ann Wu");
            Set_ExamedPatients examed = Set_ExamedPatients.GetInstance();

            // Type 0 with "ann" matches only the examed patient, ignoring case. The waiting
            // patient with a similar name is not in this set.
            Assert.Equal(new[] { "P-1" }, examed.NormalSearch(examed.GetSearchString(0, "ann", DateTime.MinValue, DateTime.MinValue)).Select(p => p.PatientStruct.PatientID));
            // Type 2 with a null text returns both examed patients.
            Assert.Equal(2, examed.NormalSearch(examed.GetSearchString(2, null, DateTime.MinValue, DateTime.MinValue)).Count);
            // Type 6 with a start date after the end date yields an empty search string.
            Assert.Equal(string.Empty, examed.GetSearchString(6, null, DateTime.Now, DateTime.Now.AddDays(-1)));
            // Search, unlike NormalSearch, replaces PatientSetList with the matches. Type 1
            // searches by patient ID.
            examed.Search(examed.GetSearchString(1, "P-2", DateTime.MinValue, DateTime.MinValue));
            Assert.Equal(new[] { "P-2" }, examed.PatientSetList.Select(p => p.PatientStruct.PatientID));
        }

        [Fact]
        public void AWaitingPatientBecomesAnExamedPatient()
        {
            Manager manager = TestDatabase.Reset();
            AddWaitingPatient("W-1", "Cy Wu");
            AddWaitingPatient("W-2", "Di Fu");
            Set_WaitingPatients.GetInstance().InitPatientSetList();
            Set_Patient cy = manager.localWaitingPatientsSet.PatientSetList.Single(p => p.PatientStruct.PatientID == "W-1");

            // The patient moves out of the waiting list and into the examed list with
            // PatientExamed true, both in memory and in PatientInfo.
            Assert.True(manager.WaitingPatientChangeExamedPatient(cy));

            Assert.Equal(new[] { "W-2" }, manager.localWaitingPatientsSet.PatientSetList.Select(p => p.PatientStruct.PatientID));
            Assert.True(manager.LocalExamedPatientsSet.PatientSetList.Single(p => p.PatientStruct.PatientID == "W-1").PatientStruct.PatientExamed);
            Assert.True(Operator_Patient.FindPatient("W-1").PatientExamed);
            // Reloading the examed set from the database shows the moved patient is the only
            // examed one stored.
            Set_ExamedPatients.GetInstance().InitPatientSetList();
            Assert.Equal("W-1", manager.LocalExamedPatientsSet.PatientSetList.Single().PatientStruct.PatientID);
        }
    }
}
