/*
 * Reads and writes the Science table as Science objects through DBHelper, following the same
 * pattern as the ImportantCase service but with an extra SubHead column. Inserts, updates and
 * deletes send parameterised SQL built from the object's properties. Reads map DataTable rows back
 * into objects, turning NULL into "" for strings, 0 for ints and null for InTime. InsertScience
 * runs an insert and returns the new row by passing its identity to GetScienceById. The ten-column
 * row mapping is written out three times, once in GetScienceById and once in each list reader, and
 * the three copies must be kept in step.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Models;

namespace DAL
{
    /// <summary>
    /// The class holds no fields, so its methods share no state; each one is a single DBHelper
    /// call, or two in InsertScience.
    /// </summary>
    public static class ScienceService
    {
        /// <summary>
        /// Inserts the nine non-Id columns, SubHead included, and lets the database assign Id.
        /// Returns DBHelper.Exec's int without reading back the new Id.
        /// </summary>
        public static int AddScience(Science science)
        {
            string strSql = @"INSERT Science (STitle, SubHead, Description, ViewUser, InUser, InTime, IsUse, B1, B2)
VALUES (@STitle, @SubHead, @Description, @ViewUser, @InUser, @InTime, @IsUse, @B1, @B2)";
            try
            {
                // A null string property is stored as NULL: DBHelper sends it as DBNull.Value.
                SqlParameter[] parameters =
                {
                   new SqlParameter("@STitle", science.STitle),
                   new SqlParameter("@SubHead", science.SubHead),
                   new SqlParameter("@Description", science.Description),
                   new SqlParameter("@ViewUser", science.ViewUser),
                   new SqlParameter("@InUser", science.InUser),
                   new SqlParameter("@InTime", science.InTime),
                   new SqlParameter("@IsUse", science.IsUse),
                   new SqlParameter("@B1", science.B1),
                   new SqlParameter("@B2", science.B2)
                 };
                return DBHelper.Exec(strSql, parameters);
            }
            catch
            {
                // A bare throw rethrows the original exception with its stack trace, so callers
                // receive DBHelper's exceptions unchanged.
                throw;
            }
        }

        /// <summary>
        /// Performs the same insert as AddScience, then fetches the row it created. The caller
        /// therefore gets the database-assigned Id, with NULL columns in their read form; for
        /// example, a null SubHead returns as "".
        /// </summary>
        public static Science InsertScience(Science science)
        {
            string strSql = @"INSERT Science (STitle, SubHead, Description, ViewUser, InUser, InTime, IsUse, B1, B2)
VALUES (@STitle, @SubHead, @Description, @ViewUser, @InUser, @InTime, @IsUse, @B1, @B2)";
            // The appended statement runs in the same batch. @@IDENTITY yields the last identity
            // generated on the connection as a numeric value, which .NET surfaces as decimal.
            strSql += " ; SELECT @@IDENTITY";
            try
            {
                SqlParameter[] parameters =
                {
                   new SqlParameter("@STitle", science.STitle),
                   new SqlParameter("@SubHead", science.SubHead),
                   new SqlParameter("@Description", science.Description),
                   new SqlParameter("@ViewUser", science.ViewUser),
                   new SqlParameter("@InUser", science.InUser),
                   new SqlParameter("@InTime", science.InTime),
                   new SqlParameter("@IsUse", science.IsUse),
                   new SqlParameter("@B1", science.B1),
                   new SqlParameter("@B2", science.B2)
                 };
                object o = DBHelper.QueryGetFirstLine(strSql, parameters);
                // The decimal passes unchanged into GetScienceById's object parameter. A null
                // result means the lookup found no row with that identity.
                return GetScienceById(o);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Uses only science.Id and ignores every other property. Passing null fails with
        /// NullReferenceException before the database is reached.
        /// </summary>
        public static int DeleteScience(Science science)
        {
            try
            {
                return DeleteScienceById(science.Id);
            }
            catch
            {
                throw;
            }
        }

        public static int DeleteScienceById(int id)
        {
            // Deleting an Id that does not exist is not an error; the call returns whatever count
            // DBHelper.Exec gives.
            string strSql = "DELETE Science WHERE Id = @Id";
            try
            {
                SqlParameter[] parameters =
                {
                    new SqlParameter("@Id", id)
                 };
                return DBHelper.Exec(strSql, parameters);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Replaces all nine data columns of the row with this Id. Any property the caller did not
        /// fill in overwrites stored data with its default or NULL. If no row has this Id, nothing
        /// is updated.
        /// </summary>
        public static int ModifyScience(Science science)
        {
            string strSql = @"UPDATE Science SET 
STitle = @STitle, 
SubHead = @SubHead, 
Description = @Description, 
ViewUser = @ViewUser, 
InUser = @InUser, 
InTime = @InTime, 
IsUse = @IsUse, 
B1 = @B1, 
B2 = @B2 
WHERE Id = @Id";
            try
            {
                // The parameters match the SQL by name, not by position, so @Id may come first in
                // the array.
                SqlParameter[] parameters =
                {
                   new SqlParameter("@Id", science.Id),
                   new SqlParameter("@STitle", science.STitle),
                   new SqlParameter("@SubHead", science.SubHead),
                   new SqlParameter("@Description", science.Description),
                   new SqlParameter("@ViewUser", science.ViewUser),
                   new SqlParameter("@InUser", science.InUser),
                   new SqlParameter("@InTime", science.InTime),
                   new SqlParameter("@IsUse", science.IsUse),
                   new SqlParameter("@B1", science.B1),
                   new SqlParameter("@B2", science.B2)
                 };
                return DBHelper.Exec(strSql, parameters);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Selects every column. Because the mapper indexes columns by name, all ten names,
        /// including SubHead, must be present.
        /// </summary>
        public static IList<Science> GetAllSciences()
        {
            try
            {
                string strSql = "SELECT * FROM Science";
                return GetSciencesBySql(strSql);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// id is accepted as object so both int Ids and the decimal identity from InsertScience can
        /// be bound directly.
        /// </summary>
        public static Science GetScienceById(object id)
        {
            string strSql = "SELECT * FROM Science WHERE Id = @Id";
            try
            {
                SqlParameter[] parameters =
                {
                    new SqlParameter("@Id",  id)
                 };

                DataTable dt = DBHelper.QueryGetDataTable(strSql, parameters);
                if (dt.Rows.Count > 0)
                {
                    // Builds the object from row 0 only. The casts expect int and character
                    // columns; a column of another SQL type throws InvalidCastException, which
                    // propagates. InTime keeps the ToString() text of the provider's value, or
                    // null when the column is NULL.
                    return new Science
                    {
                        Id = dt.Rows[0]["Id"] == DBNull.Value ? 0 : (int)dt.Rows[0]["Id"],
                        STitle = dt.Rows[0]["STitle"] == DBNull.Value ? "" : (string)dt.Rows[0]["STitle"],
                        SubHead = dt.Rows[0]["SubHead"] == DBNull.Value ? "" : (string)dt.Rows[0]["SubHead"],
                        Description = dt.Rows[0]["Description"] == DBNull.Value ? "" : (string)dt.Rows[0]["Description"],
                        ViewUser = dt.Rows[0]["ViewUser"] == DBNull.Value ? 0 : (int)dt.Rows[0]["ViewUser"],
                        InUser = dt.Rows[0]["InUser"] == DBNull.Value ? 0 : (int)dt.Rows[0]["InUser"],
                        InTime = dt.Rows[0]["InTime"] == DBNull.Value ? null : dt.Rows[0]["InTime"].ToString(),
                        IsUse = dt.Rows[0]["IsUse"] == DBNull.Value ? "" : (string)dt.Rows[0]["IsUse"],
                        B1 = dt.Rows[0]["B1"] == DBNull.Value ? "" : (string)dt.Rows[0]["B1"],
                        B2 = dt.Rows[0]["B2"] == DBNull.Value ? "" : (string)dt.Rows[0]["B2"]
                    };
                }
                // When no row matches, the result is null, so callers must check before using it.
                return null;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Executes parameterless SQL for GetAllSciences. The list is created before the query, so
        /// the method returns an empty list rather than null when no rows come back.
        /// </summary>
        private static IList<Science> GetSciencesBySql(string sql)
        {
            var lst = new List<Science> { };
            try
            {
                DataTable dt = DBHelper.QueryGetDataTable(sql);
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // Each row maps exactly as in GetScienceById. For example, SubHead NULL
                        // and InUser 3 give SubHead "" and InUser 3.
                        Science model = new Science
                        {
                            Id = dt.Rows[i]["Id"] == DBNull.Value ? 0 : (int)dt.Rows[i]["Id"],
                            STitle = dt.Rows[i]["STitle"] == DBNull.Value ? "" : (string)dt.Rows[i]["STitle"],
                            SubHead = dt.Rows[i]["SubHead"] == DBNull.Value ? "" : (string)dt.Rows[i]["SubHead"],
                            Description = dt.Rows[i]["Description"] == DBNull.Value ? "" : (string)dt.Rows[i]["Description"],
                            ViewUser = dt.Rows[i]["ViewUser"] == DBNull.Value ? 0 : (int)dt.Rows[i]["ViewUser"],
                            InUser = dt.Rows[i]["InUser"] == DBNull.Value ? 0 : (int)dt.Rows[i]["InUser"],
                            InTime = dt.Rows[i]["InTime"] == DBNull.Value ? null : dt.Rows[i]["InTime"].ToString(),
                            IsUse = dt.Rows[i]["IsUse"] == DBNull.Value ? "" : (string)dt.Rows[i]["IsUse"],
                            B1 = dt.Rows[i]["B1"] == DBNull.Value ? "" : (string)dt.Rows[i]["B1"],
                            B2 = dt.Rows[i]["B2"] == DBNull.Value ? "" : (string)dt.Rows[i]["B2"]
                        };

                        lst.Add(model);
                    }
                }
                return lst;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Identical to the overload above except that the given SqlParameter values are passed on
        /// to DBHelper.QueryGetDataTable, so the SQL can refer to them by name.
        /// </summary>
        private static IList<Science> GetSciencesBySql(string sql, params SqlParameter[] values)
        {
            var lst = new List<Science> { };
            try
            {
                DataTable dt = DBHelper.QueryGetDataTable(sql, values);
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        Science model = new Science
                        {
                            Id = dt.Rows[i]["Id"] == DBNull.Value ? 0 : (int)dt.Rows[i]["Id"],
                            STitle = dt.Rows[i]["STitle"] == DBNull.Value ? "" : (string)dt.Rows[i]["STitle"],
                            SubHead = dt.Rows[i]["SubHead"] == DBNull.Value ? "" : (string)dt.Rows[i]["SubHead"],
                            Description = dt.Rows[i]["Description"] == DBNull.Value ? "" : (string)dt.Rows[i]["Description"],
                            ViewUser = dt.Rows[i]["ViewUser"] == DBNull.Value ? 0 : (int)dt.Rows[i]["ViewUser"],
                            InUser = dt.Rows[i]["InUser"] == DBNull.Value ? 0 : (int)dt.Rows[i]["InUser"],
                            InTime = dt.Rows[i]["InTime"] == DBNull.Value ? null : dt.Rows[i]["InTime"].ToString(),
                            IsUse = dt.Rows[i]["IsUse"] == DBNull.Value ? "" : (string)dt.Rows[i]["IsUse"],
                            B1 = dt.Rows[i]["B1"] == DBNull.Value ? "" : (string)dt.Rows[i]["B1"],
                            B2 = dt.Rows[i]["B2"] == DBNull.Value ? "" : (string)dt.Rows[i]["B2"]
                        };

                        lst.Add(model);
                    }
                }
                return lst;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns three columns. InTime is replaced by dbo.GetInTime's result for that row and
        /// keeps the name InTime, so bound controls read the function's output under the original
        /// column name.
        /// </summary>
        public static DataSet GetAllSciencesDS()
        {
            try
            {
                string strSql = "SELECT Id,STitle,(select dbo.GetInTime(InTime)) as InTime FROM Science";
                return DBHelper.QueryGetDataSet(strSql);
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Calls the stored procedure whose name is given, without parameters, and returns its
        /// result sets as DBHelper.ProcQueryGetDataSet builds them. The procedure need not touch
        /// the Science table.
        /// </summary>
        public static DataSet ProcSelSciences(string procName)
        {
            try
            {
                return DBHelper.ProcQueryGetDataSet(procName);
            }
            catch
            {
                throw;
            }
        }
        public static DataSet GetAllSciencesDS(int topNum)
        {
            try
            {
                // The int is concatenated into the SQL text; for example, topNum 10 yields "SELECT
                // top 10 Id,STitle FROM Science". Without ORDER BY, SQL Server decides which 10
                // rows those are, and 0 returns no rows.
                string strSql = "SELECT top " + topNum + " Id,STitle FROM Science";
                return DBHelper.QueryGetDataSet(strSql);
            }
            catch
            {
                throw;
            }
        }
    }
}
