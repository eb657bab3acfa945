/*
 * Wraps SQL Server calls behind static methods that each take SQL text or a stored procedure name,
 * plus an optional SqlParameter array. Each method that calls GetConn opens its own connection
 * from the "SqlConStr" configuration entry and disposes it before returning. Results therefore
 * come back detached, as a DataSet, a DataTable, a scalar object or an affected-row count. The
 * four DataReader methods instead run on a connection the caller supplies and leave it open,
 * because the reader needs it until it has been read through. Text edits made through Exec run
 * inside a local transaction; stored-procedure edits do not.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Configuration;

namespace DAL
{
    /// <summary>
    /// 数据库操作帮助类
    /// </summary>
    public static class DBHelper
    {
        #region 获取数据库连接字符串
        /// <summary>
        /// 获取数据库连接字符串
        /// </summary>
        public static string GetSqlConString
        {
            // ConnectionStrings returns null for a name it does not hold, so a missing "SqlConStr"
            // entry makes this throw NullReferenceException. The value is read again on every
            // access and is not cached.
            get { return ConfigurationManager.ConnectionStrings["SqlConStr"].ConnectionString; }
        }
        #endregion 获取数据库连接字符串

        #region 创建一个SqlConnection连接对象
        /// <summary>
        /// 创建一个SqlConnection连接对象
        /// </summary>
        /// <returns></returns>
        public static SqlConnection GetConn()
        {
            SqlConnection con = new SqlConnection(GetSqlConString);
            // Opening here means every caller receives a live connection and owns it from then on.
            // Each method in this class disposes it through using, which closes it or returns it
            // to the pool.
            con.Open();
            return con;
        }
        #endregion 创建一个SqlConnection连接对象

        #region SQL 执行增，删，改

        /// <summary>
        /// 执行SQL文，返回第一行第一列的整数值 (如当前插入项的主键)
        /// </summary>
        /// <returns>执行结果</returns>
        public static int ExecSql(string SQLString)
        {
            using(SqlConnection con=GetConn())
            {   
                // The string runs as a plain text command with no parameters, so any values must
                // already be written into the SQL.
                SqlCommand comm = new SqlCommand(SQLString, con); 
                // ExecuteScalar returns null when the statement yields no rows, which gives 0, and
                // DBNull when the first cell is NULL, which throws. A decimal such as
                // SCOPE_IDENTITY() or a bigint is converted to int.
                int result = Convert.ToInt32(comm.ExecuteScalar());
                return result;    
            }
        }
        #endregion SQL 执行增，删，改

        #region SQL 查询

        #region  返回DataSet

        /// <summary>
        /// 执行查询，返回一个DataSet对象
        /// </summary>
        /// <param name="sqlStr">查询语句</param>
        /// <returns>DataSet</returns>
        public static DataSet QueryGetDataSet(string sqlStr)
        {
            using (SqlConnection con = GetConn())
            {
                using (SqlCommand cmd = new SqlCommand(sqlStr, con))
                {
                    DataSet DS = new DataSet();
                    using (SqlDataAdapter Adapter = new SqlDataAdapter(cmd))
                    {
                        // Fill adds one DataTable per result set, named Table, Table1 and so on.
                        // Because the connection is already open, Fill leaves it open and the
                        // enclosing using closes it.
                        Adapter.Fill(DS);
                    }
                    return DS;
                }
            }
        }

        /// <summary>
        /// 执行查询，返回一个DataSet对象
        /// </summary>
        /// <param name="sqlStr">查询语句</param>
        /// <param name="param">Sql参数数组</param>
        /// <returns>DataSet</returns>
        public static DataSet QueryGetDataSet(string sqlStr, params SqlParameter[] param)
        {
            using (SqlConnection con = GetConn())
            {
                using (SqlCommand cmd = new SqlCommand(sqlStr, con))
                {
                    // A null array makes AddRange throw ArgumentNullException. Unlike
                    // QueryGetFirstLine and Exec, null Values are not swapped for DBNull here, so
                    // the caller must pass DBNull.Value to send NULL.
                    cmd.Parameters.AddRange(param);
                    DataSet dt = new DataSet();
                    using (SqlDataAdapter Adapter = new SqlDataAdapter(cmd))
                    {
                        Adapter.Fill(dt);
                    }
                    return dt;
                }
            }
        }

        #endregion 返回DataSet

        #region 返回DataTable

        /// <summary>
        /// 执行查询，返回一个DataTable对象
        /// </summary>
        /// <param name="sqlStr">查询语句</param>
        /// <returns>DataTable</returns>
        public static DataTable QueryGetDataTable(string sqlStr)
        {
            using (SqlConnection con = GetConn())
            {               
                using (SqlCommand cmd = new SqlCommand(sqlStr, con))
                {
                    DataTable dt = new DataTable();
                    using (SqlDataAdapter Adapter = new SqlDataAdapter(cmd))
                    {
                        // Filling a DataTable loads only the first result set. A query that
                        // matches no rows still yields the columns, with zero rows.
                        Adapter.Fill(dt);
                    }
                    return dt;
                }
            }
        }

        /// <summary>
        /// 执行查询，返回一个DataTable对象
        /// </summary>
        /// <param name="sqlStr">查询语句</param>
        /// <param name="param">Sql参数数组</param>
        /// <returns>DataTable</returns>
        public static DataTable QueryGetDataTable(string sqlStr, params SqlParameter[] param)
        {
            using (SqlConnection con = GetConn())
            {
                using (SqlCommand cmd = new SqlCommand(sqlStr, con))
                {
                    cmd.Parameters.AddRange(param);
                    DataTable dt = new DataTable();
                    using (SqlDataAdapter Adapter = new SqlDataAdapter(cmd))
                    {
                        Adapter.Fill(dt);
                    }
                    return dt;
                }
            }
        }

        #endregion 返回DataTable

        #region 返回SqlDataReader

        /// <summary>
        /// 执行查询，返回一个DataReader对象
        /// </summary>
        /// <param name="sqlStr">查询语句</param>
        /// <param name="con">连接对象</param>
        /// <returns>SqlDataReader</returns>
        public static SqlDataReader QueryGetDataReader(string sqlStr, SqlConnection con)
        {
            using (SqlCommand cmd = new SqlCommand(sqlStr, con))
            {
                // ExecuteReader is called with default behaviour, so closing the reader leaves con
                // open and the caller must close it. con must already be open. While the reader is
                // open the connection cannot run another command unless the connection string
                // enables MARS.
                return cmd.ExecuteReader();
            }
        }

        /// <summary>
        /// 执行查询，返回一个DataReader对象
        /// </summary>
        /// <param name="sqlStr">查询语句</param>
        /// <param name="param">Sql参数数组</param>
        /// <param name="con">连接对象</param>
        /// <returns>SqlDataReader</returns>
        public static SqlDataReader QueryGetDataReader(string sqlStr, SqlParameter[] param, SqlConnection con)
        {
            using (SqlCommand cmd = new SqlCommand(sqlStr, con))
            {
                // This overload does not use params, so the array has to be passed explicitly;
                // null Values are not converted to DBNull.
                cmd.Parameters.AddRange(param);
                return cmd.ExecuteReader();
            }
        }
        #endregion 返回SqlDataReader

        #region 返回第一行第一列的值 (一般做 Count 统计)
        /// <summary>
        /// 执行查询，返回查询第一行第一列数据
        /// </summary>
        /// <param name="sqlStr">查询语句</param>
        /// <returns>返回object对象</returns>
        public static object QueryGetFirstLine(string sqlStr)
        {
            using (SqlConnection con = GetConn())
            {
                using (SqlCommand cmd = new SqlCommand(sqlStr, con))
                {
                    // The raw object is returned: null when there are no rows, DBNull when the
                    // cell is NULL, otherwise the boxed column value. For example, SELECT COUNT(*)
                    // on an empty table gives a boxed int 0.
                    return cmd.ExecuteScalar();
                }
            }
        }

        /// <summary>
        /// 执行查询，返回查询第一行第一列数据
        /// </summary>
        /// <param name="sqlStr">查询语句</param>
        /// <param name="param">Sql参数数组</param>
        /// <returns>返回object对象</returns>
        public static object QueryGetFirstLine(string sqlStr, params SqlParameter[] param)
        {
            using (SqlConnection con = GetConn())
            {
                using (SqlCommand cmd = new SqlCommand(sqlStr, con))
                {
                    cmd.Parameters.AddRange(param);
                    // SqlClient leaves out a parameter whose value is null; DBNull sends NULL.
                    foreach (SqlParameter p in param) if (p.Value == null) p.Value = DBNull.Value;
                    return cmd.ExecuteScalar();
                }
            }
        }
        #endregion 返回第一行第一列

        #endregion SQL 查询

        #region 编辑信息 (增，删，改 Exec)

        /// <summary>
        /// 执行编辑信息
        /// </summary>
        /// <param name="sqlStr">SQL语句</param>
        /// <returns>影响行数</returns>
        public static int Exec(string sqlStr)
        {
            using (SqlConnection con = GetConn())
            {             
                using (SqlCommand cmd = new SqlCommand(sqlStr, con))
                {
                    // The transaction is begun on the already open connection. The command must be
                    // enlisted in it, because SqlClient throws InvalidOperationException when a
                    // command runs on a connection that has a pending local transaction it is not
                    // part of.
                    using (SqlTransaction tran = con.BeginTransaction())
                    {
                        cmd.Transaction = tran;
                        // The count covers rows touched by INSERT, UPDATE and DELETE. It is -1
                        // when no row count is reported, as for other statement types or under SET
                        // NOCOUNT ON.
                        int num = cmd.ExecuteNonQuery();
                        // If ExecuteNonQuery throws, Commit is skipped and disposing the
                        // transaction rolls the work back. A batch that fails partway therefore
                        // leaves none of its changes.
                        tran.Commit();
                        return num;
                    }
                }
            }
        }

        /// <summary>
        /// 执行编辑信息
        /// </summary>
        /// <param name="sqlStr">SQL语句</param>
        /// <param name="param">Sql参数数组</param>
        /// <returns>影响行数</returns>
        public static int Exec(string sqlStr, params SqlParameter[] param)
        {
            using (SqlConnection con = GetConn())
            {
                using (SqlCommand cmd = new SqlCommand(sqlStr, con))
                {
                    cmd.Parameters.AddRange(param);
                    // This runs after AddRange and before execution, and it writes into the
                    // caller's own SqlParameter objects, so they come back holding DBNull where
                    // they held null.
                    foreach (SqlParameter p in param) if (p.Value == null) p.Value = DBNull.Value;
                    using (SqlTransaction tran = con.BeginTransaction())
                    {
                        cmd.Transaction = tran;
                        int num = cmd.ExecuteNonQuery();
                        tran.Commit();
                        return num;
                    }
                }
            }
        }

        #endregion 编辑信息

        #region 执行存储过程

        #region 返回DataSet

        /// <summary>
        /// 执行存储过程，返回DataSet
        /// </summary>
        /// <param name="procName">存储过程名称</param>
        /// <returns>返回多张结果集</returns>
        public static DataSet ProcQueryGetDataSet(string procName)
        {
            using (SqlConnection con = GetConn())
            {
                using (SqlCommand cmd = new SqlCommand(procName, con))
                {   
                    // StoredProcedure makes SqlClient call procName as a procedure rather than run
                    // it as a batch. Fill then adds one table per result set, as in
                    // QueryGetDataSet.
                    cmd.CommandType = CommandType.StoredProcedure;
                    DataSet dt = new DataSet();
                    using (SqlDataAdapter Adapter = new SqlDataAdapter(cmd))
                    {
                        Adapter.Fill(dt);
                    }
                    return dt;
                }
            }
        }

        /// <summary>
        /// 执行存储过程，返回DataSet
        /// </summary>
        /// <param name="procName">存储过程名称</param>
        /// <param name="param">Sql参数数组</param>
        /// <returns>返回多张结果集</returns>
        public static DataSet ProcQueryGetDataSet(string procName, params SqlParameter[] param)
        {
            using (SqlConnection con = GetConn())
            {
                using (SqlCommand cmd = new SqlCommand(procName, con))
                {
                    // Null parameter Values are sent as given here; to pass NULL the caller must
                    // use DBNull.Value.
                    cmd.Parameters.AddRange(param);
                    cmd.CommandType = CommandType.StoredProcedure;
                    DataSet dt = new DataSet();
                    using (SqlDataAdapter Adapter = new SqlDataAdapter(cmd))
                    {
                        Adapter.Fill(dt);
                    }
                    return dt;
                }
            }
        }

        #endregion 返回DataSet

        #region 设置缓存
        /// <summary>
        /// 设置缓存 (当前不做任何处理)
        /// </summary>
        /// <param name="cmd"></param>
        public static void SetSqlCache(SqlCommand cmd)
        {
        }

        #endregion 设置缓存

        #region 返回DataTable
        /// <summary>
        /// 执行存储过程，返回一个DataTable对象
        /// </summary>
        /// <param name="procName">存储过程名称</param>
        /// <returns>DataTable</returns>
        public static DataTable ProcQueryGetDataTable(string procName)
        {
            using (SqlConnection con = GetConn())
            {
                using (SqlCommand cmd = new SqlCommand(procName, con))
                {
                    DataTable dt = new DataTable();
                    cmd.CommandType = CommandType.StoredProcedure;
                    using (SqlDataAdapter Adapter = new SqlDataAdapter(cmd))
                    {
                        // Only the procedure's first result set is loaded into the table; any
                        // later ones are not read.
                        Adapter.Fill(dt);
                    }
                    return dt;
                }
            }
        }

        /// <summary>
        /// 执行存储过程，返回一个DataTable对象
        /// </summary>
        /// <param name="procName">存储过程名称</param>
        /// <param name="param">Sql参数数组</param>
        /// <returns>DataTable</returns>
        public static DataTable ProcQueryGetDataTable(string procName, params SqlParameter[] param)
        {
            using (SqlConnection con = GetConn())
            {
                using (SqlCommand cmd = new SqlCommand(procName, con))
                {
                    cmd.Parameters.AddRange(param);
                    DataTable dt = new DataTable();
                    cmd.CommandType = CommandType.StoredProcedure;
                    using (SqlDataAdapter Adapter = new SqlDataAdapter(cmd))
                    {
                        Adapter.Fill(dt);
                    }
                    return dt;
                }
            }
        }
        #endregion 返回DataTable

        #region 执行存储过程 返回 DataReader

        /// <summary>
        /// 执行存储过程，返回一个SqlDataReader对象
        /// </summary>
        /// <param name="procName">存储过程名称</param>
        /// <param name="con">连接对象</param>
        /// <returns>SqlDataReader</returns>
        public static SqlDataReader ProcQueryGetDataReader(string procName, SqlConnection con)
        {
            using (SqlCommand cmd = new SqlCommand(procName, con))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                // Ownership matches QueryGetDataReader: the caller's open connection is used and
                // stays open after the reader closes.
                return cmd.ExecuteReader();
            }
        }

        /// <summary>
        /// 执行存储过程，返回一个SqlDataReader对象
        /// </summary>
        /// <param name="procName">存储过程名称</param>
        /// <param name="param">Sql参数数组</param>
        /// <param name="con">连接对象</param>
        /// <returns>SqlDataReader</returns>
        public static SqlDataReader ProcQueryGetDataReader(string procName, SqlParameter[] param, SqlConnection con)
        {
            using (SqlCommand cmd = new SqlCommand(procName, con))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(param);
                // Output and return-value parameters in param are only filled once the returned
                // reader has been closed.
                return cmd.ExecuteReader();
            }
        }
        #endregion 执行存储过程 返回 DataReader

        #region 返回结果集第一行第一列的值 (一般做 Count 统计)
        /// <summary>
        /// 执行存储过程，返回结果集第一行第一列数据
        /// </summary>
        /// <param name="procName">存储过程名称</param>
        /// <returns>返回object对象</returns>
        public static object ProcQueryGetFirstLine(string procName)
        {
            using (SqlConnection con = GetConn())
            {
                using (SqlCommand cmd = new SqlCommand(procName, con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // ExecuteScalar reads the first cell of the first result set and ignores the
                    // remaining rows and result sets.
                    return cmd.ExecuteScalar();
                }
            }
        }

        /// <summary>
        /// 执行存储过程，返回结果集第一行第一列数据
        /// </summary>
        /// <param name="procName">存储过程名称</param>
        /// <param name="param">Sql参数数组</param>
        /// <returns>返回object对象</returns>
        public static object ProcQueryGetFirstLine(string procName, params SqlParameter[] param)
        {
            using (SqlConnection con = GetConn())
            {
                using (SqlCommand cmd = new SqlCommand(procName, con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // Null Values are not converted to DBNull here, unlike in QueryGetFirstLine
                    // with parameters.
                    cmd.Parameters.AddRange(param);
                    return cmd.ExecuteScalar();
                }
            }
        }

        #endregion 返回第一行第一列
        #endregion 执行存储过程

        #region 编辑信息 (增，删，改 ExecProce)

        /// <summary>
        /// 执行编辑信息
        /// </summary>
        /// <param name="ProcedureName">存储过程名称</param>
        /// <param name="parameters">存储过程参数</param>
        /// <returns>影响行数</returns>
        public static int ExecProce(string ProcedureName, params SqlParameter[] parameters)
        {
            using (SqlConnection con = GetConn())
            {
                using (SqlCommand cmd = new SqlCommand(ProcedureName, con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // No transaction and no null-to-DBNull pass are applied here. A parameter in
                    // the array with Direction ReturnValue receives the procedure's RETURN value
                    // after the call.
                    cmd.Parameters.AddRange(parameters);

                    // The result is rows affected, or -1 when the procedure sets NOCOUNT ON. It is
                    // not the procedure's RETURN value.
                    int returnValue = cmd.ExecuteNonQuery();
                    return returnValue;
                }
            }
        }

        /// <summary>
        /// 获取返回参数
        /// </summary>
        /// <param name="storedProcName"></param>
        /// <param name="parameters"></param>
        /// <param name="dsTableName"></param>
        /// <returns></returns>
        public static DataSet RunProcedure(string storedProcName, IDataParameter[] parameters, string dsTableName)
        {
            using (SqlConnection connection = GetConn())
            {
                using (SqlDataAdapter sqlDA = new SqlDataAdapter())
                {
                    DataSet dataSet = new DataSet();
                    // The adapter's select command is the stored-procedure command built on the
                    // open connection, carrying every parameter in the array.
                    sqlDA.SelectCommand = BuildQueryCommand(connection, storedProcName, parameters);
                    // The first result set goes into a table named dsTableName, and further ones
                    // into dsTableName1, dsTableName2 and so on. Output parameters in the array
                    // hold their values once Fill returns.
                    sqlDA.Fill(dataSet, dsTableName);
                    connection.Close();
                    return dataSet;
                }
            }
        }

        /// <summary>
        /// 获取返回参数
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="storedProcName"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        private static SqlCommand BuildQueryCommand(SqlConnection connection, string storedProcName, IDataParameter[] parameters)
        {
            using (SqlCommand command = new SqlCommand(storedProcName, connection))
            {
                command.CommandType = CommandType.StoredProcedure;
                // The loop casts each IDataParameter to SqlParameter, so any other implementation
                // throws InvalidCastException, and a null array throws NullReferenceException.
                foreach (SqlParameter parameter in parameters)
                {
                    command.Parameters.Add(parameter);
                }
                return command;
            }
        }

        /// <summary>
        /// 执行存储过程，并通过输出参数返回值
        /// </summary>
        /// <param name="ProcedureName">存储过程名</param>
        /// <param name="p">输出参数</param>
        /// <param name="parameters">存储过程的参数数组</param>
        /// <returns>影响行数</returns>
        public static int ExecProceByReturn(string ProcedureName, SqlParameter p, params SqlParameter[] parameters)
        {
            using (SqlConnection con = GetConn())
            {
                using (SqlCommand cmd = new SqlCommand(ProcedureName, con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddRange(parameters);
                    // p is added after the input parameters, and its Direction is set to Output
                    // here, so the caller need not set it. For variable-length types such as
                    // nvarchar the caller must set p.Size before the call, because SqlClient
                    // rejects an output string parameter of size 0.
                    cmd.Parameters.Add(p);
                    p.Direction = ParameterDirection.Output;
                    // The return value is rows affected. The procedure's output value is read
                    // afterwards from p.Value, for example a newly created key.
                    return cmd.ExecuteNonQuery();
                }
            }
        }
        #endregion 编辑信息

    }
}
