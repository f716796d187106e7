/*
 * Builds SQL WHERE fragments by string concatenation, maps rows from the patient, study, series,
 * image, backup and worklist tables onto the program's record types, and relays database-change
 * notices through static events. One value gives an equality test, and two values give an
 * inclusive range with reversed bounds swapped; string values get their single quotes doubled.
 * GetStruct chooses a row mapper by table name, and each mapper reads columns by position, so the
 * query filling the row must list columns in the order that mapper expects. Notify picks the event
 * from destination, object kind and mode. All state is static.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

using System.Data.OleDb;


using ALMEVIO.Basis;

namespace ALMEVIO.Operate
{
	/// <summary>
	/// 数据库操作公共类
	/// </summary>
	public static class Operator_BasicDatabase
	{
		// 临时状态
		private const string m_statusOriginal = "------";
		/// <summary>
		/// Read-only access to the constant placeholder status string, giving callers one shared
		/// value to compare against.
		/// </summary>
		public static string StatusOriginal
		{
			get
			{
				return m_statusOriginal;
			}
		}

		/// <summary>
		/// Every handler type below has the same signature: it receives the ArrayList the caller
		/// passed to Notify, by reference, so all subscribers of one notice see the same list
		/// object.
		/// </summary>
		public delegate void ChangeLocalPatientEventHandler(ArrayList notifyInfoList);
		public delegate void ChangeLocalStudyEventHandler(ArrayList notifyInfoList);
		public delegate void ChangeLocalSeriesEventHandler(ArrayList notifyInfoList);
		public delegate void ChangeLocalImageEventHandler(ArrayList notifyInfoList);
        public delegate void ChangeLocalWaitingPatientEventHandler(ArrayList notifyInfoList);
        public delegate void ChangeLocalWaitingStudyEventHandler(ArrayList notifyInfoList);
        public delegate void ChangeLocalRemoteStudyEventHandler(ArrayList notifyInfoList);
		public delegate void ChangeSearchPatientEventHandler(ArrayList notifyInfoList);
		public delegate void ChangeSearchStudyEventHandler(ArrayList notifyInfoList);
		public delegate void ChangeSearchSeriesEventHandler(ArrayList notifyInfoList);
		public delegate void ChangeSearchImageEventHandler(ArrayList notifyInfoList);

        public delegate void DeleteAllLocalPatientEventHandler(ArrayList notifyInfoList);
        public delegate void DeleteAllLocalStudyEventHandler(ArrayList notifyInfoList);

		/// <summary>
		/// The events are static, so subscriptions last for the life of the process. Each is raised
		/// only from Notify, and only when it has at least one subscriber; which one fires depends
		/// on the destination, object kind and mode handled there.
		/// </summary>
		public static event DeleteAllLocalPatientEventHandler DeleteAllLocalPatient;
		public static event DeleteAllLocalStudyEventHandler DeleteAllLocalStudy;
        public static event ChangeLocalPatientEventHandler ChangeLocalPatient;
        public static event ChangeLocalWaitingPatientEventHandler ChangeLocalWaitingPatient;
        public static event ChangeLocalWaitingStudyEventHandler ChangeLocalWaitingStudy;
		public static event ChangeLocalRemoteStudyEventHandler ChangeLocalRemoteStudy;
		public static event ChangeLocalStudyEventHandler ChangeLocalStudy;
		public static event ChangeLocalSeriesEventHandler ChangeLocalSeries;
		public static event ChangeLocalImageEventHandler ChangeLocalImage;
		public static event ChangeSearchPatientEventHandler ChangeSearchPatient;
		public static event ChangeSearchStudyEventHandler ChangeSearchStudy;
		public static event ChangeSearchSeriesEventHandler ChangeSearchSeries;
		public static event ChangeSearchImageEventHandler ChangeSearchImage;

		// 数据库锁
		public static Object m_databaseLock;

		// 静态构造方法
		static Operator_BasicDatabase()
		{
			// Created once, before any static member of the class is first used. It is public so
			// code elsewhere can lock on this single object; no method in this class locks on it.
			m_databaseLock = new Object();
		}

		#region 获取SQL Where语句

		/// <summary>
		/// 转义SQL字符串值中的单引号
		/// </summary>
		/// <param name="sValue">字段值</param>
		/// <returns></returns>
		private static string EscapeSQLString(string sValue)
		{
			// A null value passes through as null instead of throwing. String concatenation treats
			// it as empty, so the built test compares against an empty literal, e.g. Name = ''.
			if (null == sValue)
			{
				return sValue;
			}

			// Doubling each single quote keeps the value inside its quoted SQL literal: O'Neil
			// becomes O''Neil, so the built text reads Name = 'O''Neil'. Field names and the link
			// word are not passed through here.
			return sValue.Replace("'", "''");
		}

		/// <summary>
		/// 获取字段值查询的SQL Where语句
		/// </summary>
		/// <param name="sFieldName">字段名称</param>
		/// <param name="szaValue">字段值列表</param>
		/// <param name="szLinkType">字段查询方式(and/or)</param>
		/// <returns></returns>
		public static string GetSQLWhereSentence(string sFieldName, List<string> szaValue, string szLinkType)
		{
			// Each value becomes its own parenthesised equality test; the tests are joined by
			// szLinkType and wrapped in one outer pair of parentheses. Trace with field PatientID,
			// values A and B, link OR: start with " ( ", add " ( PatientID = 'A') ", add OR, add "
			// ( PatientID = 'B') ", then " ) ", giving  (  ( PatientID = 'A') OR ( PatientID =
			// 'B')  ) .
			string SQLSentence = string.Empty;
			SQLSentence += " ( ";
			for (int i = 0; i < szaValue.Count; i++)
			{
				SQLSentence = SQLSentence + " ( " + sFieldName + " = '" + EscapeSQLString(szaValue[i]) + "') ";
				// The link word goes only between items, never after the last one. It is appended
				// bare, and the spaces around it come from the neighbouring pieces, so passing
				// just AND or OR is enough. An empty list yields the outer parentheses with
				// nothing inside.
				if (i < szaValue.Count - 1)
				{
					SQLSentence += szLinkType;
				}
			}
			SQLSentence += " ) ";

			return SQLSentence;
		}
		/// <summary>
		/// Integer-list variant of the same pattern: numbers are written unquoted and not escaped,
		/// e.g. field Id, values 3 and 7, link AND give  (  ( Id = 3) AND ( Id = 7)  ) .
		/// </summary>
		public static string GetSQLWhereSentence(string sFieldName, List<int> nValueList, string szLinkType)
		{
			string SQLSentence = string.Empty;
			SQLSentence += " ( ";
			for (int i = 0; i < nValueList.Count; i++)
			{
				SQLSentence = SQLSentence + " ( " + sFieldName + " = " + nValueList[i] + ") ";
				if (i < nValueList.Count - 1)
				{
					SQLSentence += szLinkType;
				}
			}
			SQLSentence += " ) ";

			return SQLSentence;
		}
		/// <summary>
		/// Dispatches on the runtime type name. Only bool, int, float, double, long and DateTime
		/// are handled. Any other type, such as string, falls through and returns an empty
		/// string. A null value throws at GetType.
		/// </summary>
		public static string GetSQLWhereSentence(string sFieldName, object ojFieldValue)
		{
			// 返回的SQL语句
			string SQLSentence = string.Empty;

			// 为不同类型的参数重载
			switch (ojFieldValue.GetType().ToString())
			{
				// bool
				case "System.Boolean":
					// Each case unboxes with the cast that matches the type name just tested, so
					// the cast inside a case cannot fail.
					SQLSentence = GetBoolSQLWhereSentence(sFieldName, (bool)ojFieldValue);
					break;

				// int
				case "System.Int32":
					// The int, long and float cases each call the single-value helper of the same
					// name; the range overload further down reuses those names with two values.
					SQLSentence = GetIntSQLWhereSentence(sFieldName, (int)ojFieldValue);
					break;

				// float
				case "System.Single":
					SQLSentence = GetFloatSQLWhereSentence(sFieldName, (float)ojFieldValue);
					break;

				// double
				case "System.Double":
					// Double has no helper and is written inline with a point as the decimal
					// separator, as the float helper does, e.g. 2.5 gives Field = 2.5.
					SQLSentence = sFieldName + " = " + ((double)ojFieldValue).ToString(System.Globalization.CultureInfo.InvariantCulture);
					break;

				// Long
				case "System.Int64":
					SQLSentence = GetLongSQLWhereSentence(sFieldName, (Int64)ojFieldValue);
					break;

				// DateTime
				case "System.DateTime":
					// A DateTime becomes a #-delimited literal built by GetDTSQLWhereSentence.
					SQLSentence = GetDTSQLWhereSentence(sFieldName, (DateTime)ojFieldValue);
					break;
			}

			// The result is still empty here when the runtime type matched no case.
			return SQLSentence;
		}

		/// <summary>
		/// 获取字符型字段值查询的Where语句
		/// </summary>
		/// <param name="sFieldName">字段名称</param>
		/// <param name="sFieldValue">字段值</param>
		/// <param name="bVague">模糊匹配(true/false)</param>
		/// <returns></returns>
		public static string GetStringSQLWhereSentence(string sFieldName, string sFieldValue, bool bVague)
		{
			// 返回的SQL语句
			string SQLSentence = string.Empty;

			// Vague matching puts % on both sides of the escaped value, so a match can fall
			// anywhere in the column: value ab gives Name LIKE '%ab%' . Only quotes are escaped,
			// so % and _ typed into the value keep their LIKE meaning.
			if (bVague)	// 模糊匹配
			{
				SQLSentence += sFieldName + " LIKE '%" + EscapeSQLString(sFieldValue) + "%' ";
			}
			else		// 精确匹配
			{
				// Exact matching quotes the escaped value, e.g. value M gives Sex = 'M'.
				SQLSentence += sFieldName + " = '" + EscapeSQLString(sFieldValue) + "'";
			}

			return SQLSentence;
		}

		/// <summary>
		/// 获取布尔型字段值查询的Where语句
		/// </summary>
		/// <param name="sFieldName">字段名称</param>
		/// <param name="bFieldValue">字段值(true/false)</param>
		/// <returns></returns>
		private static string GetBoolSQLWhereSentence(string sFieldName, bool bFieldValue)
		{
			// 返回的SQL语句
			string SQLSentence = string.Empty;

			// true gives Field = 1 and false gives Field = 0, so the column is compared with
			// numbers, not with a true or false keyword.
			if (bFieldValue)
			{
				SQLSentence = sFieldName + " = 1";
			}
			else
			{
				SQLSentence = sFieldName + " = 0";
			}

			return SQLSentence;
		}

		/// <summary>
		/// 获取整型字段值查询的Where语句
		/// </summary>
		/// <param name="sFieldName">字段名称</param>
		/// <param name="nFieldValue">字段值</param>
		/// <returns></returns>
		private static string GetIntSQLWhereSentence(string sFieldName, int nFieldValue)
		{
			// 返回的SQL语句
			string SQLSentence = string.Empty;
			// Integers need no quoting; e.g. 42 gives Field = 42.
			SQLSentence = sFieldName + " = " + nFieldValue.ToString();

			return SQLSentence;
		}

		/// <summary>
		/// 获取浮点型字段值查询的Where语句
		/// </summary>
		/// <param name="sFieldName">字段名称</param>
		/// <param name="fFieldValue">字段值</param>
		/// <returns></returns>
		private static string GetFloatSQLWhereSentence(string sFieldName, float fFieldValue)
		{
			// 返回的SQL语句
			string SQLSentence = string.Empty;
			// The float is written with a point as the decimal separator, as SQL takes it.
			SQLSentence = sFieldName + " = " + fFieldValue.ToString(System.Globalization.CultureInfo.InvariantCulture);

			return SQLSentence;
		}

		/// <summary>
		/// 获取长整型字段值查询的Where语句
		/// </summary>
		/// <param name="sFieldName">字段名称</param>
		/// <param name="lFieldValue">字段值</param>
		/// <returns></returns>
		private static string GetLongSQLWhereSentence(string sFieldName, Int64 lFieldValue)
		{
			// 返回的SQL语句
			string SQLSentence = string.Empty;
			// This has the same form as the int helper, with a separate Int64 parameter so values
			// beyond the int range print in full.
			SQLSentence = sFieldName + " = " + lFieldValue.ToString();

			return SQLSentence;
		}

		/// <summary>
		/// 获取日期时间型字段值查询的Where语句
		/// </summary>
		/// <param name="sFieldName">字段名称</param>
		/// <param name="dtFieldValue">字段值</param>
		/// <returns></returns>
		private static string GetDTSQLWhereSentence(string sFieldName, DateTime dtFieldValue)
		{
			// 返回的SQL语句
			string SQLSentence = string.Empty;
			string sDTValue = string.Empty;
			// The value is written as year-month-day, then hours:minutes:seconds on a 24-hour
			// clock. Milliseconds are not written, so the equality matches only stored values with
			// no fraction of a second.
			sDTValue = dtFieldValue.ToString("yyyy-MM-dd HH:mm:ss");
			// The # signs delimit the text as a date literal instead of a quoted string.
			SQLSentence = sFieldName + " = #" + sDTValue + "#";

			return SQLSentence;
		}

		/// <summary>
		/// 获取范围型字段值查询的Where语句
		/// </summary>
		/// <param name="sFieldName">字段名称</param>
		/// <param name="ojBeginFieldValue">字段起始值</param>
		/// <param name="ojEndFieldValue">字段结束值</param>
		/// <returns></returns>
		public static string GetSQLWhereSentence(string sFieldName, object ojBeginFieldValue, object ojEndFieldValue)
		{
			// 返回的SQL语句
			string SQLSentence = string.Empty;
			
			// 为不同类型的参数重载
			switch (ojBeginFieldValue.GetType().ToString())
			{
				// int
				case "System.Int32":
					// Dispatch uses only the begin value's type, and the end value is cast to that
					// same type. The two arguments must therefore share a type, or the cast throws
					// InvalidCastException. Bool and double have no range case, so the result
					// stays empty; a null begin value throws at GetType.
					SQLSentence = GetIntSQLWhereSentence(sFieldName, (int)ojBeginFieldValue, (int)ojEndFieldValue);
					break;

				// float
				case "System.Single":
					SQLSentence = GetFloatSQLWhereSentence(sFieldName, (float)ojBeginFieldValue, (float)ojEndFieldValue);
					break;

				// Long
				case "System.Int64":
					SQLSentence = GetLongSQLWhereSentence(sFieldName, (Int64)ojBeginFieldValue, (Int64)ojEndFieldValue);
					break;

				// DateTime
				case "System.DateTime":
					SQLSentence = GetDTSQLWhereSentence(sFieldName, (DateTime)ojBeginFieldValue, (DateTime)ojEndFieldValue);
					break;
			}

			return SQLSentence;
		}

		/// <summary>
		/// 获取整型范围型字段值查询的Where语句
		/// </summary>
		/// <param name="sFieldName">字段名称</param>
		/// <param name="nBeginFieldValue">起始字段值</param>
		/// <param name="nEndFieldValue">终止字段值</param>
		/// <returns></returns>
		private static string GetIntSQLWhereSentence(string sFieldName, int nBeginFieldValue, int nEndFieldValue)
		{
			// 返回的SQL语句
			string SQLSentence = string.Empty;

			// 交换起始值和终止值
			int nTempValue = 0;


			// Equal bounds collapse to a plain equality, e.g. 5 and 5 give Field = 5.
			if (nBeginFieldValue == nEndFieldValue)
			{
				SQLSentence = sFieldName + " = " + nBeginFieldValue.ToString();
			}
			else
			{
				// Reversed bounds are swapped first, so the caller need not order them: begin 10
				// and end 3 give Field >= 3 AND Field <= 10.
				if (nBeginFieldValue > nEndFieldValue)
				{
					nTempValue = nEndFieldValue;
					nEndFieldValue = nBeginFieldValue;
					nBeginFieldValue = nTempValue;
				}

				// Both comparisons are inclusive. The two halves are joined by a bare AND without
				// parentheses, so combining this fragment with OR needs outer parentheses around
				// it.
				SQLSentence = sFieldName + " >= " + nBeginFieldValue.ToString() + " AND " + sFieldName + " <= " + nEndFieldValue.ToString();
			}

			return SQLSentence;
		}

		/// <summary>
		/// 获取浮点型范围型字段值查询的Where语句
		/// </summary>
		/// <param name="sFieldName">字段名称</param>
		/// <param name="fBeginFieldValue">起始字段值</param>
		/// <param name="fEndFieldValue">终止字段值</param>
		/// <returns></returns>
		private static string GetFloatSQLWhereSentence(string sFieldName, float fBeginFieldValue, float fEndFieldValue)
		{
			// 返回的SQL语句
			string SQLSentence = string.Empty;

			// 交换起始值和终止值
			float fTempValue = 0;


			// Same rules as the integer range: equal bounds give an equality test, reversed bounds
			// are swapped, and both ends are inclusive. Values are written with a point.
			if (fBeginFieldValue == fEndFieldValue)
			{
				SQLSentence = sFieldName + " = " + fBeginFieldValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
			}
			else
			{
				if (fBeginFieldValue > fEndFieldValue)
				{
					fTempValue = fEndFieldValue;
					fEndFieldValue = fBeginFieldValue;
					fBeginFieldValue = fTempValue;
				}

				SQLSentence = sFieldName + " >= " + fBeginFieldValue.ToString(System.Globalization.CultureInfo.InvariantCulture) + " AND " + sFieldName + " <= " + fEndFieldValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
			}

			return SQLSentence;
		}

		/// <summary>
		/// 获取长整型范围型字段值查询的Where语句
		/// </summary>
		/// <param name="sFieldName">字段名称</param>
		/// <param name="lBeginFieldValue">起始字段值</param>
		/// <param name="lEndFieldValue">终止字段值</param>
		/// <returns></returns>
		private static string GetLongSQLWhereSentence(string sFieldName, Int64 lBeginFieldValue, Int64 lEndFieldValue)
		{
			// 返回的SQL语句
			string SQLSentence = string.Empty;

			// 交换起始值和终止值
			Int64 lTempValue = 0;


			// The long range follows the same equality-or-swapped-range rule as the int version,
			// over the full Int64 range.
			if (lBeginFieldValue == lEndFieldValue)
			{
				SQLSentence = sFieldName + " = " + lBeginFieldValue.ToString();
			}
			else
			{
				if (lBeginFieldValue > lEndFieldValue)
				{
					lTempValue = lEndFieldValue;
					lEndFieldValue = lBeginFieldValue;
					lBeginFieldValue = lTempValue;
				}

				SQLSentence = sFieldName + " >= " + lBeginFieldValue.ToString() + " AND " + sFieldName + " <= " + lEndFieldValue.ToString();
			}

			return SQLSentence;
		}

		/// <summary>
		/// 获取日期时间范围型字段值查询的Where语句
		/// </summary>
		/// <param name="sFieldName">字段名称</param>
		/// <param name="dtBeginFieldValue">起始字段值</param>
		/// <param name="dtEndFieldValue">终止字段值</param>
		/// <returns></returns>
		private static string GetDTSQLWhereSentence(string sFieldName, DateTime dtBeginFieldValue, DateTime dtEndFieldValue)
		{
			// 返回的SQL语句
			string SQLSentence = string.Empty;

			// 交换起始值和终止值
			DateTime dtTempValue = new DateTime();


			// Equal instants give an equality on one # literal. Otherwise the earlier instant
			// becomes the lower bound, and both bounds use the same seconds-precision format as
			// the single-value helper.
			if (dtBeginFieldValue == dtEndFieldValue)
			{
				SQLSentence = sFieldName + " = #" + dtBeginFieldValue.ToString("yyyy-MM-dd HH:mm:ss") + "#";
			}
			else
			{
				if (dtBeginFieldValue > dtEndFieldValue)
				{
					dtTempValue = dtEndFieldValue;
					dtEndFieldValue = dtBeginFieldValue;
					dtBeginFieldValue = dtTempValue;
				}

				// Both bounds are inclusive, so a range whose end is a midnight instant includes
				// that instant but no later time on that day.
				SQLSentence = sFieldName + " >= #" + dtBeginFieldValue.ToString("yyyy-MM-dd HH:mm:ss") + "# AND "
																							 + sFieldName + " <= #" + dtEndFieldValue.ToString("yyyy-MM-dd HH:mm:ss") + "#";
			}

			return SQLSentence;
		}

		#endregion

		#region 字段值按结构体转换
		/// <summary>
		/// 字段值按结构体转换
		/// </summary>
		/// <param name="table"></param>
		/// <param name="dataRow"></param>
		/// <returns></returns>
		public static object GetStruct(string table, DataRow dataRow)
		{
			Object obj = null;
			// The table name must match a case exactly, including letter case; any other name
			// returns null. Each case returns a different record type as object, so the caller
			// casts to the type that mapper builds. StudyInfo, ExamedStudyInfo and
			// WaitingStudyInfo all give Struct_Study, each filled from its own column layout.
			switch (table)
			{
				case "PTBackupInfo":
					obj = GetPatientBackupStruct(dataRow);
					break;
				case "PatientInfo":
					obj = GetPatientStruct(dataRow);
					break;
				case "StudyInfo":
					obj = GetStudyStruct(dataRow);
					break;
				case "SeriesInfo":
					obj = GetSeriesStruct(dataRow);
					break;
				case "ImageInfo":
					obj = GetImageStruct(dataRow);
					break;
				case "ExamedStudyInfo":
					obj = GetExamedStudyStruct(dataRow);
					break;
				case "WaitingStudyInfo":
					obj = GetWaitingStudyStruct(dataRow);
					break;
				case "WorkListInfo":
					obj = GetRemoteStudyStruct(dataRow);
					break;
				default:
					break;
			}
			return obj;
		}

		/// <summary>
		/// 获取症患备份信息
		/// </summary>
		/// <param name="dataRow">DataRow</param>
		/// <returns>症患备份编号+信息</returns>
		private static Struct_BackupPatient GetPatientBackupStruct(DataRow dataRow)
		{
			// Reads 22 columns by position. Only columns 11 and 12 are checked for DBNull; a
			// DBNull in any other column makes its cast throw InvalidCastException, so those
			// columns must hold values.
			Struct_BackupPatient myPatient = new Struct_BackupPatient();

			#region MyRegion
			myPatient.PatientID = (string)dataRow[0];
			myPatient.PatientAutoNumber = (int)dataRow[1];
			myPatient.PatientName = (string)dataRow[2];
			myPatient.PatientBirthDate = (DateTime)dataRow[3];
			myPatient.PatientSex = (string)dataRow[4];
			myPatient.PatientOtherIDs = (string)dataRow[5];
			myPatient.PatientOtherNames = (string)dataRow[6];
			myPatient.PatientPathName = (string)dataRow[7];
			myPatient.PatientStatus = (string)dataRow[8];
			myPatient.PatientCreateDate = (DateTime)dataRow[9];
			myPatient.PatientEthnicGroup = (string)dataRow[10];
			if (dataRow[11] == System.DBNull.Value)
			{
				myPatient.PatientComments = String.Empty;
			}
			else
			{
				myPatient.PatientComments = (string)dataRow[11];
			}
			if (dataRow[12] == System.DBNull.Value)
			{
				myPatient.PatientModifyMemo = String.Empty;
			}
			else
			{
				myPatient.PatientModifyMemo = (string)dataRow[12];
			}
			// Column 13 is unboxed as bool, so it must come back as a Boolean and not as a number.
			myPatient.PatientIsDeleted = (bool)dataRow[13];
			myPatient.PatientReserve1 = (string)dataRow[14];
			myPatient.PatientReserve2 = (string)dataRow[15];
			myPatient.PatientReserve3 = (string)dataRow[16];
			myPatient.PatientReserve4 = (string)dataRow[17];
			myPatient.PatientReserve5 = (string)dataRow[18];
			myPatient.PatientReserveInt1 = (int)dataRow[19];
			myPatient.PatientReserveInt2 = (int)dataRow[20];
			myPatient.PatientReserveInt3 = (int)dataRow[21];
			#endregion

			return myPatient;
		}

		/// <summary>
		/// 获取症患信息
		/// </summary>
		/// <param name="dataRow">DataRow</param>
		/// <returns>症患编号+信息</returns>
		private static Struct_Patient GetPatientStruct(DataRow dataRow)
		{
			// Reads 23 columns by position, each guarded for DBNull. An empty text column becomes
			// an empty string, an empty date DateTime.MinValue, an empty integer 0, and an empty
			// flag in column 21 false. Unlike the backup mapper, column 12 here is a last-modified
			// date, not a memo.
			Struct_Patient myPatient = new Struct_Patient();

			#region MyRegion
			if (dataRow[0] == System.DBNull.Value)
			{
				myPatient.PatientID = string.Empty;
			}
			else
			{
				myPatient.PatientID = (string)dataRow[0];
			}
			if (dataRow[1] == System.DBNull.Value)
			{
				myPatient.PatientAutoNumber = 0;
			}
			else
			{
				myPatient.PatientAutoNumber = (int)dataRow[1];
			}

			if (dataRow[2] == System.DBNull.Value)
			{
				myPatient.PatientName = string.Empty;
			}
			else
			{
				myPatient.PatientName = (string)dataRow[2];
			}

			if (dataRow[3] == System.DBNull.Value)
			{
				// DateTime.MinValue stands in for no date, so code testing for an empty birth date
				// compares against it.
				myPatient.PatientBirthDate = DateTime.MinValue;
			}
			else
			{
				myPatient.PatientBirthDate = (DateTime)dataRow[3];
			}

			if (dataRow[4] == System.DBNull.Value)
			{
				myPatient.PatientSex = string.Empty;
			}
			else
			{
				myPatient.PatientSex = (string)dataRow[4];
			}

			if (dataRow[5] == System.DBNull.Value)
			{
				myPatient.PatientOtherIDs = string.Empty;
			}
			else
			{
				myPatient.PatientOtherIDs = (string)dataRow[5];
			}

			if (dataRow[6] == System.DBNull.Value)
			{
				myPatient.PatientOtherNames = string.Empty;
			}
			else
			{
				myPatient.PatientOtherNames = (string)dataRow[6];
			}

			if (dataRow[7] == System.DBNull.Value)
			{
				myPatient.PatientPathName = string.Empty;
			}
			else
			{
				myPatient.PatientPathName = (string)dataRow[7];
			}

			if (dataRow[8] == System.DBNull.Value)
			{
				myPatient.PatientStatus = string.Empty;
			}
			else
			{
				myPatient.PatientStatus = (string)dataRow[8];
			}

			if (dataRow[9] == System.DBNull.Value)
			{
				myPatient.PatientCreateDate = DateTime.MinValue;
			}
			else
			{
				myPatient.PatientCreateDate = (DateTime)dataRow[9];
			}

			if (dataRow[10] == System.DBNull.Value)
			{
				myPatient.PatientEthnicGroup = string.Empty;
			}
			else
			{
				myPatient.PatientEthnicGroup = (string)dataRow[10];
			}

			if (dataRow[11] == System.DBNull.Value)
			{
				myPatient.PatientComments = string.Empty;
			}
			else
			{
				myPatient.PatientComments = (string)dataRow[11];
			}

			if (dataRow[12] == System.DBNull.Value)
			{
				myPatient.PatientLastModifiedDate = DateTime.MinValue;
			}
			else
			{
				myPatient.PatientLastModifiedDate = (DateTime)dataRow[12];
			}

			//PatientReserve1为症患已查询标志
			if (dataRow[13] == System.DBNull.Value)
			{
				// An empty value here defaults to the text False rather than an empty string;
				// column 14 gets the same default.
				myPatient.PatientReserve1 = "False";
			}
			else
			{
				myPatient.PatientReserve1 = (string)dataRow[13];
			}

			if (dataRow[14] == System.DBNull.Value)
			{
				myPatient.PatientReserve2 = "False";
			}
			else
			{
				myPatient.PatientReserve2 = (string)dataRow[14];
			}

			if (dataRow[15] == System.DBNull.Value)
			{
				myPatient.PatientReserve3 = string.Empty;
			}
			else
			{
				myPatient.PatientReserve3 = (string)dataRow[15];
			}

			if (dataRow[16] == System.DBNull.Value)
			{
				myPatient.PatientReserve4 = string.Empty;
			}
			else
			{
				myPatient.PatientReserve4 = (string)dataRow[16];
			}

			if (dataRow[17] == System.DBNull.Value)
			{
				myPatient.PatientReserve5 = string.Empty;
			}
			else
			{
				myPatient.PatientReserve5 = (string)dataRow[17];
			}

			if (dataRow[18] == System.DBNull.Value)
			{
				myPatient.PatientReserveInt1 = 0;
			}
			else
			{
				// The reserve integer columns are unboxed, so non-null values must be stored as
				// Int32.
				myPatient.PatientReserveInt1 = (Int32)dataRow[18];
			}

			if (dataRow[19] == System.DBNull.Value)
			{
				myPatient.PatientReserveInt2 = 0;
			}
			else
			{
				myPatient.PatientReserveInt2 = (Int32)dataRow[19];
			}

			if (dataRow[20] == System.DBNull.Value)
			{
				myPatient.PatientReserveInt3 = 0;
			}
			else
			{
				myPatient.PatientReserveInt3 = (Int32)dataRow[20];
			}
			if (dataRow[21] == System.DBNull.Value)
			{
				myPatient.PatientExamed = false;
			}
			else
			{
				myPatient.PatientExamed = (Boolean)dataRow[21];
			}

            if (dataRow[22] == System.DBNull.Value)
            {
                myPatient.PatientBodyPart = string.Empty;
            }
            else
            {
                // Column 22 is the last one read, so the query must return at least 23 columns, or
                // the indexer throws.
                myPatient.PatientBodyPart = (string)dataRow[22];
            }

			#endregion

			return myPatient;
		}
		/// <summary>
		/// 获取检查信息
		/// </summary>
		/// <param name="row">DataRow</param>
		/// <returns>检查编号+信息</returns>
		private static Struct_Study GetStudyStruct(DataRow row)
		{
			// Columns 0 to 9 carry patient fields, and all of them are guarded for DBNull. From
			// column 10 on come the study fields, most of them cast directly, so only the four
			// guarded ones may be null.
			Struct_Study study = new Struct_Study();

			#region MyRegion


			if (row[0] == System.DBNull.Value)
			{
				study.PatientAutoNumber = 0;
			}
			else
			{
				study.PatientAutoNumber = (int)row[0];
			}

			if (row[1] == System.DBNull.Value)
			{
				study.PatientID = string.Empty;
			}
			else
			{
				study.PatientID = (string)row[1];
			}

			if (row[2] == System.DBNull.Value)
			{
				study.PatientName = string.Empty;
			}
			else
			{
				study.PatientName = (string)row[2];
			}

			if (row[3] == System.DBNull.Value)
			{
				study.PatientBirthDate = DateTime.MinValue;
			}
			else
			{
				study.PatientBirthDate = (DateTime)row[3];
			}

			if (row[4] == System.DBNull.Value)
			{
				study.PatientSex = string.Empty;
			}
			else
			{
				study.PatientSex = (string)row[4];
			}

			if (row[5] == System.DBNull.Value)
			{
				study.PatientOtherIDs = string.Empty;
			}
			else
			{
				// ToString on a non-null value gives its text even when the column is not a string
				// type; the outer cast adds nothing further.
				study.PatientOtherIDs = (string)row[5].ToString();
			}

			if (row[6] == System.DBNull.Value)
			{
				study.PatientOtherNames = string.Empty;
			}
			else
			{
				study.PatientOtherNames = (string)row[6].ToString();
			}

			if (row[7] == System.DBNull.Value)
			{
				study.PatientEthnicGroup = string.Empty;
			}
			else
			{
				study.PatientEthnicGroup = (string)row[7].ToString();
			}

			if (row[8] == System.DBNull.Value)
			{
				study.PatientComments = string.Empty;
			}
			else
			{
				study.PatientComments = (string)row[8].ToString();
			}

			if (row[9] == System.DBNull.Value)
			{
				study.PatientLastModifyDate = DateTime.MinValue;
			}
			else
			{
				study.PatientLastModifyDate = (DateTime)row[9];
			}
			// From here the casts are unguarded. StudyInstanceUID and every later column except
			// 19, 20, 25 and 26 must be non-null and of exactly the type cast to.
			study.StudyInstanceUID = (string)row[10];
			study.StudyPatientID = (string)row[11];
			study.StudyID = (string)row[12];
			study.StudyPathName = (string)row[13];
			study.StudyDateTime = (DateTime)row[14];
			study.StudyStatus = (string)row[15];
			// The send, backup and reserve 6 to 8 fields have no column in this layout and are set
			// to empty strings; GetExamedStudyStruct fills them from columns 27 to 33.
			study.StudySend1 = string.Empty;
			study.StudySend2 = string.Empty;
			study.StudySend3 = string.Empty;
			study.StudyBackUp = string.Empty;
			study.StudyReferringPhysicianName = (string)row[16];
			study.StudyReferringPhysicianID = (string)row[17];
			study.StudyAccessionNumber = (string)row[18];
			// DBNull.Value.Equals(x) is true only for the DBNull instance, the same test as the ==
			// comparisons used elsewhere in these mappers.
			if (System.DBNull.Value.Equals(row[19]))
			{
				study.StudyDescription = string.Empty;
			}
			else
			{
				study.StudyDescription = (string)row[19];
			}
			if (System.DBNull.Value.Equals(row[20]))
			{
				study.StudyAdmitDiagnoseDescription = string.Empty;
			}
			else
			{
				study.StudyAdmitDiagnoseDescription = (string)row[20];
			}

			study.StudyPatientSize = (string)row[21];
			study.StudyPatientWeight = (string)row[22];
			study.StudyOccupation = (string)row[23];
			study.StudyPatientTelephoneNumber = (string)row[24];
			if (System.DBNull.Value.Equals(row[25]))
			{
				study.StudyAdditionalPatientHistory = string.Empty;
			}
			else
			{
				study.StudyAdditionalPatientHistory = (string)row[25];
			}
			if (System.DBNull.Value.Equals(row[26]))
			{
				study.StudyPatientAddress = string.Empty;
			}
			else
			{
				study.StudyPatientAddress = (string)row[26];
			}
			// DAP and exam time are unboxed as double, so those columns must be double-typed and
			// non-null.
			study.StudyDAP = (double)row[27];
			study.StudyExamTime = (double)row[28];
			study.StudyReserve1 = (string)row[29];
			study.StudyReserve2 = (string)row[30];
			study.StudyReserve3 = (string)row[31];
			study.StudyReserve4 = (string)row[32];
			study.StudyReserve5 = (string)row[33];
			study.StudyReserve6 = string.Empty;
			study.StudyReserve7 = string.Empty;
			study.StudyReserve8 = string.Empty;
			study.StudyReserveInt1 = (int)row[34];
			study.StudyReserveInt2 = (int)row[35];
			// Column 36 is the last one read, so this layout spans 37 columns.
			study.StudyMaxImageNumber = (int)row[36];
			#endregion

			return study;
		}

		/// <summary>
		/// Layout for ExamedStudyInfo: study columns come first at 0 to 33, and patient columns
		/// follow at 34 to 43, the reverse of GetStudyStruct. Most text columns go through
		/// ToString, which turns DBNull into an empty string, so they accept nulls. The casts of
		/// columns 4, 17, 18 and 24 to 26 need non-null values of the exact type.
		/// </summary>
		private static Struct_Study GetExamedStudyStruct(DataRow row)
		{
			Struct_Study study = new Struct_Study();

			study.StudyInstanceUID = row[0].ToString();
			study.StudyPatientID = row[1].ToString();
			study.StudyID = row[2].ToString();
			study.StudyPathName = row[3].ToString();
			study.StudyDateTime = (DateTime)row[4];
			study.StudyStatus = row[5].ToString();
			study.StudyReferringPhysicianName = row[6].ToString();
			study.StudyReferringPhysicianID = row[7].ToString();
			study.StudyAccessionNumber = row[8].ToString();
			if (System.DBNull.Value.Equals(row[9]))
			{
				study.StudyDescription = string.Empty;
			}
			else
			{
				study.StudyDescription = row[9].ToString();
			}
			if (System.DBNull.Value.Equals(row[10]))
			{
				study.StudyAdmitDiagnoseDescription = string.Empty;
			}
			else
			{
				study.StudyAdmitDiagnoseDescription = row[10].ToString();
			}
			study.StudyPatientSize = row[11].ToString();
			study.StudyPatientWeight = row[12].ToString();
			study.StudyOccupation = row[13].ToString();
			study.StudyPatientTelephoneNumber = row[14].ToString();
			if (System.DBNull.Value.Equals(row[15]))
			{
				study.StudyAdditionalPatientHistory = string.Empty;
			}
			else
			{
				study.StudyAdditionalPatientHistory = row[15].ToString();
			}
			if (System.DBNull.Value.Equals(row[16]))
			{
				study.StudyPatientAddress = string.Empty;
			}
			else
			{
				study.StudyPatientAddress = row[16].ToString();
			}
			study.StudyDAP = (double)row[17];
			study.StudyExamTime = (double)row[18];
			study.StudyReserve1 = row[19].ToString();
			study.StudyReserve2 = row[20].ToString();
			study.StudyReserve3 = row[21].ToString();
			study.StudyReserve4 = row[22].ToString();
			study.StudyReserve5 = row[23].ToString();
			study.StudyReserveInt1 = (int)row[24];
			study.StudyReserveInt2 = (int)row[25];
			study.StudyMaxImageNumber = (int)row[26];
			// Columns 27 to 33 carry the send, backup and reserve 6 to 8 fields that the other
			// study layouts do not have.
			study.StudySend1 = row[27].ToString();
			study.StudySend2 = row[28].ToString();
			study.StudySend3 = row[29].ToString();
			study.StudyBackUp = row[30].ToString();
			study.StudyReserve6 = row[31].ToString();
			study.StudyReserve7 = row[32].ToString();
			study.StudyReserve8 = row[33].ToString();

			// Patient fields start at column 34 and are guarded as in GetPatientStruct; this
			// layout reads 44 columns in total.
			if (row[34] == System.DBNull.Value)
			{
				study.PatientAutoNumber = 0;
			}
			else
			{
				study.PatientAutoNumber = (int)row[34];
			}

			if (row[35] == System.DBNull.Value)
			{
				study.PatientID = string.Empty;
			}
			else
			{
				study.PatientID = (string)row[35];
			}

			if (row[36] == System.DBNull.Value)
			{
				study.PatientName = string.Empty;
			}
			else
			{
				study.PatientName = (string)row[36];
			}

			if (row[37] == System.DBNull.Value)
			{
				study.PatientBirthDate = DateTime.MinValue;
			}
			else
			{
				study.PatientBirthDate = (DateTime)row[37];
			}

			if (row[38] == System.DBNull.Value)
			{
				study.PatientSex = string.Empty;
			}
			else
			{
				study.PatientSex = (string)row[38];
			}

			if (row[39] == System.DBNull.Value)
			{
				study.PatientOtherIDs = string.Empty;
			}
			else
			{
				study.PatientOtherIDs = (string)row[39].ToString();
			}

			if (row[40] == System.DBNull.Value)
			{
				study.PatientOtherNames = string.Empty;
			}
			else
			{
				study.PatientOtherNames = (string)row[40].ToString();
			}

			if (row[41] == System.DBNull.Value)
			{
				study.PatientEthnicGroup = string.Empty;
			}
			else
			{
				study.PatientEthnicGroup = (string)row[41].ToString();
			}

			if (row[42] == System.DBNull.Value)
			{
				study.PatientComments = string.Empty;
			}
			else
			{
				study.PatientComments = (string)row[42].ToString();
			}

			if (row[43] == System.DBNull.Value)
			{
				study.PatientLastModifyDate = DateTime.MinValue;
			}
			else
			{
				study.PatientLastModifyDate = (DateTime)row[43];
			}

			return study;
		}

		/// <summary>
		/// 获取manage检查信息
		/// </summary>
		/// <param name="row">DataRow</param>
		/// <returns>检查编号+信息</returns>
		private static Struct_RemoteStudy GetRemoteStudyStruct(DataRow row)
		{
			// Reads the 17 WorkListInfo columns, each one guarded. An empty value becomes an empty
			// string, or DateTime.MinValue for the birthday in column 3. The procedure step start
			// date and time stay as text and are not converted to DateTime.
			Struct_RemoteStudy study = new Struct_RemoteStudy();

			#region MyRegion
			if (row[0] == System.DBNull.Value)
			{
				study.PatientID = string.Empty;
			}
			else
			{
				// Here the patient ID comes first at column 0, not after an auto number as in the
				// study layouts.
				study.PatientID = (string)row[0];
			}

			if (row[1] == System.DBNull.Value)
			{
				study.PatientName = string.Empty;
			}
			else
			{
				study.PatientName = (string)row[1];
			}

			if (row[2] == System.DBNull.Value)
			{
				study.PatientGender = string.Empty;
			}
			else
			{
				study.PatientGender = (string)row[2];
			}

			if (row[3] == System.DBNull.Value)
			{
				study.Birthday = DateTime.MinValue;
			}
			else
			{
				study.Birthday = (DateTime)row[3];
			}

			if (row[4] == System.DBNull.Value)
			{
				study.StudyAccessionNumber = string.Empty;
			}
			else
			{
				study.StudyAccessionNumber = (string)row[4];
			}

			if (row[5] == System.DBNull.Value)
			{
				study.StudyInstanceUID = string.Empty;
			}
			else
			{
				study.StudyInstanceUID = (string)row[5];
			}

			if (row[6] == System.DBNull.Value)
			{
				study.Modality = string.Empty;
			}
			else
			{
				study.Modality = (string)row[6];
			}

			if (row[7] == System.DBNull.Value)
			{
				study.StationAETitle = string.Empty;
			}
			else
			{
				study.StationAETitle = (string)row[7];
			}

			if (row[8] == System.DBNull.Value)
			{
				study.ProcedureStepStartDate = string.Empty;
			}
			else
			{
				study.ProcedureStepStartDate = (string)row[8];
			}

			if (row[9] == System.DBNull.Value)
			{
				study.ProcedureStepStartTime = string.Empty;
			}
			else
			{
				study.ProcedureStepStartTime = (string)row[9];
			}

			if (row[10] == System.DBNull.Value)
			{
				study.ProcedureStepStartDescription = string.Empty;
			}
			else
			{
				study.ProcedureStepStartDescription = (string)row[10];
			}

			if (row[11] == System.DBNull.Value)
			{
				study.ProcedureStepStartID = string.Empty;
			}
			else
			{
				study.ProcedureStepStartID = (string)row[11];
			}

			if (row[12] == System.DBNull.Value)
			{
				study.PerformingPhysicianName = string.Empty;
			}
			else
			{
				study.PerformingPhysicianName = (string)row[12];
			}

			if (row[13] == System.DBNull.Value)
			{
				study.ReferringPhysicianName = string.Empty;
			}
			else
			{
				study.ReferringPhysicianName = (string)row[13];
			}

			if (row[14] == System.DBNull.Value)
			{
				study.RequestedProcedureID = string.Empty;
			}
			else
			{
				study.RequestedProcedureID = (string)row[14];
			}

			if (row[15] == System.DBNull.Value)
			{
				study.RequestedProcedureDescription = string.Empty;
			}
			else
			{
				study.RequestedProcedureDescription = (string)row[15];
			}

			if (row[16] == System.DBNull.Value)
			{
				study.CharacterSet = string.Empty;
			}
			else
			{
				study.CharacterSet = (string)row[16];
			}
			#endregion

			return study;
		}

		/// <summary>
		/// Layout for WaitingStudyInfo: 18 columns, with patient fields 0 to 9 followed by a subset
		/// of study fields, all guarded. Columns 15 and 16 land in StudyReserve4 and StudyReserve5,
		/// and column 17 in StudyPathName. Study fields with no column keep the values a new
		/// Struct_Study gives them.
		/// </summary>
		private static Struct_Study GetWaitingStudyStruct(DataRow row)
		{
			Struct_Study study = new Struct_Study();

			#region MyRegion
			if (row[0] == System.DBNull.Value)
			{
				study.PatientAutoNumber = 0;
			}
			else
			{
				study.PatientAutoNumber = (int)row[0];
			}

			if (row[1] == System.DBNull.Value)
			{
				study.PatientID = string.Empty;
			}
			else
			{
				study.PatientID = (string)row[1];
			}

			if (row[2] == System.DBNull.Value)
			{
				study.PatientName = string.Empty;
			}
			else
			{
				study.PatientName = (string)row[2];
			}

			if (row[3] == System.DBNull.Value)
			{
				study.PatientBirthDate = DateTime.MinValue;
			}
			else
			{
				study.PatientBirthDate = (DateTime)row[3];
			}

			if (row[4] == System.DBNull.Value)
			{
				study.PatientSex = string.Empty;
			}
			else
			{
				study.PatientSex = (string)row[4];
			}

			if (row[5] == System.DBNull.Value)
			{
				study.PatientOtherIDs = string.Empty;
			}
			else
			{
				study.PatientOtherIDs = (string)row[5].ToString();
			}

			if (row[6] == System.DBNull.Value)
			{
				study.PatientOtherNames = string.Empty;
			}
			else
			{
				study.PatientOtherNames = (string)row[6].ToString();
			}

			if (row[7] == System.DBNull.Value)
			{
				study.PatientEthnicGroup = string.Empty;
			}
			else
			{
				study.PatientEthnicGroup = (string)row[7].ToString();
			}

			if (row[8] == System.DBNull.Value)
			{
				study.PatientComments = string.Empty;
			}
			else
			{
				study.PatientComments = (string)row[8].ToString();
			}

			if (row[9] == System.DBNull.Value)
			{
				study.PatientLastModifyDate = DateTime.MinValue;
			}
			else
			{
				study.PatientLastModifyDate = (DateTime)row[9];
			}

			// The study block starts at 10 in its own order: UID, accession number, status,
			// description, then the study's patient ID.
			if (row[10] == System.DBNull.Value)
			{
				study.StudyInstanceUID = string.Empty;
			}
			else
			{
				study.StudyInstanceUID = (string)row[10].ToString();
			}

			if (row[11] == System.DBNull.Value)
			{
				study.StudyAccessionNumber = string.Empty;
			}
			else
			{
				study.StudyAccessionNumber = (string)row[11].ToString();
			}

			if (row[12] == System.DBNull.Value)
			{
				study.StudyStatus = string.Empty;
			}
			else
			{
				study.StudyStatus = (string)row[12].ToString();
			}

			if (row[13] == System.DBNull.Value)
			{
				study.StudyDescription = string.Empty;
			}
			else
			{
				study.StudyDescription = (string)row[13].ToString();
			}

			if (row[14] == System.DBNull.Value)
			{
				study.StudyPatientID = string.Empty;
			}
			else
			{
				study.StudyPatientID = (string)row[14].ToString();
			}

			if (row[15] == System.DBNull.Value)
			{
				study.StudyReserve4 = string.Empty;
			}
			else
			{
				study.StudyReserve4 = (string)row[15].ToString();
			}

			if (row[16] == System.DBNull.Value)
			{
				study.StudyReserve5 = string.Empty;
			}
			else
			{
				study.StudyReserve5 = (string)row[16].ToString();
			}

			if (row[17] == System.DBNull.Value)
			{
				study.StudyPathName = string.Empty;
			}
			else
			{
				study.StudyPathName = (string)row[17].ToString();
			}

			#endregion

			return study;
		}

		/// <summary>
		/// 获取序列信息
		/// </summary>
		/// <param name="row">DataRow</param>
		/// <returns>序列编号+信息</returns>
		private static Struct_Series GetSeriesStruct(DataRow row)
		{
			// Reads 32 columns by position with no DBNull checks, so every column must hold a
			// value. Columns 0 to 28 must be strings, except the DateTime in column 4, and columns
			// 29 to 31 must be Int32; a null or differently typed column throws
			// InvalidCastException.
			Struct_Series series = new Struct_Series();

			#region MyRegion
			series.SeriesInstanceUID = (string)row[0];
			series.SeriesStudyInstanceUID = (string)row[1];
			series.SeriesNumber = (string)row[2];
			series.SeriesLaterality = (string)row[3];
			series.SeriesDateTime = (DateTime)row[4];
			series.SeriesPathName = (string)row[5];
			series.SeriesPerformingPhysicianName = (string)row[6];
			series.SeriesProtocolName = (string)row[7];
			series.SeriesDescription = (string)row[8];
			series.SeriesOperatorName = (string)row[9];
			series.SeriesBodyPartExamined = (string)row[10];
			series.SeriesPerformedProcedureStepID = (string)row[11];
			series.SeriesPerformedProcedureStepStartDate = (string)row[12];
			series.SeriesPerformedProcedureStepStartTime = (string)row[13];
			series.SeriesPerformedProcedureStepDescription = (string)row[14];
			series.SeriesRequestedProcedureID = (string)row[15];
			series.SeriesRequestedProcedureDescription = (string)row[16];
			series.SeriesScheduledProcedureStepID = (string)row[17];
			series.SeriesScheduledProcedureStepDescription = (string)row[18];
			series.SeriesMPPSInstanceUID = (string)row[19];
			series.SeriesReferencedSOPClassUID = (string)row[20];
			series.SeriesReferencedSOPInstanceUID = (string)row[21];
			series.SeriesPresentationIntentType = (string)row[22];
			series.SeriesStatus = (string)row[23];
			series.SeriesReserve1 = (string)row[24];
			series.SeriesReserve2 = (string)row[25];
			series.SeriesReserve3 = (string)row[26];
			series.SeriesReserve4 = (string)row[27];
			series.SeriesReserve5 = (string)row[28];
			series.SeriesReserveInt1 = (int)row[29];
			series.SeriesReserveInt2 = (int)row[30];
			series.SeriesReserveInt3 = (int)row[31];
			#endregion

			return series;
		}

		/// <summary>
		///  获取图像信息
		/// </summary>
		/// <param name="row">DataRow</param>
		/// <returns>图像编号+信息</returns>
		private static Struct_Image GetImageStruct(DataRow row)
		{
			// Reads 24 columns by position. Text columns go through ToString, so a DBNull there
			// becomes an empty string. The int, DateTime, float and bool columns are unboxed and
			// need exact, non-null types.
			Struct_Image image = new Struct_Image();
			#region MyRegion

			image.ImageSOPInstanceUID = row[0].ToString();
			image.ImageSeriesInstanceUID = row[1].ToString();
            if (row[2] != null) image.ImageAcquisitionNumber = row[2].ToString();
            image.ImageInstanceNumber = row[3].ToString();
			image.ImageType = (int)row[4];
			image.ImageDateTime = (DateTime)row[5];
			image.ImagePathName = row[6].ToString();
			// Columns 7 and 8 are unboxed as float, so they must be single-precision; a
			// double-typed column throws InvalidCastException.
			image.ImageKV = (float)row[7];
			image.ImageMAS = (float)row[8];
			if (row[9] != null) image.ImageStatus = row[9].ToString();
			image.ImageField = (int)row[10];
			image.ImageAcquisitionType = (int)row[11];
			image.ImageIsInverse = (bool)row[12];
			image.ImageIsTraceImage = (bool)row[13];
			image.ImageIsSingleImage = (bool)row[14];
			if (row[15] != null) image.ImageReserve1 = row[15].ToString();
			if (row[16] != null) image.ImageReserve2 = row[16].ToString();
			if (row[17] != null) image.ImageReserve3 = row[17].ToString();
			if (row[18] != null) image.ImageInterAPRSmallCode = row[18].ToString();
			if (row[19] != null) image.ImageInterAPRCode = row[19].ToString();
			// Reserve int 1 goes through Convert.ToInt32, so it accepts any numeric column type.
			// Reserve ints 2 and 3 are unboxed and must be Int32. An empty column leaves 0.
			if (row[20] != DBNull.Value) image.ImageReserveInt1 = Convert.ToInt32(row[20]);
			if (row[21] != DBNull.Value) image.ImageReserveInt2 = (int)row[21];
			if (row[22] != DBNull.Value) image.ImageReserveInt3 = (int)row[22];
			// Column 23 is the last one read and must be a non-null bool.
			image.ImageDeleted = (bool)row[23];
			#endregion

			return image;
		}

		#endregion

		/// <summary>
		/// 数据库改变的通知
		/// </summary>
        /// <param name="notifyDestination">本地已查询数据库/本地待查询数据库/查询数据库</param>
		/// <param name="notifyObject">症患/检查/序列/图像</param>
		/// <param name="notifyInfoList">类型信息列表</param>
        public static void Notify(NotifyDestination notifyDestination, NotifyObject notifyObject, ArrayList notifyInfoList, int nMode)
		{
            // Each destination has its own if block, and a destination matches at most one of
            // them. nMode matters only for Patient and Study here and for Study in the waiting
            // set; Series and Image ignore it.
            if (NotifyDestination.LocalExamedPatientsSet == notifyDestination)
			{
				switch (notifyObject)
				{
					case NotifyObject.Patient:
                        // Mode 1 raises the delete-all event instead of the change event. For
                        // example, Patient with mode 1 raises DeleteAllLocalPatient, and with mode
                        // 0 raises ChangeLocalPatient.
                        if (1 == nMode)
                        {
                            if (null != DeleteAllLocalPatient)
                            {
                                DeleteAllLocalPatient(notifyInfoList);
                            }
                            // Breaking here skips the change event, so a delete-all notice never
                            // also raises ChangeLocalPatient.
                            break;
                        }
						// The null check skips raising an event that has no subscribers, which
						// would otherwise throw NullReferenceException.
						if (null != ChangeLocalPatient)
						{
							// Subscribers run synchronously on the caller's thread, in
							// subscription order. An exception from one handler stops the rest and
							// propagates out of Notify.
							ChangeLocalPatient(notifyInfoList);
						}
						break;

					case NotifyObject.Study:
                        if (1 == nMode)
                        {
                            if (null != DeleteAllLocalStudy)
                            {
                                DeleteAllLocalStudy(notifyInfoList);
                            }
                            break;
                        }
						// The same pattern as Patient: with any mode other than 1, study changes
						// in the examed set go to ChangeLocalStudy.
						if (null != ChangeLocalStudy)
						{
							ChangeLocalStudy(notifyInfoList);
						}
						break;

					case NotifyObject.Series:
						if (null != ChangeLocalSeries)
						{
							ChangeLocalSeries(notifyInfoList);
						}
						break;

					case NotifyObject.Image:
						// Image notices for the examed set always go to ChangeLocalImage, whatever
						// the mode.
						if (null != ChangeLocalImage)
						{
							ChangeLocalImage(notifyInfoList);
						}
						break;
					default:
						break;

				}
			}
            // In the waiting set, Patient always raises ChangeLocalWaitingPatient, whatever the
            // mode. Study with mode 1 raises ChangeLocalWaitingStudy, and with any other mode
            // ChangeLocalRemoteStudy. Series and Image are accepted but raise nothing.
            if (NotifyDestination.LocalWaitingPatientsSet == notifyDestination)
            {
                switch (notifyObject)
                {
                    case NotifyObject.Patient:
                        if (null != ChangeLocalWaitingPatient)
                        {
                            ChangeLocalWaitingPatient(notifyInfoList);
                        }
                        break;

                    case NotifyObject.Study:
                        if (1 == nMode)
                        {
                            if (null != ChangeLocalWaitingStudy)
                            {
                                ChangeLocalWaitingStudy(notifyInfoList);
                            }
                            break;
                        }
                        if (null != ChangeLocalRemoteStudy)
                        {
                            ChangeLocalRemoteStudy(notifyInfoList);
                        }
                        break;

                    case NotifyObject.Series:
                        break;

                    case NotifyObject.Image:
                        break;

                    default:
                        break;
                }
            }
            // The search destination ignores the mode and maps each object kind to its own search
            // event, one to one.
            if (NotifyDestination.Search == notifyDestination)
			{
				switch (notifyObject)
				{
					case NotifyObject.Patient:
						if (null != ChangeSearchPatient)
						{
							ChangeSearchPatient(notifyInfoList);
						}
						break;

					case NotifyObject.Study:
						if (null != ChangeSearchStudy)
						{
							ChangeSearchStudy(notifyInfoList);
						}
						break;

					case NotifyObject.Series:
						if (null != ChangeSearchSeries)
						{
							ChangeSearchSeries(notifyInfoList);
						}
						break;

					case NotifyObject.Image:
						if (null != ChangeSearchImage)
						{
							ChangeSearchImage(notifyInfoList);
						}
						break;
					default:
						break;
				}
			}
		}
	}
}
