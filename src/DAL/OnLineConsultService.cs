/*
 * Reads and writes the OnLineConsult table through DBHelper using parameterized SQL, mapping rows
 * to OnLineConsult objects. The two insert methods write different column sets: AddOnLineConsult
 * stores only the consultation fields, while InsertOnLineConsult also writes the reply fields and
 * then rereads the new row by its identity. ModifyOnLineConsult changes only the reply and status
 * columns. ModifyOnLineConsultIsuse reads a row first and then writes the opposite IsUse flag.
 * Readers replace DBNull with 0, an empty string, or null for ReplayTime, and every catch rethrows
 * the original exception.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Models;
using System.Data.SqlClient;

namespace DAL
{
	/// <summary>
	/// Holds no state: each method builds its own SQL and parameters, so no call order is required
	/// between them.
	/// </summary>
	public static class OnLineConsultService
	{
		#region non-query


		/// <summary>
		/// 添加一个实例进数据表
		/// </summary>
		/// <param name="onLineConsult">插入的实例</param>
		/// <returns>成功则返回受影响的行数,失败则抛出异常</returns>
		public static int AddOnLineConsult(OnLineConsult onLineConsult)
		{
			// This insert covers thirteen columns and leaves out ReplayDoctor, ReplayTime,
			// ReplyContent and IsReply. A new row gets whatever the table supplies for those four
			// columns.
			string sqlStr = "INSERT OnLineConsult (CName, Sex, Age, Phone, Email, DiseaseTime, ContinueTime,ConsultTime, DiseaseDes, Cure,IsUse, B1, B2)"
				+ "VALUES (@CName, @Sex, @Age, @Phone, @Email, @DiseaseTime, @ContinueTime,@ConsultTime, @DiseaseDes, @Cure,@IsUse, @B1, @B2)";
			try
			{
				SqlParameter[] parameters = new SqlParameter[]
                {
                    new SqlParameter("@CName",onLineConsult.CName),
                    new SqlParameter("@Sex",onLineConsult.Sex),
                    new SqlParameter("@Age",onLineConsult.Age),
                    new SqlParameter("@Phone",onLineConsult.Phone),
                    new SqlParameter("@Email",onLineConsult.Email),
                    new SqlParameter("@DiseaseTime",onLineConsult.DiseaseTime),
                    new SqlParameter("@ContinueTime",onLineConsult.ContinueTime),
                    new SqlParameter("@ConsultTime",onLineConsult.ConsultTime),
                    new SqlParameter("@DiseaseDes",onLineConsult.DiseaseDes),
                    new SqlParameter("@Cure",onLineConsult.Cure),
                    new SqlParameter("@IsUse",onLineConsult.IsUse),
                    new SqlParameter("@B1",onLineConsult.B1),
                    new SqlParameter("@B2",onLineConsult.B2)
                    
                };

				// Returns the count from DBHelper.Exec, expected to be 1 for one inserted row.
				return DBHelper.Exec(sqlStr, parameters);
			}
			catch
			{
				// A bare throw rethrows the same exception with its stack trace. This is true of
				// every catch in this class, so none of them changes what the caller sees.
				throw;
			}
		}

		/// <summary>
		/// 添加一个实例进数据表，并返回新增的实例（只有主键为自增字段时适用）
		/// </summary>
		/// <param name="onLineConsult">插入的实例，不含主键</param>
		/// <returns>成功则返回新添加的实例，失败则抛出异常</returns>
		public static OnLineConsult InsertOnLineConsult(OnLineConsult onLineConsult)
		{
			// 带SELECT的SQL写法
			string sqlStr = "INSERT OnLineConsult (CName, Sex, Age, Phone, Email, DiseaseTime, ContinueTime, DiseaseDes, Cure, ReplayDoctor, ReplayTime, ReplyContent, IsReply, IsUse,ConsultTime, B1, B2)"
				+ "VALUES (@CName, @Sex, @Age, @Phone, @Email, @DiseaseTime, @ContinueTime, @DiseaseDes, @Cure, @ReplayDoctor, @ReplayTime, @ReplyContent, @IsReply, @IsUse,@ConsultTime, @B1, @B2)";

			// Chaining SELECT @@IDENTITY makes the batch also return the identity last generated
			// in this session. That value becomes the key for the reread below.
			sqlStr += " ; SELECT @@IDENTITY";
			try
			{
				// SqlClient binds these seventeen parameters to the seventeen placeholders by
				// name, not position. ConsultTime can therefore sit late in both lists without
				// shifting the others.
				SqlParameter[] parameters = new SqlParameter[]
                {
                    new SqlParameter("@CName",onLineConsult.CName),
                    new SqlParameter("@Sex",onLineConsult.Sex),
                    new SqlParameter("@Age",onLineConsult.Age),
                    new SqlParameter("@Phone",onLineConsult.Phone),
                    new SqlParameter("@Email",onLineConsult.Email),
                    new SqlParameter("@DiseaseTime",onLineConsult.DiseaseTime),
                    new SqlParameter("@ContinueTime",onLineConsult.ContinueTime),
                    new SqlParameter("@DiseaseDes",onLineConsult.DiseaseDes),
                    new SqlParameter("@Cure",onLineConsult.Cure),
                    new SqlParameter("@ReplayDoctor",onLineConsult.ReplayDoctor),
                    new SqlParameter("@ReplayTime",onLineConsult.ReplayTime),
                    new SqlParameter("@ReplyContent",onLineConsult.ReplyContent),
                    new SqlParameter("@IsReply",onLineConsult.IsReply),
                    new SqlParameter("@IsUse",onLineConsult.IsUse),
                    new SqlParameter("@ConsultTime",onLineConsult.ConsultTime),
                    new SqlParameter("@B1",onLineConsult.B1),
                    new SqlParameter("@B2",onLineConsult.B2)
                    
                };

				// The identity comes back as an object and is passed unchanged to
				// GetOnLineConsultById, which binds it as @Id.
				object insertId = DBHelper.QueryGetFirstLine(sqlStr, parameters);

				// Returns the freshly read row, so ReplayTime and the other read-side conversions
				// apply to it. If the reread finds nothing, the result is null.
				return GetOnLineConsultById(insertId);
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// 根据一个实例删除表中的一行数据,根据实例的主键删除
		/// </summary>
		/// <param name="onLineConsult">删除的实例,必须含有主键</param>
		///  <returns>成功则返回受影响的行数,失败则抛出异常</returns>
		public static int DeleteOnLineConsult(OnLineConsult onLineConsult)
		{
			try
			{
				// Only Id is taken from the instance. A null onLineConsult throws
				// NullReferenceException, which is rethrown.
				return DeleteOnLineConsultById(onLineConsult.Id);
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
		public static int DeleteOnLineConsultById(int id)
		{
			// An Id that matches no row is not an error: the statement just affects no rows.
			string sqlStr = "DELETE OnLineConsult WHERE Id = @Id";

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
		/// <param name="onLineConsult">修改的实例,必须含有主键</param>
		/// <returns>成功则返回受影响的行数,失败则抛出异常</returns>
		public static int ModifyOnLineConsult(OnLineConsult onLineConsult)
		{
			// Only the reply columns, IsUse, B1 and B2 are written. The consultant's own fields,
			// such as CName, Phone, DiseaseDes and ConsultTime, stay as stored whatever the
			// instance holds.
			string sqlStr = "UPDATE OnLineConsult SET ReplayDoctor = @ReplayDoctor, ReplayTime = @ReplayTime, ReplyContent = @ReplyContent, IsReply = @IsReply, IsUse = @IsUse, B1 = @B1, B2 = @B2 WHERE Id = @Id";
			try
			{
				SqlParameter[] parameters = new SqlParameter[] 
				{
                    new SqlParameter("@Id",onLineConsult.Id),
                    new SqlParameter("@ReplayDoctor",onLineConsult.ReplayDoctor),
                    new SqlParameter("@ReplayTime",onLineConsult.ReplayTime),
                    new SqlParameter("@ReplyContent",onLineConsult.ReplyContent),
                    new SqlParameter("@IsReply",onLineConsult.IsReply),
                    new SqlParameter("@IsUse",onLineConsult.IsUse),
                    new SqlParameter("@B1",onLineConsult.B1),
                    new SqlParameter("@B2",onLineConsult.B2)
                    
                };

				return DBHelper.Exec(sqlStr, parameters);
			}
			catch
			{
				throw;
			}

		}

		/// <summary>
		/// 改变咨询状态
		/// </summary>
		/// <param name="id">主键Id</param>
		/// <returns>成功则返回受影响的行数,失败则抛出异常</returns>
		public static int ModifyOnLineConsultIsuse(int id)
		{
			string sqlStr = "";
			// The stored row is loaded first because the new IsUse value depends on the current
			// one. This read runs outside the try, and for an unknown Id GetOnLineConsultById
			// returns null, so the next line throws NullReferenceException.
			OnLineConsult onLineConsult = GetOnLineConsultById(id);
			// Toggle: a stored "0" becomes '1', and any other value becomes '0', including "1" or
			// the empty string a NULL column maps to. For example, two calls on a row holding "0"
			// leave it at "0" again.
			if (onLineConsult.IsUse == "0")
			{
				sqlStr = "UPDATE OnLineConsult SET IsUse ='1' WHERE Id = @Id";
			}
			else
			{
				sqlStr = "UPDATE OnLineConsult SET IsUse = '0' WHERE Id = @Id";
			}
			try
			{
				SqlParameter[] parameters = new SqlParameter[] 
				{
                    new SqlParameter("@Id",id)
                    
                };

				// A second caller toggling the same row between this method's read and this write
				// can cause both calls to write the same value.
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
		public static IList<OnLineConsult> GetAllOnLineConsults()
		{
			try
			{
				// SELECT * suits the name-based mapper: columns are found by name, so their order
				// is irrelevant, but each one read must exist.
				string sqlStr = "SELECT * FROM OnLineConsult";

				return GetOnLineConsultsBySql(sqlStr);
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
		public static OnLineConsult GetOnLineConsultById(object id)
		{
			string sqlStr = "SELECT * FROM OnLineConsult WHERE Id = @Id";

			try
			{
				SqlParameter[] parameters = new SqlParameter[] 
				{ 
					new SqlParameter("@Id",id)
					
				};

				DataTable dtb = DBHelper.QueryGetDataTable(sqlStr, parameters);
				// Only the first row is mapped; with an Id filter at most one is expected. No rows
				// returns null.
				if (dtb.Rows.Count > 0)
				{    /* 有一条或多条记录的情况 */
					OnLineConsult onLineConsult = new OnLineConsult();
					// The (int) and (string) casts are direct unboxes, so each column's SQL type
					// must map to exactly that .NET type or InvalidCastException is thrown. DBNull
					// is replaced by 0 or an empty string.
					onLineConsult.Id = dtb.Rows[0]["Id"] == DBNull.Value ? 0 : (int)dtb.Rows[0]["Id"];
					onLineConsult.CName = dtb.Rows[0]["CName"] == DBNull.Value ? "" : (string)dtb.Rows[0]["CName"];
					onLineConsult.Sex = dtb.Rows[0]["Sex"] == DBNull.Value ? "" : (string)dtb.Rows[0]["Sex"];
					onLineConsult.Age = dtb.Rows[0]["Age"] == DBNull.Value ? 0 : (int)dtb.Rows[0]["Age"];
					onLineConsult.Phone = dtb.Rows[0]["Phone"] == DBNull.Value ? "" : (string)dtb.Rows[0]["Phone"];
					onLineConsult.Email = dtb.Rows[0]["Email"] == DBNull.Value ? "" : (string)dtb.Rows[0]["Email"];
					onLineConsult.DiseaseTime = dtb.Rows[0]["DiseaseTime"] == DBNull.Value ? "" : (string)dtb.Rows[0]["DiseaseTime"];
					onLineConsult.ContinueTime = dtb.Rows[0]["ContinueTime"] == DBNull.Value ? "" : (string)dtb.Rows[0]["ContinueTime"];
					onLineConsult.DiseaseDes = dtb.Rows[0]["DiseaseDes"] == DBNull.Value ? "" : (string)dtb.Rows[0]["DiseaseDes"];
					onLineConsult.Cure = dtb.Rows[0]["Cure"] == DBNull.Value ? "" : (string)dtb.Rows[0]["Cure"];
					onLineConsult.ReplayDoctor = dtb.Rows[0]["ReplayDoctor"] == DBNull.Value ? 0 : (int)dtb.Rows[0]["ReplayDoctor"];
					// ReplayTime stays null for a NULL column rather than becoming an empty string
					// like the text columns. Otherwise it holds the value's default ToString text.
					onLineConsult.ReplayTime = dtb.Rows[0]["ReplayTime"] == DBNull.Value ? null : dtb.Rows[0]["ReplayTime"].ToString();
					onLineConsult.ReplyContent = dtb.Rows[0]["ReplyContent"] == DBNull.Value ? "" : (string)dtb.Rows[0]["ReplyContent"];
					onLineConsult.IsReply = dtb.Rows[0]["IsReply"] == DBNull.Value ? "" : (string)dtb.Rows[0]["IsReply"];
					// ConsultTime is written by both insert methods but read by none of the three
					// readers. Returned objects keep the model's default for it.
					onLineConsult.IsUse = dtb.Rows[0]["IsUse"] == DBNull.Value ? "" : (string)dtb.Rows[0]["IsUse"];
					onLineConsult.B1 = dtb.Rows[0]["B1"] == DBNull.Value ? "" : (string)dtb.Rows[0]["B1"];
					onLineConsult.B2 = dtb.Rows[0]["B2"] == DBNull.Value ? "" : (string)dtb.Rows[0]["B2"];
                    
					return onLineConsult;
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
		private static IList<OnLineConsult> GetOnLineConsultsBySql(string sql)
		{
			// Created before the query, so an empty table yields an empty list, never null.
			List<OnLineConsult> onLineConsultList = new List<OnLineConsult>();

			try
			{
				DataTable dtb = DBHelper.QueryGetDataTable(sql);

				if (dtb.Rows.Count > 0)
				{
					for (int i = 0; i < dtb.Rows.Count; i++)
					{
						OnLineConsult onLineConsult = new OnLineConsult();

						onLineConsult.Id = dtb.Rows[i]["Id"] == DBNull.Value ? 0 : (int)dtb.Rows[i]["Id"];
						onLineConsult.CName = dtb.Rows[i]["CName"] == DBNull.Value ? "" : (string)dtb.Rows[i]["CName"];
						onLineConsult.Sex = dtb.Rows[i]["Sex"] == DBNull.Value ? "" : (string)dtb.Rows[i]["Sex"];
						onLineConsult.Age = dtb.Rows[i]["Age"] == DBNull.Value ? 0 : (int)dtb.Rows[i]["Age"];
						onLineConsult.Phone = dtb.Rows[i]["Phone"] == DBNull.Value ? "" : (string)dtb.Rows[i]["Phone"];
						onLineConsult.Email = dtb.Rows[i]["Email"] == DBNull.Value ? "" : (string)dtb.Rows[i]["Email"];
						onLineConsult.DiseaseTime = dtb.Rows[i]["DiseaseTime"] == DBNull.Value ? "" : (string)dtb.Rows[i]["DiseaseTime"];
						onLineConsult.ContinueTime = dtb.Rows[i]["ContinueTime"] == DBNull.Value ? "" : (string)dtb.Rows[i]["ContinueTime"];
						onLineConsult.DiseaseDes = dtb.Rows[i]["DiseaseDes"] == DBNull.Value ? "" : (string)dtb.Rows[i]["DiseaseDes"];
						onLineConsult.Cure = dtb.Rows[i]["Cure"] == DBNull.Value ? "" : (string)dtb.Rows[i]["Cure"];
						onLineConsult.ReplayDoctor = dtb.Rows[i]["ReplayDoctor"] == DBNull.Value ? 0 : (int)dtb.Rows[i]["ReplayDoctor"];
						onLineConsult.ReplayTime = dtb.Rows[i]["ReplayTime"] == DBNull.Value ? null : dtb.Rows[i]["ReplayTime"].ToString();
						onLineConsult.ReplyContent = dtb.Rows[i]["ReplyContent"] == DBNull.Value ? "" : (string)dtb.Rows[i]["ReplyContent"];
						onLineConsult.IsReply = dtb.Rows[i]["IsReply"] == DBNull.Value ? "" : (string)dtb.Rows[i]["IsReply"];
						onLineConsult.IsUse = dtb.Rows[i]["IsUse"] == DBNull.Value ? "" : (string)dtb.Rows[i]["IsUse"];
						onLineConsult.B1 = dtb.Rows[i]["B1"] == DBNull.Value ? "" : (string)dtb.Rows[i]["B1"];
						onLineConsult.B2 = dtb.Rows[i]["B2"] == DBNull.Value ? "" : (string)dtb.Rows[i]["B2"];
                        

						onLineConsultList.Add(onLineConsult);
					}
				}

				return onLineConsultList;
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
		private static IList<OnLineConsult> GetOnLineConsultsBySql(string sql, params SqlParameter[] values)
		{
			// This mapping repeats the other two readers field for field, so a column change has
			// to be made in all three.
			List<OnLineConsult> onLineConsultList = new List<OnLineConsult>();

			try
			{
				DataTable dtb = DBHelper.QueryGetDataTable(sql, values);
				if (dtb.Rows.Count > 0)
				{
					for (int i = 0; i < dtb.Rows.Count; i++)
					{
						OnLineConsult onLineConsult = new OnLineConsult();
						onLineConsult.Id = dtb.Rows[i]["Id"] == DBNull.Value ? 0 : (int)dtb.Rows[i]["Id"];
						onLineConsult.CName = dtb.Rows[i]["CName"] == DBNull.Value ? "" : (string)dtb.Rows[i]["CName"];
						onLineConsult.Sex = dtb.Rows[i]["Sex"] == DBNull.Value ? "" : (string)dtb.Rows[i]["Sex"];
						onLineConsult.Age = dtb.Rows[i]["Age"] == DBNull.Value ? 0 : (int)dtb.Rows[i]["Age"];
						onLineConsult.Phone = dtb.Rows[i]["Phone"] == DBNull.Value ? "" : (string)dtb.Rows[i]["Phone"];
						onLineConsult.Email = dtb.Rows[i]["Email"] == DBNull.Value ? "" : (string)dtb.Rows[i]["Email"];
						onLineConsult.DiseaseTime = dtb.Rows[i]["DiseaseTime"] == DBNull.Value ? "" : (string)dtb.Rows[i]["DiseaseTime"];
						onLineConsult.ContinueTime = dtb.Rows[i]["ContinueTime"] == DBNull.Value ? "" : (string)dtb.Rows[i]["ContinueTime"];
						onLineConsult.DiseaseDes = dtb.Rows[i]["DiseaseDes"] == DBNull.Value ? "" : (string)dtb.Rows[i]["DiseaseDes"];
						onLineConsult.Cure = dtb.Rows[i]["Cure"] == DBNull.Value ? "" : (string)dtb.Rows[i]["Cure"];
						onLineConsult.ReplayDoctor = dtb.Rows[i]["ReplayDoctor"] == DBNull.Value ? 0 : (int)dtb.Rows[i]["ReplayDoctor"];
						onLineConsult.ReplayTime = dtb.Rows[i]["ReplayTime"] == DBNull.Value ? null : dtb.Rows[i]["ReplayTime"].ToString();
						onLineConsult.ReplyContent = dtb.Rows[i]["ReplyContent"] == DBNull.Value ? "" : (string)dtb.Rows[i]["ReplyContent"];
						onLineConsult.IsReply = dtb.Rows[i]["IsReply"] == DBNull.Value ? "" : (string)dtb.Rows[i]["IsReply"];
						onLineConsult.IsUse = dtb.Rows[i]["IsUse"] == DBNull.Value ? "" : (string)dtb.Rows[i]["IsUse"];
						onLineConsult.B1 = dtb.Rows[i]["B1"] == DBNull.Value ? "" : (string)dtb.Rows[i]["B1"];
						onLineConsult.B2 = dtb.Rows[i]["B2"] == DBNull.Value ? "" : (string)dtb.Rows[i]["B2"];
                        
						onLineConsultList.Add(onLineConsult);
					}
				}

				return onLineConsultList;
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// 从数据库查询所有数据,作为一个缓存集返回
		/// </summary>
		/// <returns>查询成功则返回对应的OnLineConsult缓存集，失败则抛出异常</returns>
		public static DataSet GetAllOnLineConsultsDS()
		{
			try
			{
				string sqlStr = "SELECT * FROM OnLineConsult";

				// Returns DBHelper's DataSet unmapped, so it also carries ConsultTime, and NULL
				// columns appear as DBNull.
				return DBHelper.QueryGetDataSet(sqlStr);
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// 调用存储过程查询,返回OnLineConsult缓存集
		/// </summary>
		/// <param name="procName">存储过程名</param>
		/// <returns>成功则返回OnLineConsult缓存集，失败则抛出异常</returns>
		public static DataSet ProcSelOnLineConsults(string procName)
		{
			try
			{
				// Only the procedure name is forwarded; no SqlParameters are supplied from this
				// method.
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
