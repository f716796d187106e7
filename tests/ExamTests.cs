/*
 * Exercises a study's series and images, its print, report and backup flags, ending an exam
 * through MainConsole.SendMessagePatientListNoImage with and without images, and finding a study's
 * image files on disk. Each test starts from TestDatabase.Reset, which returns the Manager whose
 * study sets the assertions read. Results are checked both in the tables, through
 * TestDatabase.Count and Value, and in the in-memory lists. The two quitting tests set static exam
 * state with LoadForExam before calling MainConsole. NoticeRecorder collects the notices raised
 * while it is alive, keyed by kind such as "study", "series" or "image".
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using ALMEVIO.Basis;
using ALMEVIO.LogicOpt;
using ALMEVIO.Operate;
using PublicData;
using Xunit;

namespace ALMEVIO.Tests
{
    /// <summary>
    /// Series, images, flags, quitting an exam, image files to send again.
    /// </summary>
    public class ExamTests
    {
        /// <summary>
        /// Creates an examed study with two series, "1" and "2", each holding imagesPerSeries
        /// images. With 2 per series the study has four ImageInfo rows.
        /// </summary>
        private static Set_Study ExamWithImages(string patientID, int imagesPerSeries)
        {
            Set_Study study = TestDatabase.AddExamedStudy(patientID, "Ann Lee");
            for (int s = 1; s <= 2; s++)
            {
                Set_Series series = study.AddSeries(TestDatabase.NewSeries(study.StudyStruct, s.ToString()));
                for (int i = 1; i <= imagesPerSeries; i++)
                {
                    string error = string.Empty;
                    Assert.True(series.AddImage(0, study.StudyStruct.StudyInstanceUID, TestDatabase.NewImage(series.SeriesStruct, i.ToString()), ref error));
                }
            }
            return study;
        }

        /// <summary>
        /// Registers a remote study under the same StudyInstanceUID and reloads the remote list, so
        /// the quitting tests can check that ending the exam removes it.
        /// </summary>
        private static void AddRemoteStudy(string studyInstanceUID)
        {
            Struct_RemoteStudy remote = new Struct_RemoteStudy();
            remote.PatientID = "R-1";
            remote.Birthday = new DateTime(1970, 1, 1);
            remote.StudyInstanceUID = studyInstanceUID;
            int nErrorCode = -1;
            string error = string.Empty;
            Manager.GetInstance().LocalRemoteStudySet.AddRemoteStudy(remote, ref nErrorCode, ref error);
            Manager.InitLocalRemoteStudySetList();
        }

        /// <summary>
        /// Fills the static LoadingPatientStudyData and PostProcessData fields with the study being
        /// examined. The tests call this before Manager.DeleteImage and MainConsole. The maximum
        /// image number of 4 matches the four images of ExamWithImages with two per series.
        /// </summary>
        private static void LoadForExam(Set_Study study)
        {
            LoadingPatientStudyData.szStudyInstanceUID = study.StudyStruct.StudyInstanceUID;
            LoadingPatientStudyData.m_nPatientAutoNumber = study.StudyStruct.PatientAutoNumber;
            LoadingPatientStudyData.m_nStudyMaxImageNumber = 4;
            PostProcessData.m_lstStudy.Add(new PostProcessStudy());
        }

        [Fact]
        public void SeriesAreAddedAndDeleted()
        {
            TestDatabase.Reset();
            Set_Study study = TestDatabase.AddExamedStudy("P-1", "Ann Lee");
            Set_Series first = study.AddSeries(TestDatabase.NewSeries(study.StudyStruct, "1"));
            Set_Series second = study.AddSeries(TestDatabase.NewSeries(study.StudyStruct, "2"));
            // A series folder is the study folder plus a backslash and the series number, for
            // example StudyPathName\2.
            Assert.Equal(study.StudyStruct.StudyPathName + "\\2", second.SeriesStruct.SeriesPathName);
            Assert.Equal(2, TestDatabase.Count("SELECT * FROM SeriesInfo"));

            using (NoticeRecorder recorder = new NoticeRecorder())
            {
                // The unknown UID is skipped. The known series is still deleted and the call
                // returns true.
                Assert.True(study.DeleteSeries(new List<string> { first.SeriesStruct.SeriesInstanceUID, "1.2.3.unknown" }));
                Assert.Equal(NotifyInfo.DELETE, recorder.Last("series").ChangeStatus);
                // The notice carries the same struct object that was removed, not a copy.
                Assert.Same(first.SeriesStruct, recorder.Last("series").AffectedStructList.Cast<object>().Single());
            }
            Assert.Same(second, study.SeriesSetList.Single());
            Assert.Equal(second.SeriesStruct.SeriesInstanceUID, (string)TestDatabase.Value("SELECT SeriesInstanceUID FROM SeriesInfo"));
        }

        [Fact]
        public void ImagesAreAddedAndDeletedWithTheStudysImageCount()
        {
            Manager manager = TestDatabase.Reset();
            CultureInfo culture = CultureInfo.CurrentCulture;
            try
            {
                // A workstation whose numbers take a decimal comma.
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                Set_Study study = ExamWithImages("P-1", 2);
                string error = string.Empty;
                // The image belongs to series 9, which was never added. AddImage on series 1
                // rejects it with the message below, and the row count stays at 4.
                Struct_Image stray = TestDatabase.NewImage(TestDatabase.NewSeries(study.StudyStruct, "9"), "1");
                Assert.False(study.SeriesSetList[0].AddImage(0, study.StudyStruct.StudyInstanceUID, stray, ref error));
                Assert.Equal("The Series doesn't exist!", error);
                Assert.Equal(4, TestDatabase.Count("SELECT * FROM ImageInfo"));

                // The workstation keeps the image count in StudyReserveInt1.
                Struct_Study counted = study.StudyStruct.Clone();
                counted.StudyReserveInt1 = 4;
                counted.StudyDAP = 12.5;
                Assert.Equal(1, manager.localExamedStudySet.ModifyStudy(counted, study.StudyStruct, ref error));
                // The manager's in-memory study is loaded here, since that is the object
                // DeleteImage is expected to change.
                LoadForExam(manager.localExamedStudySet.StudySetList[0]);
                Struct_Image deleted = manager.localExamedStudySet.StudySetList[0].SeriesSetList[1].ImageStructList[0];

                using (NoticeRecorder recorder = new NoticeRecorder())
                {
                    // Deleting one of four images takes ImageInfo to 3 rows, the second series to
                    // one image, and StudyReserveInt1 from 4 to 3 in both the table and memory.
                    // StudyDAP keeps 12.5.
                    Assert.True(manager.DeleteImage(study.StudyStruct.PatientAutoNumber, study.StudyStruct.StudyInstanceUID, deleted.ImageSOPInstanceUID));
                    Assert.Equal(NotifyInfo.DELETE, recorder.Notices.First(n => n.Key == "image").Value.ChangeStatus);
                }
                Assert.Equal(3, TestDatabase.Count("SELECT * FROM ImageInfo"));
                Assert.Equal(0, TestDatabase.Count("SELECT * FROM ImageInfo WHERE ImageSOPInstanceUID = '" + deleted.ImageSOPInstanceUID + "'"));
                Assert.Single(manager.localExamedStudySet.StudySetList[0].SeriesSetList[1].ImageStructList);
                Assert.Equal(3, (int)TestDatabase.Value("SELECT StudyReserveInt1 FROM StudyInfo"));
                Assert.Equal(3, manager.localExamedStudySet.StudySetList[0].StudyStruct.StudyReserveInt1);
                Assert.Equal(12.5, (double)TestDatabase.Value("SELECT StudyDAP FROM StudyInfo"));

                // An image that is not in memory does not stop the ones after it.
                Set_Series first = manager.localExamedStudySet.StudySetList[0].SeriesSetList[0];
                // An unknown UID first in the list does not stop the known one after it, so the
                // first series goes from two images to one.
                Assert.True(first.DeleteImage(study.StudyStruct.StudyInstanceUID, new List<string> { "1.2.3.unknown", first.ImageStructList[0].ImageSOPInstanceUID }));
                Assert.Single(first.ImageStructList);

                // A search that leaves the loaded study out of the examed list.
                manager.localExamedStudySet.NewSearch(manager.localExamedStudySet.GetSearchString(0, "Nobody", DateTime.MinValue, DateTime.MinValue));
                Assert.False(manager.DeleteImage(study.StudyStruct.PatientAutoNumber, study.StudyStruct.StudyInstanceUID, first.ImageStructList[0].ImageSOPInstanceUID));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void PrintedReportedAndBurntFlagsAreSet()
        {
            Manager manager = TestDatabase.Reset();
            Set_Study study = TestDatabase.AddExamedStudy("P-1", "Ann Lee");
            string uid = study.StudyStruct.StudyInstanceUID;

            // Print, report and backup flags are stored as the text True in StudyReserve1,
            // StudyReserve2 and StudyBackUp. An unknown UID makes the setter return false.
            Assert.True(manager.SetPrintSatatus("P-1", uid, true));
            Assert.True(manager.SetReportSatatus("P-1", uid, true));
            Assert.True(manager.SetBackUpStatus(uid, true));

            Assert.Equal(1, TestDatabase.Count("SELECT * FROM StudyInfo WHERE StudyReserve1 = 'True' AND StudyReserve2 = 'True' AND StudyBackUp = 'True'"));
            Struct_Study inMemory = manager.localExamedStudySet.StudySetList.Single().StudyStruct;
            Assert.Equal(new[] { "True", "True", "True" }, new[] { inMemory.StudyReserve1, inMemory.StudyReserve2, inMemory.StudyBackUp });
            Assert.False(manager.SetPrintSatatus("P-1", "1.2.3.unknown", true));
        }

        [Fact]
        public void QuitWithoutImagesSendsTheStudyBackToTheWaitingList()
        {
            Manager manager = TestDatabase.Reset();
            // With 0 images per series the study still has two empty series rows, and quitting is
            // expected to remove them.
            Set_Study study = ExamWithImages("P-1", 0);
            string uid = study.StudyStruct.StudyInstanceUID;
            AddRemoteStudy(uid);
            LoadForExam(study);

            using (NoticeRecorder recorder = new NoticeRecorder())
            {
                // Passing 0 images ends the exam as never taken: the study leaves the examed list,
                // which raises DELETE, and enters the waiting list, which raises ADD.
                MainConsole.SendMessagePatientListNoImage(0);
                Assert.Equal(NotifyInfo.DELETE, recorder.Last("study").ChangeStatus);
                Assert.Equal(NotifyInfo.ADD, recorder.Last("waiting study").ChangeStatus);
            }

            Assert.Empty(manager.localExamedStudySet.StudySetList);
            Struct_Study waiting = manager.localWaitingStudySet.StudySetList.Single().StudyStruct;
            Assert.Equal("Uninspect", waiting.StudyStatus);
            // The study is reset to Uninspect with an empty StudyID and StudyMaxImageNumber 0, and
            // its SeriesInfo rows are gone.
            Assert.Equal(1, TestDatabase.Count("SELECT * FROM StudyInfo WHERE StudyStatus = 'Uninspect' AND StudyID = '' AND StudyMaxImageNumber = 0"));
            Assert.Equal(0, TestDatabase.Count("SELECT * FROM SeriesInfo"));
            // DBDataTableExcute puts its rows in the static ResultDataTable, which is read right
            // after the call.
            Operator_DatabaseConnect.DBDataTableExcute("SELECT StudyModifyMemo FROM StudyBackupInfo");
            // The memo logs each changed field. The empty new StudyID leaves nothing between "to"
            // and the next field name.
            Assert.Contains("StudyID:changed 000001 to StudyStatus: changed Inspected to Uninspect", (string)Operator_DatabaseConnect.ResultDataTable.Rows[0][0]);
            // Ending the exam also removes the remote study, both from memory and from the table
            // behind RemoteStudyIsExist.
            Assert.Empty(manager.LocalRemoteStudySet.StudySetList);
            Assert.False(new Operator_RemoteStudy().RemoteStudyIsExist(uid));
        }

        [Fact]
        public void QuitWithImagesWritesTheBoneAgeXml()
        {
            Manager manager = TestDatabase.Reset();
            Set_Study study = ExamWithImages("P-42", 2);
            Struct_Study counted = study.StudyStruct.Clone();
            counted.StudyReserveInt1 = 4;
            string error = string.Empty;
            manager.localExamedStudySet.ModifyStudy(counted, study.StudyStruct, ref error);
            AddRemoteStudy(study.StudyStruct.StudyInstanceUID);
            LoadForExam(manager.localExamedStudySet.StudySetList[0]);
            string xmlPath = Path.Combine(XBasis.SystemINI.GetXMLWritePath(), "P-42.xml");
            // The file must not exist beforehand, so finding it afterwards shows this call wrote
            // it.
            Assert.False(File.Exists(xmlPath));

            // A nonzero count ends the exam normally. The study stays Inspected and its bone-age
            // XML is written as <PatientID>.xml in the XML write path.
            MainConsole.SendMessagePatientListNoImage(4);

            XmlDocument xml = new XmlDocument();
            xml.Load(xmlPath);
            // The expected DcmPath is the last image added, the second image of the second series.
            // JpgPath is the same path with .dcm replaced by .jpg.
            string dcmPath = manager.localExamedStudySet.StudySetList[0].SeriesSetList[1].ImageStructList[1].ImagePathName;
            Assert.Equal("1.0", xml.SelectSingleNode("/BoneAge/Version").InnerText);
            Assert.Equal("P-42", xml.SelectSingleNode("/BoneAge/ImageInformation/PatientID").InnerText);
            Assert.Equal(dcmPath, xml.SelectSingleNode("/BoneAge/ImageInformation/DcmPath").InnerText);
            Assert.Equal(dcmPath.Replace(".dcm", ".jpg"), xml.SelectSingleNode("/BoneAge/ImageInformation/JpgPath").InnerText);
            Assert.Equal("Inspected", manager.localExamedStudySet.StudySetList.Single().StudyStruct.StudyStatus);
            Assert.Empty(manager.LocalRemoteStudySet.StudySetList);
        }

        [Fact]
        public void ImageFilesOfEverySeriesAreFoundUnderTheFolder()
        {
            Manager manager = TestDatabase.Reset();
            Set_Study study = ExamWithImages("P-1", 2);
            string folder = Path.Combine(TestDatabase.Folder, "send-again");
            List<string> expected = new List<string>();
            foreach (Struct_Image image in study.SeriesSetList.SelectMany(s => s.ImageStructList))
            {
                // Files alternate between day0 and day1 as the count goes 0, 1, 0, 1, so the
                // search has to look into both subfolders.
                string dayFolder = Path.Combine(folder, "day" + expected.Count % 2);
                Directory.CreateDirectory(dayFolder);
                // Each file is named after the last backslash-separated part of the image's stored
                // path.
                string file = Path.Combine(dayFolder, image.ImagePathName.Split('\\').Last());
                File.WriteAllText(file, "DICM");
                expected.Add(file);
            }
            // An image whose file is not under the folder is left out.
            File.Delete(expected[3]);
            expected.RemoveAt(3);

            string[] found = manager.GetDCMFromDirectoryAndDB(study.StudyStruct.StudyInstanceUID, folder, false);

            Assert.Equal(expected.OrderBy(f => f), found.OrderBy(f => f));
            // A folder that does not exist gives an empty array rather than an error.
            Assert.Empty(manager.GetDCMFromDirectoryAndDB(study.StudyStruct.StudyInstanceUID, Path.Combine(folder, "missing"), false));
        }
    }
}
