/*
 * Holds one series record and its image records, loads those images from the ImageInfo table, and
 * adds or removes images in the shared examined-study set returned by
 * Set_ExamedStudy.GetInstance(). Loading runs a query through Operator_DatabaseConnect, which
 * leaves its rows in the shared static ResultDataTable. Each row becomes an image struct stamped
 * with this series' patient ID, and the table is reset afterwards. AddImage and DeleteImage first
 * write to the database, then locate the target series or image by UID in the singleton's study
 * list and edit that list. Deletion then raises a Delete notification for the removed images.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

using ALMEVIO.Basis;
using ALMEVIO.Operate;


namespace ALMEVIO.LogicOpt
{
    /// <summary>
    /// 序列集。
    /// </summary>
    public class Set_Series
    {
        /// <summary>
        /// The SeriesInstanceUID of this struct selects which image rows are loaded, and its
        /// SeriesPatientID is stamped onto every loaded or added image.
        /// </summary>
        private Struct_Series m_seriesStruct = null;
        /// <summary>
        /// 序列信息。
        /// </summary>
        public Struct_Series SeriesStruct
        {
            get { return m_seriesStruct; }
            set { m_seriesStruct = value; }
        }
        private List<Struct_Image> m_imageStructList = null;
        /// <summary>
        /// 图像集。
        /// </summary>
        public List<Struct_Image> ImageStructList
        {
            get { return m_imageStructList; }
            set { m_imageStructList = value; }
        }
        /// <summary>
        /// Used by DeleteImage; AddImage calls the static Operator_Image.AddImage instead.
        /// </summary>
        private Operator_Image m_imageOpt = null;

        /// <summary>
        /// 构造函数。
        /// </summary>
        public Set_Series()
        {
            m_imageOpt = new Operator_Image();
            m_seriesStruct = new Struct_Series();
            m_imageStructList = new List<Struct_Image>();
        }

        /// <summary>
        /// Deep copy: the series struct and each image struct are cloned through their own Clone
        /// methods into a new list, so adding or removing images in the copy leaves the original's
        /// list unchanged.
        /// </summary>
        public Set_Series Clone()
        {
            Set_Series clonSeries = new Set_Series();

            clonSeries.m_imageOpt = new Operator_Image();
            clonSeries.m_seriesStruct = m_seriesStruct.Clone();
            clonSeries.m_imageStructList = new List<Struct_Image>();
            for (int i = 0; i < m_imageStructList.Count; i++)
            {
                Struct_Image clonImageStruct = m_imageStructList[i].Clone();
                clonSeries.m_imageStructList.Add(clonImageStruct);
            }

            return clonSeries;
        }

        /// <summary>
        /// 从数据表获得一般图像结构体。
        /// </summary>
        /// <param name="dataTable">数据表。</param>
        private List<Struct_Image> GetNormalImageStructList(DataTable dataTable, ref ArrayList affectedimageStructList)
        {
            // Converts rows like GetImageStructList but raises no notification. Each struct is
            // appended both to the returned list and to the caller's affected list, which is
            // created here when null.
            List<Struct_Image> imageStructList = new List<Struct_Image>();
            if (affectedimageStructList == null)
            {
                affectedimageStructList = new ArrayList();
            }
            // Rows are kept in table order, which both queries sort by ImageAcquisitionNumber.
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                Struct_Image imageStruct = (Struct_Image)Operator_BasicDatabase.GetStruct("ImageInfo",
                    dataTable.Rows[i]);
                // The patient ID always comes from this series, replacing whatever the row
                // conversion produced.
                imageStruct.ImagePatientID = SeriesStruct.SeriesPatientID;
                imageStructList.Add(imageStruct);
                affectedimageStructList.Add(imageStruct);
            }
            return imageStructList;

        }

        /// <summary>
        /// 从数据表获得图像结构体。
        /// </summary>
        /// <param name="dataTable">数据表。</param>
        private List<Struct_Image> GetImageStructList(DataTable dataTable, ref ArrayList affectedimageStructList)
        {
            // Same conversion as GetNormalImageStructList; the Insert notification below is the
            // only difference.
            List<Struct_Image> imageStructList = new List<Struct_Image>();
            if (affectedimageStructList == null)
            {
                affectedimageStructList = new ArrayList();
            }
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                Struct_Image imageStruct = (Struct_Image)Operator_BasicDatabase.GetStruct("ImageInfo",
                    dataTable.Rows[i]);
                imageStruct.ImagePatientID = SeriesStruct.SeriesPatientID;
                imageStructList.Add(imageStruct);
                affectedimageStructList.Add(imageStruct);
            }

            // One NotifyInfo holds every loaded image with status Insert, and it is sent once even
            // when the table has no rows.
            ArrayList operateList = new ArrayList();
            NotifyInfo info = new NotifyInfo();
            info.AffectedStructList = affectedimageStructList;     
            info.ChangeStatus = (int)NotifyStatus.Insert;
            operateList.Add(info);

            Operator_BasicDatabase.Notify(NotifyDestination.LocalExamedPatientsSet,
                NotifyObject.Image, operateList, -1);

            return imageStructList;
        }

        /// <summary>
        /// 初始化图像结构体到一般图像结构体链表。
        /// </summary>
        public void InitNormalImageStructList()
        {
            // Selects every image of this series ordered by acquisition number, so
            // m_imageStructList follows that order.
            string strSQL = "SELECT * FROM ImageInfo WHERE " +
                Operator_BasicDatabase.GetStringSQLWhereSentence("ImageSeriesInstanceUID",
                    m_seriesStruct.SeriesInstanceUID, false) + " ORDER BY ImageAcquisitionNumber";
            try
            {
                // Results land in the shared static ResultDataTable, so they must be read before
                // the Reset below.
                Operator_DatabaseConnect.DBDataTableExcute(strSQL);
                ArrayList affectedimageStructList = new ArrayList();
                m_imageStructList =
                    this.GetNormalImageStructList(Basis.Operator_DatabaseConnect.ResultDataTable,
                    ref affectedimageStructList);
                // Reset runs only after all rows have been turned into structs and assigned to
                // m_imageStructList.
                Operator_DatabaseConnect.ResultDataTable.Reset();
            }
            catch (Exception eDB)
            {
                // Any failure, including one during conversion, is rethrown as DatabaseException
                // carrying only the message. If it happens before the assignment,
                // m_imageStructList keeps its previous contents.
                throw new DatabaseException(eDB.Message);
            }
        }

        /// <summary>
        /// 初始化图像结构体链表。
        /// </summary>
        public void InitImageStructList()
        {
            // Same query as InitNormalImageStructList, but the loaded images are also announced
            // through an Insert notification.
            string strSQL = "SELECT * FROM ImageInfo WHERE " +
                Operator_BasicDatabase.GetStringSQLWhereSentence("ImageSeriesInstanceUID",
                    m_seriesStruct.SeriesInstanceUID, false) +
                " ORDER BY ImageAcquisitionNumber";
            try
            {
                Operator_DatabaseConnect.DBDataTableExcute(strSQL);
                ArrayList affectedimageStructList = new ArrayList();
                m_imageStructList =
                    this.GetImageStructList(Basis.Operator_DatabaseConnect.ResultDataTable,
                    ref affectedimageStructList);
                Operator_DatabaseConnect.ResultDataTable.Reset();
            }
            catch (Exception eDB)
            {
                throw new DatabaseException(eDB.Message);
            }
        }

        /// <summary>
        /// Matches by study UID and then by series UID. On a false return, studySetIndex may
        /// already hold the found study's position while seriesSetIndex is left untouched.
        /// </summary>
        private bool FindSeriesForAdd(int patientAutoNumber, string studyInstanceUID,
            string seriesInstanceUID, List<Set_Study> studySetList, ref int studySetIndex,
            ref int seriesSetIndex)
        {
            if (FindStudy(studyInstanceUID, studySetList, ref studySetIndex))
            {
                for (int j = 0; j < studySetList[studySetIndex].SeriesSetList.Count; j++)
                {
                    if (seriesInstanceUID == studySetList[studySetIndex].SeriesSetList[j].SeriesStruct.SeriesInstanceUID)
                    {
                        seriesSetIndex = j;
                        return true;
                    }
                }
                return false;
            }
            else
                return false;
        }
        /// <summary>
        /// Finds the study under the patient with the given auto number, then the series inside it.
        /// All three indexes point into patientSetList when true is returned.
        /// </summary>
        private bool FindSeriesForAdd(int patientAutoNumber, string studyInstanceUID,
            string seriesInstanceUID, List<Set_Patient> patientSetList,
            ref int patientSetIndex, ref int studySetIndex, ref int seriesSetIndex)
        {
            if (FindStudy(patientAutoNumber, studyInstanceUID, patientSetList,
                ref patientSetIndex, ref studySetIndex))
            {
                for (int s = 0; s < patientSetList[patientSetIndex].StudySetList[studySetIndex].SeriesSetList.Count; s++)
                {
                    if (seriesInstanceUID == patientSetList[patientSetIndex].StudySetList[studySetIndex].SeriesSetList[s].SeriesStruct.SeriesInstanceUID)
                    {
                        seriesSetIndex = s;
                        return true;
                    }
                }
                return false;
            }
            else
                return false;
        }
        /// <summary>
        /// Linear search that returns the first study with an equal UID. studySetIndex changes only
        /// on success.
        /// </summary>
        private bool FindStudy(string studyInstanceUID, List<Set_Study> studySetList,
            ref int studySetIndex)
        {
            for (int i = 0; i < studySetList.Count; i++)
            {
                if (studyInstanceUID == studySetList[i].StudyStruct.StudyInstanceUID)
                {
                    studySetIndex = i;
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Every patient with a matching auto number is searched in turn. If two patients share the
        /// number, the first one whose studies contain the UID wins.
        /// </summary>
        private bool FindStudy(int patientAutoNumber, string studyInstanceUID,
            List<Set_Patient> patientSetList, ref int patientSetIndex, ref int studySetIndex)
        {
            for (int p = 0; p < patientSetList.Count; p++)
            {
                if (patientAutoNumber == patientSetList[p].PatientStruct.PatientAutoNumber)
                {
                    for (int s = 0; s < patientSetList[p].StudySetList.Count; s++)
                    {
                        if (studyInstanceUID == patientSetList[p].StudySetList[s].StudyStruct.StudyInstanceUID)
                        {
                            patientSetIndex = p;
                            studySetIndex = s;
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 添加图像。
        /// </summary>
        /// <param name="addImageStruct">要添加的图像结构体。</param>
        /// <returns>成功与否(true/false)。</returns>
        public bool AddImage(int patientAutoNumber, string studyInstanceUID,
            Struct_Image addImageStruct, ref string errorMessage)
        {
            // Returns false with errorMessage set when the series is missing from the
            // examined-study set. Returns false with no message when the database insert fails.
            // Returns true only after both the insert and the in-memory append succeed.
            bool isSuccess = false;
            bool controlFound = false;
            bool studyExisted = false;
            int studySetIndex = -1;
            int seriesSetIndex = -1;
            int imageStructIndex = -1;

            ArrayList operateImageList = new ArrayList();
            operateImageList.Add(addImageStruct);

            //从studyset知道要添加的影像所在序列的位置
            controlFound =
                FindSeriesForAdd(patientAutoNumber, studyInstanceUID, addImageStruct.ImageSeriesInstanceUID,
                Set_ExamedStudy.GetInstance().StudySetList, ref studySetIndex, ref seriesSetIndex);
            // Both indexes refer to the singleton's StudySetList, which is indexed again for the
            // append below.
            if (controlFound)
            {

            }
            else
            {
                errorMessage = "The Series doesn't exist!";
                return false;
            }

            //从数据库和程序集里添加该影像
            try
            {
                // The patient ID is taken from this Set_Series instance, not from the series
                // located in the shared set.
                addImageStruct.ImagePatientID = SeriesStruct.SeriesPatientID;
                // The database is written first; the in-memory list is touched only when the
                // insert reports success.
                isSuccess = Operator_Image.AddImage(addImageStruct);

                if (!isSuccess)
                {
                    return false;
                }

                // The image is appended at the end, so after additions the list may no longer
                // follow acquisition-number order.
                Set_ExamedStudy.GetInstance().StudySetList[studySetIndex].SeriesSetList[seriesSetIndex].ImageStructList.Add(
                        addImageStruct);
            }
            catch (Exception eDB)
            {
                // Exceptions from either the insert or the append surface as DatabaseException
                // carrying only the message.
                throw new DatabaseException(eDB.Message);
            }
            return isSuccess;
        }

        /// <summary>
        /// Searches every series of every study with the given UID and stops at the first image
        /// whose SOP UID matches. The three indexes are set only when true is returned.
        /// </summary>
        private bool FindImageForDelete(string studyInstanceUID, string imageSOPInstanceUID,
            List<Set_Study> studySetList, ref int studySetIndex, ref int seriesSetIndex,
            ref int imageStructIndex)
        {
            for (int si = 0; si < studySetList.Count; si++)
            {
                Set_Study study = studySetList[si];
                if (studyInstanceUID == study.StudyStruct.StudyInstanceUID)
                {
                    for (int j = 0; j < study.SeriesSetList.Count; j++)
                    {
                        Set_Series series = study.SeriesSetList[j];
                        for (int k = 0; k < series.ImageStructList.Count; k++)
                        {
                            Struct_Image image = series.ImageStructList[k];
                            if (imageSOPInstanceUID == image.ImageSOPInstanceUID)
                            {
                                studySetIndex = si;
                                seriesSetIndex = j;
                                imageStructIndex = k;
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// 删除图像。
        /// </summary>
        /// <param name="studyInstanceUID">图像所在的studyUID</param>
        /// <param name="listImageSOPInstanceUID">要删除的图像的SOPInstanceUID列表。</param>
        /// <returns>成功与否(true/false)。</returns>
        public bool DeleteImage(string studyInstanceUID, List<string> listImageSOPInstanceUID)
        {
            // Rows are deleted through m_imageOpt before anything else. A false result returns
            // false with no timestamp, memory or notification change.
            DateTime lastModifyDateTime = new DateTime();
            try
            {
                bool isEnd = false;
                isEnd = m_imageOpt.DeleteImage(listImageSOPInstanceUID);
                if (!isEnd)
                {
                    return false;
                }
                //时间点标记本次删除任务
                lastModifyDateTime = System.DateTime.Now;
                //记录最后修改时间
                string strSQL = "";
                // The same timestamp is later passed to ChangeStudyList, so the database row and
                // the in-memory study get one value.
                strSQL = "UPDATE StudyInfo SET " +
                      Operator_BasicDatabase.GetSQLWhereSentence("PatientLastModifyDate",
                      lastModifyDateTime) + " WHERE " +
                     Operator_BasicDatabase.GetStringSQLWhereSentence("StudyInstanceUID",
                     studyInstanceUID, false);
                Operator_DatabaseConnect.DBSpecialExcute(strSQL);

                ArrayList studyOperateList = new ArrayList();
                ArrayList operateList = new ArrayList();
                ArrayList affectedimageStructList = new ArrayList();
                // Declared outside the loop, so after the loop it holds the study index of the
                // last image found; ChangeStudyList uses that index.
                int studySetIndex = -1;
                for (int i = 0; i < listImageSOPInstanceUID.Count; i++)
                {
                    //从study set 知道要删除的影像的位置
                    bool isFound = false;
                    int seriesSetIndex = -1;
                    int imageStructIndex = -1;

                    isFound = FindImageForDelete(studyInstanceUID, listImageSOPInstanceUID[i],
                        Set_ExamedStudy.GetInstance().StudySetList,
                        ref studySetIndex, ref seriesSetIndex, ref imageStructIndex);

                    if (!isFound)
                    {
                        // An image not found in memory is skipped; the later images are still
                        // removed from memory, as the database delete above removed them.
                        continue;
                    }

                    // The study struct is added only when the first SOP UID in the list is found
                    // in memory.
                    if (i == 0)
                    {
                        studyOperateList.Add(Set_ExamedStudy.GetInstance().StudySetList[studySetIndex].StudyStruct);
                    }
                    affectedimageStructList.Add(Set_ExamedStudy.GetInstance().StudySetList[studySetIndex].SeriesSetList[seriesSetIndex].ImageStructList[imageStructIndex]);
                    // RemoveAt shifts later images down, but each iteration searches afresh, so
                    // the stale indexes are never reused.
                    Set_ExamedStudy.GetInstance().StudySetList[studySetIndex].SeriesSetList[seriesSetIndex].ImageStructList.RemoveAt(imageStructIndex);
                }

                ArrayList notifyObjectList = new ArrayList();
                NotifyInfo notifyInfo = new NotifyInfo();
                // When no image was found in memory, neither the study update nor the notification
                // happens, and true is still returned.
                if (affectedimageStructList.Count != 0)
                {
                    // Applies the deletion timestamp to the in-memory study at studySetIndex.
                    Set_Study.ChangeStudyList(Set_ExamedStudy.GetInstance().StudySetList, studySetIndex, lastModifyDateTime);
                    notifyInfo.ChangeStatus = (int)NotifyStatus.Delete;
                    notifyInfo.AffectedStructList = affectedimageStructList;                  
                    notifyObjectList.Add(notifyInfo);

                    Operator_BasicDatabase.Notify(NotifyDestination.LocalExamedPatientsSet,
                    NotifyObject.Image, notifyObjectList, -1);

                    // Both lists are emptied only after Notify returns.
                    notifyInfo.AffectedStructList.Clear();
                    notifyObjectList.Clear();
                   
                }
            }
            catch (Exception ex)
            {
                // Failures from the delete, the update, the memory edits or the notification are
                // all rethrown as DatabaseException with only the message.
                throw new DatabaseException(ex.Message);
            }
            // True is returned once the database delete succeeds, however many images were found
            // in memory.
            return true;
        }         
    }
}
