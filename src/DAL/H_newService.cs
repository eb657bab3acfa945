/*
 * Maps the H_new table to H_new model objects through the static DBHelper class. AddH_new,
 * ModifyH_new and DeleteH_newById send parameterized SQL to DBHelper.Exec, and the model readers
 * copy DataTable rows into new H_new objects. InsertH_new chains an insert with a read: it passes
 * the new identity to GetH_newById, and DeleteH_new forwards to DeleteH_newById. Each model reader
 * turns database NULLs into "" for strings, 0 for ints and null for InTime. The class holds no
 * state, and two methods return raw DataSet or DataTable results instead of models.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Models;

namespace DAL
{
    #region H_newService

    /// <summary>
    /// H_new 的数据库访问类
    /// </summary>
    public static class H_newService
    {
        #region AddH_new

        /// <summary>
        /// 添加新对象
        /// </summary>
        /// <param name="h_new"></param>
        /// <returns></returns>
        public static int AddH_new(H_new h_new)
        {
            // Ten columns are listed and Id is left out, so the database assigns it; the column
            // list, the VALUES list and the parameter names below must agree whenever a column is
            // added or renamed.
            string strSql = "INSERT H_new (Title, SubHead, MainBody, IsNew, ViewUser, InUser, InTime, IsUse, B1, B2)" +

            "VALUES (@Title, @SubHead, @MainBody, @IsNew, @ViewUser, @InUser, @InTime, @IsUse, @B1, @B2)";
            try
            {
                // Parameters bind by name, so the order inside this array need not follow the
                // column order; the trailing comma after the last element is legal C#.
                SqlParameter[] values =
				{
					new SqlParameter("@Title", h_new.Title),
					new SqlParameter("@SubHead", h_new.SubHead),
					new SqlParameter("@MainBody", h_new.MainBody),
					new SqlParameter("@IsNew", h_new.IsNew),
					new SqlParameter("@ViewUser", h_new.ViewUser),
					new SqlParameter("@InUser", h_new.InUser),
					new SqlParameter("@InTime", h_new.InTime),
					new SqlParameter("@IsUse", h_new.IsUse),
					new SqlParameter("@B1", h_new.B1),
					new SqlParameter("@B2", h_new.B2),
					
				};
                // The integer from DBHelper.Exec is returned unchanged.
                return DBHelper.Exec(strSql, values);
            }
            catch
            {
                // A bare throw rethrows the same exception with its original stack trace, so this
                // try/catch does not change what callers see; every method below uses the same
                // pattern.
                throw;
            }
        }

        #endregion AddH_new

        #region InsertH_new

        /// <summary>
        /// 添加H_new对象成功后接着查询该对象
        /// </summary>
        /// <param name="h_new">H_new模型</param>
        /// <returns></returns>
        public static H_new InsertH_new(H_new h_new)
        {
            // This is the same ten-column insert as AddH_new, so a change to one statement has to
            // be copied here and into ModifyH_new and the readers.
            string strSql = "INSERT H_new (Title, SubHead, MainBody, IsNew, ViewUser, InUser, InTime, IsUse, B1, B2)" +

            "VALUES (@Title, @SubHead, @MainBody, @IsNew, @ViewUser, @InUser, @InTime, @IsUse, @B1, @B2)";

            // Appending the SELECT makes the batch also return the identity value that the insert
            // created, which is then read back through DBHelper.QueryGetFirstLine.
            strSql += " ; SELECT @@IDENTITY";//--返回该对象的ID
            try
            {
                SqlParameter[] values =
				{
					new SqlParameter("@Title", h_new.Title),
					new SqlParameter("@SubHead", h_new.SubHead),
					new SqlParameter("@MainBody", h_new.MainBody),
					new SqlParameter("@IsNew", h_new.IsNew),
					new SqlParameter("@ViewUser", h_new.ViewUser),
					new SqlParameter("@InUser", h_new.InUser),
					new SqlParameter("@InTime", h_new.InTime),
					new SqlParameter("@IsUse", h_new.IsUse),
					new SqlParameter("@B1", h_new.B1),
					new SqlParameter("@B2", h_new.B2),
				};

                //--返回该对象的ID
                object objID = DBHelper.QueryGetFirstLine(strSql, values);

                // The identity is passed on as object, so GetH_newById binds it in whatever type
                // the query returned; the caller gets the stored row as read back, with its new
                // Id, or null if no row matches.
                return GetH_newById(objID);
            }
            catch
            {
                throw;
            }
        }

        #endregion InsertH_new

        #region DeleteH_new

        /// <summary>
        /// 删除 H_new
        /// </summary>
        /// <param name="h_new"></param>
        /// <returns></returns>
        public static int DeleteH_new(H_new h_new)
        {
            try
            {
                // Only Id is used and every other property is ignored; a null h_new throws
                // NullReferenceException before any SQL runs.
                return DeleteH_newById(h_new.Id);
            }
            catch
            {
                throw;
            }
        }

        #endregion DeleteH_new

        #region DeleteH_newById

        /// <summary>
        /// 删除 H_new
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static int DeleteH_newById(int id)
        {
            // An Id that matches no row is not an error; the statement simply deletes nothing.
            string strSql = "DELETE H_new WHERE Id = @Id";
            try
            {
                SqlParameter[] values =
					{
						new SqlParameter("@Id", id)};

                return DBHelper.Exec(strSql, values);
            }
            catch
            {
                throw;
            }
        }

        #endregion DeleteH_newById

        #region ModifyH_new

        /// <summary>
        /// 修改 H_new
        /// </summary>
        /// <param name="h_new"></param>
        /// <returns></returns>
        public static int ModifyH_new(H_new h_new)
        {
            // Every column except Id is overwritten, so the caller must send a fully filled model;
            // properties left empty are written as they are and replace the stored values.
            string strSql = "UPDATE H_new " +
                            "SET Title = @Title, SubHead = @SubHead, MainBody = @MainBody, IsNew = @IsNew, " +
                            "ViewUser = @ViewUser, InUser = @InUser, InTime = @InTime, IsUse = @IsUse, " +
                            "B1 = @B1, B2 = @B2 " +
                            "WHERE Id = @Id";
            try
            {
                // @Id comes first here only for readability, because SqlParameter binding goes by
                // name, not by position.
                SqlParameter[] values =
				{
                    new SqlParameter("@Id", h_new.Id),
					new SqlParameter("@Title", h_new.Title),
					new SqlParameter("@SubHead", h_new.SubHead),
					new SqlParameter("@MainBody", h_new.MainBody),
					new SqlParameter("@IsNew", h_new.IsNew),
					new SqlParameter("@ViewUser", h_new.ViewUser),
					new SqlParameter("@InUser", h_new.InUser),
					new SqlParameter("@InTime", h_new.InTime),
					new SqlParameter("@IsUse", h_new.IsUse),
					new SqlParameter("@B1", h_new.B1),
					new SqlParameter("@B2", h_new.B2)
				};

                // An Id that matches no row updates nothing, and DBHelper.Exec's integer is
                // returned as is.
                return DBHelper.Exec(strSql, values);
            }
            catch
            {
                throw;
            }
        }

        #endregion ModifyH_new

        #region GetAllH_news

        /// <summary>
        /// 查询所有的对象
        /// </summary>
        /// <returns></returns>
        public static IList<H_new> GetAllH_news()
        {
            try
            {
                // SELECT * works because GetH_newsBySql reads columns by name, so column order
                // does not matter, but each name it indexes must exist in the table.
                string strSql = "SELECT * FROM H_new";
                return GetH_newsBySql(strSql);
            }
            catch
            {
                throw;
            }
        }

        #endregion GetAllH_news

        #region GetH_newById

        /// <summary>
        /// 根据id查询
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static H_new GetH_newById(object id)
        {
            // The id is bound as an object, so the caller's value (an int, or the identity from
            // InsertH_new) is sent with the type that ADO.NET infers from it.
            string strSql = "SELECT * FROM H_new WHERE Id = @Id";
            try
            {
                string sql = strSql;
                SqlParameter[] values = { new SqlParameter("@Id", id) };
                DataTable dt = DBHelper.QueryGetDataTable(sql, values);
                // Only the first row is mapped, and an empty result returns null, which callers
                // must check for.
                if (dt.Rows.Count > 0)
                {
                    var h_new = new H_new();
                    // (int) is an unboxing cast that needs the exact CLR type; for example, an Id
                    // column arriving as long would throw InvalidCastException.
                    h_new.Id = dt.Rows[0]["Id"] == DBNull.Value ? 0 : (int)dt.Rows[0]["Id"];
                    h_new.Title = dt.Rows[0]["Title"] == DBNull.Value ? "" : (string)dt.Rows[0]["Title"];
                    h_new.SubHead = dt.Rows[0]["SubHead"] == DBNull.Value ? "" : (string)dt.Rows[0]["SubHead"];
                    h_new.MainBody = dt.Rows[0]["MainBody"] == DBNull.Value ? "" : (string)dt.Rows[0]["MainBody"];
                    // IsNew and IsUse are read as strings, which matches the '0' and '1' text
                    // literals that ProcSelH_news filters on.
                    h_new.IsNew = dt.Rows[0]["IsNew"] == DBNull.Value ? "" : (string)dt.Rows[0]["IsNew"];
                    h_new.ViewUser = dt.Rows[0]["ViewUser"] == DBNull.Value ? 0 : (int)dt.Rows[0]["ViewUser"];
                    h_new.InUser = dt.Rows[0]["InUser"] == DBNull.Value ? 0 : (int)dt.Rows[0]["InUser"];
                    // Here InTime is written as 2020-05-03 14:30:00, while the list readers use the
                    // DateTime.ToString() text with the culture's format, so the same row can show
                    // two different InTime strings.
                    h_new.InTime = dt.Rows[0]["InTime"] == DBNull.Value ? null : Convert.ToDateTime(dt.Rows[0]["InTime"]).ToString("yyyy-MM-dd HH:mm:ss");
                    h_new.IsUse = dt.Rows[0]["IsUse"] == DBNull.Value ? "" : (string)dt.Rows[0]["IsUse"];
                    h_new.B1 = dt.Rows[0]["B1"] == DBNull.Value ? "" : (string)dt.Rows[0]["B1"];
                    h_new.B2 = dt.Rows[0]["B2"] == DBNull.Value ? "" : (string)dt.Rows[0]["B2"];
                    return h_new;
                }
                return null;
            }
            catch
            {
                throw;
            }
        }

        #endregion GetH_newById

        #region GetH_newsBySql

        /// <summary>
        /// 根据sql执行查询
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        static IList<H_new> GetH_newsBySql(string sql)
        {
            // The list is created before the query, so a query with no rows returns an empty list
            // rather than null.
            var list = new List<H_new>();
            try
            {
                DataTable dt = DBHelper.QueryGetDataTable(sql);
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        var h_new = new H_new();
                        h_new.Id = dt.Rows[i]["Id"] == DBNull.Value ? 0 : (int)dt.Rows[i]["Id"];
                        h_new.Title = dt.Rows[i]["Title"] == DBNull.Value ? "" : (string)dt.Rows[i]["Title"];
                        h_new.SubHead = dt.Rows[i]["SubHead"] == DBNull.Value ? "" : (string)dt.Rows[i]["SubHead"];
                        h_new.MainBody = dt.Rows[i]["MainBody"] == DBNull.Value ? "" : (string)dt.Rows[i]["MainBody"];
                        h_new.IsNew = dt.Rows[i]["IsNew"] == DBNull.Value ? "" : (string)dt.Rows[i]["IsNew"];
                        h_new.ViewUser = dt.Rows[i]["ViewUser"] == DBNull.Value ? 0 : (int)dt.Rows[i]["ViewUser"];
                        h_new.InUser = dt.Rows[i]["InUser"] == DBNull.Value ? 0 : (int)dt.Rows[i]["InUser"];
                        h_new.InTime = dt.Rows[i]["InTime"] == DBNull.Value ? null : dt.Rows[i]["InTime"].ToString();
                        h_new.IsUse = dt.Rows[i]["IsUse"] == DBNull.Value ? "" : (string)dt.Rows[i]["IsUse"];
                        h_new.B1 = dt.Rows[i]["B1"] == DBNull.Value ? "" : (string)dt.Rows[i]["B1"];
                        h_new.B2 = dt.Rows[i]["B2"] == DBNull.Value ? "" : (string)dt.Rows[i]["B2"];

                        list.Add(h_new);
                    }
                }

                return list;
            }
            catch
            {
                throw;
            }
        }
        #endregion GetH_newsBySql

        #region GetH_newsBySql

        /// <summary>
        /// This uses the same mapping as the overload above, but placeholders in sql are filled
        /// from values; a call with no extra arguments passes an empty array.
        /// </summary>
        static IList<H_new> GetH_newsBySql(string sql, params SqlParameter[] values)
        {
            var list = new List<H_new>();
            try
            {
                DataTable dt = DBHelper.QueryGetDataTable(sql, values);
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        var h_new = new H_new();
                        h_new.Id = dt.Rows[i]["Id"] == DBNull.Value ? 0 : (int)dt.Rows[i]["Id"];
                        h_new.Title = dt.Rows[i]["Title"] == DBNull.Value ? "" : (string)dt.Rows[i]["Title"];
                        h_new.SubHead = dt.Rows[i]["SubHead"] == DBNull.Value ? "" : (string)dt.Rows[i]["SubHead"];
                        h_new.MainBody = dt.Rows[i]["MainBody"] == DBNull.Value ? "" : (string)dt.Rows[i]["MainBody"];
                        h_new.IsNew = dt.Rows[i]["IsNew"] == DBNull.Value ? "" : (string)dt.Rows[i]["IsNew"];
                        h_new.ViewUser = dt.Rows[i]["ViewUser"] == DBNull.Value ? 0 : (int)dt.Rows[i]["ViewUser"];
                        h_new.InUser = dt.Rows[i]["InUser"] == DBNull.Value ? 0 : (int)dt.Rows[i]["InUser"];
                        h_new.InTime = dt.Rows[i]["InTime"] == DBNull.Value ? null : dt.Rows[i]["InTime"].ToString();
                        h_new.IsUse = dt.Rows[i]["IsUse"] == DBNull.Value ? "" : (string)dt.Rows[i]["IsUse"];
                        h_new.B1 = dt.Rows[i]["B1"] == DBNull.Value ? "" : (string)dt.Rows[i]["B1"];
                        h_new.B2 = dt.Rows[i]["B2"] == DBNull.Value ? "" : (string)dt.Rows[i]["B2"];

                        list.Add(h_new);
                    }
                }

                return list;
            }
            catch
            {
                throw;
            }
        }

        #endregion GetH_newsBySql

        #region GetH_newsTest
        /// <summary>
        /// Returns a DataSet holding one table of Id, Title and the function-formatted InTime, for
        /// rows whose IsNew equals isNew.
        /// </summary>
        public static DataSet GetAllH_newsDS(string isNew)
        {
            try
            {
                // dbo.GetInTime is a database function that must exist on the server; its result
                // replaces the raw InTime column under the same name.
                string strSql = "SELECT Id,Title,(select dbo.GetInTime(InTime)) as InTime FROM H_new where IsNew=@IsNew";
                // A null isNew is sent as DBNull.Value; under standard NULL comparison IsNew =
                // NULL is never true, so that call returns an empty table.
                SqlParameter[] values = { new SqlParameter("@IsNew", (object)isNew ?? DBNull.Value) };
                var ds = new DataSet();
                // Copy() gives a table that belongs to no DataSet, which Tables.Add requires
                // whatever DBHelper's own table belongs to; the new DataSet then owns the copy.
                ds.Tables.Add(DBHelper.QueryGetDataTable(strSql, values).Copy());
                return ds;
            }
            catch
            {
                throw;
            }
        }
        #endregion
        #region proc_SelH_news
        /// <summary>
        /// 通用查询
        /// </summary>
        /// <param name="procName"></param>
        /// <returns></returns>
        public static DataSet ProcSelH_news(string procName)
        {
            try
            {
                // The name is passed straight to DBHelper.ProcQueryGetDataSet with no parameters,
                // so only procedures that need none can run through here.
                return DBHelper.ProcQueryGetDataSet(procName);
            }
            catch
            {
                throw;
            }
        }
        #endregion proc_SelH_news

        #region proc_SelH_new
        /// <summary>
        /// This overload of ProcSelH_news builds plain SQL instead of calling a procedure, and
        /// returns at most topNum rows with IsUse='1', holding only Id and Title.
        /// </summary>
        public static DataTable ProcSelH_news(string type, int topNum)
        {
            string sql = "";
            try
            {
                // Only the exact, case-sensitive string "notice" selects IsNew='0'; any other
                // value, including null, falls through to IsNew='1'.
                if (type == "notice")
                {
                    // topNum is an int, so concatenation yields text such as "select top 5
                    // Id,Title ..." for topNum 5, and topNum 0 gives an empty table; with no ORDER
                    // BY, the server decides which rows TOP picks.
                    sql = "select top " + topNum + " Id,Title from  H_new where IsNew='0' and IsUse='1'";
                }
                else
                {
                    sql = "select top " + topNum + " Id,Title from  H_new where IsNew='1' and IsUse='1'";
                }
                return DBHelper.QueryGetDataTable(sql);
            }
            catch
            {
                throw;
            }
        }
        #endregion proc_SelH_new
    } 
    #endregion H_newService
}
