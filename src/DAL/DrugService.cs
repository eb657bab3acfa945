/*
 * Reads and writes rows of the Drug table. Each method builds SQL text and passes it, with named
 * SqlParameter values, to DBHelper. Rows come back as a DataTable, and they are copied column by
 * column into Drug objects. Database nulls become "", 0 or null. InsertDrug makes two round trips:
 * it runs the insert plus SELECT @@IDENTITY, then reads the new row back through GetDrugById. The
 * class holds no state, so calls can run in any order. Every catch block is a bare rethrow, so
 * DBHelper exceptions reach the caller with their stack trace intact.
 */
using System;
using Models;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
namespace DAL
{
	/// <summary>
	/// 药物基本信息表数据服务。
	/// </summary>
	public static class DrugService
	{
		#region 添加药物基本信息表实体(Drug)
		/// <summary>
		/// 添加药物基本信息表实体。
		/// <param name="drug">药物基本信息表实体</param>
		/// <returns>返回成功条数</returns>
		/// </summary>
		public static int AddDrug(Drug drug)
		{
			// The column list and the VALUES list must name the same 13 columns in the same order.
			// Id is not written, so the database supplies its value.
			const string sql = "INSERT Drug ("
				+ " DName"
				+ ", DContent"
				+ ", Effect"
				+ ", Usage"
				+ ", Description"
				+ ", ImgURL"
				+ ", BuyURL"
				+ ", ViewUser"
				+ ", InUser"
				+ ", InTime"
				+ ", IsUse"
				+ ", B1"
				+ ", B2)"
				+ "VALUES ("
				+ " @DName"
				+ ", @DContent"
				+ ", @Effect"
				+ ", @Usage"
				+ ", @Description"
				+ ", @ImgURL"
				+ ", @BuyURL"
				+ ", @ViewUser"
				+ ", @InUser"
				+ ", @InTime"
				+ ", @IsUse"
				+ ", @B1"
				+ ", @B2)";
			// The bare throw rethrows the original exception unchanged, so this try/catch behaves
			// as if it were absent. The same holds for every method below.
			try
			{
				// Each name here must match a placeholder in the SQL text. SqlClient binds
				// parameters by name, so the order of this array does not matter.
				var values = new[]
					{
						new SqlParameter("@DName", drug.DName),
						new SqlParameter("@DContent", drug.DContent),
						new SqlParameter("@Effect", drug.Effect),
						new SqlParameter("@Usage", drug.Usage),
						new SqlParameter("@Description", drug.Description),
						new SqlParameter("@ImgURL", drug.ImgURL),
						new SqlParameter("@BuyURL", drug.BuyURL),
						new SqlParameter("@ViewUser", drug.ViewUser),
						new SqlParameter("@InUser", drug.InUser),
						new SqlParameter("@InTime", drug.InTime),
						new SqlParameter("@IsUse", drug.IsUse),
						new SqlParameter("@B1", drug.B1),
						new SqlParameter("@B2", drug.B2),
					};
				// Whatever DBHelper.Exec returns is passed straight up. The doc comment calls it
				// the success count, which is 1 for a single inserted row.
				return DBHelper.Exec(sql, values);
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// 添加药物基本信息表实体。
		/// </summary>
		/// <param name="drug">药物基本信息表实体</param>
		/// <returns>返回实体</returns>
		public static Drug InsertDrug(Drug drug)
		{
			// This is a string variable rather than a const because the identity query is appended
			// to it before execution.
			string sql = "INSERT Drug ("
				+ " DName"
				+ ", DContent"
				+ ", Effect"
				+ ", Usage"
				+ ", Description"
				+ ", ImgURL"
				+ ", BuyURL"
				+ ", ViewUser"
				+ ", InUser"
				+ ", InTime"
				+ ", IsUse"
				+ ", B1"
				+ ", B2)"
				+ "VALUES ("
				+ " @DName"
				+ ", @DContent"
				+ ", @Effect"
				+ ", @Usage"
				+ ", @Description"
				+ ", @ImgURL"
				+ ", @BuyURL"
				+ ", @ViewUser"
				+ ", @InUser"
				+ ", @InTime"
				+ ", @IsUse"
				+ ", @B1"
				+ ", @B2)";
			// @@IDENTITY returns the last identity value generated in the same session. Appended
			// after the insert, it makes the batch's first result cell the new row's Id.
			const string getid = " ; SELECT @@IDENTITY";
			try
			{
				var values = new[]
					{
						new SqlParameter("@DName", drug.DName),
						new SqlParameter("@DContent", drug.DContent),
						new SqlParameter("@Effect", drug.Effect),
						new SqlParameter("@Usage", drug.Usage),
						new SqlParameter("@Description", drug.Description),
						new SqlParameter("@ImgURL", drug.ImgURL),
						new SqlParameter("@BuyURL", drug.BuyURL),
						new SqlParameter("@ViewUser", drug.ViewUser),
						new SqlParameter("@InUser", drug.InUser),
						new SqlParameter("@InTime", drug.InTime),
						new SqlParameter("@IsUse", drug.IsUse),
						new SqlParameter("@B1", drug.B1),
						new SqlParameter("@B2", drug.B2),
					};
				sql += getid;
				// The id stays an object, exactly as DBHelper returns it. GetDrugById accepts
				// object, so no conversion is needed before it becomes the @Id parameter.
				var id = DBHelper.QueryGetFirstLine(sql, values);
				// This second query returns the row as the database stored it. If no row matches
				// the id, the result is null.
				return GetDrugById(id);
			}
			catch
			{
				throw;
			}
		}
		#endregion

		#region 删除药物基本信息表实体(Drug)
		/// <summary>
		/// 删除药物基本信息表实体 。
		/// </summary>
		/// <param name="drug">药物基本信息表实体</param>
		/// <returns>返回成功条数</returns>
		public static int DeleteDrug(Drug drug)
		{
			try
			{
				 // Only drug.Id is used and the other properties are ignored. A null drug fails
				 // here before any SQL runs.
				 return DeleteDrugById(drug.Id);
			}
			catch
			{
				throw;
			}
		}
		/// <summary>
		/// 删除药物基本信息表实体。(根据主键删除数据)
		/// </summary>
		/// <param name="id">实体ID</param>
		/// <returns>返回成功条数</returns>
		public static int DeleteDrugById(int id)
		{
			// This deletes by primary key. If no row has this Id, nothing is deleted and the count
			// is 0.
			const string sql = "DELETE Drug WHERE Id = @Id";
			try
			{
				var values = new[]
					{
						new SqlParameter("@Id", id),
					};
				return DBHelper.Exec(sql, values);
			}
			catch
			{
				throw;
			}
		}
		#endregion

		#region 修改药物基本信息表实体(Drug)
		/// <summary>
		/// 修改药物基本信息表实体。
		/// </summary>
		/// <param name="drug">药物基本信息表实体</param>
		/// <returns>返回成功条数</returns>
		public static int ModifyDrug(Drug drug)
		{
			// All 13 data columns are overwritten, including InUser and InTime. A caller that
			// fills in only some properties will write empty or default values into the rest. Id
			// only locates the row and is never changed.
			const string sql = "UPDATE Drug SET "
				+ " DName = @DName"
				+ ", DContent = @DContent"
				+ ", Effect = @Effect"
				+ ", Usage = @Usage"
				+ ", Description = @Description"
				+ ", ImgURL = @ImgURL"
				+ ", BuyURL = @BuyURL"
				+ ", ViewUser = @ViewUser"
				+ ", InUser = @InUser"
				+ ", InTime = @InTime"
				+ ", IsUse = @IsUse"
				+ ", B1 = @B1"
				+ ", B2 = @B2"
				+ " WHERE Id = @Id";
			try
			{
				var values = new[]
					{
						new SqlParameter("@Id", drug.Id),
						new SqlParameter("@DName", drug.DName),
						new SqlParameter("@DContent", drug.DContent),
						new SqlParameter("@Effect", drug.Effect),
						new SqlParameter("@Usage", drug.Usage),
						new SqlParameter("@Description", drug.Description),
						new SqlParameter("@ImgURL", drug.ImgURL),
						new SqlParameter("@BuyURL", drug.BuyURL),
						new SqlParameter("@ViewUser", drug.ViewUser),
						new SqlParameter("@InUser", drug.InUser),
						new SqlParameter("@InTime", drug.InTime),
						new SqlParameter("@IsUse", drug.IsUse),
						new SqlParameter("@B1", drug.B1),
						new SqlParameter("@B2", drug.B2),
					};
				return DBHelper.Exec(sql, values);
			}
			catch
			{
				throw;
			}
		}
		#endregion

		#region 查询药物基本信息表实体(Drug)

		/// <summary>
		/// 获取药物基本信息表实体列表。
		/// </summary>
		public static IList<Drug> GetAllDrugs()
		{
			try
			{
				// There is no WHERE clause, so every row is returned whatever its IsUse value, and
				// in no guaranteed order.
				const string sql = "SELECT * FROM Drug";
				return GetDrugsBySql(sql);
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// 获取一个药物基本信息表实体。
		/// </summary>
		/// <param name="id">药物基本信息表实体ID</param>
		/// <returns>药物基本信息表实体</returns>
		public static Drug GetDrugById(object id)
		{
			const string sql = "SELECT * FROM Drug WHERE Id = @Id";
			try
			{
                // This is only an alias for sql; both names hold the same constant text.
                const string executSql = sql;
				var values = new[]
					{
						new SqlParameter("@Id", id),
					};
				DataTable dt = DBHelper.QueryGetDataTable(executSql, values);
				// Only the first row is read. If the query returns no rows, the method returns
				// null rather than an empty Drug.
				if (dt.Rows.Count > 0)
				{
					var model = new Drug();
					// Each column is mapped the same way: DBNull becomes 0 for int fields, "" for
					// string fields and null for InTime. The casts are direct, so a column whose
					// type does not match exactly throws InvalidCastException.
					model.Id = dt.Rows[0]["Id"] == DBNull.Value ? 0 : (int)dt.Rows[0]["Id"];
					model.DName = dt.Rows[0]["DName"] == DBNull.Value ? "" : (string)dt.Rows[0]["DName"];
					model.DContent = dt.Rows[0]["DContent"] == DBNull.Value ? "" : (string)dt.Rows[0]["DContent"];
					model.Effect = dt.Rows[0]["Effect"] == DBNull.Value ? "" : (string)dt.Rows[0]["Effect"];
					model.Usage = dt.Rows[0]["Usage"] == DBNull.Value ? "" : (string)dt.Rows[0]["Usage"];
					model.Description = dt.Rows[0]["Description"] == DBNull.Value ? "" : (string)dt.Rows[0]["Description"];
					model.ImgURL = dt.Rows[0]["ImgURL"] == DBNull.Value ? "" : (string)dt.Rows[0]["ImgURL"];
					model.BuyURL = dt.Rows[0]["BuyURL"] == DBNull.Value ? "" : (string)dt.Rows[0]["BuyURL"];
					model.ViewUser = dt.Rows[0]["ViewUser"] == DBNull.Value ? 0 : (int)dt.Rows[0]["ViewUser"];
					model.InUser = dt.Rows[0]["InUser"] == DBNull.Value ? 0 : (int)dt.Rows[0]["InUser"];
					// ToString() turns whatever type the column has into text. For a date column,
					// the format follows the current culture.
					model.InTime = dt.Rows[0]["InTime"] == DBNull.Value ? null : dt.Rows[0]["InTime"].ToString();
					model.IsUse = dt.Rows[0]["IsUse"] == DBNull.Value ? "" : (string)dt.Rows[0]["IsUse"];
					model.B1 = dt.Rows[0]["B1"] == DBNull.Value ? "" : (string)dt.Rows[0]["B1"];
					model.B2 = dt.Rows[0]["B2"] == DBNull.Value ? "" : (string)dt.Rows[0]["B2"];
					return model;
				}
				return null;
			}
			catch
			{
				throw;
			}
		}
		/// <summary>
		/// 获取一个药物基本信息表实体。
		/// </summary>
		/// <param name="dutyName">药物名</param>
		/// <returns>药物基本信息表实体</returns>
		public static Drug GetDrugByName(string dutyName)
		{
			// The match is exact equality on DName, under the column's collation. If several rows
			// share the name, only the first is returned, and without an ORDER BY which one comes
			// first is not fixed.
			const string sql = "SELECT * FROM Drug WHERE DName = @dutyName";
			try
			{
                const string executSql = sql;
				var values = new[]
					{
						new SqlParameter("@dutyName", dutyName)
					};
				DataTable dt = DBHelper.QueryGetDataTable(executSql, values);
				if (dt.Rows.Count > 0)
				{
					var model = new Drug();
					model.Id = dt.Rows[0]["Id"] == DBNull.Value ? 0 : (int)dt.Rows[0]["Id"];
					model.DName = dt.Rows[0]["DName"] == DBNull.Value ? "" : (string)dt.Rows[0]["DName"];
					model.DContent = dt.Rows[0]["DContent"] == DBNull.Value ? "" : (string)dt.Rows[0]["DContent"];
					model.Effect = dt.Rows[0]["Effect"] == DBNull.Value ? "" : (string)dt.Rows[0]["Effect"];
					model.Usage = dt.Rows[0]["Usage"] == DBNull.Value ? "" : (string)dt.Rows[0]["Usage"];
					model.Description = dt.Rows[0]["Description"] == DBNull.Value ? "" : (string)dt.Rows[0]["Description"];
					model.ImgURL = dt.Rows[0]["ImgURL"] == DBNull.Value ? "" : (string)dt.Rows[0]["ImgURL"];
					model.BuyURL = dt.Rows[0]["BuyURL"] == DBNull.Value ? "" : (string)dt.Rows[0]["BuyURL"];
					model.ViewUser = dt.Rows[0]["ViewUser"] == DBNull.Value ? 0 : (int)dt.Rows[0]["ViewUser"];
					model.InUser = dt.Rows[0]["InUser"] == DBNull.Value ? 0 : (int)dt.Rows[0]["InUser"];
					model.InTime = dt.Rows[0]["InTime"] == DBNull.Value ? null : dt.Rows[0]["InTime"].ToString();
					model.IsUse = dt.Rows[0]["IsUse"] == DBNull.Value ? "" : (string)dt.Rows[0]["IsUse"];
					model.B1 = dt.Rows[0]["B1"] == DBNull.Value ? "" : (string)dt.Rows[0]["B1"];
					model.B2 = dt.Rows[0]["B2"] == DBNull.Value ? "" : (string)dt.Rows[0]["B2"];
					return model;
				}
				return null;
			}
			catch
			{
				throw;
			}
		}
		/// <summary>
		/// 根据sql语句获取一个列表。
		/// </summary>
		/// <param name="sql">sql语句</param>
		/// <returns>药物基本信息表实体列表</returns>
		static IList<Drug> GetDrugsBySql(string sql)
		{
			// The list is created before the query, so an empty result returns an empty list,
			// never null.
			IList<Drug> list = new List<Drug>();
			try
			{
				// The SQL text runs as given, with no parameters. In this class only GetAllDrugs
				// calls this overload.
				DataTable dt = DBHelper.QueryGetDataTable(sql);
				if (dt.Rows.Count > 0)
				{
					for (var i = 0; i < dt.Rows.Count; i++)
					{
						var model = new Drug();
						// The mapping matches GetDrugById field for field, applied to row i. A
						// change to one column's handling must be made in all four copies.
						model.Id = dt.Rows[i]["Id"] == DBNull.Value ? 0 : (int)dt.Rows[i]["Id"];
						model.DName = dt.Rows[i]["DName"] == DBNull.Value ? "" : (string)dt.Rows[i]["DName"];
						model.DContent = dt.Rows[i]["DContent"] == DBNull.Value ? "" : (string)dt.Rows[i]["DContent"];
						model.Effect = dt.Rows[i]["Effect"] == DBNull.Value ? "" : (string)dt.Rows[i]["Effect"];
						model.Usage = dt.Rows[i]["Usage"] == DBNull.Value ? "" : (string)dt.Rows[i]["Usage"];
						model.Description = dt.Rows[i]["Description"] == DBNull.Value ? "" : (string)dt.Rows[i]["Description"];
						model.ImgURL = dt.Rows[i]["ImgURL"] == DBNull.Value ? "" : (string)dt.Rows[i]["ImgURL"];
						model.BuyURL = dt.Rows[i]["BuyURL"] == DBNull.Value ? "" : (string)dt.Rows[i]["BuyURL"];
						model.ViewUser = dt.Rows[i]["ViewUser"] == DBNull.Value ? 0 : (int)dt.Rows[i]["ViewUser"];
						model.InUser = dt.Rows[i]["InUser"] == DBNull.Value ? 0 : (int)dt.Rows[i]["InUser"];
						model.InTime = dt.Rows[i]["InTime"] == DBNull.Value ? null : dt.Rows[i]["InTime"].ToString();
						model.IsUse = dt.Rows[i]["IsUse"] == DBNull.Value ? "" : (string)dt.Rows[i]["IsUse"];
						model.B1 = dt.Rows[i]["B1"] == DBNull.Value ? "" : (string)dt.Rows[i]["B1"];
						model.B2 = dt.Rows[i]["B2"] == DBNull.Value ? "" : (string)dt.Rows[i]["B2"];
						list.Add(model);
					}
				}
				return list;
			}
			catch
			{
				throw;
			}
		}
		/// <summary>
		/// 根据sql语句获取一个列表,带参数。
		/// </summary>
		/// <param name="sql">sql语句</param>
		/// <param name="values">参数</param>
		/// <returns>药物基本信息表实体列表</returns>
		static IList<Drug> GetDrugsBySql(string sql, params SqlParameter[] values)
		{
			// The params array lets callers pass parameters inline, for example GetDrugsBySql(sql,
			// new SqlParameter("@Id", 5)).
			IList<Drug> list = new List<Drug>();
			try
			{
				DataTable dt = DBHelper.QueryGetDataTable(sql, values);
				if (dt.Rows.Count > 0)
				{
					for (var i = 0; i < dt.Rows.Count; i++)
					{
						var model = new Drug();
						// The same row-to-Drug mapping as the parameterless overload. The result
						// list keeps the order in which DBHelper returns the rows.
						model.Id = dt.Rows[i]["Id"] == DBNull.Value ? 0 : (int)dt.Rows[i]["Id"];
						model.DName = dt.Rows[i]["DName"] == DBNull.Value ? "" : (string)dt.Rows[i]["DName"];
						model.DContent = dt.Rows[i]["DContent"] == DBNull.Value ? "" : (string)dt.Rows[i]["DContent"];
						model.Effect = dt.Rows[i]["Effect"] == DBNull.Value ? "" : (string)dt.Rows[i]["Effect"];
						model.Usage = dt.Rows[i]["Usage"] == DBNull.Value ? "" : (string)dt.Rows[i]["Usage"];
						model.Description = dt.Rows[i]["Description"] == DBNull.Value ? "" : (string)dt.Rows[i]["Description"];
						model.ImgURL = dt.Rows[i]["ImgURL"] == DBNull.Value ? "" : (string)dt.Rows[i]["ImgURL"];
						model.BuyURL = dt.Rows[i]["BuyURL"] == DBNull.Value ? "" : (string)dt.Rows[i]["BuyURL"];
						model.ViewUser = dt.Rows[i]["ViewUser"] == DBNull.Value ? 0 : (int)dt.Rows[i]["ViewUser"];
						model.InUser = dt.Rows[i]["InUser"] == DBNull.Value ? 0 : (int)dt.Rows[i]["InUser"];
						model.InTime = dt.Rows[i]["InTime"] == DBNull.Value ? null : dt.Rows[i]["InTime"].ToString();
						model.IsUse = dt.Rows[i]["IsUse"] == DBNull.Value ? "" : (string)dt.Rows[i]["IsUse"];
						model.B1 = dt.Rows[i]["B1"] == DBNull.Value ? "" : (string)dt.Rows[i]["B1"];
						model.B2 = dt.Rows[i]["B2"] == DBNull.Value ? "" : (string)dt.Rows[i]["B2"];
						list.Add(model);
					}
				}
				return list;
			}
			catch
			{
				throw;
			}
		}
		#endregion

		#region Dataset
		/// <summary>
		/// 获取列表数据集。
		/// </summary>
		public static DataSet GetAllDrugsDS()
		{
			try
			{
				const string sql = "SELECT * FROM Drug";
				// The DataSet is returned without mapping, so null columns stay as DBNull.Value
				// instead of the "" and 0 that the Drug readers substitute.
				return DBHelper.QueryGetDataSet(sql);
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// 执行存储过程返回数据集。
		/// </summary>
		/// <param name="procName">存储过程名称</param>
		public static DataSet ProcSelDrugs(string procName)
		{
			try
			{
				// DBHelper runs the procedure named procName without parameters. Whatever tables
				// it returns are passed back as an untyped DataSet.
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
