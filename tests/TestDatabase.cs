/*
 * Gives the tests one shared database and helpers to seed and query it. The static constructor
 * creates a new temporary folder and makes it the current directory before any test reaches the
 * data layer. Reset then empties the tables, reloads every singleton list and clears the static
 * loading state, so each test starts empty while reusing one Manager. NewStudy, NewSeries and
 * NewImage build records with fixed sample values and fresh instance UIDs. Count and Value read
 * through the shared ResultDataTable of Operator_DatabaseConnect, and NoticeRecorder copies each
 * notice the changers raise.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using ALMEVIO.Basis;
using ALMEVIO.LogicOpt;
using ALMEVIO.Operate;
using PublicData;
using Xunit;

// The data layer is a set of singletons over one connection, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ALMEVIO.Tests
{
    /// <summary>
    /// One database per test run, in a new folder; each test starts from empty tables and lists.
    /// </summary>
    internal static class TestDatabase
    {
        /// <summary>
        /// A new GUID in "N" form, 32 hex digits with no dashes, gives each run a folder of its
        /// own.
        /// </summary>
        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "almevio-tests-" + Guid.NewGuid().ToString("N"));

        static TestDatabase()
        {
            Directory.CreateDirectory(Folder);
            // The database path that StartTests checks lies under this current directory.
            Directory.SetCurrentDirectory(Folder);
        }

        public static Manager Reset()
        {
            Manager manager = Manager.GetInstance();
            // The backup and worklist tables are emptied too, so backup-row counts start at zero.
            foreach (string table in new[] { TableName.PatientInfo, TableName.PTBackupInfo, TableName.StudyInfo, TableName.SeriesInfo, TableName.ImageInfo, TableName.StudyBackupInfo, TableName.WorkListInfo })
            {
                Operator_DatabaseConnect.DBSpecialExcute("DELETE FROM " + table);
            }
            // After the tables are emptied, each singleton list is rebuilt so that no study from
            // an earlier test stays in memory.
            Set_ExamedStudy.GetInstance().InitStudySetList(false);
            Set_WaitingStudy.GetInstance().InitWaitingStudySetList(false);
            Set_RemoteStudy.GetInstance().InitRemoteStudySetList(false);
            Set_ExamedPatients.GetInstance().InitPatientSetList();
            Set_WaitingPatients.GetInstance().InitPatientSetList();
            // Static loading and post-processing state is cleared for the same reason.
            LoadingPatientStudyData.szStudyInstanceUID = string.Empty;
            LoadingPatientStudyData.m_nPatientAutoNumber = 0;
            LoadingPatientStudyData.m_nStudyMaxImageNumber = 0;
            PostProcessData.m_lstStudy.Clear();
            return manager;
        }

        public static DateTime Now()
        {
            // Truncates to whole seconds: 10:15:30.742 becomes 10:15:30. Stored and compared times
            // then agree at that precision.
            DateTime now = DateTime.Now;
            return new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second);
        }

        /// <summary>
        /// Sets both PatientID and StudyPatientID, and leaves StudyID unset for the caller to fill
        /// in.
        /// </summary>
        public static Struct_Study NewStudy(string patientID, string patientName, string status)
        {
            Struct_Study study = new Struct_Study();
            study.PatientID = patientID;
            study.StudyPatientID = patientID;
            study.PatientName = patientName;
            study.PatientSex = "F";
            study.PatientBirthDate = new DateTime(1980, 5, 17);
            study.PatientLastModifyDate = Now();
            study.StudyDateTime = Now();
            study.StudyInstanceUID = XBasis.Common.CreateInstanceUID();
            study.StudyStatus = status;
            study.StudyDescription = "Chest PA";
            return study;
        }

        public static Struct_Series NewSeries(Struct_Study study, string number)
        {
            Struct_Series series = new Struct_Series();
            series.SeriesInstanceUID = XBasis.Common.CreateInstanceUID();
            series.SeriesStudyInstanceUID = study.StudyInstanceUID;
            series.SeriesNumber = number;
            series.SeriesDateTime = Now();
            series.SeriesBodyPartExamined = "CHEST";
            return series;
        }

        public static Struct_Image NewImage(Struct_Series series, string number)
        {
            Struct_Image image = new Struct_Image();
            image.ImageSOPInstanceUID = XBasis.Common.CreateInstanceUID();
            image.ImageSeriesInstanceUID = series.SeriesInstanceUID;
            image.ImageAcquisitionNumber = number;
            image.ImageInstanceNumber = number;
            image.ImageDateTime = Now();
            image.ImageKV = 80.5f;
            image.ImageMAS = 2.5f;
            // The image path is built from the series' SeriesPathName, which NewSeries leaves to
            // the code that stores the series.
            image.ImagePathName = series.SeriesPathName + "\\" + image.ImageSOPInstanceUID + ".dcm";
            return image;
        }

        /// <summary>
        /// Registers an examed study through Set_ExamedStudy.AddNewStudy, as the workstation does.
        /// </summary>
        public static Set_Study AddExamedStudy(string patientID, string patientName)
        {
            int nErrorCode = -1;
            string szErrorMessage = string.Empty;
            Struct_Study study = NewStudy(patientID, patientName, "Inspected");
            // The first study of a patient gets the padded number 1 as its StudyID.
            study.StudyID = XBasis.Common.PaddingNum(1);
            Set_Study studySet = Set_ExamedStudy.GetInstance().AddNewStudy(study, ref nErrorCode, ref szErrorMessage);
            // The assertion here fails the calling test at the registration step if it does not
            // succeed.
            Assert.Equal(1, nErrorCode);
            return studySet;
        }

        public static int Count(string sql)
        {
            Operator_DatabaseConnect.DBDataTableExcute(sql);
            // Returns the number of rows the query selects; the column list does not matter.
            return Operator_DatabaseConnect.ResultDataTable.Rows.Count;
        }

        public static object Value(string sql)
        {
            Operator_DatabaseConnect.DBDataTableExcute(sql);
            // Returns the first column of the first row, and an empty result makes Rows[0] throw.
            return Operator_DatabaseConnect.ResultDataTable.Rows[0][0];
        }
    }

    /// <summary>
    /// Records the notices a screen gets through the Changer_* classes.
    /// </summary>
    internal sealed class NoticeRecorder : IDisposable
    {
        /// <summary>
        /// Notices in arrival order, each keyed by the kind of event that sent it.
        /// </summary>
        public readonly List<KeyValuePair<string, NotifyInfo>> Notices = new List<KeyValuePair<string, NotifyInfo>>();
        private readonly Changer_Patient m_patient = new Changer_Patient();
        private readonly Changer_Study m_study = new Changer_Study();
        private readonly Changer_Series m_series = new Changer_Series();
        private readonly Changer_Image m_image = new Changer_Image();
        /// <summary>
        /// The handler is kept so that Dispose can remove the same delegate from the static event,
        /// which would otherwise keep recording after the test ends.
        /// </summary>
        private readonly Operator_BasicDatabase.ChangeLocalWaitingStudyEventHandler m_waiting;

        public NoticeRecorder()
        {
            m_patient.ChangeLocalPatientUI += list => Record("patient", list);
            m_study.ChangeLocalStudyUI += list => Record("study", list);
            m_series.ChangeLocalSeriesUI += list => Record("series", list);
            m_image.ChangeLocalImageUI += list => Record("image", list);
            m_waiting = list => Record("waiting study", list);
            Operator_BasicDatabase.ChangeLocalWaitingStudy += m_waiting;
        }

        /// <summary>
        /// Adds one entry per NotifyInfo in the list, so a list with several infos yields several
        /// entries.
        /// </summary>
        private void Record(string what, ArrayList list)
        {
            foreach (NotifyInfo info in list)
            {
                // Copied: the senders clear their lists after the notice.
                NotifyInfo copy = new NotifyInfo();
                copy.ChangeStatus = info.ChangeStatus;
                copy.AffectedStructList = new ArrayList(info.AffectedStructList);
                Notices.Add(new KeyValuePair<string, NotifyInfo>(what, copy));
            }
        }

        public NotifyInfo Last(string what)
        {
            // When no notice of that kind arrived, FindLast returns a default pair, and its Value
            // is null.
            return Notices.FindLast(n => n.Key == what).Value;
        }

        public void Dispose()
        {
            // Only the static waiting-study event is removed here; the changer events belong to
            // this recorder's own instances.
            Operator_BasicDatabase.ChangeLocalWaitingStudy -= m_waiting;
        }
    }
}
