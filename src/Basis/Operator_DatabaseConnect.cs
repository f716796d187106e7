/*
 * Routes connection, query, non-query and transaction SQL through a DBBA_Access object, and
 * defines the plain data classes for image, patient and remote study records and their changes.
 * Callers set ConnectString, call DBOpenConnect, then run DBDataTableExcute and read
 * ResultDataTable, or run DBSpecialExcute and DBTransactionExcute for a boolean result, and
 * finally call DBCloseConnect. The gateway keeps all its state in static fields, so every user of
 * the class shares one connection string and one result table. Struct_Image, Struct_Patient and
 * Struct_RemoteStudy are property bags whose Clone methods copy each backing field, and
 * Struct_Patient.Compare reports field differences as ModifyFieldValueStruct entries. NotifyInfo
 * pairs a change kind taken from NotifyStatus with a list of affected records.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;

using ALMEVIO.BasicAccess;
using ALMEVIO.Operate;

namespace ALMEVIO.Basis
{
    #region 数据库异常

    /// <summary>
    /// 数据库操作异常类
    /// </summary>
    public class DatabaseException : Exception
    {
        /// <summary>
        /// The only constructor takes a message, so an instance carries text and no inner
        /// exception. No method in this file throws it: the gateway methods rethrow whatever the
        /// access layer raises, in its original type.
        /// </summary>
        public DatabaseException(string message)
            : base(message)
        {
        }
    }

    #endregion

    #region 数据库连接与查询

    /// <summary>
    /// 操作系统数据库工具类
    /// </summary>
    public static class Operator_DatabaseConnect
    {
        /// <summary>
        /// 基础数据库访问类
        /// </summary>
        private static DBBA_Access m_dbAccess = null;

        /// <summary>
        /// 数据库连接字符串
        /// </summary>
        private static string m_szConnectString = string.Empty;

        /// <summary>
        /// 数据库查询结果
        /// </summary>
        private static DataTable m_dataTable = null;
        /// <summary>
        /// 查询结果表
        /// </summary>
        public static DataTable ResultDataTable
        {
            // Returns the live table reference, not a copy. It is null until DBOpenConnect or
            // DBDataTableExcute succeeds. A later DBDataTableExcute calls Clear on the object this
            // getter returned, so a caller holding an earlier reference should copy any rows it
            // wants to keep before the next query runs.
            get
            {
                return m_dataTable;
            }
        }

        /// <summary>
        /// 数据库连接字符串
        /// </summary>
        public static string ConnectString
        {
            // Only DBOpenConnect reads this value, when it pushes it to the access object.
            // Changing it while connected has no effect until DBOpenConnect is called again.
            get
            {
                return m_szConnectString;
            }
            // No validation is done. Any string, including null, is stored as is and reaches the
            // access layer on the next DBOpenConnect.
            set
            {
                m_szConnectString = value;
            }
        }

        /// <summary>
        /// 静态构造函数，初始化相关变量
        /// </summary>
        static Operator_DatabaseConnect()
        {
            // Sets the three fields to the same values their initializers already give, so the
            // class starts with no table and an empty connection string before the access object
            // is fetched.
            m_dbAccess = null;
            m_szConnectString = string.Empty;
            m_dataTable = null;

            // Every gateway method uses m_dbAccess without a null check, so they all depend on
            // this call. If GetInstance throws, the runtime raises a TypeInitializationException
            // on first use of the class, and the class stays unusable for the rest of the
            // application domain.
            m_dbAccess = DBBA_Access.GetInstance();
        }
        /// <summary>
        /// 连接数据库
        /// </summary>
        public static void DBOpenConnect()
        {
            // Copied before Connect so the access object opens with whatever ConnectString holds
            // at this moment. Setting ConnectString after this call does not reach the access
            // object.
            m_dbAccess.ConnectString = m_szConnectString;

            try
            {                
                // If Connect throws, the catch below passes the exception on and m_dataTable is
                // not replaced, so ResultDataTable keeps its previous value, which is null on the
                // first call.
                m_dbAccess.Connect();
                // 查询前调用 ResultDataTable.Reset() 的代码需要一个表
                m_dataTable = m_dbAccess.ResultDataTable;
            }
            catch (Exception errInfo)
            {
                // The exception reaches the caller in its original type. The method itself neither
                // logs it, wraps it in DatabaseException nor retries.
                throw errInfo;
            }
        }

        /// <summary>
        /// 关闭数据库
        /// </summary>
        public static void DBCloseConnect()
        {
            try
            {
                // Only the connection is closed. m_dataTable is untouched, so ResultDataTable
                // still holds the last result rows after closing. A failure in Close propagates to
                // the caller.
                m_dbAccess.Close();
            }
            catch (Exception errInfo)
            {
                throw errInfo;
            }
        }

        /// <summary>
        /// 执行SQL语句返回表
        /// </summary>
        /// <param name="sSQL">SQL语句</param>
        public static void DBDataTableExcute(string sSQL)
        {
            // The null check covers calls made before any successful DBOpenConnect or query, when
            // there is no table yet to clear.
            if (ResultDataTable != null)
            {
                // Clearing happens before the query runs. If DataTableExcute then throws,
                // ResultDataTable is left as the old object emptied of rows, not holding stale
                // results from the previous query.
                ResultDataTable.Clear();
            }
            //执行查询
            try
            {
                // The access object receives the SQL text exactly as given. This layer adds no
                // parameters or validation, so callers must build the complete statement
                // themselves.
                m_dbAccess.DataTableExcute(sSQL);

                // Re-read after each query so ResultDataTable points to whatever table the access
                // object now exposes, whether or not it is the one cleared above. Only this
                // assignment makes the new rows visible through ResultDataTable.
                m_dataTable = m_dbAccess.ResultDataTable;

            }
            catch (Exception errInfo)
            {
                throw errInfo;
            }
        }

        /// <summary>
        /// 执行非查询SQL语句
        /// </summary>
        /// <param name="sSQL">SQL语句</param>
        public static bool DBSpecialExcute(string sSQL)
        {
            bool bReturnValue = false;
            try
            {
                // The caller gets the boolean produced by SpecialExcute, or an exception. This
                // method never turns a failure into a false return.
                bReturnValue = m_dbAccess.SpecialExcute(sSQL);
                return bReturnValue;
            }
            catch (Exception errInfo)
            {
                throw errInfo;
            }
        }

        /// <summary>
        /// 事务SQL
        /// </summary>
        /// <param name="sqlList">SQL列表</param>
        public static bool DBTransactionExcute(List<string> sqlList)
        {
            bool bReturnValue = false;
            try
            {
                // The whole list goes to TransactionExcute in one call, in its given order, and
                // that call's boolean is returned unchanged. Failures arrive as exceptions, not as
                // false.
                bReturnValue = m_dbAccess.TransactionExcute(sqlList);
                return bReturnValue;
            }
            catch (Exception errInfo)
            {
                throw errInfo;
            }
        }

    }

    #endregion

    #region 数据库查询结果

    /// <summary>
    /// 图像数据结构
    /// </summary>
    public class Struct_Image
    {
        /// <summary>
        /// x 对应的PatientID m_patientID.
        /// </summary>
        private string m_imagePatientID = string.Empty;
        /// <summary>
        /// 图像患者ID
        /// </summary>
        public string ImagePatientID
        {
            // No setter in this class validates or trims. A null assigned to any string property
            // is stored and later copied by Clone unchanged.
            get { return m_imagePatientID; }
            set { m_imagePatientID = value; }
        }

        /// <summary>
        /// x 对应的SOPInstanceUID m_SOPInstanceUID.
        /// </summary>
        private string m_imageSOPInstanceUID = string.Empty;
        /// <summary>
        /// x 获取或设置 应用实体对象SOP实例唯一标识符
        /// </summary>
        public string ImageSOPInstanceUID
        {
            // Identifiers are held as strings with no format or length check, so any text assigned
            // here is kept verbatim.
            get { return m_imageSOPInstanceUID; }
            set { m_imageSOPInstanceUID = value; }
        }

        /// <summary>
        /// x 对应的Deleted m_deleted.
        /// </summary>
        private bool m_imagedeleted = false;
        /// <summary>
        /// x 获取或设置 图像是否删除
        /// </summary>
        public bool ImageDeleted
        {
            // Defaults to false. The class only stores the flag; setting it removes nothing by
            // itself.
            get { return m_imagedeleted; }
            set { m_imagedeleted = value; }
        }

        /// <summary>
        /// x 对应的SeriesInstanceUID m_SeriesInstanceUID.
        /// </summary>
        private string m_imageSeriesInstanceUID = string.Empty;
        /// <summary>
        /// x 获取或设置 序列唯一标识符
        /// </summary>
        public string ImageSeriesInstanceUID
        {
            get { return m_imageSeriesInstanceUID; }
            set { m_imageSeriesInstanceUID = value; }
        }

        /// <summary>
        /// x 对应的AcquisitionNumber m_AcquisitionNumber.
        /// </summary>
        private string m_imageAcquisitionNumber = string.Empty;
        /// <summary>
        /// x 获取或设置 图像曝光的顺序(从1开始)
        /// </summary>
        public string ImageAcquisitionNumber
        {
            // Acquisition and instance numbers are kept as text, so any numeric ordering or
            // arithmetic needs the caller to parse them first. Compared as strings, "10" sorts
            // before "9".
            get { return m_imageAcquisitionNumber; }
            set { m_imageAcquisitionNumber = value; }
        }

        /// <summary>
        /// x 对应的InstanceNumber m_InstanceNumber.
        /// </summary>
        private string m_imageInstanceNumber = string.Empty;
        /// <summary>
        /// x 获取或设置 是当前状态图像的序号
        /// </summary>
        public string ImageInstanceNumber
        {
            get { return m_imageInstanceNumber; }
            set { m_imageInstanceNumber = value; }
        }

        /// <summary>
        /// x 对应的Type m_type.
        /// </summary>
        private int m_imageType;
        /// <summary>
        /// x 获取或设置 图像数据类型
        /// </summary>
        public int ImageType
        {
            // ImageType, ImageField and ImageAcquisitionType are plain ints with no range check,
            // so any int value is accepted.
            get { return m_imageType; }
            set { m_imageType = value; }
        }

        /// <summary>
        /// x 对应的DateTime m_dateTime.
        /// </summary>
        private DateTime m_imageDateTime;
        /// <summary>
        /// X 获取或设置  图像获取时间
        /// </summary>
        public DateTime ImageDateTime
        {
            // The field has no initializer, so it holds default(DateTime), that is
            // DateTime.MinValue, until a value is assigned.
            get { return m_imageDateTime; }
            set { m_imageDateTime = value; }
        }

        /// <summary>
        /// x 对应的KV m_kV.
        /// </summary>
        private float m_imageKV;
        /// <summary>
        /// X 获取或设置  管电压
        /// </summary>
        public float ImageKV
        {
            // KV and MAS are single-precision floats. A decimal such as 0.1 is held only
            // approximately, so exact equality tests between two computed values can fail.
            get { return m_imageKV; }
            set { m_imageKV = value; }
        }

        /// <summary>
        /// x 对应的MAS m_mAS.
        /// </summary>
        private float m_imageMAS;
        /// <summary>
        /// X 获取或设置 管电流
        /// </summary>
        public float ImageMAS
        {
            get { return m_imageMAS; }
            set { m_imageMAS = value; }
        }

        /// <summary>
        /// x 对应的Status m_status.
        /// </summary>
        private string m_imageStatus = string.Empty;
        /// <summary>
        /// X 获取或设置 图像状态
        /// </summary>
        public string ImageStatus
        {
            // Image status is free text that starts as string.Empty. Struct_Patient's status, by
            // contrast, starts from a named constant.
            get { return m_imageStatus; }
            set { m_imageStatus = value; }
        }

        /// <summary>
        /// x 对应的Field m_field.
        /// </summary>
        private int m_imageField;
        /// <summary>
        /// X 图像场
        /// </summary>
        public int ImageField
        {
            get { return m_imageField; }
            set { m_imageField = value; }
        }

        /// <summary>
        /// x 对应的AcquisitionType m_acquisitionType.
        /// </summary>
        private int m_imageAcquisitionType;
        /// <summary>
        /// X 获取或设置 影像采集类型
        /// </summary>
        public int ImageAcquisitionType
        {
            get { return m_imageAcquisitionType; }
            set { m_imageAcquisitionType = value; }
        }

        /// <summary>
        /// x 对应的IsInverse m_isInverse.
        /// </summary>
        private bool m_imageIsInverse;
        /// <summary>
        /// X 获取或设置 影像是不是反转图像
        /// </summary>
        public bool ImageIsInverse
        {
            // These three flags default to false, because bool fields without initializers take
            // false.
            get { return m_imageIsInverse; }
            set { m_imageIsInverse = value; }
        }

        /// <summary>
        /// x 对应的IsTraceImage m_isTraceImage.
        /// </summary>
        private bool m_imageIsTraceImage;
        /// <summary>
        /// X 获取或设置 图像是不是跟踪图像
        /// </summary>
        public bool ImageIsTraceImage
        {
            get { return m_imageIsTraceImage; }
            set { m_imageIsTraceImage = value; }
        }

        /// <summary>
        /// x 对应的IsSingleImage m_isSingleImage.
        /// </summary>
        private bool m_imageIsSingleImage;
        /// <summary>
        /// X 获取或设置 图像是不是动态序列中的单帧图像
        /// </summary>
        public bool ImageIsSingleImage
        {
            get { return m_imageIsSingleImage; }
            set { m_imageIsSingleImage = value; }
        }

        /// <summary>
        /// x 对应的Reserve1 m_imageReserve1.
        /// </summary>
        private string m_imageReserve1 = string.Empty;
        /// <summary>
        /// X 预留1
        /// </summary>
        public string ImageReserve1
        {
            // Reserve strings default to string.Empty and the long reserves to 0, so a new
            // instance never returns null from them until a caller assigns null.
            get { return m_imageReserve1; }
            set { m_imageReserve1 = value; }
        }

        /// <summary>
        /// x 对应的Reserve2 m_imageReserve2.
        /// </summary>
        private string m_imageReserve2 = string.Empty;
        /// <summary>
        /// X 预留2
        /// </summary>
        public string ImageReserve2
        {
            get { return m_imageReserve2; }
            set { m_imageReserve2 = value; }
        }

        /// <summary>
        /// x 对应的Reserve3 m_imageReserve3.
        /// </summary>
        private string m_imageReserve3 = string.Empty;
        /// <summary>
        /// X 预留3
        /// </summary>
        public string ImageReserve3
        {
            get { return m_imageReserve3; }
            set { m_imageReserve3 = value; }
        }

        /// <summary>
        /// x 对应的InterAPRSmallCode m_imageInterAPRSmallCode.
        /// </summary>
        private string m_imageInterAPRSmallCode = string.Empty;
        /// <summary>
        /// X 获取或设置 P2数据小包编码
        /// </summary>
        public string ImageInterAPRSmallCode
        {
            get { return m_imageInterAPRSmallCode; }
            set { m_imageInterAPRSmallCode = value; }
        }

        /// <summary>
        /// x 对应的InterAPRCode m_imageInterAPRCode.
        /// </summary>
        private string m_imageInterAPRCode = string.Empty;
        /// <summary>
        /// X 获取或设置 P2图像的求反相乘之后的代码
        /// </summary>
        public string ImageInterAPRCode
        {
            // Both InterAPR codes are free strings that start empty. No method in this class
            // derives or checks them.
            get { return m_imageInterAPRCode; }
            set { m_imageInterAPRCode = value; }
        }

        /// <summary>
        /// x 对应的ImageReserveInt1 m_imageReserveInt1.
        /// </summary>
        private long m_imageReserveInt1 = 0;
        /// <summary>
        /// x 预留1
        /// </summary>
        public long ImageReserveInt1
        {
            // The long reserves start at 0. Clone copies them, but nothing in this class compares
            // them.
            get { return m_imageReserveInt1; }
            set { m_imageReserveInt1 = value; }
        }

        /// <summary>
        /// x 对应的ImageReserveInt2 m_imageReserveInt2.
        /// </summary>
        private long m_imageReserveInt2 = 0;
        /// <summary>
        /// x 预留2
        /// </summary>
        public long ImageReserveInt2
        {
            get { return m_imageReserveInt2; }
            set { m_imageReserveInt2 = value; }
        }

        /// <summary>
        /// x 对应的ImageReserveInt3 m_imageReserveInt3.
        /// </summary>
        private long m_imageReserveInt3 = 0;
        /// <summary>
        /// x 预留3
        /// </summary>
        public long ImageReserveInt3
        {
            get { return m_imageReserveInt3; }
            set { m_imageReserveInt3 = value; }
        }

        /// <summary>
        /// x 对应的PathName m_imagePathName.
        /// </summary>
        private string m_imagePathName = string.Empty;
        /// <summary>
        /// x 获取或设置 文件路径
        /// </summary>
        public string ImagePathName
        {
            // The path is stored as given. It is not normalised or checked against the file
            // system.
            get { return m_imagePathName; }
            set { m_imagePathName = value; }
        }

        /// <summary>
        /// 以当前实例创建一个副本
        /// </summary>
        public Struct_Image Clone()
        {
            // Copies all 25 backing fields directly, bypassing the setters. Strings are immutable
            // and the other fields are value types, so the copy shares no mutable state with the
            // original.
            Struct_Image cloneObj = new Struct_Image();
            cloneObj.m_imagePatientID = this.m_imagePatientID;
            cloneObj.m_imageSOPInstanceUID = this.m_imageSOPInstanceUID;
            cloneObj.m_imagedeleted = this.m_imagedeleted;
            cloneObj.m_imageSeriesInstanceUID = this.m_imageSeriesInstanceUID;
            cloneObj.m_imageAcquisitionNumber = this.m_imageAcquisitionNumber;
            cloneObj.m_imageInstanceNumber = this.m_imageInstanceNumber;
            cloneObj.m_imageType = this.m_imageType;
            cloneObj.m_imageDateTime = this.m_imageDateTime;
            cloneObj.m_imageKV = this.m_imageKV;
            cloneObj.m_imageMAS = this.m_imageMAS;
            cloneObj.m_imageStatus = this.m_imageStatus;
            cloneObj.m_imageField = this.m_imageField;
            cloneObj.m_imageAcquisitionType = this.m_imageAcquisitionType;
            cloneObj.m_imageIsInverse = this.m_imageIsInverse;
            cloneObj.m_imageIsTraceImage = this.m_imageIsTraceImage;
            cloneObj.m_imageIsSingleImage = this.m_imageIsSingleImage;
            cloneObj.m_imageReserve1 = this.m_imageReserve1;
            cloneObj.m_imageReserve2 = this.m_imageReserve2;
            cloneObj.m_imageReserve3 = this.m_imageReserve3;
            cloneObj.m_imageInterAPRSmallCode = this.m_imageInterAPRSmallCode;
            cloneObj.m_imageInterAPRCode = this.m_imageInterAPRCode;
            cloneObj.m_imageReserveInt1 = this.m_imageReserveInt1;
            cloneObj.m_imageReserveInt2 = this.m_imageReserveInt2;
            cloneObj.m_imageReserveInt3 = this.m_imageReserveInt3;
            cloneObj.m_imagePathName = this.m_imagePathName;
            return cloneObj;
        }
    }

    /// <summary>
    /// 修改字段的名字和值
    /// </summary>
    public class ModifyFieldValueStruct
    {
        /// <summary>
        /// 字段名
        /// </summary>
        private string modifiedField;
        /// <summary>
        /// 字段名
        /// </summary>
        public string ModifiedField
        {
            // Compare fills this with the exact property name, such as "PatientBirthDate". Code
            // that switches on it must match that spelling and case.
            get { return modifiedField; }
            set { modifiedField = value; }
        }

        /// <summary>
        /// 老的值
        /// </summary>
        private object modifiedOldValue;
        /// <summary>
        /// 老的值
        /// </summary>
        public object ModifiedOldValue
        {
            // Typed as object so one class can hold strings, DateTime, long and bool. Value types
            // arrive boxed, so compare them with Equals, not ==, which would compare references.
            get { return modifiedOldValue; }
            set { modifiedOldValue = value; }
        }

        /// <summary>
        /// 新的值
        /// </summary>
        private object modifiedNewValue;
        /// <summary>
        /// 新的值
        /// </summary>
        public object ModifiedNewValue
        {
            // Holds the value taken from the argument passed to Compare. ModifiedOldValue holds
            // the compared instance's own value.
            get { return modifiedNewValue; }
            set { modifiedNewValue = value; }
        }
    }

    /// <summary>
    /// 改变消息
    /// </summary>
    public class NotifyInfo
    {
        /// <summary>
        /// These constants are fixed at compile time from NotifyStatus. If an enum member's value
        /// changes, code in other assemblies that reads ADD, MODIFY or DELETE keeps the old number
        /// until it is rebuilt.
        /// </summary>
        public const int ADD = (int)NotifyStatus.Insert;
        public const int MODIFY = (int)NotifyStatus.Update;
        public const int DELETE = (int)NotifyStatus.Delete;

        /// <summary>
        /// Stored as a plain int with no check, so any value can be set, not only the three
        /// constants above.
        /// </summary>
        private int m_changeStatus;
        /// <summary>
        /// 改变的状态（NotifyStatus）
        /// 1:添加
        /// 2:修改
        /// 3:删除
        /// </summary>
        public int ChangeStatus
        {
            // The getter returns the stored int unchanged. Mapping it back to NotifyStatus needs
            // an explicit cast by the reader.
            get { return m_changeStatus; }
            set { m_changeStatus = value; }
        }
        /// <summary>
        /// Each instance starts with its own empty ArrayList. The list is untyped, so readers must
        /// cast each element to the record class they expect.
        /// </summary>
        private ArrayList m_affectedStructList = new ArrayList();
        /// <summary>
        /// 受影响的结构
        /// </summary>
        public ArrayList AffectedStructList
        {
            get { return m_affectedStructList; }
            // The setter replaces the list outright, including with null, which the getter then
            // returns as is.
            set { m_affectedStructList = value; }
        }

        /// <summary>
        /// 出生日期
        /// </summary>
        private DateTime m_dtBirthday;
        /// <summary>
        /// 获取或设置出生日期
        /// </summary>
        public DateTime Birthday
        {
            // Reads DateTime.MinValue if never assigned. Nothing in this class links it to the
            // records in AffectedStructList.
            get { return m_dtBirthday; }
            set { m_dtBirthday = value; }
        }

    }

    /// <summary>
    /// 患者信息结构
    /// </summary>
    public class Struct_Patient
    {
        /// <summary>
        /// x 对应的PatientID m_patientID.
        /// </summary>
        private string m_patientID = string.Empty;
        /// <summary>
        /// X 获取或设置 患者标识
        /// </summary>
        public string PatientID
        {
            // Compare checks PatientID without regard to case, so IDs that differ only in letter
            // case count as unchanged.
            get { return m_patientID; }
            set { m_patientID = value; }
        }

        /// <summary>
        /// x 对应的PatientName m_patientName.
        /// </summary>
        private string m_patientName = string.Empty;
        /// <summary>
        /// X 获取或设置 患者姓名
        /// </summary>
        public string PatientName
        {
            get
            {
                return m_patientName;
            }
            set
            {
                // Accepts any string, including null. ToString reads this value, and Compare calls
                // Equals on it, so Compare needs it to be non-null.
                m_patientName = value;
            }
        }

        /// <summary>
        /// x 对应的BirthDate m_patientBirthDate.
        /// </summary>
        private DateTime m_patientBirthDate;
        /// <summary>
        /// X 获取或设置 患者出生日期
        /// </summary>
        public DateTime PatientBirthDate
        {
            get
            {
                return m_patientBirthDate;
            }
            set
            {
                m_patientBirthDate = value;
            }
        }

        /// <summary>
        /// x 对应的m_sex m_patientSex.
        /// </summary>
        private string m_patientSex = string.Empty;
        /// <summary>
        /// X 获取或设置 患者性别
        /// </summary>
        public string PatientSex
        {
            get
            {
                return m_patientSex;
            }
            set
            {
                // Sex is free text, and Compare ignores case, so "M" and "m" count as the same
                // value.
                m_patientSex = value;
            }
        }

        /// <summary>
        /// x 对应的CreateDate m_patientCreateDate.
        /// </summary>
        private DateTime m_patientCreateDate;
        /// <summary>
        /// X 获取或设置 患者创建日期
        /// </summary>
        public DateTime PatientCreateDate
        {
            get
            {
                return m_patientCreateDate;
            }
            set
            {
                // Creation date has no initializer, so it is DateTime.MinValue until assigned.
                // Compare checks it down to the tick.
                m_patientCreateDate = value;
            }
        }

        /// <summary>
        /// x 对应的patientOtherIDs m_patientOtherIDs.
        /// </summary>
        private string m_patientOtherIDs = string.Empty;
        /// <summary>
        /// X 获取或设置 医院或实验室的其他患者标识
        /// </summary>
        public string PatientOtherIDs
        {
            get
            {
                return m_patientOtherIDs;
            }
            set
            {
                m_patientOtherIDs = value;
            }
        }

        /// <summary>
        /// x 对应的patientOtherNames m_patientOtherNames.
        /// </summary>
        private string m_patientOtherNames = string.Empty;
        /// <summary>
        /// X 获取或设置 患者其它姓名
        /// </summary>
        public string PatientOtherNames
        {
            get
            {
                return m_patientOtherNames;
            }
            set
            {
                m_patientOtherNames = value;
            }
        }

        /// <summary>
        /// x 对应的patientEthnicGroup m_patientEthnicGroup.
        /// </summary>
        private string m_patientEthnicGroup = string.Empty;
        /// <summary>
        /// X 获取或设置 患者种族
        /// </summary>
        public string PatientEthnicGroup
        {
            get
            {
                return m_patientEthnicGroup;
            }
            set
            {
                m_patientEthnicGroup = value;
            }
        }

        /// <summary>
        /// x 对应的patientComments m_patientComments.
        /// </summary>
        private string m_patientComments = string.Empty;
        /// <summary>
        /// X 获取或设置 患者注解
        /// </summary>
        public string PatientComments
        {
            get
            {
                return m_patientComments;
            }
            set
            {
                // Comments is the one string that Compare checks with the null-tolerant static
                // string.Equals, so a null here does not break Compare.
                m_patientComments = value;
            }
        }

        /// <summary>
        /// x 对应的patientStatus m_patientStatus.
        /// </summary>
        private string m_patientStatus = Operator_BasicDatabase.StatusOriginal;
        /// <summary>
        /// X 获取或设置 患者状态
        /// </summary>
        public string PatientStatus
        {
            get
            {
                // Starts as Operator_BasicDatabase.StatusOriginal rather than empty, so a new
                // instance already carries that status. Compare reports this field only when the
                // other instance holds a different text.
                return m_patientStatus;
            }
            set
            {
                m_patientStatus = value;
            }
        }

        /// <summary>
        /// x 对应的patientReserve1 m_patientReserve1.
        /// </summary>
        private string m_patientReserve1 = "False";
        /// <summary>
        /// X 用作同步标识，值为"True" 或 "False"
        /// </summary>
        public string PatientReserve1
        {
            get
            {
                // The value is the text "True" or "False", not a bool, and it starts as "False".
                // Compare treats "true" and "True" as equal because it ignores case.
                return m_patientReserve1;
            }
            set
            {
                m_patientReserve1 = value;
            }
        }

        /// <summary>
        /// x 对应的patientReserve2 m_patientReserve2.
        /// </summary>
        private string m_patientReserve2 = "False";
        /// <summary>
        /// X 预留2：存取患者参考会诊单是否传输信息（供网络版使用）
        /// </summary>
        public string PatientReserve2
        {
            get
            {
                // Also a text flag that starts at "False". Nothing here parses it, so any string
                // can be stored.
                return m_patientReserve2;
            }
            set
            {
                m_patientReserve2 = value;
            }
        }

        /// <summary>
        /// x 对应的patientReserve3 m_patientReserve3.
        /// </summary>
        private string m_patientReserve3 = string.Empty;
        /// <summary>
        /// X 预留3
        /// </summary>
        public string PatientReserve3
        {
            get
            {
                return m_patientReserve3;
            }
            set
            {
                // Reserve3 to Reserve5 start as string.Empty, while Reserve1 and Reserve2 start as
                // "False".
                m_patientReserve3 = value;
            }
        }

        /// <summary>
        /// x 对应的patientReserve4 m_patientReserve4.
        /// </summary>
        private string m_patientReserve4 = string.Empty;
        /// <summary>
        /// X 预留4
        /// </summary>
        public string PatientReserve4
        {
            get
            {
                return m_patientReserve4;
            }
            set
            {
                m_patientReserve4 = value;
            }
        }

        /// <summary>
        /// x 对应的patientReserve5 m_patientReserve5.
        /// </summary>
        private string m_patientReserve5 = string.Empty;
        /// <summary>
        /// X 预留5
        /// </summary>
        public string PatientReserve5
        {
            get
            {
                return m_patientReserve5;
            }
            set
            {
                m_patientReserve5 = value;
            }
        }

        /// <summary>
        /// x 对应的patientReserveInt1 m_patientReserveInt1.
        /// </summary>
        private long m_patientReserveInt1 = 0;
        /// <summary>
        /// X 预留1
        /// </summary>
        public long PatientReserveInt1
        {
            get
            {
                return m_patientReserveInt1;
            }
            set
            {
                m_patientReserveInt1 = value;
            }
        }

        /// <summary>
        /// x 对应的patientReserveInt2 m_patientReserveInt2.
        /// </summary>
        private long m_patientReserveInt2 = 0;
        /// <summary>
        /// X 预留2
        /// </summary>
        public long PatientReserveInt2
        {
            get
            {
                return m_patientReserveInt2;
            }
            set
            {
                m_patientReserveInt2 = value;
            }
        }

        /// <summary>
        /// x 对应的patientReserveInt3 m_patientReserveInt3.
        /// </summary>
        private long m_patientReserveInt3 = 0;
        /// <summary>
        /// X 预留3
        /// </summary>
        public long PatientReserveInt3
        {
            get
            {
                return m_patientReserveInt3;
            }
            set
            {
                m_patientReserveInt3 = value;
            }
        }

        /// <summary>
        /// x 对应的PatientExamed m_patientExamed.
        /// </summary>
        private bool m_patientExamed = false;
        /// <summary>
        /// X 获取或设置 是否有检查记录
        /// </summary>
        public bool PatientExamed
        {
            get { return m_patientExamed; }
            // Starts false. Compare reports a change whenever the two instances differ in this
            // flag.
            set { m_patientExamed = value; }
        }

        /// <summary>
        /// x 对应的PatientBodyPart m_patientBodyPart.
        /// </summary>
        private string m_patientBodyPart = string.Empty;
        /// <summary>
        /// X 获取或设置 身体部位
        /// </summary>
        public string PatientBodyPart
        {
            get { return m_patientBodyPart; }
            set { m_patientBodyPart = value; }
        }

        /// <summary>
        /// x 对应的PatientPathName m_patientPathName.
        /// </summary>
        private string m_patientPathName = string.Empty;
        /// <summary>
        /// x 获取或设置 文件路径
        /// </summary>
        public string PatientPathName
        {
            get { return m_patientPathName; }
            // Clone copies the path, but Compare leaves it out, so changing only the path yields
            // an empty Compare result.
            set { m_patientPathName = value; }
        }

        /// <summary>
        /// x 对应的AutoNumber m_patientAutoNumber.
        /// </summary>
        private int m_patientAutoNumber = 0;
        /// <summary>
        /// X 获取或设置 自动编号
        /// </summary>
        public int PatientAutoNumber
        {
            get { return m_patientAutoNumber; }
            // Starts at 0. Clone copies it, but Compare does not check it.
            set { m_patientAutoNumber = value; }
        }

        /// <summary>
        /// x 对应的LastModifiedDate m_patientLastModifiedDate.
        /// </summary>
        private DateTime m_patientLastModifiedDate;
        /// <summary>
        /// X 获取或设置 管理器最后一次修改患者信息的日期。
        /// </summary>
        public DateTime PatientLastModifiedDate
        {
            get { return m_patientLastModifiedDate; }
            // The setter is internal, so code outside this assembly can read the date but not set
            // it. Clone copies the field directly, and Compare never looks at it.
            internal set { m_patientLastModifiedDate = value; }
        }

        /// <summary>
        /// 强制重写ToString方法
        /// </summary>
        public override string ToString()
        {
            string text = string.Empty;
            // The language is read from the system settings on every call, so the output switches
            // as soon as that setting changes.
            string curLanguage = XBasis.SystemINI.GetLanguage();
            // This is an exact, case-sensitive match: only "zh-CN" selects the Chinese labels. Any
            // other value, such as "en-US" or "zh-cn", falls through to the English format.
            if (curLanguage == "zh-CN")
            {
                // ToShortDateString follows the current thread culture, not curLanguage, so the
                // date pattern can differ from the label language. An unset birth date prints the
                // date part of DateTime.MinValue.
                text = string.Format("患者ID:{0},姓名:{1},出生日期:{2},性别:{3}",
                     PatientID, PatientName, PatientBirthDate.ToShortDateString(), PatientSex);
            }
            else
            {
                text = string.Format("PatientID:{0},PatientName:{1},BirthDate:{2},Sex:{3}",
                     PatientID, PatientName, PatientBirthDate.ToShortDateString(), PatientSex);
            }
            return text;
        }

        /// <summary>
        /// 以当前实例创建一个副本
        /// </summary>
        public Struct_Patient Clone()
        {
            // Copies all 23 backing fields directly. This includes the last-modified date, which
            // code outside the assembly could not copy through its internal setter.
            Struct_Patient cloneObj = new Struct_Patient();
            cloneObj.m_patientID = this.m_patientID;
            cloneObj.m_patientName = this.m_patientName;
            cloneObj.m_patientBirthDate = this.m_patientBirthDate;           
            cloneObj.m_patientSex = this.m_patientSex;
            cloneObj.m_patientCreateDate = this.m_patientCreateDate;
            cloneObj.m_patientStatus = this.m_patientStatus;
            cloneObj.m_patientOtherIDs = this.m_patientOtherIDs;
            cloneObj.m_patientOtherNames = this.m_patientOtherNames;
            cloneObj.m_patientEthnicGroup = this.m_patientEthnicGroup;
            cloneObj.m_patientComments = this.m_patientComments;
            cloneObj.m_patientReserve1 = this.m_patientReserve1;
            cloneObj.m_patientReserve2 = this.m_patientReserve2;
            cloneObj.m_patientReserve3 = this.m_patientReserve3;
            cloneObj.m_patientReserve4 = this.m_patientReserve4;
            cloneObj.m_patientReserve5 = this.m_patientReserve5;
            cloneObj.m_patientReserveInt1 = this.m_patientReserveInt1;
            cloneObj.m_patientReserveInt2 = this.m_patientReserveInt2;
            cloneObj.m_patientReserveInt3 = this.m_patientReserveInt3;
            cloneObj.m_patientExamed = this.m_patientExamed;
            cloneObj.m_patientBodyPart = this.m_patientBodyPart;
            cloneObj.m_patientPathName = this.m_patientPathName;
            cloneObj.m_patientAutoNumber = this.m_patientAutoNumber;
            cloneObj.m_patientLastModifiedDate = this.m_patientLastModifiedDate;

            // The copy is independent: later setter calls on either object leave the other
            // unchanged, because every field is a string or a value type.
            return cloneObj;
        }
        /// <summary>
        /// 比较返回哪些修改了
        /// </summary>
        public List<ModifyFieldValueStruct> Compare(Struct_Patient newPatientStruct)
        {
            // Returns a new list on each call, empty when nothing differs. Entries appear in the
            // order the checks run, starting with PatientID.
            List<ModifyFieldValueStruct> modifyField = new List<ModifyFieldValueStruct>();
            // Equals is called on this instance's value, so these checks need the current string
            // to be non-null. newPatientStruct must also be non-null, or this first access throws
            // NullReferenceException. For example, "abc" against "ABC" adds no entry, because case
            // is ignored under the current culture.
            if (!PatientID.Equals(newPatientStruct.PatientID, StringComparison.CurrentCultureIgnoreCase))
            {
                ModifyFieldValueStruct mfvs = new ModifyFieldValueStruct();
                mfvs.ModifiedField = "PatientID";
                mfvs.ModifiedOldValue = PatientID;
                mfvs.ModifiedNewValue = newPatientStruct.PatientID;
                modifyField.Add(mfvs);
            }
            if (!PatientName.Equals(newPatientStruct.PatientName, StringComparison.CurrentCultureIgnoreCase))
            {
                ModifyFieldValueStruct mfvs = new ModifyFieldValueStruct();
                mfvs.ModifiedField = "PatientName";
                mfvs.ModifiedOldValue = PatientName;
                mfvs.ModifiedNewValue = newPatientStruct.PatientName;
                modifyField.Add(mfvs);
            }
            // DateTime.CompareTo compares ticks, so the same calendar day with a different time of
            // day counts as a change. Midnight against 08:00 on the same day adds a
            // PatientBirthDate entry.
            if (PatientBirthDate.CompareTo(newPatientStruct.PatientBirthDate) != 0)
            {
                ModifyFieldValueStruct mfvs = new ModifyFieldValueStruct();
                mfvs.ModifiedField = "PatientBirthDate";
                // The DateTime is boxed into ModifiedOldValue, so consumers must cast it back
                // before doing date arithmetic.
                mfvs.ModifiedOldValue = PatientBirthDate;
                mfvs.ModifiedNewValue = newPatientStruct.PatientBirthDate;
                modifyField.Add(mfvs);
            }
            // Sex, other IDs, other names, status, ethnic group and the text reserves follow the
            // same case-insensitive pattern as PatientID, and each needs a non-null current value.
            if (!PatientSex.Equals(newPatientStruct.PatientSex, StringComparison.CurrentCultureIgnoreCase))
            {
                ModifyFieldValueStruct mfvs = new ModifyFieldValueStruct();
                mfvs.ModifiedField = "PatientSex";
                mfvs.ModifiedOldValue = PatientSex;
                mfvs.ModifiedNewValue = newPatientStruct.PatientSex;
                modifyField.Add(mfvs);
            }
            if (!PatientOtherIDs.Equals(newPatientStruct.PatientOtherIDs, StringComparison.CurrentCultureIgnoreCase))
            {
                ModifyFieldValueStruct mfvs = new ModifyFieldValueStruct();
                mfvs.ModifiedField = "PatientOtherIDs";
                mfvs.ModifiedOldValue = PatientOtherIDs;
                mfvs.ModifiedNewValue = newPatientStruct.PatientOtherIDs;
                modifyField.Add(mfvs);
            }
            if (!PatientOtherNames.Equals(newPatientStruct.PatientOtherNames, StringComparison.CurrentCultureIgnoreCase))
            {
                ModifyFieldValueStruct mfvs = new ModifyFieldValueStruct();
                mfvs.ModifiedField = "PatientOtherNames";
                mfvs.ModifiedOldValue = PatientOtherNames;
                mfvs.ModifiedNewValue = newPatientStruct.PatientOtherNames;
                modifyField.Add(mfvs);
            }
            if (!PatientStatus.Equals(newPatientStruct.PatientStatus, StringComparison.CurrentCultureIgnoreCase))
            {
                ModifyFieldValueStruct mfvs = new ModifyFieldValueStruct();
                mfvs.ModifiedField = "PatientStatus";
                mfvs.ModifiedOldValue = PatientStatus;
                mfvs.ModifiedNewValue = newPatientStruct.PatientStatus;
                modifyField.Add(mfvs);
            }
            // Creation date uses the same tick comparison, so it is reported even when only the
            // time part differs.
            if (PatientCreateDate.CompareTo(newPatientStruct.PatientCreateDate) != 0)
            {
                ModifyFieldValueStruct mfvs = new ModifyFieldValueStruct();
                mfvs.ModifiedField = "PatientCreateDate";
                mfvs.ModifiedOldValue = PatientCreateDate;
                mfvs.ModifiedNewValue = newPatientStruct.PatientCreateDate;
                modifyField.Add(mfvs);
            }
            if (!PatientEthnicGroup.Equals(newPatientStruct.PatientEthnicGroup, StringComparison.CurrentCultureIgnoreCase))
            {
                ModifyFieldValueStruct mfvs = new ModifyFieldValueStruct();
                mfvs.ModifiedField = "PatientEthnicGroup";
                mfvs.ModifiedOldValue = PatientEthnicGroup;
                mfvs.ModifiedNewValue = newPatientStruct.PatientEthnicGroup;
                modifyField.Add(mfvs);
            }
            // The static string.Equals is used here, so a null on either side is compared rather
            // than dereferenced. Null against null is equal, while null against an empty string
            // counts as a change.
            if (!string.Equals(PatientComments, newPatientStruct.PatientComments, StringComparison.CurrentCultureIgnoreCase))
            {
                ModifyFieldValueStruct mfvs = new ModifyFieldValueStruct();
                mfvs.ModifiedField = "PatientComments";
                mfvs.ModifiedOldValue = PatientComments;
                mfvs.ModifiedNewValue = newPatientStruct.PatientComments;
                modifyField.Add(mfvs);
            }
            // The text flags "False" and "false" compare equal here, so only a real change of
            // value produces an entry.
            if (!PatientReserve1.Equals(newPatientStruct.PatientReserve1, StringComparison.CurrentCultureIgnoreCase))
            {
                ModifyFieldValueStruct mfvs = new ModifyFieldValueStruct();
                mfvs.ModifiedField = "PatientReserve1";
                mfvs.ModifiedOldValue = PatientReserve1;
                mfvs.ModifiedNewValue = newPatientStruct.PatientReserve1;
                modifyField.Add(mfvs);
            }
            if (!PatientReserve2.Equals(newPatientStruct.PatientReserve2, StringComparison.CurrentCultureIgnoreCase))
            {
                ModifyFieldValueStruct mfvs = new ModifyFieldValueStruct();
                mfvs.ModifiedField = "PatientReserve2";
                mfvs.ModifiedOldValue = PatientReserve2;
                mfvs.ModifiedNewValue = newPatientStruct.PatientReserve2;
                modifyField.Add(mfvs);
            }
            if (!PatientReserve3.Equals(newPatientStruct.PatientReserve3, StringComparison.CurrentCultureIgnoreCase))
            {
                ModifyFieldValueStruct mfvs = new ModifyFieldValueStruct();
                mfvs.ModifiedField = "PatientReserve3";
                mfvs.ModifiedOldValue = PatientReserve3;
                mfvs.ModifiedNewValue = newPatientStruct.PatientReserve3;
                modifyField.Add(mfvs);
            }
            if (!PatientReserve4.Equals(newPatientStruct.PatientReserve4, StringComparison.CurrentCultureIgnoreCase))
            {
                ModifyFieldValueStruct mfvs = new ModifyFieldValueStruct();
                mfvs.ModifiedField = "PatientReserve4";
                mfvs.ModifiedOldValue = PatientReserve4;
                mfvs.ModifiedNewValue = newPatientStruct.PatientReserve4;
                modifyField.Add(mfvs);
            }
            if (!PatientReserve5.Equals(newPatientStruct.PatientReserve5, StringComparison.CurrentCultureIgnoreCase))
            {
                ModifyFieldValueStruct mfvs = new ModifyFieldValueStruct();
                mfvs.ModifiedField = "PatientReserve5";
                mfvs.ModifiedOldValue = PatientReserve5;
                mfvs.ModifiedNewValue = newPatientStruct.PatientReserve5;
                modifyField.Add(mfvs);
            }
            // The long reserves use exact numeric inequality. 0 against 0 adds nothing; 0 against
            // 5 adds one entry holding boxed long values.
            if (PatientReserveInt1 != newPatientStruct.PatientReserveInt1)
            {
                ModifyFieldValueStruct mfvs = new ModifyFieldValueStruct();
                mfvs.ModifiedField = "PatientReserveInt1";
                mfvs.ModifiedOldValue = PatientReserveInt1;
                mfvs.ModifiedNewValue = newPatientStruct.PatientReserveInt1;
                modifyField.Add(mfvs);
            }
            if (PatientReserveInt2 != newPatientStruct.PatientReserveInt2)
            {
                ModifyFieldValueStruct mfvs = new ModifyFieldValueStruct();
                mfvs.ModifiedField = "PatientReserveInt2";
                mfvs.ModifiedOldValue = PatientReserveInt2;
                mfvs.ModifiedNewValue = newPatientStruct.PatientReserveInt2;
                modifyField.Add(mfvs);
            }
            if (PatientReserveInt3 != newPatientStruct.PatientReserveInt3)
            {
                ModifyFieldValueStruct mfvs = new ModifyFieldValueStruct();
                mfvs.ModifiedField = "PatientReserveInt3";
                mfvs.ModifiedOldValue = PatientReserveInt3;
                mfvs.ModifiedNewValue = newPatientStruct.PatientReserveInt3;
                modifyField.Add(mfvs);
            }
            // The boolean flag is compared directly, and the entry carries boxed bool values on
            // both sides.
            if (PatientExamed != newPatientStruct.PatientExamed)
            {
                ModifyFieldValueStruct mfvs = new ModifyFieldValueStruct();
                mfvs.ModifiedField = "PatientExamed";
                mfvs.ModifiedOldValue = PatientExamed;
                mfvs.ModifiedNewValue = newPatientStruct.PatientExamed;
                modifyField.Add(mfvs);
            }
            // Unlike the other strings, body part uses the string == operator, which is ordinal
            // and case-sensitive. "Chest" against "chest" adds an entry, and null against null
            // does not throw.
            if (PatientBodyPart != newPatientStruct.PatientBodyPart)
            {
                ModifyFieldValueStruct mfvs = new ModifyFieldValueStruct();
                mfvs.ModifiedField = "PatientBodyPart";
                mfvs.ModifiedOldValue = PatientBodyPart;
                mfvs.ModifiedNewValue = newPatientStruct.PatientBodyPart;
                modifyField.Add(mfvs);
            }
            // PatientPathName, PatientAutoNumber and PatientLastModifiedDate are not checked, so
            // differences in them never appear in the result.
            return modifyField;
        }

    }

    /// <summary>
    /// MWL查询时，返回的结果结构
    /// </summary>
    public class Struct_RemoteStudy
    {
        /// <summary>
        /// x 对应的患者ID m_patientID.
        /// </summary>
        private string m_patientID = string.Empty;
        /// <summary>
        /// X 获取或设置 患者标识
        /// </summary>
        public string PatientID
        {
            // All string properties in this class start as string.Empty and accept any value,
            // including null, without checks.
            get { return m_patientID; }
            set { m_patientID = value; }
        }

        /// <summary>
        /// x 对应的患者姓名 m_patientName.
        /// </summary>
        private string m_patientName = string.Empty;
        /// <summary>
        /// X 获取或设置 患者姓名
        /// </summary>
        public string PatientName
        {
            get
            {
                return m_patientName;
            }
            set
            {
                m_patientName = value;
            }
        }

        /// <summary>
        /// x 对应的患者性别 m_patientGender.
        /// </summary>
        private string m_patientGender = string.Empty;
        /// <summary>
        /// X 获取或设置 患者性别
        /// </summary>
        public string PatientGender
        {
            get
            {
                return m_patientGender;
            }
            set
            {
                m_patientGender = value;
            }
        }

        /// <summary>
        /// x 对应的BirthDate m_patientBirthDate.
        /// </summary>
        private DateTime m_patientBirthDate;
        /// <summary>
        /// X 获取或设置 患者出生日期
        /// </summary>
        public DateTime Birthday
        {
            // Exposed as Birthday although the backing field is m_patientBirthDate. With no
            // initializer, it reads DateTime.MinValue until set.
            get
            {
                return m_patientBirthDate;
            }
            set
            {
                m_patientBirthDate = value;
            }
        }

        /// <summary>
        /// x 对应的StudyAccessionNumber m_studyAccessionNumber.
        /// </summary>
        private string m_studyAccessionNumber = string.Empty;
        /// <summary>
        /// X 获取或设置 研究登记号
        /// </summary>
        public string StudyAccessionNumber
        {
            get { return m_studyAccessionNumber; }
            set { m_studyAccessionNumber = value; }
        }

        /// <summary>
        /// x 对应的StudyInstanceUID m_studyInstanceUID.
        /// </summary>
        private string m_studyInstanceUID = string.Empty;
        /// <summary>
        /// X 获取或设置 研究实例唯一标识符
        /// </summary>
        public string StudyInstanceUID
        {
            get { return m_studyInstanceUID; }
            set { m_studyInstanceUID = value; }
        }

        /// <summary>
        /// x 对应的Modality m_Modality.
        /// </summary>
        private string m_Modality = string.Empty;
        /// <summary>
        /// X 获取或设置 检查模式
        /// </summary>
        public string Modality
        {
            get { return m_Modality; }
            set { m_Modality = value; }
        }

        /// <summary>
        /// x 对应的StationAETitle m_StationAETitle.
        /// </summary>
        private string m_StationAETitle = string.Empty;
        /// <summary>
        /// X 获取或设置 执行检查的系统或设备的名称
        /// </summary>
        public string StationAETitle
        {
            get { return m_StationAETitle; }
            set { m_StationAETitle = value; }
        }

        /// <summary>
        /// x 对应的ProcedureStepStartDate m_ProcedureStepStartDate.
        /// </summary>
        private string m_ProcedureStepStartDate = string.Empty;
        /// <summary>
        /// X 获取或设置 Procedure Step Start Date
        /// </summary>
        public string ProcedureStepStartDate
        {
            // Start date and start time are separate strings in whatever format the caller
            // supplies. Nothing here parses them or combines them into a DateTime.
            get { return m_ProcedureStepStartDate; }
            set { m_ProcedureStepStartDate = value; }
        }

        /// <summary>
        /// x 对应的ProcedureStepStartTime m_ProcedureStepStartTime.
        /// </summary>
        private string m_ProcedureStepStartTime = string.Empty;
        /// <summary>
        /// X 获取或设置 Procedure Step Start Time
        /// </summary>
        public string ProcedureStepStartTime
        {
            get { return m_ProcedureStepStartTime; }
            set { m_ProcedureStepStartTime = value; }
        }

        /// <summary>
        /// x 对应的ProcedureStepStartDescription m_ProcedureStepStartDescription.
        /// </summary>
        private string m_ProcedureStepStartDescription = string.Empty;
        /// <summary>
        /// X 获取或设置 检查程序的步骤描述
        /// </summary>
        public string ProcedureStepStartDescription
        {
            get { return m_ProcedureStepStartDescription; }
            set { m_ProcedureStepStartDescription = value; }
        }

        /// <summary>
        /// x 对应的ProcedureStepStartID m_ProcedureStepStartID.
        /// </summary>
        private string m_ProcedureStepStartID = string.Empty;
        /// <summary>
        /// X 获取或设置 检查程序步骤的开始
        /// </summary>
        public string ProcedureStepStartID
        {
            get { return m_ProcedureStepStartID; }
            set { m_ProcedureStepStartID = value; }
        }

        /// <summary>
        /// x 对应的PerformingPhysicianName m_PerformingPhysicianName.
        /// </summary>
        private string m_PerformingPhysicianName = string.Empty;
        /// <summary>
        /// X 获取或设置 负责检查的医师姓名
        /// </summary>
        public string PerformingPhysicianName
        {
            get { return m_PerformingPhysicianName; }
            set { m_PerformingPhysicianName = value; }
        }

        /// <summary>
        /// x 对应的ReferringPhysicianName m_ReferringPhysicianName.
        /// </summary>
        private string m_ReferringPhysicianName = string.Empty;
        /// <summary>
        /// X 获取或设置 转诊医师姓名
        /// </summary>
        public string ReferringPhysicianName
        {
            get { return m_ReferringPhysicianName; }
            set { m_ReferringPhysicianName = value; }
        }

        /// <summary>
        /// x 对应的RequestedProcedureID m_RequestedProcedureID.
        /// </summary>
        private string m_RequestedProcedureID = string.Empty;
        /// <summary>
        /// X 获取或设置 申请检查的识别符
        /// </summary>
        public string RequestedProcedureID
        {
            get { return m_RequestedProcedureID; }
            set { m_RequestedProcedureID = value; }
        }

        /// <summary>
        /// x 对应的RequestedProcedureDescription m_RequestedProcedureDescription.
        /// </summary>
        private string m_RequestedProcedureDescription = string.Empty;
        /// <summary>
        /// X 获取或设置 申请检查的名称描述
        /// </summary>
        public string RequestedProcedureDescription
        {
            get { return m_RequestedProcedureDescription; }
            set { m_RequestedProcedureDescription = value; }
        }

        /// <summary>
        /// x 对应的CharacterSet m_CharacterSet.
        /// </summary>
        private string m_CharacterSet = string.Empty;
        /// <summary>
        /// X 获取或设置 获取或设置用于解释“特定字符“的字符集
        /// </summary>
        public string CharacterSet
        {
            // Stored only as text. This class applies no decoding to the other string fields based
            // on it.
            get { return m_CharacterSet; }
            set { m_CharacterSet = value; }
        }

        /// <summary>
        /// 以当前实例创建一个副本
        /// </summary>
        public Struct_RemoteStudy Clone()
        {
            // Unlike the other Clone methods, this one assigns through the public setters. Every
            // setter here just stores its value, so the result matches a direct copy of all 17
            // fields.
            Struct_RemoteStudy cloneObj = new Struct_RemoteStudy();
            cloneObj.PatientID = this.m_patientID;
            cloneObj.PatientName = this.m_patientName;
            cloneObj.PatientGender = this.m_patientGender;
            cloneObj.Birthday = this.m_patientBirthDate;           
            cloneObj.StudyAccessionNumber = this.m_studyAccessionNumber;
            cloneObj.StudyInstanceUID = this.m_studyInstanceUID;
            cloneObj.Modality = this.m_Modality;
            cloneObj.StationAETitle = this.m_StationAETitle;           
            cloneObj.ProcedureStepStartDate = this.m_ProcedureStepStartDate;
            cloneObj.ProcedureStepStartTime = this.m_ProcedureStepStartTime;
            cloneObj.ProcedureStepStartDescription=this.m_ProcedureStepStartDescription;
            cloneObj.ProcedureStepStartID=this.m_ProcedureStepStartID;
             cloneObj.PerformingPhysicianName=this.m_PerformingPhysicianName;
            cloneObj.ReferringPhysicianName=this.m_ReferringPhysicianName;
            cloneObj.RequestedProcedureID = this.m_RequestedProcedureID;
            cloneObj.RequestedProcedureDescription = this.m_RequestedProcedureDescription;
            cloneObj.CharacterSet = this.m_CharacterSet;
            return cloneObj;
        }
    }

    #endregion
}
