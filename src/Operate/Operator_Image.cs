/*
 * Reads and writes rows of the ImageInfo table through the static Operator_DatabaseConnect
 * helpers, building each SQL statement as text. The insert quotes text fields through SqlEscape
 * and, only when the write succeeds, raises a change notification through
 * Operator_BasicDatabase.Notify. The delete splits a UID list into batches that are handed over
 * together as one transaction call. Lookups fill the shared
 * Operator_DatabaseConnect.ResultDataTable, read its first row and call Reset on it before
 * reporting a hit. Processed images are matched on ImageSOPInstanceUID, while the raw-image
 * lookups match the same kind of UID against the ImageReserve1 column.
 */
using ALMEVIO.Basis;
using System;
using System.Collections;
using System.Collections.Generic;

namespace ALMEVIO.Operate
{
    public class Operator_Image
    {
        /// <summary>
        /// Prepares a value for a single-quoted SQL literal: null becomes an empty string and each
        /// single quote is doubled, so it's becomes it''s and the quote stays inside the literal.
        /// </summary>
        private static string SqlEscape(object value)
        {
            return value == null ? string.Empty : value.ToString().Replace("'", "''");
        }

        #region AddImage 增加图像
        /// <summary>
        /// 增加图像
        /// </summary>
        /// <param name="addImageStruct">已赋值的Struct_Image结构体</param>
        /// <returns>true为增加成功，false为增加失败</returns>
        public static bool AddImage(Struct_Image addImageStruct)
        {
            // Stays false unless DBSpecialExcute reports success; it is both the return value and
            // the gate for the notification below.
            bool flag = false;
            string strsql = string.Empty;

            // No column list follows, so the values below must match the ImageInfo column order
            // exactly; adding, dropping or reordering one value shifts every later column.
            strsql = "INSERT INTO ImageInfo";
            strsql += " VALUES";
            // Text fields are quoted through SqlEscape; ImageType, ImageField,
            // ImageAcquisitionType and the three ReserveInt values go in unquoted; the time is a
            // #-delimited literal in yyyy-MM-dd HH:mm:ss form; KV and MAS use the invariant
            // culture, so 70.5 stays 70.5 rather than 70,5, which would read as two values; the
            // three bool flags come out as True or False.
            strsql += "('" + SqlEscape(addImageStruct.ImageSOPInstanceUID) + "'" + ",'" + SqlEscape(addImageStruct.ImageSeriesInstanceUID) + "'" + ",'"
                           + SqlEscape(addImageStruct.ImageAcquisitionNumber) + "'" + ",'" + SqlEscape(addImageStruct.ImageInstanceNumber) + "'" + ","
                           + addImageStruct.ImageType + ",#" + addImageStruct.ImageDateTime.ToString("yyyy-MM-dd HH:mm:ss") + "#,'"
                           + SqlEscape(addImageStruct.ImagePathName) + "'" + "," + addImageStruct.ImageKV.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + addImageStruct.ImageMAS.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",'"
                           + SqlEscape(addImageStruct.ImageStatus) + "'" + "," + addImageStruct.ImageField + "," + addImageStruct.ImageAcquisitionType + ","
                           + addImageStruct.ImageIsInverse.ToString() + "," + addImageStruct.ImageIsTraceImage.ToString() + ","
                           + addImageStruct.ImageIsSingleImage.ToString() + ",'" + SqlEscape(addImageStruct.ImageReserve1) + "'" + ",'"
                           + SqlEscape(addImageStruct.ImageReserve2) + "'" + ",'" + SqlEscape(addImageStruct.ImageReserve3) + "'" + ",'"
                           + SqlEscape(addImageStruct.ImageInterAPRSmallCode) + "'" + ",'" + SqlEscape(addImageStruct.ImageInterAPRCode) + "'" + ","
                           + addImageStruct.ImageReserveInt1 + "," + addImageStruct.ImageReserveInt2 + "," + addImageStruct.ImageReserveInt3 + ",'";
            // ImageDeleted is the last value and is stored as the text 1 or 0, opened by the
            // trailing quote above and closed by the one appended below.
            if (addImageStruct.ImageDeleted == true)
            {
                strsql += "1"; ;
            }
            else
            {
                strsql += "0"; ;
            }
            strsql += "')";

            try
            {
                flag = Operator_DatabaseConnect.DBSpecialExcute(strsql);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            // A failed insert returns false here, before any notification, so listeners only hear
            // about rows that were written.
            if (!flag)
            {
                return flag;
            }
            //通知
            ArrayList affectedImageList = new ArrayList();
            // The notification carries the inserted struct itself with ChangeStatus set to ADD, as
            // the single entry of the ArrayList that Notify receives.
            NotifyInfo _Notify = new NotifyInfo();

            _Notify.AffectedStructList.Add(addImageStruct);
            _Notify.ChangeStatus = NotifyInfo.ADD;
            affectedImageList.Add(_Notify);
            // Sent to LocalExamedPatientsSet for the Image object kind; the -1 argument is passed
            // as it stands.
            Operator_BasicDatabase.Notify(NotifyDestination.LocalExamedPatientsSet, NotifyObject.Image, affectedImageList, -1);
            return flag;

        }
        #endregion

        #region DeleteImage 删除已经删除的图像

        /// <summary>
        /// 删除已经删除的图像
        /// </summary>
        /// <param name="listImageSOPInstanceUID">图像SOPInstanceUID序列</param>
        /// <returns>true为删除成功，false为删除失败</returns>
        public bool DeleteImage(List<string> listImageSOPInstanceUID)
        {
            #region 批量删除

            bool flag = true;
            string strWhere = string.Empty;
            // Number of full batches of 30 UIDs: for 65 UIDs this is 2, covering indexes 0 to 29
            // and 30 to 59, with 60 to 64 left for the remainder step.
            int iSQL = listImageSOPInstanceUID.Count / 30;

            List<string> SQLList = new List<string>();

            List<string> imageSOPList = new List<string>();
            string strSQL = string.Empty;
            for (int i = 0; i < iSQL; i++)
            {
                // GetRange returns a new list, so clearing it after use leaves the caller's list
                // untouched.
                imageSOPList = listImageSOPInstanceUID.GetRange(i * 30, 30);
                // Each batch becomes one DELETE whose WHERE joins the ImageSOPInstanceUID
                // conditions with OR.
                strWhere = Operator_BasicDatabase.GetSQLWhereSentence("ImageSOPInstanceUID", imageSOPList, " OR ");
                strSQL = "DELETE FROM ImageInfo WHERE " + strWhere;
                SQLList.Add(strSQL);
                imageSOPList.Clear();
            }
            // Takes whatever follows the last full batch; when the count is an exact multiple of
            // 30, say 60, this is GetRange(60, 0), an empty list.
            imageSOPList = listImageSOPInstanceUID.GetRange(iSQL * 30, listImageSOPInstanceUID.Count - iSQL * 30);
            strWhere = Operator_BasicDatabase.GetSQLWhereSentence("ImageSOPInstanceUID", imageSOPList, " OR ");
            strSQL = "DELETE FROM ImageInfo WHERE " + strWhere;
            // An empty remainder adds no statement, so 60 UIDs yield exactly two DELETEs and an
            // empty input leaves SQLList empty.
            if (imageSOPList.Count != 0)
                SQLList.Add(strSQL);

            try
            {
                // Every DELETE is handed to DBTransactionExcute in a single call, and its result
                // is what the method returns.
                flag = Operator_DatabaseConnect.DBTransactionExcute(SQLList);
            }
            catch (Exception ex)
            {
                throw new DatabaseException(ex.Message);
            }
            #endregion

            return flag;
        }
        #endregion

        #region RawImageIsExist 原图图像是否存在

        /// <summary>
        /// 原图是否存在
        /// </summary>
        /// <param name="szImageSOPInstanceUID">原图SOPInstanceUID</param>
        /// <returns>true为原始数据存在，false为原始数据不存在</returns>
        public static bool RawImageIsExist(string szImageSOPInstanceUID)
        {

            string strSQL = string.Empty;
            string strWhere = string.Empty;

            // Matches the UID against ImageReserve1, not ImageSOPInstanceUID, so a hit means some
            // ImageInfo row holds this UID in that column.
            strWhere = Operator_BasicDatabase.GetStringSQLWhereSentence("ImageReserve1", szImageSOPInstanceUID, false);
            strSQL = "SELECT * FROM ImageInfo WHERE " + strWhere;

            try
            {
                // The shared result table is cleared first when it exists, so rows left by an
                // earlier query cannot be counted as a hit.
                if (null != Operator_DatabaseConnect.ResultDataTable)
                {
                    Operator_DatabaseConnect.ResultDataTable.Clear();
                }
                Operator_DatabaseConnect.DBDataTableExcute(strSQL);
                if (Operator_DatabaseConnect.ResultDataTable.Rows.Count != 0)
                {
                    Console.WriteLine("have been existed: " + szImageSOPInstanceUID);
                    // Reset runs on both branches before returning, leaving the shared table for
                    // the next query.
                    Operator_DatabaseConnect.ResultDataTable.Reset();
                    return true;
                }
                else
                {
                    Operator_DatabaseConnect.ResultDataTable.Reset();
                    return false;
                }
            }
            catch (Exception ex)
            {
                throw new DatabaseException(ex.Message);
            }
        }
        #endregion

        #region ProImageIsExist 是否存在

        /// <summary>
        /// 图像是否存在
        /// </summary>
        /// <param name="szProImageSOPInstanceUID">SOPInstanceUID</param>
        /// <returns>true为原始数据存在，false为原始数据不存在</returns>
        public static bool ProImageIsExist(string szProImageSOPInstanceUID)
        {

            string strSQL = string.Empty;
            string strWhere = string.Empty;

            // Same flow as RawImageIsExist, but the UID is matched against ImageSOPInstanceUID.
            strWhere = Operator_BasicDatabase.GetStringSQLWhereSentence("ImageSOPInstanceUID", szProImageSOPInstanceUID, false);
            strSQL = "SELECT * FROM ImageInfo WHERE " + strWhere;

            try
            {
                if (null != Operator_DatabaseConnect.ResultDataTable)
                {
                    Operator_DatabaseConnect.ResultDataTable.Clear();
                }
                Operator_DatabaseConnect.DBDataTableExcute(strSQL);
                if (Operator_DatabaseConnect.ResultDataTable.Rows.Count != 0)
                {
                    Console.WriteLine("have been existed: " + szProImageSOPInstanceUID);
                    Operator_DatabaseConnect.ResultDataTable.Reset();
                    return true;
                }
                else
                {
                    Operator_DatabaseConnect.ResultDataTable.Reset();
                    return false;
                }
            }
            catch (Exception ex)
            {
                throw new DatabaseException(ex.Message);
            }
        }
        #endregion

        #region GetRawImageStruct 获得原图结构体

        /// <summary>
        /// 获得影像结构体
        /// </summary>
        /// <param name="szImageSOPInstanceUID">影像标示符</param>
        /// <param name="imageStruct">影像结构体</param>
        public static bool GetRawImageStruct(string szImageSOPInstanceUID, ref Struct_Image imageStruct)
        {
            string strSQL = string.Empty;
            string strWhere = string.Empty;

            // Looked up through ImageReserve1, as in RawImageIsExist; if several rows match, only
            // the first is converted.
            strWhere = Operator_BasicDatabase.GetStringSQLWhereSentence("ImageReserve1", szImageSOPInstanceUID, false);
            strSQL = "SELECT * FROM ImageInfo WHERE " + strWhere;

            try
            {
                Operator_DatabaseConnect.DBDataTableExcute(strSQL);
                if (Operator_DatabaseConnect.ResultDataTable.Rows.Count != 0)
                {
                    // GetStruct maps the row using the ImageInfo table name and its result is cast
                    // to Struct_Image; the ref parameter is replaced only on a hit and keeps the
                    // caller's value otherwise.
                    imageStruct = (Struct_Image)Operator_BasicDatabase.GetStruct("ImageInfo", Operator_DatabaseConnect.ResultDataTable.Rows[0]);
                    Operator_DatabaseConnect.ResultDataTable.Reset();
                    return true;
                }
                else
                {

                    return false;
                }
            }
            catch (Exception ex)
            {
                throw new DatabaseException(ex.Message);
            }
        }

        #endregion

        #region GetProImageStruct 获得图像结构体

        /// <summary>
        /// 获得影像结构体
        /// </summary>
        /// <param name="szProImageSOPInstanceUID">影像标示符</param>
        /// <param name="imageStruct">影像结构体</param>
        public static bool GetProImageStruct(string szProImageSOPInstanceUID, ref Struct_Image imageStruct)
        {
            string strSQL = string.Empty;
            string strWhere = string.Empty;

            // Matches ImageSOPInstanceUID; otherwise the same as GetRawImageStruct, including
            // leaving imageStruct unchanged when nothing is found.
            strWhere = Operator_BasicDatabase.GetStringSQLWhereSentence("ImageSOPInstanceUID", szProImageSOPInstanceUID, false);
            strSQL = "SELECT * FROM ImageInfo WHERE " + strWhere;

            try
            {
                Operator_DatabaseConnect.DBDataTableExcute(strSQL);
                if (Operator_DatabaseConnect.ResultDataTable.Rows.Count != 0)
                {
                    imageStruct = (Struct_Image)Operator_BasicDatabase.GetStruct("ImageInfo", Operator_DatabaseConnect.ResultDataTable.Rows[0]);
                    Operator_DatabaseConnect.ResultDataTable.Reset();
                    return true;
                }
                else
                {

                    return false;
                }
            }
            catch (Exception ex)
            {
                throw new DatabaseException(ex.Message);
            }
        }

        #endregion

        #region FindImagePathName 查询图像路径名
        /// <summary>
        /// 查询图像路径名
        /// </summary>
        /// <param name="ImageSOPInstanceUID">影像SOPInstanceUID</param>
        /// <param name="ImagePathName">影像数据路径名</param>
        /// <returns>true：查询成功，false：查询失败</returns>
        public static bool FindImagePathName(string ImageSOPInstanceUID, ref string ImagePathName)
        {
            string strsql = string.Empty;
            string strWhere = string.Empty;

            strWhere = Operator_BasicDatabase.GetStringSQLWhereSentence("ImageSOPInstanceUID", ImageSOPInstanceUID, false);
            // Only ImagePathName is selected, so column 0 of the first row is the path; a NULL
            // path comes back as an empty string through ToString, and with no row the ref string
            // keeps its value.
            strsql = "SELECT ImagePathName FROM ImageInfo WHERE " + strWhere;

            try
            {
                Operator_DatabaseConnect.DBDataTableExcute(strsql);
                if (Operator_DatabaseConnect.ResultDataTable.Rows.Count != 0)
                {
                    ImagePathName = Operator_DatabaseConnect.ResultDataTable.Rows[0][0].ToString();
                    Operator_DatabaseConnect.ResultDataTable.Reset();
                    return true;
                }
                else
                {

                    return false;
                }
            }
            catch (Exception ex)
            {
                throw new DatabaseException(ex.Message);
            }
        }
        #endregion

        #region FindImage 查询图像
        /// <summary>
        /// 查询图像
        /// </summary>
        /// <param name="ImageSOPInstanceUID">图像SOPInstanceUID</param>
        /// <param name="ImageSeriesInstanceUID">图像系列号</param>
        /// <returns>true：查询成功，false：查询失败</returns>
        public static bool FindImage(string ImageSOPInstanceUID, ref string ImageSeriesInstanceUID)
        {
            string strsql = string.Empty;
            string strWhere = string.Empty;

            strWhere = Operator_BasicDatabase.GetStringSQLWhereSentence("ImageSOPInstanceUID", ImageSOPInstanceUID, false);
            // Only the series UID is selected, so column 0 holds it; the ref string changes only
            // when a row exists.
            strsql = "SELECT ImageSeriesInstanceUID FROM ImageInfo WHERE " + strWhere;

            try
            {
                Operator_DatabaseConnect.DBDataTableExcute(strsql);
                if (Operator_DatabaseConnect.ResultDataTable.Rows.Count != 0)
                {
                    ImageSeriesInstanceUID = Operator_DatabaseConnect.ResultDataTable.Rows[0][0].ToString();
                    Operator_DatabaseConnect.ResultDataTable.Reset();
                    return true;
                }
                else
                {

                    return false;
                }
            }
            catch (Exception ex)
            {
                throw new DatabaseException(ex.Message);
            }
        }
        #endregion

        #region FindImageIsDelete 查询图像已经删除的
        /// <summary>
        /// 查询图像已经删除的
        /// </summary>
        /// <param name="ImageSOPInstanceUID">图像SOPInstanceUID</param>
        /// <param name="ImagePathName">未删除时为图像SOPInstanceUID对应的ImagePathName</param>
        /// <returns>true：图像记录存在，false：图像记录不存在</returns>
        public static bool FindImageIsDelete(string ImageSOPInstanceUID, ref string ImagePathName)
        {
            string strsql = string.Empty;
            string strWhere = string.Empty;
            strWhere = Operator_BasicDatabase.GetStringSQLWhereSentence("ImageSOPInstanceUID", ImageSOPInstanceUID, false);
            // Column 0 is ImageDeleted and column 1 ImagePathName, which the index reads below
            // rely on.
            strsql = "SELECT ImageDeleted,ImagePathName FROM ImageInfo WHERE " + strWhere;

            try
            {
                // Called without the null check the existence methods use, so ResultDataTable must
                // already exist here.
                Operator_DatabaseConnect.ResultDataTable.Reset();
                Operator_DatabaseConnect.DBDataTableExcute(strsql);
                int iLong = Operator_DatabaseConnect.ResultDataTable.Rows.Count;
                if (iLong != 0)
                {
                    // The flag is compared as text: False, or the empty string a NULL value gives,
                    // counts as not deleted; any other text, such as True, leaves ImagePathName
                    // unchanged.
                    if ("False" == Operator_DatabaseConnect.ResultDataTable.Rows[0][0].ToString() || "" == Operator_DatabaseConnect.ResultDataTable.Rows[0][0].ToString())//未删除
                    {
                        ImagePathName = Operator_DatabaseConnect.ResultDataTable.Rows[0][1].ToString();
                    }
                    Operator_DatabaseConnect.ResultDataTable.Reset();
                    // True means the record exists whether or not it is flagged deleted; callers
                    // tell the two apart by whether ImagePathName was filled.
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                throw new DatabaseException(ex.Message);
            }
        }
        #endregion
    }
}
