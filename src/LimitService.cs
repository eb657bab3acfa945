/*
 * Reads and writes rows of the Limit table for the Limit model through DBHelper. The insert,
 * update and delete statements are parameterized, and the readers turn each DataRow into a Limit,
 * with DBNull replaced by 0 or an empty string. InsertLimit runs the insert and SELECT @@IDENTITY
 * as one batch and passes the returned key to GetLimitByLimitId, and DeleteLimit forwards to
 * DeleteLimitByLimitId. ParentId is stored and read as a plain int, with no check against other
 * rows, and every catch rethrows the original exception unchanged.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using Models;namespace DAL
{
	/// <summary>
	/// 数据库操作类:Limit
	/// </summary>
	public static class LimitService
	{
		#region Add
		/// <summary>
		/// 增加一条数据
		/// </summary>
		public static int AddLimit(Limit limit)
		{
			// LimitId is not inserted; InsertLimit reads back the value the database assigns.
			string cmdText = @"INSERT Limit (LimitName, ParentId, ToPage)VALUES (@LimitName, @ParentId, @ToPage)";
			try
			{
				SqlParameter[] sqlParams = new SqlParameter[]{new SqlParameter("@LimitName",limit.LimitName)
                ,new SqlParameter("@ParentId",limit.ParentId)
                ,new SqlParameter("@ToPage",limit.ToPage)};
				return DBHelper.Exec(cmdText, sqlParams);
			}
			catch
			{
				throw;
			}
        }
        /// <summary>
        /// 增加一条数据,并返回该要插入对象
        /// </summary>
        public static Limit InsertLimit(Limit limit)
        {
            string cmdText = @"INSERT Limit (LimitName, ParentId, ToPage)VALUES (@LimitName, @ParentId, @ToPage)";
            // @@IDENTITY returns the last identity value made in this session, which is then used
            // to reload the row.
            cmdText += " ; SELECT @@IDENTITY";
            try
            {
                SqlParameter[] sqlParams = new SqlParameter[]
				{new SqlParameter("@LimitName",limit.LimitName)
                ,new SqlParameter("@ParentId",limit.ParentId)
                ,new SqlParameter("@ToPage",limit.ToPage)};
                // The key is passed on as an object; GetLimitByLimitId takes object, so no cast is
                // needed.
                object limitId = DBHelper.QueryGetFirstLine(cmdText, sqlParams);
                return GetLimitByLimitId(limitId);
            }
            catch
            {
                throw;
            }
        }
		#endregion
		#region Delete
		/// <summary>
		/// 根据LimitId删除一条数据
		/// </summary>
		public static int DeleteLimit(Limit limit)
		{
			try
			{
				// Only limit.LimitId is used; a null limit throws NullReferenceException, which
				// the bare throw passes on.
				return DeleteLimitByLimitId(limit.LimitId);
			}
			catch
			{
				throw;
			}
		}
		/// <summary>
		/// 根据LimitId删除一条数据
		/// </summary>
		public static int DeleteLimitByLimitId(int limitId)
		{
			// Deleting a row does not touch other rows whose ParentId holds this LimitId; nothing
			// here checks for them.
			string cmdText = @"DELETE Limit WHERE LimitId = @LimitId";
			try
			{
				SqlParameter[] sqlParams = new SqlParameter[]{new SqlParameter("@LimitId",limitId)};
				return DBHelper.Exec(cmdText, sqlParams);
			}
			catch
			{
				throw;
			}
		}
		#endregion
		#region Modify
		/// <summary>
		/// 修改一条记录
		/// </summary>
		public static int ModifyLimit(Limit limit)
		{
			// All three columns are overwritten, so any Limit field left unset writes its default
			// over the stored value.
			string	cmdText = @"UPDATE Limit SET LimitName = @LimitName, ParentId = @ParentId, ToPage = @ToPage WHERE LimitId = @LimitId";
			try
			{
				SqlParameter[] sqlParams = new SqlParameter[] {
				new SqlParameter("@LimitId",limit.LimitId)
                ,new SqlParameter("@LimitName",limit.LimitName)
                ,new SqlParameter("@ParentId",limit.ParentId)
                ,new SqlParameter("@ToPage",limit.ToPage)};
				return DBHelper.Exec(cmdText, sqlParams);
			}
			catch
			{
				throw;
			}
		}
		#endregion
		#region GET
		/// <summary>
		/// 获取所有记录
		/// </summary>
		public static IList<Limit> GetAllLimits()
		{
			try
			{
				string sql = "SELECT * FROM Limit";
				return GetLimitsBySql(sql);
			}
			catch
			{
				throw;
			}
		}
		/// <summary>
		/// Returns null when no row has this LimitId.
		/// </summary>
		public static Limit GetLimitByLimitId(object limitId)
		{
			string cmdText = @"SELECT * FROM Limit WHERE LimitId = @LimitId";
			try
			{
				SqlParameter[] values = new SqlParameter[] {new SqlParameter("@LimitId",limitId)};
				DataTable dt = DBHelper.QueryGetDataTable(cmdText, values);
				if (dt.Rows.Count > 0)
                {
                    Limit model = new Limit();
					// The casts unbox, so LimitId and ParentId must be int columns and the text
					// columns string, or InvalidCastException is thrown. A DBNull ParentId reads
					// as 0, the same as a stored 0.
					model.LimitId = (dt.Rows[0]["LimitId"] == DBNull.Value) ? 0 :  (int)dt.Rows[0]["LimitId"];
                    model.LimitName = (dt.Rows[0]["LimitName"] == DBNull.Value) ? "" : (string)dt.Rows[0]["LimitName"];
                    model.ParentId = (dt.Rows[0]["ParentId"] == DBNull.Value) ? 0 : (int)dt.Rows[0]["ParentId"];
                    model.ToPage = (dt.Rows[0]["ToPage"] == DBNull.Value) ? "" : (string)dt.Rows[0]["ToPage"];
					return model;
				}
                return null;
			}
			catch
			{
				throw;
			}
		}
		#endregion

		
		#region 从sql语句中得到一组数据
		/// <summary>
		/// 根据sql语句返回数据列表
		/// </summary>
		private static IList<Limit> GetLimitsBySql(string sql)
		{
			// No rows gives an empty list, never null.
			IList<Limit> list = new List<Limit>();
			try
			{
				DataTable dt = DBHelper.QueryGetDataTable(sql);
				if (dt.Rows.Count > 0)
				{
					for (int i = 0; i < dt.Rows.Count; ++i)
					{
						Limit model = new Limit();
						model.LimitId = (dt.Rows[i]["LimitId"] == DBNull.Value) ? 0 :  (int)dt.Rows[i]["LimitId"];
                        model.LimitName = (dt.Rows[i]["LimitName"] == DBNull.Value) ? "" : (string)dt.Rows[i]["LimitName"];
                        model.ParentId = (dt.Rows[i]["ParentId"] == DBNull.Value) ? 0 : (int)dt.Rows[i]["ParentId"];
                        model.ToPage = (dt.Rows[i]["ToPage"] == DBNull.Value) ? "" : (string)dt.Rows[i]["ToPage"];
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
        #region 从sql语句中得到一组数据
        /// <summary>
        /// 根据sql语句返回数据列表
        /// </summary>
        private static IList<Limit> GetLimitsBySql(string sql, params SqlParameter[] values)
        {
            IList<Limit> list = new List<Limit>();
            try
            {
                // Same mapping as the overload above, with the parameters bound to placeholders in
                // sql; the one-argument call in GetAllLimits selects the other overload.
                DataTable dt = DBHelper.QueryGetDataTable(sql, values);
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; ++i)
                    {
                        Limit model = new Limit();
                        model.LimitId = (dt.Rows[i]["LimitId"] == DBNull.Value) ? 0 : (int)dt.Rows[i]["LimitId"];
                        model.LimitName = (dt.Rows[i]["LimitName"] == DBNull.Value) ? "" : (string)dt.Rows[i]["LimitName"];
                        model.ParentId = (dt.Rows[i]["ParentId"] == DBNull.Value) ? 0 : (int)dt.Rows[i]["ParentId"];
                        model.ToPage = (dt.Rows[i]["ToPage"] == DBNull.Value) ? "" : (string)dt.Rows[i]["ToPage"];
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
		
		#region 得到DataSet
		/// <summary>
		/// 获取所有记录
		/// </summary>
		public static DataSet GetAllLimitsDS()
		{
			try
			{
				// Returns every column as stored, with DBNull kept rather than mapped to defaults.
				string sql = "SELECT * FROM Limit";
				return DBHelper.QueryGetDataSet(sql);
			}
			catch
			{
				throw;
			}
		}
		#region ProcSelectAll
		/// <summary>
		/// 根据存储过程获取记录
		/// </summary>
		public static DataSet ProcSelLimits(string procName)
		{
			try 
			{
				// procName is passed unchanged and with no parameters, so the DataSet holds
				// whatever that procedure returns.
				return DBHelper.ProcQueryGetDataSet(procName);
			}
			catch
			{
				throw;
			}
		}
		#endregion
		#endregion	
	}
}
