/*
 * Runs studies through their lifecycle in the waiting and examed sets. It covers registration,
 * edits to one study or to all of a patient's studies, deletion in batches, moving a study to the
 * examed list when its exam starts, counts, search strings and the notices sent to screens. Each
 * test starts from TestDatabase.Reset and checks three places that must agree: the StudyInfo rows,
 * the StudyBackupInfo rows with their memo and deleted flag, and the StudySetList of the Manager's
 * sets. Steps whose notices matter run inside a NoticeRecorder.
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
    /// Register, edit, delete, start an exam, counts, search, notices.
    /// </summary>
    public class StudyLifecycleTests
    {
        /// <summary>
        /// Registers an uninspected study through the waiting singleton and fails the test unless
        /// the error code is 1. Its StudyReserve3 text is what the backup memo is later expected to
        /// begin with.
        /// </summary>
        private static Set_Study AddWaitingStudy(string patientID, string patientName)
        {
            int nErrorCode = -1;
            string error = string.Empty;
            Struct_Study study = TestDatabase.NewStudy(patientID, patientName, "Uninspect");
            study.StudyReserve3 = "registered at the desk";
            Set_Study studySet = Set_WaitingStudy.GetInstance().AddStudy(study, ref nErrorCode, ref error);
            Assert.Equal(1, nErrorCode);
            return studySet;
        }

        private static string Memo(string studyInstanceUID)
        {
            // TestDatabase.Value reads the first column of the first row, so this throws when the
            // UID has no backup row.
            return (string)TestDatabase.Value("SELECT StudyModifyMemo FROM StudyBackupInfo WHERE StudyInstanceUID = '" + studyInstanceUID + "'");
        }

        [Fact]
        public void RegisteredStudiesGoToTheTableTheBackupAndTheList()
        {
            Manager manager = TestDatabase.Reset();
            using (NoticeRecorder recorder = new NoticeRecorder())
            {
                Set_Study waiting = AddWaitingStudy("P-1", "Ann Lee");
                Set_Study examed = TestDatabase.AddExamedStudy("P-2", "Bo Chen");
                int nErrorCode = -1;
                string error = string.Empty;
                // The examed set's AddStudy is used here, next to AddNewStudy inside
                // AddExamedStudy, so both ways of registering are covered.
                Set_Study examedAgain = manager.localExamedStudySet.AddStudy(TestDatabase.NewStudy("P-3", "Cy Wu", "Inspected"), ref nErrorCode, ref error);
                Assert.Equal(1, nErrorCode);

                // The waiting list holds the same Set_Study object that AddStudy returned, not a
                // copy.
                Assert.Same(waiting, manager.localWaitingStudySet.StudySetList[0]);
                // The examed list puts the newest study first: the one added last comes before the
                // earlier one.
                Assert.Equal(new[] { examedAgain, examed }, manager.localExamedStudySet.StudySetList);
                Assert.Equal(3, TestDatabase.Count("SELECT * FROM StudyInfo"));
                // Each examed registration gets its own PatientAutoNumber, and the backup row
                // copies that number, as the next checks show.
                Assert.NotEqual(examed.StudyStruct.PatientAutoNumber, examedAgain.StudyStruct.PatientAutoNumber);
                Assert.Equal("registered at the desk", Memo(waiting.StudyStruct.StudyInstanceUID));
                Assert.Equal(examed.StudyStruct.PatientAutoNumber, (int)TestDatabase.Value("SELECT PatientAutoNumber FROM StudyBackupInfo WHERE StudyInstanceUID = '" + examed.StudyStruct.StudyInstanceUID + "'"));
                // All three registrations, waiting or examed, leave one backup row each with
                // StudyDeleted = 0.
                Assert.Equal(3, TestDatabase.Count("SELECT * FROM StudyBackupInfo WHERE StudyDeleted = 0"));
                Assert.Equal(NotifyInfo.ADD, recorder.Last("waiting study").ChangeStatus);
                // Only the two examed studies raise "study" ADD notices; the waiting one is
                // reported on the waiting-study event.
                Assert.Equal(2, recorder.Notices.Count(n => n.Key == "study" && n.Value.ChangeStatus == NotifyInfo.ADD));
            }
        }

        [Fact]
        public void SetStudyAddsFurtherStudiesOfAnExamedPatient()
        {
            Manager manager = TestDatabase.Reset();
            Set_Study examed = TestDatabase.AddExamedStudy("P-1", "Ann Lee");
            string error = string.Empty;

            Struct_Study second = TestDatabase.NewStudy("P-1", "Ann Lee", "Inspected");
            second.StudyID = XBasis.Common.PaddingNum(2);
            // Set_Study.AddStudy adds a further study only for a patient who already has one, and
            // files it under that patient's path plus "\\" plus the new StudyID.
            Set_Study added = new Set_Study().AddStudy(second, ref error);
            Assert.NotNull(added);
            Assert.Equal(examed.StudyStruct.StudyPathName + "\\" + second.StudyID, added.StudyStruct.StudyPathName);
            Assert.Equal(2, TestDatabase.Count("SELECT * FROM StudyInfo WHERE StudyPatientID = 'P-1'"));
            // For an unknown patient it returns null and sets the error text instead of throwing.
            Assert.Null(new Set_Study().AddStudy(TestDatabase.NewStudy("P-9", "Nobody", "Inspected"), ref error));
            Assert.Equal("The patient doesn't exist!", error);

            Struct_Study selfService = TestDatabase.NewStudy("P-4", "Di Fu", "Inspected");
            // DateTime.MinValue is expected to be stored as XBasis.Common.GetMinDateTime(), and
            // AddExamedStudy still writes one backup row.
            selfService.StudyDateTime = DateTime.MinValue;
            Assert.NotNull(new Set_Study().AddExamedStudy(selfService, ref error));
            Assert.Equal(XBasis.Common.GetMinDateTime(), (DateTime)TestDatabase.Value("SELECT StudyDateTime FROM StudyInfo WHERE StudyInstanceUID = '" + selfService.StudyInstanceUID + "'"));
            Assert.Equal(1, TestDatabase.Count("SELECT * FROM StudyBackupInfo WHERE StudyInstanceUID = '" + selfService.StudyInstanceUID + "'"));

            // NewAddStudy takes an existing study up again: new date and status, moved to the front.
            Set_Study other = TestDatabase.AddExamedStudy("P-5", "Ed Ma");
            Struct_Study again = examed.StudyStruct.Clone();
            again.StudyDateTime = DateTime.MinValue;
            again.StudyStatus = "Inspected";
            // NewAddStudy is expected to reuse the existing Set_Study object and move it to the
            // front, so Assert.Same checks object identity rather than a new entry.
            Assert.NotNull(new Set_Study().NewAddStudy(again, ref error));
            Assert.Same(examed, manager.localExamedStudySet.StudySetList[0]);
            // The stored exam time must no longer be the minimum passed in; it is expected to be a
            // current time.
            Assert.True((DateTime)TestDatabase.Value("SELECT StudyDateTime FROM StudyInfo WHERE StudyInstanceUID = '" + again.StudyInstanceUID + "'") > new DateTime(2000, 1, 1));
        }

        [Fact]
        public void EditsReachTheRowsTheListsAndTheMemo()
        {
            Manager manager = TestDatabase.Reset();
            // Two waiting studies share the patient ID W-1, so ModifyStudy must touch one row
            // while ModifyAllStudy must touch both.
            Set_Study waitingA = AddWaitingStudy("W-1", "Ann Lee");
            Set_Study waitingB = AddWaitingStudy("W-1", "Ann Lee");
            Set_Study examed = TestDatabase.AddExamedStudy("E-1", "Bo Chen");
            string error = string.Empty;

            using (NoticeRecorder recorder = new NoticeRecorder())
            {
                // One waiting study: its name and its DAP (a double).
                Struct_Study edited = waitingB.StudyStruct.Clone();
                edited.PatientName = "Ann Li";
                edited.StudyDAP = 12.5;
                // ModifyStudy takes the edited copy and the current struct, and returns 1 on
                // success.
                Assert.Equal(1, manager.localWaitingStudySet.ModifyStudy(edited, waitingB.StudyStruct, ref error));
                Assert.Equal(12.5, (double)TestDatabase.Value("SELECT StudyDAP FROM StudyInfo WHERE StudyInstanceUID = '" + edited.StudyInstanceUID + "'"));
                Assert.Equal("Ann Lee", (string)TestDatabase.Value("SELECT PatientName FROM StudyInfo WHERE StudyInstanceUID = '" + waitingA.StudyStruct.StudyInstanceUID + "'"));
                // Each changed field is appended to the memo as "Field:  changed old to new; ". An
                // unset DAP reads as 0, so the entry shows "0 to 12.5".
                Assert.Contains("PatientName:  changed Ann Lee to Ann Li; StudyDAP:  changed 0 to 12.5; ", Memo(edited.StudyInstanceUID));
                // The change entries follow the registration text and an opening bracket, so later
                // memos extend the first one and do not replace it.
                Assert.StartsWith("registered at the desk[", Memo(edited.StudyInstanceUID));
                Assert.Equal(NotifyInfo.MODIFY, recorder.Last("waiting study").ChangeStatus);

                // All studies of the patient.
                Struct_Study renamed = manager.localWaitingStudySet.StudySetList[0].StudyStruct.Clone();
                renamed.PatientName = "Ann Liu";
                // With null as the second argument, every study of the patient is updated in the
                // table and in the list.
                Assert.Equal(1, manager.localWaitingStudySet.ModifyAllStudy(renamed, null, ref error));
                Assert.Equal(2, TestDatabase.Count("SELECT * FROM StudyInfo WHERE PatientName = 'Ann Liu'"));
                Assert.All(manager.localWaitingStudySet.StudySetList, s => Assert.Equal("Ann Liu", s.StudyStruct.PatientName));
                // The same values a second time are expected to return -1, as no field differs.
                Assert.Equal(-1, manager.localWaitingStudySet.ModifyAllStudy(renamed.Clone(), null, ref error));

                // The examed set, the same way, and Set_Study.
                Struct_Study examedEdit = examed.StudyStruct.Clone();
                examedEdit.StudyExamTime = 3.25;
                examedEdit.StudyReserveInt2 = 7;
                Assert.Equal(1, manager.localExamedStudySet.ModifyStudy(examedEdit, examed.StudyStruct, ref error));
                Assert.Equal(3.25, (double)TestDatabase.Value("SELECT StudyExamTime FROM StudyInfo WHERE StudyInstanceUID = '" + examedEdit.StudyInstanceUID + "'"));
                // Numeric fields of the examed set log their changes in the same memo format, e.g.
                // StudyReserveInt2 going from 0 to 7.
                Assert.Contains("StudyExamTime:  changed 0 to 3.25; StudyReserveInt2:  changed 0 to 7; ", Memo(examedEdit.StudyInstanceUID));
                Assert.Equal(NotifyInfo.MODIFY, recorder.Last("study").ChangeStatus);

                Struct_Study examedAll = manager.localExamedStudySet.StudySetList[0].StudyStruct.Clone();
                examedAll.PatientSex = "M";
                Assert.Equal(1, manager.localExamedStudySet.ModifyAllStudy(examedAll, null, ref error));
                Assert.Equal("M", manager.localExamedStudySet.StudySetList[0].StudyStruct.PatientSex);

                Struct_Study viaSet = manager.localExamedStudySet.StudySetList[0].StudyStruct.Clone();
                viaSet.StudyDescription = "Hand AP";
                // Set_Study.ModifyStudy works on its own study without being given the old struct.
                Assert.Equal(1, manager.localExamedStudySet.StudySetList[0].ModifyStudy(viaSet, ref error));
                Assert.Equal("Hand AP", (string)TestDatabase.Value("SELECT StudyDescription FROM StudyInfo WHERE StudyInstanceUID = '" + viaSet.StudyInstanceUID + "'"));

                Struct_Study unknown = TestDatabase.NewStudy("X-1", "Nobody", "Uninspect");
                // Both sets are expected to return -2 for a study that is in neither the table nor
                // the list.
                Assert.Equal(-2, manager.localWaitingStudySet.ModifyStudy(unknown, unknown, ref error));
                Assert.Equal(-2, manager.localExamedStudySet.ModifyStudy(unknown, unknown, ref error));
            }
        }

        [Fact]
        public void DeletedStudiesLeaveTheTablesAndListsAndAreFlaggedInTheBackup()
        {
            Manager manager = TestDatabase.Reset();
            Set_Study waitingA = AddWaitingStudy("W-1", "Ann Lee");
            Set_Study waitingB = AddWaitingStudy("W-2", "Bo Chen");
            Set_Study examedOld = TestDatabase.AddExamedStudy("E-1", "Cy Wu");
            Set_Study examedMid = TestDatabase.AddExamedStudy("E-2", "Di Fu");
            Set_Study examedNew = TestDatabase.AddExamedStudy("E-3", "Ed Ma");
            // An exam dated later than the others' last change must not pull them in twice.
            Operator_DatabaseConnect.DBSpecialExcute("UPDATE StudyInfo SET StudyDateTime = #2099-01-01 00:00:00#, PatientLastModifyDate = #2001-01-01 00:00:00# WHERE StudyInstanceUID = '" + examedOld.StudyStruct.StudyInstanceUID + "'");
            // The examed list is reloaded after the direct update so that the deletes below act on
            // the loaded list.
            Manager.InitLocalExamedPatientSetList();

            Assert.True(manager.localWaitingStudySet.DeleteStudy(new List<string> { waitingA.StudyStruct.StudyInstanceUID }));
            Assert.Equal(new[] { "W-2" }, manager.localWaitingStudySet.StudySetList.Select(s => s.StudyStruct.PatientID));
            // An unknown UID in the batch is expected to be skipped without failing the delete.
            Assert.True(manager.localExamedStudySet.DeleteStudy(new List<string> { examedMid.StudyStruct.StudyInstanceUID, "1.2.3.unknown" }));
            // Each remaining study appears once, and E-1, whose last-change time was moved back,
            // comes after E-3.
            Assert.Equal(new[] { "E-3", "E-1" }, manager.localExamedStudySet.StudySetList.Select(s => s.StudyStruct.PatientID));

            // Five studies minus the two deleted leaves three rows.
            Assert.Equal(3, TestDatabase.Count("SELECT * FROM StudyInfo"));
            // Only the two real studies get a deleted flag; the unknown UID adds no backup row.
            Assert.Equal(new[] { waitingA.StudyStruct.StudyInstanceUID, examedMid.StudyStruct.StudyInstanceUID }.OrderBy(u => u, StringComparer.Ordinal), DeletedBackups());

            // Thirty at once: one full batch and no empty one.
            List<string> thirty = new List<string>();
            for (int i = 0; i < 30; i++)
            {
                thirty.Add(AddWaitingStudy("B-" + i, "Batch " + i).StudyStruct.StudyInstanceUID);
            }
            using (NoticeRecorder recorder = new NoticeRecorder())
            {
                Assert.True(manager.localWaitingStudySet.DeleteStudy(thirty));
                // A single waiting-study notice carries all thirty deleted studies.
                Assert.Equal(30, recorder.Notices.First(n => n.Key == "waiting study").Value.AffectedStructList.Count);
            }
            Assert.Equal(new[] { "W-2" }, manager.localWaitingStudySet.StudySetList.Select(s => s.StudyStruct.PatientID));
            // The earlier 2 deletions plus these 30 give 32 flagged backup rows.
            Assert.Equal(32, TestDatabase.Count("SELECT * FROM StudyBackupInfo WHERE StudyDeleted = 1"));
        }

        private static IEnumerable<string> DeletedBackups()
        {
            Operator_DatabaseConnect.DBDataTableExcute("SELECT StudyInstanceUID FROM StudyBackupInfo WHERE StudyDeleted = 1");
            // Sorted with ordinal order, so the comparison does not depend on the order the table
            // returns its rows.
            return Operator_DatabaseConnect.ResultDataTable.Rows.Cast<System.Data.DataRow>().Select(r => (string)r[0]).OrderBy(u => u, StringComparer.Ordinal).ToList();
        }

        [Fact]
        public void StartingAnExamMovesTheStudyToTheExamedListWithTheNextStudyID()
        {
            Manager manager = TestDatabase.Reset();
            AddWaitingStudy("P-1", "Ann Lee");
            AddWaitingStudy("P-1", "Ann Lee");
            AddWaitingStudy("P-2", "Bo Chen");
            // Reloads the waiting list so that the studies moved below are the loaded objects.
            Manager.InitLocalWaitingPatientSetList();
            List<Set_Study> annStudies = manager.localWaitingStudySet.StudySetList.Where(s => s.StudyStruct.PatientID == "P-1").ToList();

            using (NoticeRecorder recorder = new NoticeRecorder())
            {
                // Each call moves one waiting study to the examed list; the last waiting-study
                // notice is expected to be DELETE.
                Assert.True(manager.WaitingStudyChangeExamedStudy(annStudies[0]));
                Assert.True(manager.WaitingStudyChangeExamedStudy(annStudies[1]));
                Assert.Equal(NotifyInfo.DELETE, recorder.Last("waiting study").ChangeStatus);
            }

            Assert.Equal(new[] { "P-2" }, manager.localWaitingStudySet.StudySetList.Select(s => s.StudyStruct.PatientID));
            // The two moved studies of P-1 get StudyIDs "000001" and "000002" in the order they
            // were started, and P-2 stays waiting.
            Assert.Equal(new[] { "000001", "000002" }, manager.localExamedStudySet.StudySetList.Select(s => s.StudyStruct.StudyID));
            Assert.All(manager.localExamedStudySet.StudySetList, s => Assert.Equal("Inspected", s.StudyStruct.StudyStatus));
            Assert.Equal(2, TestDatabase.Count("SELECT * FROM StudyInfo WHERE StudyStatus = 'Inspected' AND PatientID = 'P-1'"));

            // The workstation reloads the examed list, which brings the series lists, and goes on.
            Manager.InitLocalExamedPatientSetList();
            // After the reload the started study is found by its StudyID, and a series added to it
            // is counted from the table.
            Set_Study started = manager.localExamedStudySet.StudySetList.Single(s => s.StudyStruct.StudyID == "000002");
            Assert.NotNull(started.AddSeries(TestDatabase.NewSeries(started.StudyStruct, "1")));
            Assert.Equal(1, manager.GetCurrentSeriesNumber(started.StudyStruct.StudyInstanceUID));
        }

        [Fact]
        public void CountsComeFromTheTables()
        {
            Manager manager = TestDatabase.Reset();
            Set_Study first = TestDatabase.AddExamedStudy("P-1", "Ann Lee");
            TestDatabase.AddExamedStudy("P-1", "Ann Lee");
            first.AddSeries(TestDatabase.NewSeries(first.StudyStruct, "1"));
            first.AddSeries(TestDatabase.NewSeries(first.StudyStruct, "2"));
            string error = string.Empty;
            foreach (Set_Series series in first.SeriesSetList)
            {
                // Passes 0 as the patient auto number and numbers each image after its series, one
                // image per series.
                Assert.True(series.AddImage(0, first.StudyStruct.StudyInstanceUID, TestDatabase.NewImage(series.SeriesStruct, series.SeriesStruct.SeriesNumber), ref error));
            }

            // Two studies for P-1; an ID with no studies gives 0.
            Assert.Equal(2, manager.GetCurrentStudyNumber("P-1"));
            Assert.Equal(0, manager.GetCurrentStudyNumber("P-9"));
            // The series and image counts are taken for the first study only.
            Assert.Equal(2, manager.GetCurrentSeriesNumber(first.StudyStruct.StudyInstanceUID));
            Assert.Equal(2, manager.GetCurrentStudyImageNumber(first.StudyStruct.StudyInstanceUID));
        }

        [Fact]
        public void SearchStringsSelectTheExamedStudies()
        {
            Manager manager = TestDatabase.Reset();
            // The apostrophe in the name checks that the name search handles quotes; the
            // lower-case "o'lee" below is still expected to match.
            Set_Study ann = TestDatabase.AddExamedStudy("P-1", "Ann O'Lee");
            Set_Study bo = TestDatabase.AddExamedStudy("P-2", "Bo Chen");
            Struct_Study old = bo.StudyStruct.Clone();
            old.StudyDateTime = new DateTime(2020, 6, 1, 9, 0, 0);
            old.PatientSex = "M";
            string error = string.Empty;
            // P-2 gets an earlier exam time and sex "M", so the typed searches below can tell the
            // two patients apart.
            Assert.Equal(1, manager.localExamedStudySet.ModifyStudy(old, bo.StudyStruct, ref error));
            Set_ExamedStudy set = manager.localExamedStudySet;

            // NewSearch replaces StudySetList, while NormalSearch is checked through the list it
            // returns.
            set.NewSearch(set.GetSearchString(0, "o'lee", DateTime.MinValue, DateTime.MinValue));
            Assert.Equal(new[] { "P-1" }, set.StudySetList.Select(s => s.StudyStruct.PatientID));
            // Types 2 and 9 take no text and are expected to select one patient each.
            Assert.Equal(new[] { "P-1" }, set.NormalSearch(set.GetSearchString(2, null, DateTime.MinValue, DateTime.MinValue)).Select(s => s.StudyStruct.PatientID));
            Assert.Equal(new[] { "P-2" }, set.NormalSearch(set.GetSearchString(6, null, new DateTime(2020, 5, 1), new DateTime(2020, 7, 1))).Select(s => s.StudyStruct.PatientID));
            Assert.Equal(new[] { "P-2" }, set.NormalSearch(set.GetSearchString(9, null, DateTime.MinValue, DateTime.MinValue)).Select(s => s.StudyStruct.PatientID));
            // A date range whose start is after its end, or empty search text, is expected to give
            // an empty search string.
            Assert.Equal(string.Empty, set.GetSearchString(6, null, new DateTime(2020, 7, 1), new DateTime(2020, 5, 1)));
            Assert.Equal(string.Empty, set.GetSearchString(1, "", DateTime.MinValue, DateTime.MinValue));

            // Other patients of the name, then the patient's own studies.
            set.Relevant_Search(set.GetSearchString(1, "P-2", DateTime.MinValue, DateTime.MinValue), set.GetSearchString(0, "Lee", DateTime.MinValue, DateTime.MinValue), "P-2");
            // Relevant_Search lists the other patient found by name first, then the given
            // patient's own studies.
            Assert.Equal(new[] { "P-1", "P-2" }, set.StudySetList.Select(s => s.StudyStruct.PatientID));
            set.Search(set.GetSearchString(9, null, DateTime.MinValue, DateTime.MinValue));
            Assert.Equal(new[] { "P-2" }, set.StudySetList.Select(s => s.StudyStruct.PatientID));
        }

        [Fact]
        public void TheChangersRelayEveryKindOfNotice()
        {
            TestDatabase.Reset();
            using (NoticeRecorder recorder = new NoticeRecorder())
            {
                Set_Study study = TestDatabase.AddExamedStudy("P-1", "Ann Lee");
                Struct_Series series = TestDatabase.NewSeries(study.StudyStruct, "1");
                study.AddSeries(series);
                string error = string.Empty;
                study.SeriesSetList[0].AddImage(0, study.StudyStruct.StudyInstanceUID, TestDatabase.NewImage(series, "1"), ref error);
                Struct_Patient patient = new Struct_Patient();
                patient.PatientID = "P-7";
                patient.PatientName = "Fay Yu";
                patient.PatientBirthDate = new DateTime(1990, 1, 2);
                // Now() drops sub-second ticks, so the creation time is stored and read back at
                // whole-second precision.
                patient.PatientCreateDate = TestDatabase.Now();
                int nErrorCode = -1;
                Manager.GetInstance().LocalExamedPatientsSet.AddPatient(patient, ref nErrorCode, ref error);

                Assert.Equal(new[] { "image", "patient", "series", "study" }, recorder.Notices.Select(n => n.Key).Distinct().OrderBy(k => k));
                // The notice carries the same struct objects that were added, not copies; the
                // recorder copies only the list that holds them.
                Assert.Same(study.StudyStruct, recorder.Last("study").AffectedStructList[0]);
                Assert.Same(series, recorder.Last("series").AffectedStructList[0]);
                Assert.Equal(NotifyInfo.ADD, recorder.Last("image").ChangeStatus);
                // Adding a patient to the examed patients set raises the "patient" notice.
                Assert.Equal("P-7", ((Struct_Patient)recorder.Last("patient").AffectedStructList[0]).PatientID);
            }
        }
    }
}
