/*
 * Maps the H_Offic table to H_Offic model objects and back, running parameterized INSERT, UPDATE,
 * DELETE and SELECT statements through DBHelper. Write methods bind each model property to a named
 * SqlParameter and return DBHelper's result. InsertH_Offic chains the insert with a SELECT of the
 * new identity and then rereads that row through GetH_OfficById. Readers turn each DataRow into an
 * H_Offic, replacing DBNull with 0 for int columns, an empty string for text columns and null for
 * InTime. Every method rethrows whatever DBHelper or the mapping throws, so callers receive the
 * original exception.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Models;
using System.Data.SqlClient;

namespace DAL
{
	/// <summary>
	/// Holds no state: every call builds its own SQL text and parameter array, so the methods can
	/// be called in any order and from separate callers without sharing anything.
	/// </summary>
	public static class H_OfficService
	{
		#region non-query


		/// <summary>
		/// 添加一个实例进数据表
		/// </summary>
		/// <param name="h_Offic">插入的实例</param>
		/// <returns>成功则返回受影响的行数,失败则抛出异常</returns>
		public static int AddH_Offic(H_Offic h_Offic)
		{
			// Id is left out of the column list, so the database supplies it. The nine column
			// names, the nine @ placeholders and the SqlParameter names below must stay in step.
			string sqlStr = "INSERT H_Offic (OName, Description, ImgURL, ViewUser, InUser, InTime, IsUse, B1, B2)"
				+ "VALUES (@OName, @Description, @ImgURL, @ViewUser, @InUser, @InTime, @IsUse, @B1, @B2)";
			try
			{
				SqlParameter[] parameters = new SqlParameter[]
                {
                    new SqlParameter("@OName",h_Offic.OName),
                    new SqlParameter("@Description",h_Offic.Description),
                    new SqlParameter("@ImgURL",h_Offic.ImgURL),
                    new SqlParameter("@ViewUser",h_Offic.ViewUser),
                    new SqlParameter("@InUser",h_Offic.InUser),
                    new SqlParameter("@InTime",h_Offic.InTime),
                    new SqlParameter("@IsUse",h_Offic.IsUse),
                    new SqlParameter("@B1",h_Offic.B1),
                    new SqlParameter("@B2",h_Offic.B2)
                    
                };

				// Returns the count DBHelper.Exec reports for the statement, which for a
				// single-row INSERT is expected to be 1.
				return DBHelper.Exec(sqlStr, parameters);
			}
			catch
			{
				// A bare throw rethrows the caught exception with its stack trace intact, so this
				// try/catch adds no handling of its own. The same holds for every catch in this
				// class.
				throw;
			}
		}

		/// <summary>
		/// 添加一个实例进数据表，并返回新增的实例（只有主键为自增字段时适用）
		/// </summary>
		/// <param name="h_Offic">插入的实例，不含主键</param>
		/// <returns>成功则返回新添加的实例，失败则抛出异常</returns>
		public static H_Offic InsertH_Offic(H_Offic h_Offic)
		{
			// 带SELECT的SQL写法
			string sqlStr = "INSERT H_Offic (OName, Description, ImgURL, ViewUser, InUser, InTime, IsUse, B1, B2)"
				+ "VALUES (@OName, @Description, @ImgURL, @ViewUser, @InUser, @InTime, @IsUse, @B1, @B2)";

			// The second statement in the batch returns the last identity value generated in this
			// session in any scope. Its result is what QueryGetFirstLine reads back below.
			sqlStr += " ; SELECT @@IDENTITY";
			try
			{
				SqlParameter[] parameters = new SqlParameter[]
                {
                    new SqlParameter("@OName",h_Offic.OName),
                    new SqlParameter("@Description",h_Offic.Description),
                    new SqlParameter("@ImgURL",h_Offic.ImgURL),
                    new SqlParameter("@ViewUser",h_Offic.ViewUser),
                    new SqlParameter("@InUser",h_Offic.InUser),
                    new SqlParameter("@InTime",h_Offic.InTime),
                    new SqlParameter("@IsUse",h_Offic.IsUse),
                    new SqlParameter("@B1",h_Offic.B1),
                    new SqlParameter("@B2",h_Offic.B2)
                    
                };

				// The identity arrives as an object, since SQL Server types @@IDENTITY as numeric.
				// It is handed as is to GetH_OfficById, which binds it as the @Id value.
				object insertId = DBHelper.QueryGetFirstLine(sqlStr, parameters);

				// The insert and the reread are two separate round trips. If the reread finds no
				// row, the method returns null instead of throwing.
				return GetH_OfficById(insertId);
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// 根据一个实例删除表中的一行数据,根据实例的主键删除
		/// </summary>
		/// <param name="h_Offic">删除的实例,必须含有主键</param>
		///  <returns>成功则返回受影响的行数,失败则抛出异常</returns>
		public static int DeleteH_Offic(H_Offic h_Offic)
		{
			try
			{
				// Only Id is read from the instance. A null h_Offic throws NullReferenceException
				// here, which the catch then rethrows.
				return DeleteH_OfficById(h_Offic.Id);
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// 根据Id删除一个实例
		/// </summary>
		/// <param name="id">主键Id</param>
		/// <returns>成功则返回受影响的行数,失败则抛出异常</returns>
		public static int DeleteH_OfficById(int id)
		{
			// Deleting an Id that does not exist is not an error here: the statement simply
			// affects no rows.
			string sqlStr = "DELETE H_Offic WHERE Id = @Id";

			try
			{
				SqlParameter[] parameters = new SqlParameter[] 
				{ 
					new SqlParameter("@Id",id)
					
				};

				return DBHelper.Exec(sqlStr, parameters);
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// 修改一个实例
		/// </summary>
		/// <param name="h_Offic">修改的实例,必须含有主键</param>
		/// <returns>成功则返回受影响的行数,失败则抛出异常</returns>
		public static int ModifyH_Offic(H_Offic h_Offic)
		{
			// Every column other than Id is set from the instance, so a field left unset on it
			// overwrites the stored value too. A caller changing one field should load the row
			// first.
			string sqlStr = "UPDATE H_Offic SET OName = @OName, Description = @Description, ImgURL = @ImgURL, ViewUser = @ViewUser, InUser = @InUser, InTime = @InTime, IsUse = @IsUse, B1 = @B1, B2 = @B2 WHERE Id = @Id";
			try
			{
				SqlParameter[] parameters = new SqlParameter[] 
				{
                    new SqlParameter("@Id",h_Offic.Id),
                    new SqlParameter("@OName",h_Offic.OName),
                    new SqlParameter("@Description",h_Offic.Description),
                    new SqlParameter("@ImgURL",h_Offic.ImgURL),
                    new SqlParameter("@ViewUser",h_Offic.ViewUser),
                    new SqlParameter("@InUser",h_Offic.InUser),
                    new SqlParameter("@InTime",h_Offic.InTime),
                    new SqlParameter("@IsUse",h_Offic.IsUse),
                    new SqlParameter("@B1",h_Offic.B1),
                    new SqlParameter("@B2",h_Offic.B2)
                    
                };

				return DBHelper.Exec(sqlStr, parameters);
			}
			catch
			{
				throw;
			}

		}

		#endregion

		#region query


		/// <summary>
		/// 从数据库查询所有数据
		/// </summary>
		/// <returns>查询成功则返回对应的实例列表，失败则抛出异常</returns>
		public static IList<H_Offic> GetAllH_Offics()
		{
			try
			{
				// SELECT * works with the mapper because columns are looked up by name, so their
				// order does not matter, but every column the mapper reads must exist.
				string sqlStr = "SELECT * FROM H_Offic";

				return GetH_OfficsBySql(sqlStr);
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// 根据Id查询出一个实例
		/// </summary>
		/// <param name="id">主键Id</param>
		/// <returns>查询成功则返回对应的实例，失败或未找到则返回null</returns>
		public static H_Offic GetH_OfficById(object id)
		{
			string sqlStr = "SELECT * FROM H_Offic WHERE Id = @Id";

			try
			{
				SqlParameter[] parameters = new SqlParameter[] 
				{ 
					new SqlParameter("@Id",id)
					
				};

				DataTable dtb = DBHelper.QueryGetDataTable(sqlStr, parameters);
				// Only the first row is mapped. Because the filter is on Id, at most one row is
				// expected; zero rows falls through to return null.
				if (dtb.Rows.Count > 0)
				{    /* 有一条或多条记录的情况 */
					H_Offic h_Offic = new H_Offic();
					// Each (int) or (string) cast is a direct unbox, so the column's SQL type must
					// map to exactly that .NET type or an InvalidCastException is thrown. DBNull
					// is replaced by 0 or an empty string instead.
					h_Offic.Id = dtb.Rows[0]["Id"] == DBNull.Value ? 0 : (int)dtb.Rows[0]["Id"];
					h_Offic.OName = dtb.Rows[0]["OName"] == DBNull.Value ? "" : (string)dtb.Rows[0]["OName"];
					h_Offic.Description = dtb.Rows[0]["Description"] == DBNull.Value ? "" : (string)dtb.Rows[0]["Description"];
					h_Offic.ImgURL = dtb.Rows[0]["ImgURL"] == DBNull.Value ? "" : (string)dtb.Rows[0]["ImgURL"];
					h_Offic.ViewUser = dtb.Rows[0]["ViewUser"] == DBNull.Value ? 0 : (int)dtb.Rows[0]["ViewUser"];
					h_Offic.InUser = dtb.Rows[0]["InUser"] == DBNull.Value ? 0 : (int)dtb.Rows[0]["InUser"];
					// The single-row reader writes InTime as "yyyy-MM-dd HH:mm:ss", e.g.
					// "2020-03-05 14:30:00", so saving the instance back keeps the time of day.
					h_Offic.InTime = dtb.Rows[0]["InTime"] == DBNull.Value ? null : Convert.ToDateTime(dtb.Rows[0]["InTime"]).ToString("yyyy-MM-dd HH:mm:ss");
					h_Offic.IsUse = dtb.Rows[0]["IsUse"] == DBNull.Value ? "" : (string)dtb.Rows[0]["IsUse"];
					h_Offic.B1 = dtb.Rows[0]["B1"] == DBNull.Value ? "" : (string)dtb.Rows[0]["B1"];
					h_Offic.B2 = dtb.Rows[0]["B2"] == DBNull.Value ? "" : (string)dtb.Rows[0]["B2"];
                    
					return h_Offic;
				}
				else
				{
					/* 没有记录的情况,即无法找到 */
					return null;
				}
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// 根据sql语句查询返回实例集
		/// </summary>
		/// <param name="sql">查询的sql语句</param>
		/// <returns>返回的实例集</returns>
		private static IList<H_Offic> GetH_OfficsBySql(string sql)
		{
			// The list is created before the query, so a table with no rows yields an empty list
			// rather than null.
			List<H_Offic> h_OfficList = new List<H_Offic>();

			try
			{
				DataTable dtb = DBHelper.QueryGetDataTable(sql);

				if (dtb.Rows.Count > 0)
				{
					for (int i = 0; i < dtb.Rows.Count; i++)
					{
						H_Offic h_Offic = new H_Offic();

						h_Offic.Id = dtb.Rows[i]["Id"] == DBNull.Value ? 0 : (int)dtb.Rows[i]["Id"];
						h_Offic.OName = dtb.Rows[i]["OName"] == DBNull.Value ? "" : (string)dtb.Rows[i]["OName"];
						h_Offic.Description = dtb.Rows[i]["Description"] == DBNull.Value ? "" : (string)dtb.Rows[i]["Description"];
						h_Offic.ImgURL = dtb.Rows[i]["ImgURL"] == DBNull.Value ? "" : (string)dtb.Rows[i]["ImgURL"];
						h_Offic.ViewUser = dtb.Rows[i]["ViewUser"] == DBNull.Value ? 0 : (int)dtb.Rows[i]["ViewUser"];
						h_Offic.InUser = dtb.Rows[i]["InUser"] == DBNull.Value ? 0 : (int)dtb.Rows[i]["InUser"];
						// Unlike GetH_OfficById, InTime here is the value's default ToString text
						// with no fixed format. The same row can therefore produce a different
						// InTime string from this reader than from the single-row reader.
						h_Offic.InTime = dtb.Rows[i]["InTime"] == DBNull.Value ? null : dtb.Rows[i]["InTime"].ToString();
						h_Offic.IsUse = dtb.Rows[i]["IsUse"] == DBNull.Value ? "" : (string)dtb.Rows[i]["IsUse"];
						h_Offic.B1 = dtb.Rows[i]["B1"] == DBNull.Value ? "" : (string)dtb.Rows[i]["B1"];
						h_Offic.B2 = dtb.Rows[i]["B2"] == DBNull.Value ? "" : (string)dtb.Rows[i]["B2"];
                        

						h_OfficList.Add(h_Offic);
					}
				}

				return h_OfficList;
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// 根据含参的sql语句查询返回实例集
		/// </summary>
		/// <param name="sql">查询的sql语句</param>
		/// <param name="values">sql语句的参数集</param>
		/// <returns>返回的实例集</returns>
		private static IList<H_Offic> GetH_OfficsBySql(string sql, params SqlParameter[] values)
		{
			// This row mapping repeats the other two readers line for line, so adding or renaming
			// a column means changing all three.
			List<H_Offic> h_OfficList = new List<H_Offic>();

			try
			{
				DataTable dtb = DBHelper.QueryGetDataTable(sql, values);
				if (dtb.Rows.Count > 0)
				{
					for (int i = 0; i < dtb.Rows.Count; i++)
					{
						H_Offic h_Offic = new H_Offic();
						h_Offic.Id = dtb.Rows[i]["Id"] == DBNull.Value ? 0 : (int)dtb.Rows[i]["Id"];
						h_Offic.OName = dtb.Rows[i]["OName"] == DBNull.Value ? "" : (string)dtb.Rows[i]["OName"];
						h_Offic.Description = dtb.Rows[i]["Description"] == DBNull.Value ? "" : (string)dtb.Rows[i]["Description"];
						h_Offic.ImgURL = dtb.Rows[i]["ImgURL"] == DBNull.Value ? "" : (string)dtb.Rows[i]["ImgURL"];
						h_Offic.ViewUser = dtb.Rows[i]["ViewUser"] == DBNull.Value ? 0 : (int)dtb.Rows[i]["ViewUser"];
						h_Offic.InUser = dtb.Rows[i]["InUser"] == DBNull.Value ? 0 : (int)dtb.Rows[i]["InUser"];
						h_Offic.InTime = dtb.Rows[i]["InTime"] == DBNull.Value ? null : dtb.Rows[i]["InTime"].ToString();
						h_Offic.IsUse = dtb.Rows[i]["IsUse"] == DBNull.Value ? "" : (string)dtb.Rows[i]["IsUse"];
						h_Offic.B1 = dtb.Rows[i]["B1"] == DBNull.Value ? "" : (string)dtb.Rows[i]["B1"];
						h_Offic.B2 = dtb.Rows[i]["B2"] == DBNull.Value ? "" : (string)dtb.Rows[i]["B2"];
                        
						h_OfficList.Add(h_Offic);
					}
				}

				return h_OfficList;
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// 从数据库查询所有数据,作为一个缓存集返回
		/// </summary>
		/// <returns>查询成功则返回对应的H_Offic缓存集，失败则抛出异常</returns>
		public static DataSet GetAllH_OfficsDS()
		{
			try
			{
				string sqlStr = "SELECT * FROM H_Offic";

				// Returns DBHelper's DataSet without any mapping, so NULL columns reach callers as
				// DBNull rather than 0 or an empty string.
				return DBHelper.QueryGetDataSet(sqlStr);
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// 调用存储过程查询,返回H_Offic缓存集
		/// </summary>
		/// <param name="procName">存储过程名</param>
		/// <returns>成功则返回H_Offic缓存集，失败则抛出异常</returns>
		public static DataSet ProcSelH_Offics(string procName)
		{
			try
			{
				// Only the procedure name is passed on; no SqlParameters are supplied from here.
				return DBHelper.ProcQueryGetDataSet(procName);
			}
			catch
			{
				throw;
			}
		}
		#endregion
	}
}
