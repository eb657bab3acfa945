/*
 * Reads lookup lists, paged lists, row totals, export data, home-page statistics and a user's area
 * range from SQL Server and returns them as DataTables, integers or a string. GetData is the only
 * method that builds its own SELECT text. The paging, total and export methods pass table, field
 * and filter strings to stored procedures, which do the real querying. The last two methods go
 * through DBHelper's procedure helpers. Every other method opens its own connection from
 * DBHelper.GetSqlConString and disposes it in a finally block, so no connection outlives one call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace DAL
{
    /// <summary>
    /// Holds no fields, so the methods share no state and may be called in any order; each call is
    /// a separate round trip to the database.
    /// </summary>
    public static class ComClassService
    {
        #region GetData 得到查询数据的方法.
        /// <summary>
        /// 得到查询数据的方法.
        /// </summary>
        /// <param name="TableName">表名.</param>
        /// <param name="TextValue">Value值变量.</param>
        /// <param name="TextFild">DDL的Text值.</param>
        /// <param name="SqlWhere">查询条件.</param>
        /// <returns></returns>
        public static DataTable GetData(string TableName, string TextValue, string TextFild, string SqlWhere)
        {
            // The outer catch only rethrows with a bare throw, so callers get the original
            // exception and stack trace from Open, Fill or the SQL text.
            try
            {
                // Only the inner finally disposes this connection, so it is released both after
                // the return and when Open or Fill throws.
                SqlConnection Con = new SqlConnection(DBHelper.GetSqlConString);
                try
                {
                    Con.Open();
                    // The selected list is always the value column then the text column, so
                    // callers can read column 0 as the value and column 1 as the display text.
                    string SQLString = "";
                    // Only the exact empty string drops the WHERE clause; any other text is
                    // appended as-is after " where ". For example, TableName "Dept", TextValue
                    // "Id", TextFild "Name" and SqlWhere "IsUse='1'" give "select Id,Name from
                    // Dept where IsUse='1'".
                    if (SqlWhere != "")
                    {
                        SQLString = "select " + TextValue + "," + TextFild + " from " + TableName + " where " + SqlWhere;
                    }
                    else
                    {
                        SQLString = "select " + TextValue + "," + TextFild + " from " + TableName;
                    }
                    using (SqlCommand command = new SqlCommand(SQLString, Con))
                    {
                        using (SqlDataAdapter Myda = new SqlDataAdapter(command))
                        {
                            DataTable Mydt = new DataTable();
                            // The connection is already open, so Fill leaves it open, and it is
                            // closed by the Dispose in finally rather than by the adapter.
                            Myda.Fill(Mydt);
                            // Returning inside the using blocks still runs the adapter, command
                            // and connection disposals before the table reaches the caller.
                            return Mydt;
                        }
                    }
                }
                finally
                {
                    if (Con != null) ((IDisposable)Con).Dispose();
                }
            }
            catch
            {
                throw;
            }

        }
        #endregion
        #region GetPageingData Proc_Paging_SelShowFiled 存储过程实现分页查询.
        /// <summary>
        /// 存储过程实现分页查询.
        /// </summary>
        /// <param name="currentPageNum"></param>
        /// <param name="pageSize"></param>
        /// <param name="sqlWhere"></param>
        /// <param name="keyFiled"></param>
        /// <param name="selFiled"></param>
        /// <param name="tableName"></param>
        /// <param name="showField"></param>
        /// <returns></returns>
        public static DataTable GetPageingData(int currentPageNum, int pageSize, string sqlWhere, string keyFiled, string selFiled, string tableName, string showField)
        {
            // Paging, filtering and choice of columns happen inside Proc_Paging_SelShowFiled; this
            // method only forwards the page number, page size and the table, filter and field
            // strings, then returns whatever columns the procedure selects.
            DataTable isdata = new DataTable();
            SqlConnection cn = new SqlConnection(DBHelper.GetSqlConString);
            try
            {
                cn.Open();
                using (SqlCommand cmd = new SqlCommand("Proc_Paging_SelShowFiled", cn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // The procedure matches these by name, so the order in the array does not
                    // matter, but each name, including its spelling such as @keyFiled, @SelFiled
                    // and @showField, has to stay identical to the procedure's declaration.
                    SqlParameter[] parm = new SqlParameter[]
                        {
                        new SqlParameter("@currentPageNum",currentPageNum),
                        new SqlParameter("@pageSize",pageSize),
                        new SqlParameter("@tableName",tableName),
                        new SqlParameter("@sqlWhere",sqlWhere),
                        new SqlParameter("@keyFiled",keyFiled),
                        new SqlParameter("@SelFiled",selFiled),
                        new SqlParameter("@showField",showField),
                        };
                    cmd.Parameters.AddRange(parm);
                    using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                    {
                        // Fill opens no second connection; it runs the procedure on cn and loads
                        // its first result set into isdata.
                        da.Fill(isdata);
                        return isdata;
                    }
                }
            }
            finally
            {
                // Runs after the return value is computed and also when Open, AddRange or Fill
                // throws, so no failure path leaves cn open.
                if (cn != null) ((IDisposable)cn).Dispose();
            }
        }
        #endregion
        #region GetPageingShowData Proc_Pagination_showFiled 存储过程返回带SortFiled参数的分页数据.
        /// <summary>
        /// 存储过程返回带SortField参数的分页数据.
        /// </summary>
        /// <param name="currentPageNum"></param>
        /// <param name="pageSize"></param>
        /// <param name="sqlWhere"></param>
        /// <param name="keyFiled"></param>
        /// <param name="selFiled"></param>
        /// <param name="showFiled"></param>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public static DataTable GetPageingShowData(int currentPageNum, int pageSize, string sqlWhere, string keyFiled, string selFiled, string showFiled, string tableName, string sortFiled, string sortType)
        {
            // Works like GetPageingData but calls Proc_Pagination_showFiled and adds the sort
            // column and sort direction, so ordering across pages is decided in the procedure from
            // sortFiled and sortType.
            DataTable isdata = new DataTable();
            SqlConnection cn = new SqlConnection(DBHelper.GetSqlConString);
            try
            {
                cn.Open();
                using (SqlCommand cmd = new SqlCommand("Proc_Pagination_showFiled", cn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // This procedure takes @showFiled, not the @showField that
                    // Proc_Paging_SelShowFiled takes, so the two parameter lists cannot be copied
                    // from one another.
                    SqlParameter[] parm = new SqlParameter[] { 
                        new SqlParameter("@currentPageNum",currentPageNum),
                        new SqlParameter("@pageSize",pageSize),
                        new SqlParameter("@tableName",tableName),
                        new SqlParameter("@sqlWhere",sqlWhere),
                        new SqlParameter("@keyFiled",keyFiled),
                        new SqlParameter("@SelFiled",selFiled),
                        new SqlParameter("@showFiled",showFiled),
                        new SqlParameter("@SortFiled",sortFiled),
                        new SqlParameter("@SortType",sortType)
                    };
                    cmd.Parameters.AddRange(parm);
                    using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                    {
                        da.Fill(isdata);
                        return isdata;
                    }
                }
            }
            finally
            {
                if (cn != null) ((IDisposable)cn).Dispose();
            }
        }
        #endregion


        #region GetPageingSum Sp_GetPageingSum 数据分页查询的总数.
        /// <summary>
        /// 数据分页查询的总数.
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="sqlWhere"></param>
        /// <returns></returns>
        public static Int32 GetPageingSum(string tableName, string sqlWhere)
        {
            // Gives the row total for the same table and filter as the paging methods, so a caller
            // can work out the page count, for example 45 rows at pageSize 10 give 5 pages.
            SqlConnection cn = new SqlConnection(DBHelper.GetSqlConString);
            try
            {
                cn.Open();
                using (SqlCommand cmd = new SqlCommand("proc_GetSum", cn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    SqlParameter[] parm = new SqlParameter[]{
                    new SqlParameter("@tableName",tableName),
                    new SqlParameter("@sqlWhere",sqlWhere),
                    };
                    cmd.Parameters.AddRange(parm);
                    // ExecuteScalar returns the first column of the first row; it is turned into
                    // text and then parsed, so a text result that is not a whole number throws
                    // FormatException, and no row at all gives null, which makes ToString throw.
                    return Convert.ToInt32(cmd.ExecuteScalar().ToString());
                }
            }
            finally
            {
                if (cn != null) ((IDisposable)cn).Dispose();
            }
        }
        #endregion
        #region GetExportData 从数据库中添加数据Excel.
        /// <summary>
        /// 从数据库中添加数据Excel.
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="sqlWhere"></param>
        /// <param name="showFiled"></param>
        /// <param name="SelField"></param>
        /// <returns></returns>
        public static DataTable GetExportData(string tableName, string sqlWhere, string showFiled, string SelField)
        {
            // Loads the full filtered result with no page number or size, so all matching rows
            // come back in one table.
            DataTable isdata = new DataTable();
            SqlConnection cn = new SqlConnection(DBHelper.GetSqlConString);
            try
            {
                cn.Open();
                using (SqlCommand cmd = new SqlCommand("proc_GetExportData", cn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    SqlParameter[] parm = new SqlParameter[] { 
                        new SqlParameter("@tableName",tableName),
                        new SqlParameter("@sqlWhere",sqlWhere),
                        new SqlParameter("@showFiled",showFiled),
                        new SqlParameter("@SelField",SelField)
                    };
                    cmd.Parameters.AddRange(parm);
                    using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                    {
                        da.Fill(isdata);
                    }
                }
            }
            finally
            {
                if (cn != null) ((IDisposable)cn).Dispose();
            }
            // The table is returned after finally has disposed the connection; the filled
            // DataTable does not need it.
            return isdata;
        }
        #endregion

        #region GetDataPopup Proc_Paging_SelShowFiled 存储过程实现分页查询.
        /// <summary>
        /// 存储过程实现分页查询.
        /// </summary>
        /// <param name="currentPageNum"></param>
        /// <param name="pageSize"></param>
        /// <param name="sqlWhere"></param>
        /// <param name="keyFiled"></param>
        /// <param name="SelField"></param>
        /// <param name="ShowField"></param>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public static DataTable GetDataPopup(int currentPageNum, int pageSize, string sqlWhere, string keyFiled, string SelField, string ShowField, string tableName)
        {
            // Calls the same procedure with the same seven parameters as GetPageingData; only the
            // order of the C# arguments differs, with SelField before ShowField and tableName
            // last.
            DataTable isdata = new DataTable();
            SqlConnection cn = new SqlConnection(DBHelper.GetSqlConString);
            try
            {
                cn.Open();
                using (SqlCommand cmd = new SqlCommand("Proc_Paging_SelShowFiled", cn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    SqlParameter[] parm = new SqlParameter[]
                        {
                        new SqlParameter("@currentPageNum",currentPageNum),
                        new SqlParameter("@pageSize",pageSize),
                        new SqlParameter("@tableName",tableName),
                        new SqlParameter("@sqlWhere",sqlWhere),
                        new SqlParameter("@keyFiled",keyFiled),
                        new SqlParameter("@showField",ShowField),
                        new SqlParameter("@SelFiled",SelField)
                        };
                    cmd.Parameters.AddRange(parm);
                    using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                    {
                        da.Fill(isdata);
                    }
                }
            }
            finally
            {
                if (cn != null) ((IDisposable)cn).Dispose();
            }
            return isdata;
        }
        #endregion
        #region GetSumPopup Sp_GetPageingSum 数据分页查询的总数.
        /// <summary>
        /// 数据分页查询的总数.
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="sqlWhere"></param>
        /// <returns></returns>
        public static Int32 GetSumPopup(string sqlWhere, string tableName)
        {
            // Same procedure call as GetPageingSum, but sqlWhere comes first and tableName second,
            // so swapping the arguments passes the filter as the table name.
            SqlConnection cn = new SqlConnection(DBHelper.GetSqlConString);
            try
            {
                cn.Open();
                using (SqlCommand cmd = new SqlCommand("proc_GetSum", cn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    SqlParameter[] parm = new SqlParameter[]{
                    new SqlParameter("@tableName",tableName),
                    new SqlParameter("@sqlWhere",sqlWhere),
                    };
                    cmd.Parameters.AddRange(parm);
                    // int.Parse on the scalar's text behaves like the Convert.ToInt32 path in
                    // GetPageingSum for text results: non-numeric text throws.
                    return int.Parse(cmd.ExecuteScalar().ToString());
                }
            }
            finally
            {
                if (cn != null) ((IDisposable)cn).Dispose();
            }
        }
        #endregion

        #region StatisticsFirstPage 统计首页数据.
        /// <summary>
        /// 统计首页数据.
        /// </summary>
        public static DataTable StatisticsFirstPage()
        {
            try
            {
                // Takes no parameters; proc_StatisticsByUser alone decides the rows and columns
                // that come back.
                return DBHelper.ProcQueryGetDataTable("proc_StatisticsByUser");
            }
            catch
            {
                throw;
            }
        }
        #endregion
        #region GetUserAreaselByUserId 获取用户范围.
        /// <summary>
        /// 获取用户范围.
        /// </summary>
        /// <param name="mId"></param>
        /// <returns></returns>
        public static string GetUserAreaselByUserId(int mId)
        {
            try
            {
                // The manager id is sent as @ManagerID, the name proc_UserAreaIdSel has to
                // declare.
                SqlParameter[] parms = new SqlParameter[]{
                new SqlParameter("@ManagerID",mId)
                };
                // The first value that DBHelper.ProcQueryGetFirstLine returns is turned into a
                // string, and that string is what callers get.
                return DBHelper.ProcQueryGetFirstLine("proc_UserAreaIdSel", parms).ToString();
            }
            catch
            {
                throw;
            }
        }
        #endregion
    }
}
