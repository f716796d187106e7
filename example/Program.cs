// The start: uses the data layer as the workstation does. It opens DR.mdb (made from the shipped
// schema in the current folder when it is not there yet), loads the three study lists and prints
// them with the change notices that came.
using System;
using System.Collections;
using ALMEVIO.Basis;
using ALMEVIO.LogicOpt;
using ALMEVIO.Operate;

public static class Program
{
    public static void Main()
    {
        // Manager.GetInstance returns the object whose localExamedStudySet, localWaitingStudySet
        // and LocalRemoteStudySet PrintLists reads. The Init methods below are called on the class
        // itself.
        Manager manager = Manager.GetInstance();

        Changer_Patient changerPatient = new Changer_Patient();
        Changer_Study changerStudy = new Changer_Study();
        Changer_Series changerSeries = new Changer_Series();
        Changer_Image changerImage = new Changer_Image();
        // Handlers are attached before any list is loaded, so notices raised while loading are
        // printed as well. Each notice arrives as an ArrayList of NotifyInfo.
        changerPatient.ChangeLocalPatientUI += list => PrintNotice("patient", list);
        changerStudy.ChangeLocalStudyUI += list => PrintNotice("study", list);
        changerSeries.ChangeLocalSeriesUI += list => PrintNotice("series", list);
        changerImage.ChangeLocalImageUI += list => PrintNotice("image", list);
        // The waiting-study notice is a static event on Operator_BasicDatabase, unlike the four
        // changer events, which belong to the instances created above.
        Operator_BasicDatabase.ChangeLocalWaitingStudy += list => PrintNotice("waiting study", list);

        Manager.InitLocalExamedPatientSetList();
        Manager.InitLocalWaitingPatientSetList();
        Manager.InitLocalRemoteStudySetList();

        PrintLists(manager);

        // A patient is registered, the exam starts, and the workstation quits it with no image
        // taken: its message sends the study back to the waiting list.
        Struct_Study study = new Struct_Study();
        // The ID is unique only to the second. A run at 14:05:09 gives "DEMO-140509", and two runs
        // within the same second produce the same PatientID.
        study.PatientID = "DEMO-" + DateTime.Now.ToString("HHmmss");
        study.StudyPatientID = study.PatientID;
        study.PatientName = "Demo Patient";
        study.PatientSex = "F";
        study.PatientBirthDate = new DateTime(1985, 4, 12);
        study.PatientLastModifyDate = DateTime.Now;
        study.StudyDateTime = DateTime.Now;
        // This UID is also placed in LoadingPatientStudyData below, which is how the quit message
        // identifies this study.
        study.StudyInstanceUID = XBasis.Common.CreateInstanceUID();
        study.StudyStatus = "Uninspect";
        int nErrorCode = 0;
        string szErrorMessage = string.Empty;
        // AddStudy reports problems through nErrorCode and szErrorMessage. It returns the
        // Set_Study that the exam calls below work on.
        Set_Study waitingStudy = manager.localWaitingStudySet.AddStudy(study, ref nErrorCode, ref szErrorMessage);
        Console.WriteLine("registered {0}", waitingStudy.StudyStruct);

        manager.WaitingStudyChangeExamedStudy(waitingStudy);
        // The examed list is reloaded once the study has changed lists, ahead of the quit and the
        // final PrintLists.
        Manager.InitLocalExamedPatientSetList();
        Console.WriteLine("exam started: StudyID {0}, {1}", waitingStudy.StudyStruct.StudyID, waitingStudy.StudyStruct.StudyStatus);

        // The quit message carries only an image count, so the study it concerns is set here
        // beforehand. One PostProcessStudy with an empty image list stands for the exam's images.
        PublicData.LoadingPatientStudyData.szStudyInstanceUID = study.StudyInstanceUID;
        PublicData.PostProcessData.m_lstStudy.Add(new PublicData.PostProcessStudy());
        // Raises MainConsole.MessagePatientListNoImage with 0 images. This does nothing unless
        // some handler has subscribed to that event.
        PublicData.MainConsole.SendMessagePatientListNoImage(0);
        Console.WriteLine("exam quit with no image");

        PrintLists(manager);
    }

    private static void PrintNotice(string what, ArrayList notifyInfoList)
    {
        foreach (NotifyInfo info in notifyInfoList)
        {
            // ChangeStatus is cast to NotifyStatus so the enum member's name is printed rather
            // than its number.
            Console.WriteLine("notice: {0} {1}, {2} item(s)", what, (NotifyStatus)info.ChangeStatus, info.AffectedStructList.Count);
        }
    }

    private static void PrintLists(Manager manager)
    {
        Console.WriteLine("examed studies: {0}", manager.localExamedStudySet.StudySetList.Count);
        foreach (Set_Study study in manager.localExamedStudySet.StudySetList)
        {
            Console.WriteLine("  {0} StudyID {1}, {2} series", study.StudyStruct, study.StudyStruct.StudyID, study.SeriesSetList.Count);
        }
        Console.WriteLine("waiting studies: {0}", manager.localWaitingStudySet.StudySetList.Count);
        foreach (Set_Study study in manager.localWaitingStudySet.StudySetList)
        {
            Console.WriteLine("  {0} {1}", study.StudyStruct, study.StudyStruct.StudyStatus);
        }
        // Remote studies are printed from RemoteStudyStruct rather than StudyStruct.
        Console.WriteLine("remote studies: {0}", manager.LocalRemoteStudySet.StudySetList.Count);
        foreach (Set_Study study in manager.LocalRemoteStudySet.StudySetList)
        {
            Console.WriteLine("  {0} {1} {2}", study.RemoteStudyStruct.PatientID, study.RemoteStudyStruct.PatientName, study.RemoteStudyStruct.StudyInstanceUID);
        }
    }
}
