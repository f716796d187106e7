/*
 * Checks that the data layer opens on a database built from the schema, and that the Manager's
 * static Init calls fill the examed, waiting and remote study lists from the tables. Each test
 * calls TestDatabase.Reset to empty the tables and the singleton lists. It then seeds rows through
 * the same Set_ classes the program uses, reloads one list and compares it with what it seeded. A
 * NoticeRecorder wrapped around a reload collects the notices the load raises, so the tests can
 * count the structs each kind of notice carries.
 */
using System;
using System.IO;
using System.Linq;
using ALMEVIO.Basis;
using ALMEVIO.LogicOpt;
using ALMEVIO.Operate;
using Xunit;

namespace ALMEVIO.Tests
{
    /// <summary>
    /// Open the data layer and load the examed, waiting and remote study lists.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void GetInstanceOpensTheDatabaseMadeFromTheSchema()
        {
            // Reset returns Manager.GetInstance(), so Assert.Same shows that a second call hands
            // back the one shared instance.
            Manager manager = TestDatabase.Reset();

            Assert.Same(manager, Manager.GetInstance());
            // TestDatabase's static constructor runs before Reset and makes Folder the current
            // directory, so the database file is expected beneath that folder.
            Assert.True(File.Exists(Path.Combine(TestDatabase.Folder, "D", "IXRIRA", "Database", "Database_Polaris", "DR.mdb")));
            // A database just made from the schema is expected to report version 1 and the version
            // string "V1.0".
            Assert.Equal(1, DataBaseConverter.QueryVersion());
            Assert.Equal("V1.0", DataBaseConverter.QueryVer());
        }

        [Fact]
        public void ExamedListLoadsStudiesWithTheirSeriesAndImages()
        {
            TestDatabase.Reset();
            // Two examed studies: the first gets two series and its first series two images, the
            // second gets nothing, so the load must handle both a full and an empty study.
            Set_Study first = TestDatabase.AddExamedStudy("P-100", "Ann Lee");
            Set_Study second = TestDatabase.AddExamedStudy("P-200", "Bo Chen");
            Struct_Series series = TestDatabase.NewSeries(first.StudyStruct, "1");
            Assert.NotNull(first.AddSeries(series));
            Assert.NotNull(first.AddSeries(TestDatabase.NewSeries(first.StudyStruct, "2")));
            string error = string.Empty;
            Set_Series seriesSet = first.SeriesSetList[0];
            Assert.True(seriesSet.AddImage(first.StudyStruct.PatientAutoNumber, first.StudyStruct.StudyInstanceUID, TestDatabase.NewImage(series, "1"), ref error));
            Assert.True(seriesSet.AddImage(first.StudyStruct.PatientAutoNumber, first.StudyStruct.StudyInstanceUID, TestDatabase.NewImage(series, "2"), ref error));
            // An image row whose reserve numbers are empty.
            Operator_DatabaseConnect.DBSpecialExcute("UPDATE ImageInfo SET ImageReserveInt1 = NULL, ImageReserveInt2 = NULL, ImageReserveInt3 = NULL WHERE ImageAcquisitionNumber = '2'");

            using (NoticeRecorder recorder = new NoticeRecorder())
            {
                // Reloads the examed list from the tables, replacing the list that the seeding
                // steps built in memory.
                Manager.InitLocalExamedPatientSetList();

                var list = Manager.GetInstance().localExamedStudySet.StudySetList;
                Assert.Equal(2, list.Count);
                Set_Study loaded = list.Single(s => s.StudyStruct.StudyInstanceUID == first.StudyStruct.StudyInstanceUID);
                Assert.Equal("Ann Lee", loaded.StudyStruct.PatientName);
                Assert.Equal(new DateTime(1980, 5, 17), loaded.StudyStruct.PatientBirthDate);
                Assert.Equal(first.StudyStruct.PatientAutoNumber, loaded.StudyStruct.PatientAutoNumber);
                Assert.Equal(2, loaded.SeriesSetList.Count);
                // Series "1" comes back with both images in acquisition-number order, including
                // the row whose reserve columns were set to NULL above.
                Assert.Equal(new[] { "1", "2" }, loaded.SeriesSetList.Single(s => s.SeriesStruct.SeriesInstanceUID == series.SeriesInstanceUID).ImageStructList.Select(i => i.ImageAcquisitionNumber));
                // Concat takes the first image whichever series loads first; the 80.5 that
                // NewImage set must survive the round trip through the float column.
                Assert.Equal(80.5f, loaded.SeriesSetList[0].ImageStructList.Concat(loaded.SeriesSetList[1].ImageStructList).First().ImageKV);
                Assert.Empty(list.Single(s => s.StudyStruct.StudyInstanceUID == second.StudyStruct.StudyInstanceUID).SeriesSetList);

                // One "study" notice carries both loaded studies; the series and image notices
                // each carry the two records seeded for the first study.
                Assert.Equal(2, recorder.Notices.First(n => n.Key == "study").Value.AffectedStructList.Count);
                Assert.Contains(recorder.Notices, n => n.Key == "series" && n.Value.AffectedStructList.Count == 2);
                Assert.Contains(recorder.Notices, n => n.Key == "image" && n.Value.AffectedStructList.Count == 2);
            }
        }

        [Fact]
        public void WaitingListLoadsUninspectedStudiesNewestFirst()
        {
            TestDatabase.Reset();
            int nErrorCode = -1;
            string error = string.Empty;
            Struct_Study older = TestDatabase.NewStudy("W-1", "Cy Wu", "Uninspect");
            // An error code of 1 is the success result these tests expect from AddStudy.
            Set_WaitingStudy.GetInstance().AddStudy(older, ref nErrorCode, ref error);
            Assert.Equal(1, nErrorCode);
            // Now() drops sub-second ticks, so the pause of more than one second keeps the two
            // registration times from being equal and makes newest-first order testable.
            System.Threading.Thread.Sleep(1100);
            Struct_Study newer = TestDatabase.NewStudy("W-2", "Di Fu", "Uninspect");
            Set_WaitingStudy.GetInstance().AddStudy(newer, ref nErrorCode, ref error);
            // An examed study is added so the test shows that the waiting load leaves it out.
            TestDatabase.AddExamedStudy("E-1", "Ed Ma");

            using (NoticeRecorder recorder = new NoticeRecorder())
            {
                Manager.InitLocalWaitingPatientSetList();

                var list = Manager.GetInstance().localWaitingStudySet.StudySetList;
                Assert.Equal(new[] { "W-2", "W-1" }, list.Select(s => s.StudyStruct.PatientID));
                Assert.Equal("Uninspect", list[1].StudyStruct.StudyStatus);
                Assert.Equal("Cy Wu", list[1].StudyStruct.PatientName);
                // The loaded study's path is expected to be the database path joined by a
                // backslash to the patient's auto number.
                Assert.Equal(XBasis.Common.GetDatabasePath() + "\\" + list[1].StudyStruct.PatientAutoNumber, list[1].StudyStruct.StudyPathName);
                Assert.Equal(2, recorder.Last("waiting study").AffectedStructList.Count);
            }
        }

        [Fact]
        public void RemoteStudiesAreAddedFoundListedAndDeleted()
        {
            Manager manager = TestDatabase.Reset();
            foreach (string id in new[] { "R-1", "R-2" })
            {
                Struct_RemoteStudy remote = new Struct_RemoteStudy();
                remote.PatientID = id;
                remote.PatientName = "Remote " + id;
                remote.Birthday = new DateTime(1975, 3, 9);
                remote.StudyInstanceUID = "1.2.3." + id.Substring(2);
                remote.Modality = "DX";
                int nErrorCode = -1;
                string error = string.Empty;
                manager.LocalRemoteStudySet.AddRemoteStudy(remote, ref nErrorCode, ref error);
                Assert.Equal(1, nErrorCode);
            }
            Operator_RemoteStudy remoteStudyOpt = new Operator_RemoteStudy();
            // RemoteStudyIsExist goes to the table through a new operator, not to the Manager's
            // list, so this checks what was stored.
            Assert.True(remoteStudyOpt.RemoteStudyIsExist("1.2.3.2"));
            Assert.False(remoteStudyOpt.RemoteStudyIsExist("1.2.3.9"));

            Manager.InitLocalRemoteStudySetList();
            // The IDs are sorted before comparing because the test does not depend on load order.
            Assert.Equal(new[] { "R-1", "R-2" }, manager.LocalRemoteStudySet.StudySetList.Select(s => s.RemoteStudyStruct.PatientID).OrderBy(id => id));
            Assert.Equal(new DateTime(1975, 3, 9), manager.LocalRemoteStudySet.StudySetList[0].RemoteStudyStruct.Birthday);

            // Deleting by UID must remove the study from the in-memory list (checked by Single)
            // and from the table (checked by the lookup after it).
            Assert.True(manager.LocalRemoteStudySet.DeleteRemoteStudy("1.2.3.1"));
            Assert.Equal("R-2", manager.LocalRemoteStudySet.StudySetList.Single().RemoteStudyStruct.PatientID);
            Assert.False(remoteStudyOpt.RemoteStudyIsExist("1.2.3.1"));
        }
    }
}
