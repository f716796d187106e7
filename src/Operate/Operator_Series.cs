/*
 * Reads and writes SeriesInfo rows, and reads ImageInfo rows by series, by building SQL text for
 * Operator_DatabaseConnect. Results come back in its shared static ResultDataTable, so each
 * query's rows must be read before the next query replaces them. AddSeries inserts one series and,
 * only after the insert reports success, sends an insert notice through
 * Operator_BasicDatabase.Notify. DeleteSeries removes series in OR-chained batches of 30. The
 * lookup methods return true on a match and hand found values back through ref parameters.
 * Exceptions thrown inside the try blocks are rethrown as DatabaseException, keeping only the
 * message.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using ALMEVIO.Basis;

namespace ALMEVIO.Operate
{
	/// <summary>
	/// 操作序列类
	/// </summary>
	public class Operator_Series
	{
		/// <summary>
		/// Doubles single quotes so a value can sit inside a quoted SQL literal, so a'b becomes
		/// a''b. Null becomes an empty string, and non-strings are converted with ToString first.
		/// </summary>
		private static string EscapeSqlText(object value)
		{
			return value == null ? string.Empty : value.ToString().Replace("'", "''");
		}

		/// <summary>
		/// 在Series中添加Series记录
		/// </summary>
		/// <param name="addSeriesStruct">Series数据结构</param>
		/// <returns>操作成功=true</returns>
		public static bool AddSeries(Struct_Series addSeriesStruct)
		{
			bool result = false;
			string sqlString = string.Empty;
			// No column list is given, so the values must follow SeriesInfo's column order
			// exactly. SeriesDateTime goes in as a #yyyy-MM-dd HH:mm:ss# literal, the three
			// integers go unquoted at the end, and every other field is quoted text.
			sqlString = @"INSERT INTO SeriesInfo"
				+ " VALUES('"
				+ EscapeSqlText(addSeriesStruct.SeriesInstanceUID) + "','"
				+ EscapeSqlText(addSeriesStruct.SeriesStudyInstanceUID) + "','"
				+ EscapeSqlText(addSeriesStruct.SeriesNumber) + "','"
				+ EscapeSqlText(addSeriesStruct.SeriesLaterality) + "',#"
				+ addSeriesStruct.SeriesDateTime.ToString("yyyy-MM-dd HH:mm:ss") + "#,'"
				+ EscapeSqlText(addSeriesStruct.SeriesPathName) + "','"
				+ EscapeSqlText(addSeriesStruct.SeriesPerformingPhysicianName) + "','"
				+ EscapeSqlText(addSeriesStruct.SeriesProtocolName) + "','"
				+ EscapeSqlText(addSeriesStruct.SeriesDescription) + "','"
				+ EscapeSqlText(addSeriesStruct.SeriesOperatorName) + "','"
				+ EscapeSqlText(addSeriesStruct.SeriesBodyPartExamined) + "','"
				+ EscapeSqlText(addSeriesStruct.SeriesPerformedProcedureStepID) + "','"
				+ EscapeSqlText(addSeriesStruct.SeriesPerformedProcedureStepStartDate) + "','"
				+ EscapeSqlText(addSeriesStruct.SeriesPerformedProcedureStepStartTime) + "','"
				+ EscapeSqlText(addSeriesStruct.SeriesPerformedProcedureStepDescription) + "','"
				+ EscapeSqlText(addSeriesStruct.SeriesRequestedProcedureID) + "','"
				+ EscapeSqlText(addSeriesStruct.SeriesRequestedProcedureDescription) + "','"
				+ EscapeSqlText(addSeriesStruct.SeriesScheduledProcedureStepID) + "','"
				+ EscapeSqlText(addSeriesStruct.SeriesScheduledProcedureStepDescription) + "','"
				+ EscapeSqlText(addSeriesStruct.SeriesMPPSInstanceUID) + "','"
				+ EscapeSqlText(addSeriesStruct.SeriesReferencedSOPClassUID) + "','"
				+ EscapeSqlText(addSeriesStruct.SeriesReferencedSOPInstanceUID) + "','"
				+ EscapeSqlText(addSeriesStruct.SeriesPresentationIntentType) + "','"
				+ EscapeSqlText(addSeriesStruct.SeriesStatus) + "','"
				+ EscapeSqlText(addSeriesStruct.SeriesReserve1) + "','"
				+ EscapeSqlText(addSeriesStruct.SeriesReserve2) + "','"
				+ EscapeSqlText(addSeriesStruct.SeriesReserve3) + "','"
				+ EscapeSqlText(addSeriesStruct.SeriesReserve4) + "','"
				+ EscapeSqlText(addSeriesStruct.SeriesReserve5) + "',"
				+ addSeriesStruct.SeriesReserveInt1 + ","
				+ addSeriesStruct.SeriesReserveInt2 + ","
				+ addSeriesStruct.SeriesReserveInt3 + ")";

			try
			{
				result = Operator_DatabaseConnect.DBSpecialExcute(sqlString);
				if (!result)
				{
					return result;
				}

				// Listeners on LocalExamedPatientsSet get an Add notice that carries the new
				// series, once the insert has succeeded.
				ArrayList arrayListTemp = new ArrayList ();
                // The notice wraps a one-element list holding the inserted struct, marked with
                // NotifyStatus.Insert, and Notify receives it inside a further parameter list.
                arrayListTemp.Add (addSeriesStruct);
				ArrayList arrayListParams = new ArrayList ();
				NotifyInfo notifyInfo = new NotifyInfo ();
				notifyInfo.AffectedStructList = arrayListTemp;
				notifyInfo.ChangeStatus = (int)NotifyStatus.Insert;
				arrayListParams.Add (notifyInfo);
				// An exception thrown by Notify is caught below and rethrown as DatabaseException,
				// even though the row has already been written.
				Operator_BasicDatabase.Notify (NotifyDestination.LocalExamedPatientsSet, NotifyObject.Series, arrayListParams, -1);
				return result;
			}
			catch (Exception ex)
			{
				throw new DatabaseException(ex.Message);
			}
		}


		/// <summary>
		/// 数据库操作 - 在数据库序列表中删除序列记录
		/// </summary>
		/// <param name="listSeriesInstanceUID">Series实例唯一标识列表</param>
		/// <returns>操作成功=true</returns>
		public bool DeleteSeries(List<string> listSeriesInstanceUID)
		{
			bool m_Result = true;
			// Builds one DELETE per 30 UIDs joined with OR, plus one for any remainder. For 75
			// UIDs, iGroup is 2, covering indexes 0–59, and the last statement covers 60–74.
			int iGroup = listSeriesInstanceUID.Count / 30;
			string sqlStr = string.Empty;
			string swhere = string.Empty;
			List<string> sqlStrArray = new List<string>();
			List<string> listSeriesInstanceUIDTemp = new List<string> ();
			// The grouping runs outside the try, so a null list throws without being wrapped; only
			// the database call's errors become DatabaseException.
			for (int i = 0; i < iGroup; i++)
			{
				listSeriesInstanceUIDTemp = listSeriesInstanceUID.GetRange (i * 30, 30);
				swhere = Operator_BasicDatabase.GetSQLWhereSentence ("SeriesInstanceUID", listSeriesInstanceUIDTemp," OR ");
				sqlStr = "DELETE FROM SeriesInfo WHERE " + swhere;
				sqlStrArray.Add (sqlStr);
				// GetRange returns a new list, so clearing it leaves the caller's list intact.
				listSeriesInstanceUIDTemp.Clear ();
			}

			listSeriesInstanceUIDTemp = listSeriesInstanceUID.GetRange (iGroup * 30, listSeriesInstanceUID.Count - iGroup * 30);
			swhere = Operator_BasicDatabase.GetSQLWhereSentence ("SeriesInstanceUID", listSeriesInstanceUIDTemp, " OR ");
			sqlStr = "DELETE FROM SeriesInfo WHERE " + swhere;
			// An exact multiple of 30, or an empty list, adds no remainder statement.
			if (listSeriesInstanceUIDTemp.Count != 0)
				sqlStrArray.Add (sqlStr);

			try
			{
				// All statements are passed to DBTransactionExcute together, and its result is
				// returned.
				m_Result = Operator_DatabaseConnect.DBTransactionExcute (sqlStrArray);
			}
			catch (Exception ex)
			{
				throw new DatabaseException (ex.Message);
			}
			return m_Result;
		}

        /// <summary>
        /// 判断序列记录是否存在
        /// </summary>
        /// <param name="szSeriesInstanceUID">序列实例唯一标识</param>
        /// <returns>存在=true</returns>
		public static bool SeriesIsExist(string szSeriesInstanceUID)
		{
			string sqlStr = "SELECT * FROM SeriesInfo WHERE "
				+ Operator_BasicDatabase.GetStringSQLWhereSentence ("SeriesInstanceUID", szSeriesInstanceUID, false);

			try
			{
				// The shared result table is emptied first when it exists, removing rows from an
				// earlier query.
				if (Operator_DatabaseConnect.ResultDataTable != null)
				{
					Operator_DatabaseConnect.ResultDataTable.Clear();
				}
				
				Operator_DatabaseConnect.DBDataTableExcute(sqlStr);
				// Any matching row counts as existing, and the table is reset on both branches.
				if (Operator_DatabaseConnect.ResultDataTable.Rows.Count != 0)
				{
					Console.WriteLine("have been existed: " + szSeriesInstanceUID);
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

		/// <summary>
		///  查找序列记录
		/// </summary>
		/// <param name="SeriesInstanceUID">序列实例唯一标识</param>
		/// <param name="StudyInstanceUID">检查记录实例唯一标识</param>
		/// <returns>查找成功=true</returns>
		public static bool FindSeries(string SeriesInstanceUID, ref string StudyInstanceUID)
		{
			// Only SeriesStudyInstanceUID is selected, so Rows[0][0] below is that value, taken
			// from the first row if several match.
			string sql = "SELECT SeriesStudyInstanceUID FROM SeriesInfo WHERE " 
				+ Operator_BasicDatabase.GetStringSQLWhereSentence ("SeriesInstanceUID", SeriesInstanceUID, false);
			
			try
			{
				if (Operator_DatabaseConnect.ResultDataTable != null)
				{
					Operator_DatabaseConnect.ResultDataTable.Clear();
				}
				
				Operator_DatabaseConnect.DBDataTableExcute(sql);
				
				if (Operator_DatabaseConnect.ResultDataTable.Rows.Count != 0)
				{
					// The ref argument is written only on a match. On false, the caller's string
					// is unchanged and the result table is not reset.
					StudyInstanceUID = Operator_DatabaseConnect.ResultDataTable.Rows[0][0].ToString();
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
		/// <summary>
		/// 根据序列实例唯一标识在Image表里查找图像记录
		/// </summary>
		/// <param name="SeriesInstanceUID">序列实例唯一标识</param>
		/// <param name="ImageSOPInstanceUID">图像实例唯一标识</param>
		/// <returns>查找成功=true</returns>
		public static bool FindImage(string SeriesInstanceUID, ref List<string> ImageSOPInstanceUID)
		{
			
			string sql = @"SELECT ImageSOPInstanceUID FROM ImageInfo"
				+ @" WHERE " + Operator_BasicDatabase.GetStringSQLWhereSentence ("ImageSeriesInstanceUID", SeriesInstanceUID, false);
			
			try
			{
				// Nothing is cleared before this query.
				Operator_DatabaseConnect.DBDataTableExcute(sql);
				int RecordCount = Operator_DatabaseConnect.ResultDataTable.Rows.Count;
				if (RecordCount != 0)
				{
					for (int i = 0; i < RecordCount; i++) 
					{
						// UIDs are appended to the caller's list without clearing it, so a reused
						// list keeps its earlier entries, and the list must not be null.
						ImageSOPInstanceUID.Add(Operator_DatabaseConnect.ResultDataTable.Rows[i][0].ToString());
					}
					
					// The table is reset only after a match; when no image is found, it is left as
					// the query filled it.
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
	}

}
