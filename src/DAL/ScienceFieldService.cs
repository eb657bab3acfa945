/*
 * Static data-access methods for the ScienceField table, built on DBHelper. Each write method
 * binds the entity's data columns as named SqlParameters and runs SQL text. Each read method
 * either turns DataTable rows into ScienceField objects or returns a raw DataSet.
 * InsertScienceField chains an insert with a lookup: it reads the new identity value and passes it
 * to GetScienceFieldById, so that method's column mapping decides what the caller gets back. The
 * row-to-entity mapping is written out three times, and each copy replaces NULL with "", 0 or null
 * the same way, so a column change must be made in each copy and in the INSERT and UPDATE lists.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using Models;

namespace DAL
{
    /// <summary>
    /// 科技领域 表的数据访问类
    /// </summary>
    public static class ScienceFieldService
    {

        /// <summary>
        /// 向 ScienceField 表中插入记录
        /// </summary>
        /// <param name="scienceField">ScienceField 实体类</param>
        /// <returns>返回插入的记录数</returns>
        public static int AddScienceField(ScienceField scienceField)
        {
            // The column list and VALUES list must stay aligned. The parameter array below binds
            // by name, not position, so its order is free, but every @ name here needs a matching
            // entry.
            string sql = "INSERT ScienceField (FTitle, SubHead, Description, ViewUser, InUser, InTime, IsUse, B1, B2)"
                   + "VALUES (@FTitle, @SubHead, @Description, @ViewUser, @InUser, @InTime, @IsUse, @B1, @B2)";
            try
            {
                // Values are passed as they stand, with no mapping of null to DBNull.Value.
                // SqlClient treats a parameter whose value is null as not supplied, so string
                // properties such as B1 or Description should be set, for example to "", before
                // the call.
                SqlParameter[] values = new SqlParameter[9]{
                    new SqlParameter("@FTitle", scienceField.FTitle),
                    new SqlParameter("@SubHead", scienceField.SubHead),
                    new SqlParameter("@Description", scienceField.Description),
                    new SqlParameter("@ViewUser", scienceField.ViewUser),
                    new SqlParameter("@InUser", scienceField.InUser),
                    new SqlParameter("@InTime", scienceField.InTime),
                    new SqlParameter("@IsUse", scienceField.IsUse),
                    new SqlParameter("@B1", scienceField.B1),
                    new SqlParameter("@B2", scienceField.B2),};

                // The caller gets Exec's result unchanged. The generated Id is not read here, so
                // use InsertScienceField when the new key is needed.
                return DBHelper.Exec(sql, values);
            }
            catch
            {
                // A bare throw rethrows with the original stack trace, so a failure reaches the
                // caller exactly as DBHelper raised it. The same pattern recurs in every method
                // below.
                throw;
            }
        }

        /// <summary>
        /// 向 ScienceField 表中插入记录并返回该记录 Identity 属性的值
        /// </summary>
        /// <param name="scienceField">ScienceField 实体类</param>
        /// <returns>成功后返回该 ScienceField</returns>
        public static ScienceField InsertScienceField(ScienceField scienceField)
        {
            string sql = "INSERT ScienceField (FTitle, SubHead, Description, ViewUser, InUser, InTime, IsUse, B1, B2)"
                   + "VALUES (@FTitle, @SubHead, @Description, @ViewUser, @InUser, @InTime, @IsUse, @B1, @B2)";
            // Appending SELECT @@IDENTITY runs it in the same batch as the INSERT, returning the
            // last identity value produced in that session. SQL Server types this value as
            // numeric, not int.
            sql += " ; SELECT @@IDENTITY";
            try
            {
                SqlParameter[] values = new SqlParameter[9]{
                    new SqlParameter("@FTitle", scienceField.FTitle),
                    new SqlParameter("@SubHead", scienceField.SubHead),
                    new SqlParameter("@Description", scienceField.Description),
                    new SqlParameter("@ViewUser", scienceField.ViewUser),
                    new SqlParameter("@InUser", scienceField.InUser),
                    new SqlParameter("@InTime", scienceField.InTime),
                    new SqlParameter("@IsUse", scienceField.IsUse),
                    new SqlParameter("@B1", scienceField.B1),
                    new SqlParameter("@B2", scienceField.B2),};

                // The identity comes back as an untyped object and is handed on without
                // conversion, which works because GetScienceFieldById takes an object parameter.
                object id = DBHelper.QueryGetFirstLine(sql, values);

                // The returned entity is a fresh read of the stored row, not the object passed in,
                // and it is null if the lookup finds no row.
                return GetScienceFieldById(id);
            }
            catch
            {
                throw;
            }
        }


        /// <summary>
        /// 从 ScienceField 表中删除匹配 ScienceField 的记录
        /// </summary>
        /// <returns>成功后返回删除记录数</returns>
        public static int DeleteScienceField(ScienceField scienceField)
        {
            try
            {
                // Only Id is used and every other property is ignored. An entity left at the
                // default Id of 0 deletes only a row whose Id is 0.
                return DeleteScienceFieldById(scienceField.Id);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 从 ScienceField 表中删除匹配 id 的记录
        /// </summary>
        /// <param name="id">所要匹配的记录 Id</param>
        /// <returns>成功后返回删除记录数</returns>
        public static int DeleteScienceFieldById(int id)
        {
            // DELETE without FROM is valid T-SQL. The WHERE on Id limits it to that key, and an Id
            // that does not exist affects no rows.
            string sql = "DELETE ScienceField WHERE Id = @Id";
            try
            {
                SqlParameter[] values = new SqlParameter[1]{
                    new SqlParameter("@Id", id)
                };

                return DBHelper.Exec(sql, values);

            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 修改记录
        /// </summary>
        /// <returns>成功后返回影响的记录数</returns>
        public static int ModifyScienceField(ScienceField scienceField)
        {
            // Every data column is overwritten, not just changed ones, so the entity should be
            // fully loaded first. A NULL column read back as "" by GetScienceFieldById is written
            // as "", turning a former NULL into an empty string.
            string sql = "UPDATE ScienceField SET FTitle = @FTitle, SubHead = @SubHead, Description = @Description, ViewUser = @ViewUser, InUser = @InUser, InTime = @InTime, IsUse = @IsUse, B1 = @B1, B2 = @B2 WHERE Id = @Id";
            try
            {
                SqlParameter[] values = new SqlParameter[10]{
                    new SqlParameter("@Id", scienceField.Id),
                    new SqlParameter("@FTitle", scienceField.FTitle),
                    new SqlParameter("@SubHead", scienceField.SubHead),
                    new SqlParameter("@Description", scienceField.Description),
                    new SqlParameter("@ViewUser", scienceField.ViewUser),
                    new SqlParameter("@InUser", scienceField.InUser),
                    new SqlParameter("@InTime", scienceField.InTime),
                    new SqlParameter("@IsUse", scienceField.IsUse),
                    new SqlParameter("@B1", scienceField.B1),
                    new SqlParameter("@B2", scienceField.B2),};

                // Zero affected rows means no record has the given Id; nothing but the returned
                // count signals this.
                return DBHelper.Exec(sql, values);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 取所有 ScienceField 记录
        /// </summary>
        /// <returns>成功后返回 IList 容器</returns>
        public static IList<ScienceField> GetAllScienceFields()
        {
            try
            {
                // There is no ORDER BY, so the list order is whatever the server returns.
                string sql = "SELECT * FROM ScienceField";

                return GetScienceFieldsBySql(sql);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 根据 id 查找相应 ScienceField
        /// </summary>
        /// <returns>成功后返回相应 ScienceField</returns>
        public static ScienceField GetScienceFieldById(object id)
        {
            // Id is bound as whatever object the caller passes, so both an int and the numeric
            // value from @@IDENTITY work here.
            string sql = "SELECT * FROM ScienceField WHERE Id = @Id";
            try
            {
                DataTable dt = DBHelper.QueryGetDataTable(sql, new SqlParameter("@Id", id));
                // No matching row returns null rather than an empty entity, so callers must check
                // before use. Only the first row is mapped.
                if (dt.Rows.Count > 0)
                {
                    ScienceField scienceField = new ScienceField();
                    // Columns are read by name, so a renamed or missing column throws when
                    // indexed. The (int) and (string) casts throw InvalidCastException if the
                    // column's type differs. NULL becomes 0 for int columns and "" for strings.
                    scienceField.Id = dt.Rows[0]["Id"] == DBNull.Value ? 0 : (int)dt.Rows[0]["Id"];
                    scienceField.FTitle = dt.Rows[0]["FTitle"] == DBNull.Value ? "" : (string)dt.Rows[0]["FTitle"];
                    scienceField.SubHead = dt.Rows[0]["SubHead"] == DBNull.Value ? "" : (string)dt.Rows[0]["SubHead"];
                    scienceField.Description = dt.Rows[0]["Description"] == DBNull.Value ? "" : (string)dt.Rows[0]["Description"];
                    scienceField.ViewUser = dt.Rows[0]["ViewUser"] == DBNull.Value ? 0 : (int)dt.Rows[0]["ViewUser"];
                    scienceField.InUser = dt.Rows[0]["InUser"] == DBNull.Value ? 0 : (int)dt.Rows[0]["InUser"];
                    // InTime is the only field converted with ToString rather than cast, so any
                    // column type is accepted. It is also the only one whose NULL maps to null; a
                    // datetime value becomes text in the current culture's format.
                    scienceField.InTime = dt.Rows[0]["InTime"] == DBNull.Value ? null : dt.Rows[0]["InTime"].ToString();
                    scienceField.IsUse = dt.Rows[0]["IsUse"] == DBNull.Value ? "" : (string)dt.Rows[0]["IsUse"];
                    scienceField.B1 = dt.Rows[0]["B1"] == DBNull.Value ? "" : (string)dt.Rows[0]["B1"];
                    scienceField.B2 = dt.Rows[0]["B2"] == DBNull.Value ? "" : (string)dt.Rows[0]["B2"];

                    return scienceField;
                }
                else
                    return null;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 根据SQL查询字符串查找相应 ScienceField 容器
        /// </summary>
        /// <returns>成功后返回相应 IList 容器</returns>
        private static IList<ScienceField> GetScienceFieldsBySql(string sql)
        {
            // The list is created before the query, so a result with no rows yields an empty list,
            // never null.
            List<ScienceField> scienceFields = new List<ScienceField>();

            try
            {
                DataTable dt = DBHelper.QueryGetDataTable(sql);
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        ScienceField scienceField = new ScienceField();
                        // This is the same mapping as GetScienceFieldById; keep the copies in step
                        // when the table changes.
                        scienceField.Id = dt.Rows[i]["Id"] == DBNull.Value ? 0 : (int)dt.Rows[i]["Id"];
                        scienceField.FTitle = dt.Rows[i]["FTitle"] == DBNull.Value ? "" : (string)dt.Rows[i]["FTitle"];
                        scienceField.SubHead = dt.Rows[i]["SubHead"] == DBNull.Value ? "" : (string)dt.Rows[i]["SubHead"];
                        scienceField.Description = dt.Rows[i]["Description"] == DBNull.Value ? "" : (string)dt.Rows[i]["Description"];
                        scienceField.ViewUser = dt.Rows[i]["ViewUser"] == DBNull.Value ? 0 : (int)dt.Rows[i]["ViewUser"];
                        scienceField.InUser = dt.Rows[i]["InUser"] == DBNull.Value ? 0 : (int)dt.Rows[i]["InUser"];
                        scienceField.InTime = dt.Rows[i]["InTime"] == DBNull.Value ? null : dt.Rows[i]["InTime"].ToString();
                        scienceField.IsUse = dt.Rows[i]["IsUse"] == DBNull.Value ? "" : (string)dt.Rows[i]["IsUse"];
                        scienceField.B1 = dt.Rows[i]["B1"] == DBNull.Value ? "" : (string)dt.Rows[i]["B1"];
                        scienceField.B2 = dt.Rows[i]["B2"] == DBNull.Value ? "" : (string)dt.Rows[i]["B2"];

                        scienceFields.Add(scienceField);
                    }
                }

                return scienceFields;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 根据SQL查询字符串的参数列表来查找相应 ScienceField 容器
        /// </summary>
        /// <returns>成功后返回相应 IList 容器</returns>
        private static IList<ScienceField> GetScienceFieldsBySql(string sql, params SqlParameter[] values)
        {
            // This works like the overload above, except the query can carry @ parameters, so
            // values are bound rather than spliced into the text.
            List<ScienceField> scienceFields = new List<ScienceField>();

            try
            {
                DataTable dt = DBHelper.QueryGetDataTable(sql, values);
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // This repeats the row mapping a third time, with the same NULL defaults.
                        ScienceField scienceField = new ScienceField();
                        scienceField.Id = dt.Rows[i]["Id"] == DBNull.Value ? 0 : (int)dt.Rows[i]["Id"];
                        scienceField.FTitle = dt.Rows[i]["FTitle"] == DBNull.Value ? "" : (string)dt.Rows[i]["FTitle"];
                        scienceField.SubHead = dt.Rows[i]["SubHead"] == DBNull.Value ? "" : (string)dt.Rows[i]["SubHead"];
                        scienceField.Description = dt.Rows[i]["Description"] == DBNull.Value ? "" : (string)dt.Rows[i]["Description"];
                        scienceField.ViewUser = dt.Rows[i]["ViewUser"] == DBNull.Value ? 0 : (int)dt.Rows[i]["ViewUser"];
                        scienceField.InUser = dt.Rows[i]["InUser"] == DBNull.Value ? 0 : (int)dt.Rows[i]["InUser"];
                        scienceField.InTime = dt.Rows[i]["InTime"] == DBNull.Value ? null : dt.Rows[i]["InTime"].ToString();
                        scienceField.IsUse = dt.Rows[i]["IsUse"] == DBNull.Value ? "" : (string)dt.Rows[i]["IsUse"];
                        scienceField.B1 = dt.Rows[i]["B1"] == DBNull.Value ? "" : (string)dt.Rows[i]["B1"];
                        scienceField.B2 = dt.Rows[i]["B2"] == DBNull.Value ? "" : (string)dt.Rows[i]["B2"];

                        scienceFields.Add(scienceField);
                    }
                }

                return scienceFields;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 得到存储过程返回的表
        /// </summary>
        /// <param name="procName">存储过程名称</param>
        /// <returns>数据集</returns>
        public static DataSet ProcSelScienceFields(string procName)
        {
            try
            {
                // procName goes straight to DBHelper, so any procedure's result sets come back
                // unmapped in the DataSet, not only ScienceField data.
                return DBHelper.ProcQueryGetDataSet(procName);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 取所有 ScienceField 记录
        /// </summary>
        /// <returns>成功后返回 DataSet</returns>
        public static DataSet GetAllScienceFieldsDS()
        {
            try
            {
                // Only three columns are returned, with InTime replaced under the same name by
                // whatever dbo.GetInTime produces for it. Because of this, the DataSet does not
                // match the row mapping above.
                string sql = "SELECT Id,FTitle,(select dbo.GetInTime(InTime)) as InTime FROM ScienceField";

                return DBHelper.QueryGetDataSet(sql);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 取前 topNum 条 ScienceField 记录
        /// </summary>
        /// <returns>成功后返回 DataSet</returns>
        public static DataSet GetAllScienceFieldsDS(int topNum)
        {
            try
            {
                // topNum is an int, so only its digits enter the SQL text; for example, 5 gives
                // "SELECT top 5 Id,FTitle". With no ORDER BY, which rows count as the first is
                // left to the server.
                string sql = "SELECT top " + topNum + " Id,FTitle  FROM ScienceField";

                return DBHelper.QueryGetDataSet(sql);
            }
            catch
            {
                throw;
            }
        }


    }
}
