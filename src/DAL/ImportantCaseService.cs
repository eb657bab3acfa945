/*
 * Maps rows of the ImportantCase table to ImportantCase objects through DBHelper. Writes send
 * parameterised SQL built from the object's properties. Reads turn DataTable rows back into
 * objects, giving "" for NULL strings, 0 for NULL ints and null for a NULL InTime.
 * InsertImportantCase chains an insert with a read-back, passing the new identity to
 * GetImportantCaseById. The same nine-column row mapping appears in GetImportantCaseById and both
 * list readers, so a column added to the table must be added in all three. The DataSet methods
 * return raw result sets for callers that bind them directly.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Models;

namespace DAL
{
    /// <summary>
    /// The class keeps no fields, so its methods share no state and can be called in any order;
    /// each one makes its own DBHelper call.
    /// </summary>
    public static class ImportantCaseService
    {
        /// <summary>
        /// Writes the eight non-Id columns and leaves Id to the database. Returns the int from
        /// DBHelper.Exec and does not read back the new Id; use InsertImportantCase when the caller
        /// needs it.
        /// </summary>
        public static int AddImportantCase(ImportantCase importantCase)
        {
            string strSql = @"INSERT ImportantCase (ITitle, Description, ViewUser, InUser, InTime, IsUse, B1, B2)
VALUES (@ITitle, @Description, @ViewUser, @InUser, @InTime, @IsUse, @B1, @B2)";
            try
            {
                // Null string properties are stored as NULL: DBHelper sends them as DBNull.Value.
                SqlParameter[] parameters =
                {
                   new SqlParameter("@ITitle", importantCase.ITitle),
                   new SqlParameter("@Description", importantCase.Description),
                   new SqlParameter("@ViewUser", importantCase.ViewUser),
                   new SqlParameter("@InUser", importantCase.InUser),
                   new SqlParameter("@InTime", importantCase.InTime),
                   new SqlParameter("@IsUse", importantCase.IsUse),
                   new SqlParameter("@B1", importantCase.B1),
                   new SqlParameter("@B2", importantCase.B2)
                 };
                return DBHelper.Exec(strSql, parameters);
            }
            catch
            {
                // A bare throw rethrows the same exception with its stack trace intact, so this
                // catch handles nothing; errors from DBHelper reach the caller as they were
                // raised.
                throw;
            }
        }

        /// <summary>
        /// Runs the same insert as AddImportantCase, then reads the row back, so the returned
        /// object holds the database-assigned Id and the stored values in their read form. For
        /// example, a null Description is written as NULL and comes back as "".
        /// </summary>
        public static ImportantCase InsertImportantCase(ImportantCase importantCase)
        {
            string strSql = @"INSERT ImportantCase (ITitle, Description, ViewUser, InUser, InTime, IsUse, B1, B2)
VALUES (@ITitle, @Description, @ViewUser, @InUser, @InTime, @IsUse, @B1, @B2)";
            // The semicolon puts a second statement in the same batch. SELECT @@IDENTITY returns
            // the last identity value generated on the connection, typed numeric, so in .NET it
            // arrives as a decimal rather than an int.
            strSql += " ; SELECT @@IDENTITY";
            try
            {
                SqlParameter[] parameters =
                {
                   new SqlParameter("@ITitle", importantCase.ITitle),
                   new SqlParameter("@Description", importantCase.Description),
                   new SqlParameter("@ViewUser", importantCase.ViewUser),
                   new SqlParameter("@InUser", importantCase.InUser),
                   new SqlParameter("@InTime", importantCase.InTime),
                   new SqlParameter("@IsUse", importantCase.IsUse),
                   new SqlParameter("@B1", importantCase.B1),
                   new SqlParameter("@B2", importantCase.B2)
                 };
                object o = DBHelper.QueryGetFirstLine(strSql, parameters);
                // GetImportantCaseById takes object, so the decimal identity goes straight into
                // the @Id parameter without conversion. If no row matches, the caller gets null
                // instead of an exception.
                return GetImportantCaseById(o);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Only importantCase.Id is used. A null argument throws NullReferenceException before any
        /// SQL runs.
        /// </summary>
        public static int DeleteImportantCase(ImportantCase importantCase)
        {
            try
            {
                return DeleteImportantCaseById(importantCase.Id);
            }
            catch
            {
                throw;
            }
        }

        public static int DeleteImportantCaseById(int id)
        {
            // An Id with no matching row deletes nothing and still returns normally; the result is
            // whatever count DBHelper.Exec reports.
            string strSql = "DELETE ImportantCase WHERE Id = @Id";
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
        /// Overwrites every column of the row with this Id, using the object's current values, so a
        /// property left unset on the object replaces the stored value. An Id that matches no row
        /// changes nothing.
        /// </summary>
        public static int ModifyImportantCase(ImportantCase importantCase)
        {
            string strSql = @"UPDATE ImportantCase SET 
ITitle = @ITitle, 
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
                // SqlClient binds these by name, so listing @Id first does not have to match its
                // position in the SQL text.
                SqlParameter[] parameters =
                {
                   new SqlParameter("@Id", importantCase.Id),
                   new SqlParameter("@ITitle", importantCase.ITitle),
                   new SqlParameter("@Description", importantCase.Description),
                   new SqlParameter("@ViewUser", importantCase.ViewUser),
                   new SqlParameter("@InUser", importantCase.InUser),
                   new SqlParameter("@InTime", importantCase.InTime),
                   new SqlParameter("@IsUse", importantCase.IsUse),
                   new SqlParameter("@B1", importantCase.B1),
                   new SqlParameter("@B2", importantCase.B2)
                 };
                return DBHelper.Exec(strSql, parameters);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Selects every column with *. The mapper reads columns by name, so column order does not
        /// matter, but all nine names must exist in the result.
        /// </summary>
        public static IList<ImportantCase> GetAllImportantCases()
        {
            try
            {
                string strSql = "SELECT * FROM ImportantCase";
                return GetImportantCasesBySql(strSql);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// id is typed object so callers can pass both an int and the decimal identity produced by
        /// InsertImportantCase.
        /// </summary>
        public static ImportantCase GetImportantCaseById(object id)
        {
            string strSql = "SELECT * FROM ImportantCase WHERE Id = @Id";
            try
            {
                SqlParameter[] parameters =
                {
                    new SqlParameter("@Id",  id)
                 };

                DataTable dt = DBHelper.QueryGetDataTable(strSql, parameters);
                if (dt.Rows.Count > 0)
                {
                    // Only the first row is mapped. The (int) and (string) casts require int and
                    // character columns; any other SQL type, such as bigint, throws
                    // InvalidCastException, which is rethrown. A non-NULL InTime becomes the
                    // provider value's ToString() text.
                    return new ImportantCase
                    {
                        Id = dt.Rows[0]["Id"] == DBNull.Value ? 0 : (int)dt.Rows[0]["Id"],
                        ITitle = dt.Rows[0]["ITitle"] == DBNull.Value ? "" : (string)dt.Rows[0]["ITitle"],
                        Description = dt.Rows[0]["Description"] == DBNull.Value ? "" : (string)dt.Rows[0]["Description"],
                        ViewUser = dt.Rows[0]["ViewUser"] == DBNull.Value ? 0 : (int)dt.Rows[0]["ViewUser"],
                        InUser = dt.Rows[0]["InUser"] == DBNull.Value ? 0 : (int)dt.Rows[0]["InUser"],
                        InTime = dt.Rows[0]["InTime"] == DBNull.Value ? null : dt.Rows[0]["InTime"].ToString(),
                        IsUse = dt.Rows[0]["IsUse"] == DBNull.Value ? "" : (string)dt.Rows[0]["IsUse"],
                        B1 = dt.Rows[0]["B1"] == DBNull.Value ? "" : (string)dt.Rows[0]["B1"],
                        B2 = dt.Rows[0]["B2"] == DBNull.Value ? "" : (string)dt.Rows[0]["B2"]
                    };
                }
                // No matching row gives null, not an empty object.
                return null;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Takes complete SQL text with no parameters; GetAllImportantCases calls it. Returns a new
        /// list that is empty, not null, when the query yields no rows.
        /// </summary>
        private static IList<ImportantCase> GetImportantCasesBySql(string sql)
        {
            var lst = new List<ImportantCase> { };
            try
            {
                DataTable dt = DBHelper.QueryGetDataTable(sql);
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // Same mapping as GetImportantCaseById. For example, a row with ITitle
                        // NULL and ViewUser 7 becomes an object with ITitle "" and ViewUser 7.
                        ImportantCase model = new ImportantCase
                        {
                            Id = dt.Rows[i]["Id"] == DBNull.Value ? 0 : (int)dt.Rows[i]["Id"],
                            ITitle = dt.Rows[i]["ITitle"] == DBNull.Value ? "" : (string)dt.Rows[i]["ITitle"],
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
        /// Same as the overload above, but forwards the SqlParameter values to
        /// DBHelper.QueryGetDataTable. Because of params, callers can list zero or more parameters
        /// inline.
        /// </summary>
        private static IList<ImportantCase> GetImportantCasesBySql(string sql, params SqlParameter[] values)
        {
            var lst = new List<ImportantCase> { };
            try
            {
                DataTable dt = DBHelper.QueryGetDataTable(sql, values);
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        ImportantCase model = new ImportantCase
                        {
                            Id = dt.Rows[i]["Id"] == DBNull.Value ? 0 : (int)dt.Rows[i]["Id"],
                            ITitle = dt.Rows[i]["ITitle"] == DBNull.Value ? "" : (string)dt.Rows[i]["ITitle"],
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
        /// Returns only Id, ITitle and InTime. Here InTime is the output of the scalar function
        /// dbo.GetInTime applied to each row and aliased back to the column's own name, so
        /// consumers see the function's result, not the stored value.
        /// </summary>
        public static DataSet GetAllImportantCasesDS()
        {
            try
            {
                string strSql = "SELECT Id,ITitle,(select dbo.GetInTime(InTime)) as InTime FROM ImportantCase";
                return DBHelper.QueryGetDataSet(strSql);
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Runs the stored procedure named by procName through DBHelper with no parameters. The
        /// DataSet holds whatever result sets that procedure returns; nothing here ties it to the
        /// ImportantCase table.
        /// </summary>
        public static DataSet ProcSelImportantCases(string procName)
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
        public static DataSet GetAllImportantCasesDS(int topNum)
        {
            try
            {
                // topNum is an int, so it is spliced in as digits; for example, 5 gives "SELECT
                // top 5 Id,ITitle FROM ImportantCase" and 0 gives an empty table. With no ORDER
                // BY, SQL Server chooses which rows are returned.
                string strSql = "SELECT top " + topNum + " Id,ITitle FROM ImportantCase";
                return DBHelper.QueryGetDataSet(strSql);
            }
            catch
            {
                throw;
            }
        }
    }
}
