/*
 * Reads and writes rows of the HospitalUser table. Each public static method builds a
 * parameterized SQL statement and hands it to DBHelper. Writes return the integer DBHelper.Exec
 * gives back, and reads turn DataTable rows into HospitalUser objects, replacing DBNull with 0, an
 * empty string or, for LastLoginTime, null. InsertHospitalUser and ModifyHospitalUserIsUse both go
 * through GetHospitalUserById, so its row mapping decides what they see. The class holds no state
 * between calls, and every catch block rethrows the exception it caught.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using Models;

namespace DAL {
    public static class HospitalUserService {

        /// <summary>
        /// Inserts only UserName, Pwd, IsUse, B1 and B2, so LoginNum and LastLoginTime take
        /// whatever the table gives omitted columns. It returns the integer from DBHelper.Exec, not
        /// the new row or its Id.
        /// </summary>
        public static int AddHospitalUser(HospitalUser hospitalUser) {
            string sql = "INSERT HospitalUser (UserName, Pwd, IsUse, B1, B2)" + "VALUES (@UserName, @Pwd, @IsUse, @B1, @B2)";
            try {
                // Each parameter name must match an @ placeholder in sql. Values travel apart from
                // the SQL text, so user input is never spliced into the statement.
                SqlParameter[] values = new SqlParameter[] {
                    new SqlParameter("@UserName", hospitalUser.UserName),
                    new SqlParameter("@Pwd", hospitalUser.Pwd),
                    new SqlParameter("@IsUse", hospitalUser.IsUse),
                    new SqlParameter("@B1", hospitalUser.B1),
                    new SqlParameter("@B2", hospitalUser.B2)
                };
                return DBHelper.Exec(sql, values);
            } catch {
                // A bare throw rethrows the caught exception with its original stack trace, so
                // callers see the failure as DBHelper raised it.
                throw;
            }
        }

        /// <summary>
        /// Inserts every column except Id, then reloads the new row. The caller gets the stored
        /// values, including the generated Id, as a fresh object rather than the one it passed in.
        /// </summary>
        public static HospitalUser InsertHospitalUser(HospitalUser hospitalUser) {
            string sql = "INSERT HospitalUser (UserName, Pwd, LoginNum, LastLoginTime, IsUse, B1, B2)" + "VALUES (@UserName, @Pwd, @LoginNum, @LastLoginTime, @IsUse, @B1, @B2)";
            // With SELECT @@IDENTITY appended, the batch ends by returning the identity value just
            // generated, which is what the next call reads back.
            sql += " ; SELECT @@IDENTITY";
            try {
                SqlParameter[] values = new SqlParameter[] {
                    new SqlParameter("@UserName", hospitalUser.UserName),
                    new SqlParameter("@Pwd", hospitalUser.Pwd),
                    new SqlParameter("@LoginNum", hospitalUser.LoginNum),
                    new SqlParameter("@LastLoginTime", hospitalUser.LastLoginTime),
                    new SqlParameter("@IsUse", hospitalUser.IsUse),
                    new SqlParameter("@B1", hospitalUser.B1),
                    new SqlParameter("@B2", hospitalUser.B2)
                };
                // The result is kept as object and passed straight on, because GetHospitalUserById
                // accepts object and needs no cast here.
                object id = DBHelper.QueryGetFirstLine(sql, values);
                return GetHospitalUserById(id);
            } catch {
                throw;
            }

        }

        /// <summary>
        /// Only hospitalUser.Id is used, and every other field of the object is ignored.
        /// </summary>
        public static int DeleteHospitalUser(HospitalUser hospitalUser) {
            try {
                return DeleteHospitalUserById(hospitalUser.Id);
            } catch {
                throw;
            }
        }

        /// <summary>
        /// A DELETE whose WHERE matches no row is not an error in SQL Server, so an unknown id
        /// still returns normally with DBHelper.Exec's integer.
        /// </summary>
        public static int DeleteHospitalUserById(int id) {
            string sql = "DELETE HospitalUser WHERE Id = @Id";
            try {
                SqlParameter[] values = new SqlParameter[] { 
                    new SqlParameter("@Id", id)
                };
                return DBHelper.Exec(sql, values);
            } catch {
                throw;
            }
        }

        /// <summary>
        /// Overwrites every column of the row whose Id matches. Any field left unset on the object
        /// replaces the stored value, so load the row first when changing only part of it. Id
        /// itself appears only in the WHERE clause and is never changed.
        /// </summary>
        public static int ModifyHospitalUser(HospitalUser hospitalUser) {
            string sql = "UPDATE HospitalUser SET UserName = @UserName, Pwd = @Pwd, LoginNum = @LoginNum, LastLoginTime = @LastLoginTime, IsUse = @IsUse, B1 = @B1, B2 = @B2 WHERE Id = @Id";
            try {
                SqlParameter[] values = new SqlParameter[] {
                    new SqlParameter("@Id", hospitalUser.Id),
                    new SqlParameter("@UserName", hospitalUser.UserName),
                    new SqlParameter("@Pwd", hospitalUser.Pwd),
                    new SqlParameter("@LoginNum", hospitalUser.LoginNum),
                    new SqlParameter("@LastLoginTime", hospitalUser.LastLoginTime),
                    new SqlParameter("@IsUse", hospitalUser.IsUse),
                    new SqlParameter("@B1", hospitalUser.B1),
                    new SqlParameter("@B2", hospitalUser.B2)
                };
                return DBHelper.Exec(sql, values);
            } catch {
                throw;
            }
        }

        /// <summary>
        /// Toggles IsUse by reading the current row and then choosing one of two fixed UPDATE
        /// statements. For example, a stored '0' becomes '1'. A stored '1', an empty string (mapped
        /// from DBNull) or any other text becomes '0'.
        /// </summary>
        public static int ModifyHospitalUserIsUse(int userid) {
            string sql = "";
            HospitalUser hospitalUser = GetHospitalUserById(userid);
            if (hospitalUser.IsUse == "0") {
                sql = "UPDATE HospitalUser SET IsUse ='1' WHERE Id = @Id";
            } else {
                sql = "UPDATE HospitalUser SET IsUse = '0' WHERE Id = @Id";
            }

            try {
                SqlParameter[] values = new SqlParameter[] {
                    new SqlParameter("@Id", userid)
                };
                return DBHelper.Exec(sql, values);
            } catch {
                throw;
            }
        }

        /// <summary>
        /// Loads the whole table with no filter or ordering, through the parameterless
        /// GetHospitalUsersBySql overload.
        /// </summary>
        public static IList<HospitalUser> GetAllHospitalUsers() {
            try {
                string sql = "SELECT * FROM HospitalUser";
                return GetHospitalUsersBySql(sql);
            } catch {
                throw;
            }
        }

        /// <summary>
        /// Accepts object so that both an int id and the identity value from InsertHospitalUser can
        /// be passed. Only row 0 is mapped, and an empty result returns null.
        /// </summary>
        public static HospitalUser GetHospitalUserById(object id) {
            string sql = "SELECT * FROM HospitalUser WHERE Id = @Id";
            try {
                DataTable dt = DBHelper.QueryGetDataTable(sql, new SqlParameter("@Id", id));
                if (dt.Rows.Count > 0) {
                    // The direct casts require Id and LoginNum to arrive as int and the text
                    // columns as string. Any other column type throws InvalidCastException, which
                    // the catch rethrows. LastLoginTime is read with ToString instead, so whatever
                    // its column type, it arrives as text.
                    HospitalUser hospitalUser = new HospitalUser {
                        Id = dt.Rows[0]["Id"] == DBNull.Value ? 0 : (int)dt.Rows[0]["Id"],
                        UserName = dt.Rows[0]["UserName"] == DBNull.Value ? "" : (string)dt.Rows[0]["UserName"],
                        Pwd = dt.Rows[0]["Pwd"] == DBNull.Value ? "" : (string)dt.Rows[0]["Pwd"],
                        LoginNum = dt.Rows[0]["LoginNum"] == DBNull.Value ? 0 : (int)dt.Rows[0]["LoginNum"],
                        LastLoginTime = dt.Rows[0]["LastLoginTime"] == DBNull.Value ? null : dt.Rows[0]["LastLoginTime"].ToString(),
                        IsUse = dt.Rows[0]["IsUse"] == DBNull.Value ? "" : (string)dt.Rows[0]["IsUse"],
                        B1 = dt.Rows[0]["B1"] == DBNull.Value ? "" : (string)dt.Rows[0]["B1"],
                        B2 = dt.Rows[0]["B2"] == DBNull.Value ? "" : (string)dt.Rows[0]["B2"],
                    };
                    return hospitalUser;
                } else {
                    return null;
                }
            } catch {
                throw;
            }
        }

        /// <summary>
        /// Maps every row of a parameterless query into a list. An empty result gives an empty
        /// list, not null.
        /// </summary>
        private static IList<HospitalUser> GetHospitalUsersBySql(string sql) {
            List<HospitalUser> list = new List<HospitalUser>();
            try {
                DataTable dt = DBHelper.QueryGetDataTable(sql);
                if (dt.Rows.Count > 0) {
                    for (int i = 0; i < dt.Rows.Count; i++) {
                        HospitalUser hospitalUser = new HospitalUser {
                            Id = dt.Rows[i]["Id"] == DBNull.Value ? 0 : (int)dt.Rows[i]["Id"],
                            UserName = dt.Rows[i]["UserName"] == DBNull.Value ? "" : (string)dt.Rows[i]["UserName"],
                            Pwd = dt.Rows[i]["Pwd"] == DBNull.Value ? "" : (string)dt.Rows[i]["Pwd"],
                            LoginNum = dt.Rows[i]["LoginNum"] == DBNull.Value ? 0 : (int)dt.Rows[i]["LoginNum"],
                            LastLoginTime = dt.Rows[i]["LastLoginTime"] == DBNull.Value ? null : dt.Rows[i]["LastLoginTime"].ToString(),
                            IsUse = dt.Rows[i]["IsUse"] == DBNull.Value ? "" : (string)dt.Rows[i]["IsUse"],
                            B1 = dt.Rows[i]["B1"] == DBNull.Value ? "" : (string)dt.Rows[i]["B1"],
                            B2 = dt.Rows[i]["B2"] == DBNull.Value ? "" : (string)dt.Rows[i]["B2"]
                        };
                        list.Add(hospitalUser);
                    }
                }
                return list;
            } catch {
                throw;
            }
        }

        /// <summary>
        /// Same mapping as the parameterless overload, but the values are passed to DBHelper with
        /// the query. The five mapping blocks in this class are copies, so a column change must be
        /// made in all of them.
        /// </summary>
        private static IList<HospitalUser> GetHospitalUsersBySql(string sql, params SqlParameter[] values) {
            List<HospitalUser> list = new List<HospitalUser>();
            try {
                DataTable dt = DBHelper.QueryGetDataTable(sql, values);
                if (dt.Rows.Count > 0) {
                    for (int i = 0; i < dt.Rows.Count; i++) {
                        HospitalUser hospitalUser = new HospitalUser {
                            Id = dt.Rows[i]["Id"] == DBNull.Value ? 0 : (int)dt.Rows[i]["Id"],
                            UserName = dt.Rows[i]["UserName"] == DBNull.Value ? "" : (string)dt.Rows[i]["UserName"],
                            Pwd = dt.Rows[i]["Pwd"] == DBNull.Value ? "" : (string)dt.Rows[i]["Pwd"],
                            LoginNum = dt.Rows[i]["LoginNum"] == DBNull.Value ? 0 : (int)dt.Rows[i]["LoginNum"],
                            LastLoginTime = dt.Rows[i]["LastLoginTime"] == DBNull.Value ? null : dt.Rows[i]["LastLoginTime"].ToString(),
                            IsUse = dt.Rows[i]["IsUse"] == DBNull.Value ? "" : (string)dt.Rows[i]["IsUse"],
                            B1 = dt.Rows[i]["B1"] == DBNull.Value ? "" : (string)dt.Rows[i]["B1"],
                            B2 = dt.Rows[i]["B2"] == DBNull.Value ? "" : (string)dt.Rows[i]["B2"]
                        };
                        list.Add(hospitalUser);
                    }
                }
                return list;
            } catch {
                throw;
            }
        }

        //登录验证
        public static List<HospitalUser> AdminLogin(string name,string pwd) {
            // Returns every row whose UserName and Pwd both equal the arguments under the
            // database's comparison rules. An empty list means no match, and if user names repeat
            // the list can hold more than one entry. IsUse is not filtered, so rows with either
            // IsUse value come back.
            List<HospitalUser> lstHospitalUser = new List<HospitalUser>();
            string sql = "select * from HospitalUser where UserName=@UserName and Pwd=@Pwd";
            try {
                SqlParameter[] values = new SqlParameter[] { new SqlParameter("@UserName", name),
                                                            new SqlParameter("@Pwd",pwd)};
                DataTable dt = DBHelper.QueryGetDataTable(sql, values);
                if (dt.Rows.Count > 0) {
                    for (int i = 0; i < dt.Rows.Count; i++) {
                        HospitalUser hospitalUser = new HospitalUser {
                            Id = dt.Rows[i]["Id"] == DBNull.Value ? 0 : (int)dt.Rows[i]["Id"],
                            UserName = dt.Rows[i]["UserName"] == DBNull.Value ? "" : (string)dt.Rows[i]["UserName"],
                            Pwd = dt.Rows[i]["Pwd"] == DBNull.Value ? "" : (string)dt.Rows[i]["Pwd"],
                            LoginNum = dt.Rows[i]["LoginNum"] == DBNull.Value ? 0 : (int)dt.Rows[i]["LoginNum"],
                            LastLoginTime = dt.Rows[i]["LastLoginTime"] == DBNull.Value ? null : dt.Rows[i]["LastLoginTime"].ToString(),
                            IsUse = dt.Rows[i]["IsUse"] == DBNull.Value ? "" : (string)dt.Rows[i]["IsUse"],
                            B1 = dt.Rows[i]["B1"] == DBNull.Value ? "" : (string)dt.Rows[i]["B1"],
                            B2 = dt.Rows[i]["B2"] == DBNull.Value ? "" : (string)dt.Rows[i]["B2"]
                        };
                        lstHospitalUser.Add(hospitalUser);
                    }
                }
                return lstHospitalUser;
            } catch {
                throw;
            }

        }

        /// <summary>
        /// Returns the table as a DataSet straight from DBHelper, with DBNull values left as they
        /// are, unlike the list methods.
        /// </summary>
        public static DataSet GetAllHospitalUsersDS() {
            try {
                string sql = "SELECT * FROM HospitalUser";
                return DBHelper.QueryGetDataSet(sql);
            } catch {
                throw;
            }
        }

        /// <summary>
        /// Passes procName unchanged to DBHelper, which runs it with no parameters, and returns its
        /// result as a DataSet without mapping it to HospitalUser objects.
        /// </summary>
        public static DataSet ProcSelHospitalUsers(string procName) {
            try {
                return DBHelper.ProcQueryGetDataSet(procName);
            } catch {
                throw;
            }
        }
    }
}
