/*
 * Maps the HospitalMeg table to HospitalMeg model objects through the static DBHelper class.
 * AddHospitalMeg, ModifyHospitalMeg and DeleteHospitalMegById send parameterized SQL to
 * DBHelper.Exec, while the model readers copy DataTable rows into new HospitalMeg objects.
 * InsertHospitalMeg runs its insert in one batch with SELECT @@IDENTITY, then reloads the new row
 * through GetHospitalMegById. Each model reader turns database NULLs into "" for strings, 0 for
 * ints and null for InTime. The class keeps no state, and every catch block rethrows the original
 * exception unchanged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Models;

namespace DAL
{
    #region HospitalMegService

    /// <summary>
    /// HospitalMeg 的数据库访问类
    /// </summary>
    public static class HospitalMegService
    {
        #region AddHospitalMeg

        /// <summary>
        /// 添加新对象
        /// </summary>
        /// <param name="hospitalMeg"></param>
        /// <returns></returns>
        public static int AddHospitalMeg(HospitalMeg hospitalMeg)
        {
            // Six columns are listed and Id is left out so the database assigns it; this list, the
            // VALUES list and the parameters below must stay in step when a column changes.
            string strSql = "INSERT HospitalMeg (Description, InUser, InTime, IsUse, B1, B2)" +

            "VALUES (@Description, @InUser, @InTime, @IsUse, @B1, @B2)";
            try
            {
                // Each @ placeholder above needs exactly one entry here with the same name;
                // binding goes by name, so array order is free.
                SqlParameter[] values =
				{
					new SqlParameter("@Description", hospitalMeg.Description),
					new SqlParameter("@InUser", hospitalMeg.InUser),
					new SqlParameter("@InTime", hospitalMeg.InTime),
					new SqlParameter("@IsUse", hospitalMeg.IsUse),
					new SqlParameter("@B1", hospitalMeg.B1),
					new SqlParameter("@B2", hospitalMeg.B2),
					
				};
                // The integer from DBHelper.Exec is passed back as it is.
                return DBHelper.Exec(strSql, values);
            }
            catch
            {
                // throw; rethrows with the original stack trace, so this catch does not alter what
                // callers receive.
                throw;
            }
        }

        #endregion AddHospitalMeg

        #region InsertHospitalMeg

        /// <summary>
        /// 添加HospitalMeg对象成功后接着查询该对象
        /// </summary>
        /// <param name="hospitalMeg">HospitalMeg模型</param>
        /// <returns></returns>
        public static HospitalMeg InsertHospitalMeg(HospitalMeg hospitalMeg)
        {
            // This must match AddHospitalMeg's statement whenever a column is added or renamed.
            string strSql = "INSERT HospitalMeg (Description, InUser, InTime, IsUse, B1, B2)" +

            "VALUES (@Description, @InUser, @InTime, @IsUse, @B1, @B2)";
            // The appended SELECT turns the batch into a query whose first value is the identity
            // that the insert created.
            strSql += " ; SELECT @@IDENTITY";//--返回该对象的ID
            try
            {
                SqlParameter[] values =
				{
					new SqlParameter("@Description", hospitalMeg.Description),
					new SqlParameter("@InUser", hospitalMeg.InUser),
					new SqlParameter("@InTime", hospitalMeg.InTime),
					new SqlParameter("@IsUse", hospitalMeg.IsUse),
					new SqlParameter("@B1", hospitalMeg.B1),
					new SqlParameter("@B2", hospitalMeg.B2),
				};

                //--返回该对象的ID
                object objID = DBHelper.QueryGetFirstLine(strSql, values);

                // Reloads the new row by that identity, so the caller gets the stored record with
                // its Id set, or null if the lookup finds no row.
                return GetHospitalMegById(objID);
            }
            catch
            {
                throw;
            }
        }

        #endregion InsertHospitalMeg

        #region DeleteHospitalMeg

        /// <summary>
        /// 删除 HospitalMeg
        /// </summary>
        /// <param name="hospitalMeg"></param>
        /// <returns></returns>
        public static int DeleteHospitalMeg(HospitalMeg hospitalMeg)
        {
            try
            {
                // Only Id is read from the model; a null argument throws NullReferenceException
                // before the database is touched.
                return DeleteHospitalMegById(hospitalMeg.Id);
            }
            catch
            {
                throw;
            }
        }

        #endregion DeleteHospitalMeg

        #region DeleteHospitalMegById

        /// <summary>
        /// 删除 HospitalMeg
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static int DeleteHospitalMegById(int id)
        {
            // An Id with no matching row is not an error and simply deletes nothing.
            string strSql = "DELETE HospitalMeg WHERE Id = @Id";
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

        #endregion DeleteHospitalMegById

        #region ModifyHospitalMeg

        /// <summary>
        /// 修改 HospitalMeg
        /// </summary>
        /// <param name="hospitalMeg"></param>
        /// <returns></returns>
        public static int ModifyHospitalMeg(HospitalMeg hospitalMeg)
        {
            // Every non-Id column is written for the row with the given Id, so a partly filled
            // model replaces the stored values with whatever it holds.
            string strSql = "UPDATE HospitalMeg " +
                            "SET Description = @Description, " +
                            "InUser = @InUser, InTime = @InTime, IsUse = @IsUse, " +
                            "B1 = @B1, B2 = @B2 " +
                            "WHERE Id = @Id";
            try
            {
                SqlParameter[] values =
				{
					new SqlParameter("@Id", hospitalMeg.Id),
					new SqlParameter("@Description", hospitalMeg.Description),
					new SqlParameter("@InUser", hospitalMeg.InUser),
					new SqlParameter("@InTime", hospitalMeg.InTime),
					new SqlParameter("@IsUse", hospitalMeg.IsUse),
					new SqlParameter("@B1", hospitalMeg.B1),
					new SqlParameter("@B2", hospitalMeg.B2)
				};

                // The update's integer result from DBHelper.Exec is returned; an unknown Id
                // changes no row.
                return DBHelper.Exec(strSql, values);
            }
            catch
            {
                throw;
            }
        }

        #endregion ModifyHospitalMeg

        #region GetAllHospitalMegs

        /// <summary>
        /// 查询所有的对象
        /// </summary>
        /// <returns></returns>
        public static IList<HospitalMeg> GetAllHospitalMegs()
        {
            try
            {
                // The reader below indexes columns by name, so every column it reads must be
                // present in the SELECT * result.
                string strSql = "SELECT * FROM HospitalMeg";
                return GetHospitalMegsBySql(strSql);
            }
            catch
            {
                throw;
            }
        }

        #endregion GetAllHospitalMegs

        #region GetHospitalMegById

        /// <summary>
        /// 根据id查询
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static HospitalMeg GetHospitalMegById(object id)
        {
            // id is typed object so that InsertHospitalMeg can pass the identity value without
            // converting it first.
            string strSql = "SELECT * FROM HospitalMeg WHERE Id = @Id";
            try
            {
                string sql = strSql;
                SqlParameter[] values = { new SqlParameter("@Id", id) };
                DataTable dt = DBHelper.QueryGetDataTable(sql, values);
                // Only row 0 is mapped, and no match returns null.
                if (dt.Rows.Count > 0)
                {
                    var hospitalMeg = new HospitalMeg();
                    // (int) is an unboxing cast and needs the column to arrive as Int32; any other
                    // numeric type throws InvalidCastException.
                    hospitalMeg.Id = dt.Rows[0]["Id"] == DBNull.Value ? 0 : (int)dt.Rows[0]["Id"];
                    hospitalMeg.Description = dt.Rows[0]["Description"] == DBNull.Value ? "" : (string)dt.Rows[0]["Description"];
                    hospitalMeg.InUser = dt.Rows[0]["InUser"] == DBNull.Value ? 0 : (int)dt.Rows[0]["InUser"];
                    // InTime is kept as the text from ToString(), so its format follows the
                    // current culture; both list readers in this class use the same conversion, so
                    // the text stays consistent.
                    hospitalMeg.InTime = dt.Rows[0]["InTime"] == DBNull.Value ? null : dt.Rows[0]["InTime"].ToString();
                    hospitalMeg.IsUse = dt.Rows[0]["IsUse"] == DBNull.Value ? "" : (string)dt.Rows[0]["IsUse"];
                    hospitalMeg.B1 = dt.Rows[0]["B1"] == DBNull.Value ? "" : (string)dt.Rows[0]["B1"];
                    hospitalMeg.B2 = dt.Rows[0]["B2"] == DBNull.Value ? "" : (string)dt.Rows[0]["B2"];
                    return hospitalMeg;
                }
                return null;
            }
            catch
            {
                throw;
            }
        }

        #endregion GetHospitalMegById

        #region GetHospitalMegsBySql

        /// <summary>
        /// 根据sql执行查询
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        static IList<HospitalMeg> GetHospitalMegsBySql(string sql)
        {
            // The list is created before the query, so an empty result returns an empty list,
            // never null.
            var list = new List<HospitalMeg>();
            try
            {
                DataTable dt = DBHelper.QueryGetDataTable(sql);
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        var hospitalMeg = new HospitalMeg();
                        hospitalMeg.Id = dt.Rows[i]["Id"] == DBNull.Value ? 0 : (int)dt.Rows[i]["Id"];
                        hospitalMeg.Description = dt.Rows[i]["Description"] == DBNull.Value ? "" : (string)dt.Rows[i]["Description"];
                        hospitalMeg.InUser = dt.Rows[i]["InUser"] == DBNull.Value ? 0 : (int)dt.Rows[i]["InUser"];
                        hospitalMeg.InTime = dt.Rows[i]["InTime"] == DBNull.Value ? null : dt.Rows[i]["InTime"].ToString();
                        hospitalMeg.IsUse = dt.Rows[i]["IsUse"] == DBNull.Value ? "" : (string)dt.Rows[i]["IsUse"];
                        hospitalMeg.B1 = dt.Rows[i]["B1"] == DBNull.Value ? "" : (string)dt.Rows[i]["B1"];
                        hospitalMeg.B2 = dt.Rows[i]["B2"] == DBNull.Value ? "" : (string)dt.Rows[i]["B2"];

                        list.Add(hospitalMeg);
                    }
                }

                return list;
            }
            catch
            {
                throw;
            }
        }
        #endregion GetHospitalMegsBySql

        #region GetHospitalMegsBySql

        /// <summary>
        /// This uses the same mapping as the one-argument overload, but placeholders in sql are
        /// filled from values; when none are passed, values is an empty array.
        /// </summary>
        static IList<HospitalMeg> GetHospitalMegsBySql(string sql, params SqlParameter[] values)
        {
            var list = new List<HospitalMeg>();

            try
            {
                DataTable dt = DBHelper.QueryGetDataTable(sql, values);
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        var hospitalMeg = new HospitalMeg();
                        hospitalMeg.Id = dt.Rows[i]["Id"] == DBNull.Value ? 0 : (int)dt.Rows[i]["Id"];
                        hospitalMeg.Description = dt.Rows[i]["Description"] == DBNull.Value ? "" : (string)dt.Rows[i]["Description"];
                        hospitalMeg.InUser = dt.Rows[i]["InUser"] == DBNull.Value ? 0 : (int)dt.Rows[i]["InUser"];
                        hospitalMeg.InTime = dt.Rows[i]["InTime"] == DBNull.Value ? null : dt.Rows[i]["InTime"].ToString();
                        hospitalMeg.IsUse = dt.Rows[i]["IsUse"] == DBNull.Value ? "" : (string)dt.Rows[i]["IsUse"];
                        hospitalMeg.B1 = dt.Rows[i]["B1"] == DBNull.Value ? "" : (string)dt.Rows[i]["B1"];
                        hospitalMeg.B2 = dt.Rows[i]["B2"] == DBNull.Value ? "" : (string)dt.Rows[i]["B2"];

                        list.Add(hospitalMeg);
                    }
                }

                return list;
            }
            catch
            {
                throw;
            }
        }

        #endregion GetHospitalMegsBySql

        #region GetHospitalMegsTest
        /// <summary>
        /// Returns the whole HospitalMeg table as a DataSet straight from DBHelper.QueryGetDataSet,
        /// without mapping rows to models or replacing NULLs.
        /// </summary>
        public static DataSet GetAllHospitalMegsDS()
        {
            try
            {
                string strSql = "SELECT * FROM HospitalMeg";

                return DBHelper.QueryGetDataSet(strSql);
            }
            catch
            {
                throw;
            }
        }
        #endregion
        #region proc_SelHospitalMegs
        /// <summary>
        /// 通用查询
        /// </summary>
        /// <param name="procName"></param>
        /// <returns></returns>
        public static DataSet ProcSelHospitalMegs(string procName)
        {
            try
            {
                // The procedure name is forwarded with no parameters, so only procedures without
                // required parameters can run this way.
                return DBHelper.ProcQueryGetDataSet(procName);
            }
            catch
            {
                throw;
            }
        }
        #endregion proc_SelHospitalMegs
    } 
    #endregion HospitalMegService
}
