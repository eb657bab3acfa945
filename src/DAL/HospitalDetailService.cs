/*
 * Stores, changes, deletes and loads rows of the HospitalDetail table, turning each row into a
 * HospitalDetail object from Models. Every statement is parameterized text run through DBHelper.
 * The only exception is ProcSelHospitalDetails, which runs a named procedure. InsertHospitalDetail
 * adds "SELECT @@IDENTITY" to the insert, then reloads the new row through GetHospitalDetailById,
 * so callers get the row as the database stored it. The row readers turn database nulls into 0 for
 * int fields, "" for string fields and null for InTime.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

using Models;
namespace DAL
{
    /// <summary>
    /// Holds no fields; each method is a separate call into DBHelper, so the methods can be called
    /// in any order.
    /// </summary>
    public static class HospitalDetailService
    {
        #region AddHospitalDetail 添加医院明细方法.
        /// <summary>
        /// 添加医院明细方法.
        /// </summary>
        /// <param name="hospitalDetail">医院明细对象</param>
        public static int AddHospitalDetail(HospitalDetail hospitalDetail)
        {
            // Id is not in the column list, so the database supplies it; the closing ")" and
            // "VALUES" are joined with no space, which T-SQL accepts.
            string sql = "INSERT HospitalDetail (HName, Address, AddressPath, Phone, QQ, Contacter, Email, Code, HospitalMeg, InUser, InTime, IsUse, B1, B2)" +
                         "VALUES (@HName, @Address, @AddressPath, @Phone, @QQ, @Contacter, @Email, @Code, @HospitalMeg, @InUser, @InTime, @IsUse, @B1, @B2)";
            try
            {
                // Each of the 14 object properties is sent as-is under a parameter of the same
                // name, and the names here have to match the placeholders in sql one for one.
                SqlParameter[] parms = new SqlParameter[]{
                    new SqlParameter("@HName", hospitalDetail.HName),
                    new SqlParameter("@Address", hospitalDetail.Address),
                    new SqlParameter("@AddressPath", hospitalDetail.AddressPath),
                    new SqlParameter("@Phone", hospitalDetail.Phone),
                    new SqlParameter("@QQ", hospitalDetail.QQ),
                    new SqlParameter("@Contacter", hospitalDetail.Contacter),
                    new SqlParameter("@Email", hospitalDetail.Email),
                    new SqlParameter("@Code", hospitalDetail.Code),
                    new SqlParameter("@HospitalMeg", hospitalDetail.HospitalMeg),
                    new SqlParameter("@InUser", hospitalDetail.InUser),
                    new SqlParameter("@InTime", hospitalDetail.InTime),
                    new SqlParameter("@IsUse", hospitalDetail.IsUse),
                    new SqlParameter("@B1", hospitalDetail.B1),
                    new SqlParameter("@B2", hospitalDetail.B2),
                }; return DBHelper.Exec(sql, parms);
            }
            catch
            {
                throw;
            }
        }
        #endregion


        #region InsertHospitalDetail 添加医院明细方法，带返回值.
        /// <summary>
        /// 添加医院明细方法，带返回值.
        /// </summary>
        /// <param name="hospitalDetail">医院明细对象</param>
        public static HospitalDetail InsertHospitalDetail(HospitalDetail hospitalDetail)
        {
            // Same insert text and parameters as AddHospitalDetail; only the returned value
            // differs.
            string sql = "INSERT HospitalDetail (HName, Address, AddressPath, Phone, QQ, Contacter, Email, Code, HospitalMeg, InUser, InTime, IsUse, B1, B2)" +
                         "VALUES (@HName, @Address, @AddressPath, @Phone, @QQ, @Contacter, @Email, @Code, @HospitalMeg, @InUser, @InTime, @IsUse, @B1, @B2)";
            // The appended SELECT makes the batch also return @@IDENTITY, the last identity value
            // created in the session, as its result.
            sql += " ; SELECT @@IDENTITY";
            try
            {
                SqlParameter[] parms = new SqlParameter[]{
                    new SqlParameter("@HName", hospitalDetail.HName),
                    new SqlParameter("@Address", hospitalDetail.Address),
                    new SqlParameter("@AddressPath", hospitalDetail.AddressPath),
                    new SqlParameter("@Phone", hospitalDetail.Phone),
                    new SqlParameter("@QQ", hospitalDetail.QQ),
                    new SqlParameter("@Contacter", hospitalDetail.Contacter),
                    new SqlParameter("@Email", hospitalDetail.Email),
                    new SqlParameter("@Code", hospitalDetail.Code),
                    new SqlParameter("@HospitalMeg", hospitalDetail.HospitalMeg),
                    new SqlParameter("@InUser", hospitalDetail.InUser),
                    new SqlParameter("@InTime", hospitalDetail.InTime),
                    new SqlParameter("@IsUse", hospitalDetail.IsUse),
                    new SqlParameter("@B1", hospitalDetail.B1),
                    new SqlParameter("@B2", hospitalDetail.B2),
                }; 
                // The identity comes back as an object and is passed on unchanged;
                // GetHospitalDetailById takes object, so no cast to int is done here.
                object id = DBHelper.QueryGetFirstLine(sql, parms);
                // A second query reads the inserted row back, so the returned object holds the
                // database's Id and stored values rather than the caller's copy.
                return GetHospitalDetailById(id);
            }
            catch
            {
                throw;
            }
        }
        #endregion


        #region DeleteHospitalDetail 删除医院明细
        /// <summary>
        /// 删除医院明细
        /// </summary>
        /// <param name="hospitalDetail">医院明细对象</param>
        public static int DeleteHospitalDetail(HospitalDetail hospitalDetail)
        {
            try
            {
                // Only hospitalDetail.Id is used; all other properties of the object are ignored
                // when deleting.
                return DeleteHospitalDetailById(hospitalDetail.Id);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 删除医院明细
        /// </summary>
        /// <param name="id">医院明细Id</param>
        public static int DeleteHospitalDetailById(int id)
        {
            // Matches on Id alone, so at most the one row with that key is removed, and a missing
            // Id simply matches nothing.
            string sql = "DELETE HospitalDetail WHERE Id = @Id";
            try
            {
                SqlParameter[] parms = new SqlParameter[]{
                    new SqlParameter("@Id",id)
                }; return DBHelper.Exec(sql, parms);
            }
            catch
            {
                throw;
            }
        }
        #endregion


        #region ModifyHospitalDetail 更新医院明细
        /// <summary>
        /// 更新医院明细
        /// </summary>
        /// <param name="hospitalDetail">医院明细对象</param>
        public static int ModifyHospitalDetail(HospitalDetail hospitalDetail)
        {
            // Every column but Id is overwritten from the object, so a caller that changes one
            // field must still pass all others, or the stored values are replaced with what the
            // object holds.
            string sql = "UPDATE HospitalDetail SET " +
                            "HName = @HName ," +
                            "Address = @Address ," +
                            "AddressPath = @AddressPath ," +
                            "Phone = @Phone ," +
                            "QQ = @QQ ," +
                            "Contacter = @Contacter ," +
                            "Email = @Email ," +
                            "Code = @Code ," +
                            "HospitalMeg = @HospitalMeg ," +
                            "InUser = @InUser ," +
                            "InTime = @InTime ," +
                            "IsUse = @IsUse ," +
                            "B1 = @B1 ," +
                            "B2 = @B2 " +
                        "WHERE Id = @Id";
            try
            {
                // @Id comes first here while sql uses it last; parameters are bound by name, so
                // their order does not matter.
                SqlParameter[] parms = new SqlParameter[]{
                    new SqlParameter("@Id", hospitalDetail.Id),
                    new SqlParameter("@HName", hospitalDetail.HName),
                    new SqlParameter("@Address", hospitalDetail.Address),
                    new SqlParameter("@AddressPath", hospitalDetail.AddressPath),
                    new SqlParameter("@Phone", hospitalDetail.Phone),
                    new SqlParameter("@QQ", hospitalDetail.QQ),
                    new SqlParameter("@Contacter", hospitalDetail.Contacter),
                    new SqlParameter("@Email", hospitalDetail.Email),
                    new SqlParameter("@Code", hospitalDetail.Code),
                    new SqlParameter("@HospitalMeg", hospitalDetail.HospitalMeg),
                    new SqlParameter("@InUser", hospitalDetail.InUser),
                    new SqlParameter("@InTime", hospitalDetail.InTime),
                    new SqlParameter("@IsUse", hospitalDetail.IsUse),
                    new SqlParameter("@B1", hospitalDetail.B1),
                    new SqlParameter("@B2", hospitalDetail.B2),
                }; return DBHelper.Exec(sql, parms);
            }
            catch
            {
                throw;
            }
        }
        #endregion


        #region GetAllHospitalDetails 获取所有医院明细
        /// <summary>
        /// 获取所有医院明细
        /// </summary>
        /// <returns></returns>
        public static IList<HospitalDetail> GetAllHospitalDetails()
        {
            try
            {
                // Loads the whole table with no filter or order, so list order is whatever SQL
                // Server returns.
                string sql = "SELECT * FROM HospitalDetail";
                return GetHospitalDetailsBySql(sql);
            }
            catch
            {
                throw;
            }
        }
        #endregion


        #region GetHospitalDetailById 根据Id获取医院明细
        /// <summary>
        /// 根据Id获取医院明细
        /// </summary>
        /// <param name="id">医院明细Id</param>
        public static HospitalDetail GetHospitalDetailById(object id)
        {
            // The id is bound as an object parameter, so it can be an int or the @@IDENTITY value
            // passed on by InsertHospitalDetail.
            string sql = "SELECT * FROM HospitalDetail WHERE Id = @Id";
            try
            {
                string strSql = sql;
                SqlParameter[] parms = new SqlParameter[]{
	                new SqlParameter("@Id",id)
                }; DataTable dt = DBHelper.QueryGetDataTable(strSql, parms);
                // Only the first row is read; when no row matches, the method returns null rather
                // than an empty object.
                if (dt.Rows.Count > 0)
                {
                    HospitalDetail hospitalDetail = new HospitalDetail();
                    // Each column is checked for DBNull first; non-null values are cast straight
                    // to int or string, so a column whose stored type differs from the cast throws
                    // InvalidCastException.
                    hospitalDetail.Id = dt.Rows[0]["Id"] == DBNull.Value ? 0 : (int)dt.Rows[0]["Id"];
                    hospitalDetail.HName = dt.Rows[0]["HName"] == DBNull.Value ? "" : (string)dt.Rows[0]["HName"];
                    hospitalDetail.Address = dt.Rows[0]["Address"] == DBNull.Value ? "" : (string)dt.Rows[0]["Address"];
                    hospitalDetail.AddressPath = dt.Rows[0]["AddressPath"] == DBNull.Value ? "" : (string)dt.Rows[0]["AddressPath"];
                    hospitalDetail.Phone = dt.Rows[0]["Phone"] == DBNull.Value ? "" : (string)dt.Rows[0]["Phone"];
                    hospitalDetail.QQ = dt.Rows[0]["QQ"] == DBNull.Value ? "" : (string)dt.Rows[0]["QQ"];
                    hospitalDetail.Contacter = dt.Rows[0]["Contacter"] == DBNull.Value ? "" : (string)dt.Rows[0]["Contacter"];
                    hospitalDetail.Email = dt.Rows[0]["Email"] == DBNull.Value ? "" : (string)dt.Rows[0]["Email"];
                    hospitalDetail.Code = dt.Rows[0]["Code"] == DBNull.Value ? "" : (string)dt.Rows[0]["Code"];
                    hospitalDetail.HospitalMeg = dt.Rows[0]["HospitalMeg"] == DBNull.Value ? "" : (string)dt.Rows[0]["HospitalMeg"];
                    hospitalDetail.InUser = dt.Rows[0]["InUser"] == DBNull.Value ? 0 : (int)dt.Rows[0]["InUser"];
                    // InTime alone uses ToString() instead of a cast and becomes null, not "",
                    // when missing, so it holds the text form of whatever type the column has.
                    hospitalDetail.InTime = dt.Rows[0]["InTime"] == DBNull.Value ? null : dt.Rows[0]["InTime"].ToString();
                    hospitalDetail.IsUse = dt.Rows[0]["IsUse"] == DBNull.Value ? "" : (string)dt.Rows[0]["IsUse"];
                    hospitalDetail.B1 = dt.Rows[0]["B1"] == DBNull.Value ? "" : (string)dt.Rows[0]["B1"];
                    hospitalDetail.B2 = dt.Rows[0]["B2"] == DBNull.Value ? "" : (string)dt.Rows[0]["B2"];
                    return hospitalDetail;
                }
                return null;
            }
            catch
            {
                throw;
            }
        }
        #endregion


        #region GetHospitalDetailsBySql 根据sql语句返回医院明细列表
        /// <summary>
        /// Runs the given text unparameterized through DBHelper.QueryGetDataTable and maps every
        /// row with the same rules as GetHospitalDetailById; when no rows come back the list is
        /// empty, never null.
        /// </summary>
        private static IList<HospitalDetail> GetHospitalDetailsBySql(string sql)
        {
            List<HospitalDetail> HospitalDetails = new List<HospitalDetail>();
            try
            {
                DataTable dt = DBHelper.QueryGetDataTable(sql);
                if (dt.Rows.Count > 0)
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        HospitalDetail hospitalDetail = new HospitalDetail();
                        // A column missing from the result throws ArgumentException here, so the
                        // query has to select every mapped column, as "SELECT *" does.
                        hospitalDetail.Id = dt.Rows[i]["Id"] == DBNull.Value ? 0 : (int)dt.Rows[i]["Id"];
                        hospitalDetail.HName = dt.Rows[i]["HName"] == DBNull.Value ? "" : (string)dt.Rows[i]["HName"];
                        hospitalDetail.Address = dt.Rows[i]["Address"] == DBNull.Value ? "" : (string)dt.Rows[i]["Address"];
                        hospitalDetail.AddressPath = dt.Rows[i]["AddressPath"] == DBNull.Value ? "" : (string)dt.Rows[i]["AddressPath"];
                        hospitalDetail.Phone = dt.Rows[i]["Phone"] == DBNull.Value ? "" : (string)dt.Rows[i]["Phone"];
                        hospitalDetail.QQ = dt.Rows[i]["QQ"] == DBNull.Value ? "" : (string)dt.Rows[i]["QQ"];
                        hospitalDetail.Contacter = dt.Rows[i]["Contacter"] == DBNull.Value ? "" : (string)dt.Rows[i]["Contacter"];
                        hospitalDetail.Email = dt.Rows[i]["Email"] == DBNull.Value ? "" : (string)dt.Rows[i]["Email"];
                        hospitalDetail.Code = dt.Rows[i]["Code"] == DBNull.Value ? "" : (string)dt.Rows[i]["Code"];
                        hospitalDetail.HospitalMeg = dt.Rows[i]["HospitalMeg"] == DBNull.Value ? "" : (string)dt.Rows[i]["HospitalMeg"];
                        hospitalDetail.InUser = dt.Rows[i]["InUser"] == DBNull.Value ? 0 : (int)dt.Rows[i]["InUser"];
                        hospitalDetail.InTime = dt.Rows[i]["InTime"] == DBNull.Value ? null : dt.Rows[i]["InTime"].ToString();
                        hospitalDetail.IsUse = dt.Rows[i]["IsUse"] == DBNull.Value ? "" : (string)dt.Rows[i]["IsUse"];
                        hospitalDetail.B1 = dt.Rows[i]["B1"] == DBNull.Value ? "" : (string)dt.Rows[i]["B1"];
                        hospitalDetail.B2 = dt.Rows[i]["B2"] == DBNull.Value ? "" : (string)dt.Rows[i]["B2"];
                        HospitalDetails.Add(hospitalDetail);
                    }
                return HospitalDetails;
            }
            catch
            {
                throw;
            }
        }
        #endregion


        #region GetHospitalDetailsBySql 根据带sql参数的语句返回医院明细列表
        /// <summary>
        /// Same mapping as the overload above, but values are handed to DBHelper.QueryGetDataTable
        /// with the text; the placeholders in sql have to match the names of the given parameters.
        /// </summary>
        private static IList<HospitalDetail> GetHospitalDetailsBySql(string sql, params SqlParameter[] values)
        {
            List<HospitalDetail> HospitalDetails = new List<HospitalDetail>();
            try
            {
                DataTable dt = DBHelper.QueryGetDataTable(sql, values);
                if (dt.Rows.Count > 0)
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        HospitalDetail hospitalDetail = new HospitalDetail();
                        hospitalDetail.Id = dt.Rows[i]["Id"] == DBNull.Value ? 0 : (int)dt.Rows[i]["Id"];
                        hospitalDetail.HName = dt.Rows[i]["HName"] == DBNull.Value ? "" : (string)dt.Rows[i]["HName"];
                        hospitalDetail.Address = dt.Rows[i]["Address"] == DBNull.Value ? "" : (string)dt.Rows[i]["Address"];
                        hospitalDetail.AddressPath = dt.Rows[i]["AddressPath"] == DBNull.Value ? "" : (string)dt.Rows[i]["AddressPath"];
                        hospitalDetail.Phone = dt.Rows[i]["Phone"] == DBNull.Value ? "" : (string)dt.Rows[i]["Phone"];
                        hospitalDetail.QQ = dt.Rows[i]["QQ"] == DBNull.Value ? "" : (string)dt.Rows[i]["QQ"];
                        hospitalDetail.Contacter = dt.Rows[i]["Contacter"] == DBNull.Value ? "" : (string)dt.Rows[i]["Contacter"];
                        hospitalDetail.Email = dt.Rows[i]["Email"] == DBNull.Value ? "" : (string)dt.Rows[i]["Email"];
                        hospitalDetail.Code = dt.Rows[i]["Code"] == DBNull.Value ? "" : (string)dt.Rows[i]["Code"];
                        hospitalDetail.HospitalMeg = dt.Rows[i]["HospitalMeg"] == DBNull.Value ? "" : (string)dt.Rows[i]["HospitalMeg"];
                        hospitalDetail.InUser = dt.Rows[i]["InUser"] == DBNull.Value ? 0 : (int)dt.Rows[i]["InUser"];
                        hospitalDetail.InTime = dt.Rows[i]["InTime"] == DBNull.Value ? null : dt.Rows[i]["InTime"].ToString();
                        hospitalDetail.IsUse = dt.Rows[i]["IsUse"] == DBNull.Value ? "" : (string)dt.Rows[i]["IsUse"];
                        hospitalDetail.B1 = dt.Rows[i]["B1"] == DBNull.Value ? "" : (string)dt.Rows[i]["B1"];
                        hospitalDetail.B2 = dt.Rows[i]["B2"] == DBNull.Value ? "" : (string)dt.Rows[i]["B2"];
                        HospitalDetails.Add(hospitalDetail);
                    }
                return HospitalDetails;
            }
            catch
            {
                throw;
            }
        }
        #endregion


        #region GetAllHospitalDetailsDS 获取所有医院明细DataSet
        /// <summary>
        /// 获取所有医院明细
        /// </summary>
        /// <returns></returns>
        public static DataSet GetAllHospitalDetailsDS()
        {
            try
            {
                // Returns the unmapped rows in a DataSet instead of HospitalDetail objects, for
                // callers that bind or export raw data.
                string sql = "SELECT * FROM HospitalDetail";
                return DBHelper.QueryGetDataSet(sql);
            }
            catch
            {
                throw;
            }
        }
        #endregion


        #region ProcSelHospitalDetails 返回存储过程的数据集
        /// <summary>
        /// 返回存储过程的数据集.
        /// </summary>
        /// <param name="procName"></param>
        public static DataSet ProcSelHospitalDetails(string procName)
        {
            try
            {
                // procName is handed on unchanged with no parameters, so it can only name a
                // procedure that needs none; the DataSet holds whatever result sets that procedure
                // returns.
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
