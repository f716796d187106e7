/*
 * Reads and writes rows of the PatientInfo table by building SQL text and passing it to
 * Operator_DatabaseConnect. That class's static ResultDataTable carries every query result back,
 * so each caller reads its rows right after DBDataTableExcute and resets the table before another
 * query overwrites it. AddPatient inserts a row, then looks up the PatientAutoNumber the database
 * assigned. From it AddPatient derives the patient's folder path and modification time, which the
 * instance keeps and exposes through its properties. Exceptions raised inside each try block are
 * rethrown as DatabaseException carrying only the message.
 */
using System;
using System.Collections.Generic;
using ALMEVIO.Basis;
using XBasis;

namespace ALMEVIO.Operate
{
	public class Operator_Patient
	{


		/// <summary>
		/// Returns the live list, not a copy. After AddPatient it holds the single auto number just
		/// assigned; after DeletePatient it is the very list the caller passed in, so later changes
		/// by either side are visible to the other.
		/// </summary>
		public List<int> PatientAutoNumberList 
		{
			get 
			{
				return m_patientAutoNumberList;
			}
		}
		#region 属性
		/// <summary>
		///  获取患者pathname
		/// </summary>
		public string PatientPathName 
		{
			// Null until AddPatient has built the path, which is the database folder, a backslash
			// and the auto number; for example, number 42 gives the database folder followed by
			// "\42".
			get
			{
				return m_patientPathName;
			}
		}
		
		/// <summary>
		///  获取患者最近修改时间
		/// </summary>
		public DateTime  PatientLastModifyDate 
		{
			// Holds DateTime's default value until AddPatient sets it to the local time it writes
			// to PatientLastModifiedDate.
			get 
			{
				return m_patientLastModifyDate;
			}
		}
		#endregion 属性
		#region 私有成员变量
		private String m_patientPathName = null;
		private DateTime  m_patientLastModifyDate;

		private List<int> m_patientAutoNumberList = null;
		
		#endregion 私有成员变量
		#region Construct Fucntion
		/// <summary>
		/// Creates the list up front so PatientAutoNumberList is not null before AddPatient or
		/// DeletePatient has run.
		/// </summary>
		public Operator_Patient()
		{
			m_patientAutoNumberList = new List<int> ();
		}
		#endregion Construct Fucntion

		/// <summary>
		/// Prepares a value for placing between single quotes in SQL text by doubling each quote,
		/// so a'b becomes a''b. Null becomes an empty string, and other objects are converted with
		/// ToString first.
		/// </summary>
		private static string EscapeSqlText(object value)
		{
			return value == null ? string.Empty : value.ToString().Replace("'", "''");
		}

		/// <summary>
		/// 添加病人信息
		/// </summary>
		/// <param name="addPatientStruct">病人数据结构</param>
		/// <returns>数据库操作成功=true</returns>
		public bool AddPatient(Struct_Patient addPatientStruct)
		{
			bool result = false;
			string sqlString = string.Empty;
			
			// The insert names its columns and leaves out PatientPathName and
			// PatientLastModifiedDate, because the path depends on the auto number the database
			// assigns. Dates go in as #yyyy-MM-dd HH:mm:ss# literals, so fractions of a second are
			// dropped; the integer fields and PatientExamed go in unquoted.
			sqlString = @"INSERT INTO PatientInfo"
							+ "(PatientID,PatientName,PatientBirthDate,PatientSex,PatientOtherIDs,PatientOtherNames,PatientStatus,PatientCreateDate,PatientEthnicGroup,PatientComments,PatientReserve1,PatientReserve2,PatientReserve3,PatientReserve4,PatientReserve5,PatientReserveInt1,PatientReserveInt2,PatientReserveInt3,PatientBodyPart,PatientExamed)"
					    + " VALUES('"
							+ EscapeSqlText(addPatientStruct.PatientID) + "','"
							+ EscapeSqlText(addPatientStruct.PatientName) + "',#"
							+ addPatientStruct.PatientBirthDate.ToString("yyyy-MM-dd HH:mm:ss") + "#,'"
							+ EscapeSqlText(addPatientStruct.PatientSex) + "','"
							+ EscapeSqlText(addPatientStruct.PatientOtherIDs) + "','"
							+ EscapeSqlText(addPatientStruct.PatientOtherNames) + "','"
							+ EscapeSqlText(addPatientStruct.PatientStatus) + "',#"
							+ addPatientStruct.PatientCreateDate.ToString("yyyy-MM-dd HH:mm:ss") + "#,'"
							+ EscapeSqlText(addPatientStruct.PatientEthnicGroup) + "','"
							+ EscapeSqlText(addPatientStruct.PatientComments) + "','"
							+ EscapeSqlText(addPatientStruct.PatientReserve1) + "','"
							+ EscapeSqlText(addPatientStruct.PatientReserve2) + "','"
							+ EscapeSqlText(addPatientStruct.PatientReserve3) + "','"
							+ EscapeSqlText(addPatientStruct.PatientReserve4) + "','"
							+ EscapeSqlText(addPatientStruct.PatientReserve5) + "',"
							+ addPatientStruct.PatientReserveInt1 + ","
							+ addPatientStruct.PatientReserveInt2 + ","
							+ addPatientStruct.PatientReserveInt3 + ",'"
							+ EscapeSqlText(addPatientStruct.PatientBodyPart) + "',"
							+ addPatientStruct.PatientExamed.ToString () + ")";
			try
			{
				// The insert's result is not checked here; the value finally returned comes from
				// the UPDATE below.
				result = Operator_DatabaseConnect.DBSpecialExcute(sqlString);
				// The new row is found again by PatientID, so if several rows share that ID, the
				// first row returned supplies the auto number.
				string sqlPath = "SELECT PatientAutoNumber FROM PatientInfo"
					+ " WHERE " + Operator_BasicDatabase.GetStringSQLWhereSentence ("PatientID", addPatientStruct.PatientID, false);

				Operator_DatabaseConnect.DBDataTableExcute (sqlPath);
                // Cleared first so the list holds only this patient's number. When the lookup
                // finds no row, m_patientAutoNumberList[0] below throws, and that error leaves as
                // DatabaseException.
                m_patientAutoNumberList.Clear();
				if (Operator_DatabaseConnect.ResultDataTable.Rows.Count != 0)
				{
					m_patientAutoNumberList.Add((int)Operator_DatabaseConnect.ResultDataTable.Rows[0][0]);
					Operator_DatabaseConnect.ResultDataTable.Reset();
				}

				m_patientPathName = XBasis.Common.GetDatabasePath () + "\\" + m_patientAutoNumberList[0].ToString ();
				m_patientLastModifyDate = DateTime.Now;
				// The same fragment helper builds the SET assignment and the WHERE condition, so
				// every row with this PatientID receives the new path and time.
				sqlPath = "UPDATE PatientInfo"
					+ " SET " + Operator_BasicDatabase.GetStringSQLWhereSentence ("PatientPathName", m_patientPathName,false) + ", "  
					+ Operator_BasicDatabase.GetSQLWhereSentence ("PatientLastModifiedDate", m_patientLastModifyDate) 
					+ " WHERE " + Operator_BasicDatabase.GetStringSQLWhereSentence ("PatientID", addPatientStruct.PatientID,false);
				result = Operator_DatabaseConnect.DBSpecialExcute(sqlPath);
				return result;
			}
			catch (Exception ex)
			{
				throw new DatabaseException(ex.Message);
			}
		}
		/// <summary>
		/// 判断病人记录是否存在
		/// </summary>
		/// <param name="szPatientID">病人ID</param>
		/// <returns>存在=true</returns>
		public static bool PatientIsExist(string szPatientID)
		{
			string sqlStr = "SELECT * FROM PatientInfo"
				+ " WHERE " + Operator_BasicDatabase.GetStringSQLWhereSentence ("PatientID", szPatientID,false);
			
			try
			{
				// The shared result table is emptied first when it exists, removing rows left by
				// an earlier query before this one runs.
				if (Operator_DatabaseConnect.ResultDataTable != null)
				{
					Operator_DatabaseConnect.ResultDataTable.Clear();
				}
				
				Operator_DatabaseConnect.DBDataTableExcute(sqlStr);
				// Any matching row counts as existing. The table is reset on both branches, so the
				// next caller does not see these rows.
				if (Operator_DatabaseConnect.ResultDataTable.Rows.Count != 0)
				{
					Console.WriteLine("have been existed: " + szPatientID);
					Operator_DatabaseConnect.ResultDataTable.Reset();
					return true;
				} 
				else
				{
					 Operator_DatabaseConnect.ResultDataTable.Reset();
					return false;
				}
			}
			catch(Exception ex)
			{
				throw new DatabaseException(ex.Message);
			}			
			
		}
		
		/// <summary>
		/// 在病人表中根据条件查找病人
		/// </summary>
		/// <param name="szPatientID">病人ID</param>
		/// <returns>病人数据结构</returns>
		public static Struct_Patient FindPatient(string szPatientID)
		{
			string sqlStr = "SELECT * FROM PatientInfo WHERE " 
				+ Operator_BasicDatabase.GetStringSQLWhereSentence ("PatientID", szPatientID, false);

			try
			{
				// Unlike PatientIsExist, this calls Reset with no null check, so it relies on
				// ResultDataTable already existing.
				Operator_DatabaseConnect.ResultDataTable.Reset();
				
				Operator_DatabaseConnect.DBDataTableExcute(sqlStr);
				// Only the first matching row is mapped, through GetStruct with the table name.
				// When nothing matches, null is returned and the table is left as the query filled
				// it.
				if(Operator_DatabaseConnect.ResultDataTable.Rows.Count != 0)
				{
					Struct_Patient patientStruct = (Struct_Patient) Operator_BasicDatabase.GetStruct("PatientInfo",Operator_DatabaseConnect.ResultDataTable.Rows[0]);
					Operator_DatabaseConnect.ResultDataTable.Reset();
					return patientStruct;
				}
				else
				{
					return null;
				}
			}
			catch(Exception ex)
			{
				throw new DatabaseException(ex.Message);
			}
		}
		/// <summary>
		/// 根据sPatientID获取patientPathname ，用于Import
		/// </summary>
		/// <param name="szPatientID">病人ID</param>
		/// <param name="szPatientPathName">病人path</param>
		/// <returns>操作成功=true</returns>
		/// 
		public static bool GetPatientPath(string szPatientID, ref string szPatientPathName)
		{
			string sqlStr = @"SELECT * FROM PatientInfo" + @" WHERE " 
				+ Operator_BasicDatabase.GetStringSQLWhereSentence ("PatientID",szPatientID, false);

			try
			{
				// Nothing is cleared before this query. The ref argument is written only on a
				// match, so when false is returned, the caller's string keeps its old value.
				Operator_DatabaseConnect.DBDataTableExcute(sqlStr);
				if (Operator_DatabaseConnect.ResultDataTable.Rows.Count != 0)
				{
					Struct_Patient patientStruct = (Struct_Patient) Operator_BasicDatabase.GetStruct("PatientInfo",Operator_DatabaseConnect.ResultDataTable.Rows[0]);
					szPatientPathName = patientStruct.PatientPathName;
					Operator_DatabaseConnect.ResultDataTable.Reset();
					return true;
				}
				else
				{
					return false;
				}
			}
			catch(Exception ex)
			{
				throw new DatabaseException(ex.Message);
			}
		}
		/// <summary>
		/// 数据库操作 - 在病人表中根据条件查找病人（删除病人）
		/// </summary>
		/// <param name="listPatientAutoNumber">病人自动编号列表</param>
		/// <returns>操作成功=true</returns>
		public bool DeletePatient(List<int> listPatientAutoNumber)
		{
			bool m_Result = true;
			string swhere = Operator_BasicDatabase.GetSQLWhereSentence ("PatientAutoNumber", listPatientAutoNumber, " OR ");
			try
			{
				// The caller's own list is stored here, so PatientAutoNumberList now refers to it.
				m_patientAutoNumberList = listPatientAutoNumber;
				// Numbers are deleted in groups of 30 per DELETE, each group written as a chain of
				// OR conditions. For 65 numbers, iGroup is 2, giving statements for indexes 0–29
				// and 30–59, and the remainder step below covers 60–64.
				int iGroup = listPatientAutoNumber.Count / 30;
				string sqlStr = string.Empty;
				List<string> sqlStrArray = new List<string> ();
				List<int> listPatientAutoNumberTemp = new List<int> ();
				for (int i = 0; i < iGroup; i++)
				{
					listPatientAutoNumberTemp = listPatientAutoNumber.GetRange (i * 30, 30);
					swhere = Operator_BasicDatabase.GetSQLWhereSentence ("PatientAutoNumber", listPatientAutoNumberTemp, " OR ");
					sqlStr = "DELETE FROM PatientInfo WHERE " + swhere;
					sqlStrArray.Add (sqlStr);
					// GetRange returns a new list, so clearing it leaves the caller's list
					// untouched; the statement text was already built from it.
					listPatientAutoNumberTemp.Clear ();
				}
               
				// When the count is an exact multiple of 30, the remainder range is empty and no
				// statement is added. An empty input list therefore yields no statements at all.
				listPatientAutoNumberTemp = listPatientAutoNumber.GetRange (iGroup * 30, listPatientAutoNumber.Count - iGroup * 30);
				swhere = Operator_BasicDatabase.GetSQLWhereSentence ("PatientAutoNumber", listPatientAutoNumberTemp, " OR ");
				sqlStr = "DELETE FROM PatientInfo WHERE " + swhere;
				if (listPatientAutoNumberTemp.Count != 0)
					sqlStrArray.Add (sqlStr);
				// All statements are handed to DBTransactionExcute together, and its result is
				// what the method returns.
				m_Result = Operator_DatabaseConnect.DBTransactionExcute (sqlStrArray);
			}
			catch (Exception ex)
			{
				throw new DatabaseException (ex.Message);
			}
			return m_Result;
		}


		/// <summary>
		/// 修改病人信息
		/// </summary>
		/// <param name="patientStruct">病人数据结构</param>
		/// <returns>操作成功=true</returns>
		public bool ModifyPatient(Struct_Patient patientStruct)
		{
			bool result = false;
			string sqlString = String.Empty;
			
			// Rewrites every listed column, PatientID included, of the row chosen by
			// PatientAutoNumber. PatientLastModifiedDate is set to the current time whatever the
			// struct holds, and text values go through GetStringSQLWhereSentence rather than
			// EscapeSqlText.
			sqlString = @"UPDATE PatientInfo"
				+ @" SET "
				+ Operator_BasicDatabase.GetStringSQLWhereSentence ("PatientID", patientStruct.PatientID, false) + ","
				+ Operator_BasicDatabase.GetStringSQLWhereSentence ("PatientName", patientStruct.PatientName, false) + ","
				+ Operator_BasicDatabase.GetSQLWhereSentence ("PatientBirthDate", patientStruct.PatientBirthDate) + ","
				+ Operator_BasicDatabase.GetStringSQLWhereSentence ("PatientSex", patientStruct.PatientSex, false) + ","
				+ Operator_BasicDatabase.GetStringSQLWhereSentence ("PatientOtherIDs", patientStruct.PatientOtherIDs, false) + ","
				+ Operator_BasicDatabase.GetStringSQLWhereSentence ("PatientOtherNames", patientStruct.PatientOtherNames, false) + ","
				+ Operator_BasicDatabase.GetStringSQLWhereSentence ("PatientPathName", patientStruct.PatientPathName, false) + ","
				+ Operator_BasicDatabase.GetStringSQLWhereSentence ("PatientStatus", patientStruct.PatientStatus, false) + ","
				+ Operator_BasicDatabase.GetSQLWhereSentence ("PatientCreateDate", patientStruct.PatientCreateDate) + ","
				+ Operator_BasicDatabase.GetStringSQLWhereSentence ("PatientEthnicGroup", patientStruct.PatientEthnicGroup, false) + ","
				+ Operator_BasicDatabase.GetStringSQLWhereSentence ("PatientComments", patientStruct.PatientComments, false) + ","
				+ Operator_BasicDatabase.GetSQLWhereSentence ("PatientLastModifiedDate", DateTime.Now) + ","
				+ Operator_BasicDatabase.GetStringSQLWhereSentence ("PatientReserve1", patientStruct.PatientReserve1, false) + ","
				+ Operator_BasicDatabase.GetStringSQLWhereSentence ("PatientReserve2", patientStruct.PatientReserve2, false) + ","
				+ Operator_BasicDatabase.GetStringSQLWhereSentence ("PatientReserve3", patientStruct.PatientReserve3, false) + ","
				+ Operator_BasicDatabase.GetStringSQLWhereSentence ("PatientReserve4", patientStruct.PatientReserve4, false) + ","
				+ Operator_BasicDatabase.GetStringSQLWhereSentence ("PatientReserve5", patientStruct.PatientReserve5, false) + ","
				+ Operator_BasicDatabase.GetSQLWhereSentence ("PatientReserveInt1", patientStruct.PatientReserveInt1) + ","
				+ Operator_BasicDatabase.GetSQLWhereSentence ("PatientReserveInt2", patientStruct.PatientReserveInt2) + ","
				+ Operator_BasicDatabase.GetSQLWhereSentence ("PatientReserveInt3", patientStruct.PatientReserveInt3) + ","
				+ Operator_BasicDatabase.GetSQLWhereSentence ("PatientExamed", patientStruct.PatientExamed) + ","
				+ Operator_BasicDatabase.GetStringSQLWhereSentence ("PatientBodyPart", patientStruct.PatientBodyPart, false)
				+ " WHERE " + Operator_BasicDatabase.GetSQLWhereSentence ("PatientAutoNumber", patientStruct.PatientAutoNumber);
			try
			{
				result = Operator_DatabaseConnect.DBSpecialExcute(sqlString);
				return result;
			}
			catch (Exception ex)
			{
				throw new DatabaseException(ex.Message);
			}
		}

		/// <summary>
		/// 修改病人信息
		/// </summary>
		/// <param name="modifyingPatientAutoNumber">病人自动编号</param>
		/// <param name="modifiedStructList">修改结构</param>
		/// <returns>操作成功=true</returns>
		public bool ModifyPatient(int modifyingPatientAutoNumber, List<ModifyFieldValueStruct> modifiedStructList)
		{
			bool result = false;
			string sqlString = string.Empty;
			sqlString = @"UPDATE PatientInfo" + @" SET ";
			// The string helper is chosen only when the new value's runtime type is exactly
			// String; other types such as int or DateTime go to GetSQLWhereSentence. A null value
			// makes GetType throw here, outside the try, so that error is not wrapped in
			// DatabaseException.
			for (int i = 0; i < modifiedStructList.Count; i++)
			{
				if(modifiedStructList[i].ModifiedNewValue.GetType().ToString() == "System.String")
				{
					sqlString += Operator_BasicDatabase.GetStringSQLWhereSentence (modifiedStructList[i].ModifiedField, (string)modifiedStructList[i].ModifiedNewValue, false);
				}
				else
				{
					sqlString += Operator_BasicDatabase.GetSQLWhereSentence (modifiedStructList[i].ModifiedField, modifiedStructList[i].ModifiedNewValue);
				}
				sqlString += @", ";
			}
			// Each field appends ", ", so the text ends in a comma and a space. TrimEnd(null)
			// removes the trailing whitespace and Substring drops the comma; fragments A=1 and B=2
			// give "SET A=1, B=2, ", which becomes "SET A=1, B=2".
			if (sqlString.EndsWith (" "))
			{
				sqlString = sqlString.TrimEnd (null);
				sqlString = sqlString.Substring (0, sqlString.Length - 1);
			}
			sqlString = sqlString + " WHERE " + Operator_BasicDatabase.GetSQLWhereSentence ("PatientAutoNumber", modifyingPatientAutoNumber);
			try
			{
				result = Operator_DatabaseConnect.DBSpecialExcute(sqlString);
			}
			catch (Exception ex)
			{
				throw new DatabaseException(ex.Message);
			}
			return result;
		}

		/// <summary>
		/// 获取最近修改的患者
		/// </summary>
		/// <param name="addPatientCount">添加患者的数量</param>
		/// <param name="dtBeginDateTime">开始添加患者的日期</param>
		/// <returns></returns>
		public List<Struct_Patient> SearchPatientBeforeBeginDateTime(int addPatientCount,DateTime dtBeginDateTime)
		{
			List<Struct_Patient> resultPatientStructList = new List<Struct_Patient>();
			// Asks for at most addPatientCount rows whose PatientLastModifiedDate is strictly
			// earlier than dtBeginDateTime, newest first; a count of 10 gives "SELECT TOP 10 *".
			// The bound is written to the second.
			string sqlStr = "SELECT TOP " + addPatientCount.ToString () + " * FROM PatientInfo" 
				+ " WHERE PatientLastModifiedDate < #" + dtBeginDateTime.ToString("yyyy-MM-dd HH:mm:ss") + "#" 
					+ " ORDER BY PatientLastModifiedDate DESC";
			try
			{
				Operator_DatabaseConnect.DBDataTableExcute(sqlStr);
				// Each row is mapped with GetStruct, so when no row matches, the method returns an
				// empty list rather than null.
				for (int i = 0; i < Operator_DatabaseConnect.ResultDataTable.Rows.Count; i++)
				{
					resultPatientStructList.Add((Struct_Patient)Operator_BasicDatabase.GetStruct ("PatientInfo",Operator_DatabaseConnect.ResultDataTable.Rows[i]));
				}
				Operator_DatabaseConnect.ResultDataTable.Reset();
			}
			catch (Exception ex)
			{
				throw new DatabaseException (ex.Message);
			}

			return resultPatientStructList;
		}
	}	
}
