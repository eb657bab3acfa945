/*
 * Maps rows of the Doctors table to Doctor objects and back through DBHelper. The add, update and
 * delete methods bind each Doctor property to a named SQL parameter. The read methods turn each
 * DataRow into a Doctor, replacing DBNull with 0, an empty string or null. InsertDoctor chains its
 * insert to GetDoctorById through the identity value the batch returns, and DeleteDoctor forwards
 * to DeleteDoctorById. Only the single-row readers fill H_Offic through H_OfficService, and only
 * GetDoctorById and ModifyDoctor translate Sex between a stored code and a label, so a Doctor's
 * Sex depends on which reader produced it.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using Models;namespace DAL
{
	/// <summary>
	/// 数据库操作类:Doctors
	/// </summary>
	public static class DoctorService
	{
		#region Add
		/// <summary>
		/// 增加一条数据
		/// </summary>
		public static int AddDoctor(Doctor doctor)
		{
			// Id is not in the column list; the database supplies it, and InsertDoctor reads that
			// value back through @@IDENTITY.
			string cmdText = @"INSERT Doctors (DName, Sex, H_Offic_Id, Duty, Position, WorkTime, GoodAt, Description, ImgURL, ViewUser, InUser, InTime, IsUse, B1, B2)VALUES (@DName, @Sex, @H_Offic_Id, @Duty, @Position, @WorkTime, @GoodAt, @Description, @ImgURL, @ViewUser, @InUser, @InTime, @IsUse, @B1, @B2)";
			try
			{
				// Each parameter name must match a placeholder in cmdText. Values go in exactly as
				// the model holds them, so Sex is stored as given, without the label-to-code
				// mapping that ModifyDoctor applies.
				SqlParameter[] sqlParams = new SqlParameter[]{new SqlParameter("@DName",doctor.DName)
                ,new SqlParameter("@Sex",doctor.Sex)
                ,new SqlParameter("@H_Offic_Id",doctor.H_Offic_Id)
                ,new SqlParameter("@Duty",doctor.Duty)
                ,new SqlParameter("@Position",doctor.Position)
                ,new SqlParameter("@WorkTime",doctor.WorkTime)
                ,new SqlParameter("@GoodAt",doctor.GoodAt)
                ,new SqlParameter("@Description",doctor.Description)
                ,new SqlParameter("@ImgURL",doctor.ImgURL)
                ,new SqlParameter("@ViewUser",doctor.ViewUser)
                ,new SqlParameter("@InUser",doctor.InUser)
                ,new SqlParameter("@InTime",doctor.InTime)
                ,new SqlParameter("@IsUse",doctor.IsUse)
                ,new SqlParameter("@B1",doctor.B1)
                ,new SqlParameter("@B2",doctor.B2)};
				// The result is whatever DBHelper.Exec returns for the statement; no Doctor comes
				// back, which is what InsertDoctor is for.
				return DBHelper.Exec(cmdText, sqlParams);
			}
			catch
			{
				// A bare throw rethrows the same exception with its original stack trace, so
				// callers see exactly what DBHelper or the parameter setup raised; every catch in
				// this class behaves this way.
				throw;
			}
        }
        /// <summary>
        /// 增加一条数据,并返回该医生对象
        /// </summary>
        public static Doctor InsertDoctor(Doctor doctor)
        {
            string cmdText = @"INSERT Doctors (DName, Sex, H_Offic_Id, Duty, Position, WorkTime, GoodAt, Description, ImgURL, ViewUser, InUser, InTime, IsUse, B1, B2)VALUES (@DName, @Sex, @H_Offic_Id, @Duty, @Position, @WorkTime, @GoodAt, @Description, @ImgURL, @ViewUser, @InUser, @InTime, @IsUse, @B1, @B2)";
            // Appending SELECT @@IDENTITY to the same batch returns the last identity value made
            // in this session, in any scope, including values made by triggers.
            cmdText += " ; SELECT @@IDENTITY";
            try
            {
                // This is the same parameter set as AddDoctor, so a change to the column list has
                // to be made in both statements and both arrays.
                SqlParameter[] sqlParams = new SqlParameter[]
				{new SqlParameter("@DName",doctor.DName)
                ,new SqlParameter("@Sex",doctor.Sex)
                ,new SqlParameter("@H_Offic_Id",doctor.H_Offic_Id)
                ,new SqlParameter("@Duty",doctor.Duty)
                ,new SqlParameter("@Position",doctor.Position)
                ,new SqlParameter("@WorkTime",doctor.WorkTime)
                ,new SqlParameter("@GoodAt",doctor.GoodAt)
                ,new SqlParameter("@Description",doctor.Description)
                ,new SqlParameter("@ImgURL",doctor.ImgURL)
                ,new SqlParameter("@ViewUser",doctor.ViewUser)
                ,new SqlParameter("@InUser",doctor.InUser)
                ,new SqlParameter("@InTime",doctor.InTime)
                ,new SqlParameter("@IsUse",doctor.IsUse)
                ,new SqlParameter("@B1",doctor.B1)
                ,new SqlParameter("@B2",doctor.B2)};
                // The identity comes back as an object and is passed on unconverted; GetDoctorById
                // takes object so no cast is needed here.
                object id = DBHelper.QueryGetFirstLine(cmdText, sqlParams);
                // Re-reading the row fills the stored Id and H_Offic, but it also turns Sex into a
                // label: passing Sex "1" returns a Doctor whose Sex is "男". If the lookup finds no
                // row, this method returns null.
                return GetDoctorById(id);
            }
            catch
            {
                throw;
            }
        }
		#endregion
		#region Delete
		/// <summary>
		/// 根据Id删除一条数据
		/// </summary>
		public static int DeleteDoctor(Doctor doctor)
		{
			try
			{
				// Only doctor.Id is used. A null doctor throws NullReferenceException here, and
				// the catch passes it on.
				return DeleteDoctorById(doctor.Id);
			}
			catch
			{
				throw;
			}
		}
		/// <summary>
		/// 根据Id删除一条数据
		/// </summary>
		public static int DeleteDoctorById(int id)
		{
			// DELETE without FROM is valid T-SQL. Id is matched exactly, so an id with no row
			// leaves the table unchanged.
			string cmdText = @"DELETE Doctors WHERE Id = @Id";
			try
			{
				SqlParameter[] sqlParams = new SqlParameter[]{new SqlParameter("@Id",id)};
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
		public static int ModifyDoctor(Doctor doctor)
		{
			// Every column except Id is overwritten, so the caller must supply a fully loaded
			// Doctor; any property left at its default is written over the stored value.
			string	cmdText = @"UPDATE Doctors SET DName = @DName, Sex = @Sex, H_Offic_Id = @H_Offic_Id, Duty = @Duty, Position = @Position, WorkTime = @WorkTime, GoodAt = @GoodAt, Description = @Description, ImgURL = @ImgURL, ViewUser = @ViewUser, InUser = @InUser, InTime = @InTime, IsUse = @IsUse, B1 = @B1, B2 = @B2 WHERE Id = @Id";
			try
			{
				// @Id comes first here, but SqlClient binds parameters by name, so the order of
				// this array does not matter.
				SqlParameter[] sqlParams = new SqlParameter[] {
				new SqlParameter("@Id",doctor.Id)
                ,new SqlParameter("@DName",doctor.DName)
                ,new SqlParameter("@Sex",doctor.Sex == "男" ? "1" : doctor.Sex == "女" ? "0" : doctor.Sex) // the label GetDoctorById gives goes back as its code
                ,new SqlParameter("@H_Offic_Id",doctor.H_Offic_Id)
                ,new SqlParameter("@Duty",doctor.Duty)
                ,new SqlParameter("@Position",doctor.Position)
                ,new SqlParameter("@WorkTime",doctor.WorkTime)
                ,new SqlParameter("@GoodAt",doctor.GoodAt)
                ,new SqlParameter("@Description",doctor.Description)
                ,new SqlParameter("@ImgURL",doctor.ImgURL)
                ,new SqlParameter("@ViewUser",doctor.ViewUser)
                ,new SqlParameter("@InUser",doctor.InUser)
                ,new SqlParameter("@InTime",doctor.InTime)
                ,new SqlParameter("@IsUse",doctor.IsUse)
                ,new SqlParameter("@B1",doctor.B1)
                ,new SqlParameter("@B2",doctor.B2)};
				// Returns whatever DBHelper.Exec returns; an Id with no matching row updates
				// nothing.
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
		public static IList<Doctor> GetAllDoctors()
		{
			try
			{
				// SELECT * means the mapping looks up columns by name; if an expected column is
				// missing, the DataRow indexer throws.
				string sql = "SELECT * FROM Doctors";
				// A single argument resolves to the GetDoctorsBySql overload without params,
				// because C# prefers a method applicable in normal form over one needing the
				// expanded params form.
				return GetDoctorsBySql(sql);
			}
			catch
			{
				throw;
			}
		}
        /// <summary>
        /// Reads one Doctor by Id and returns null when no row matches. The parameter is object so
        /// the identity value from InsertDoctor can be passed straight in.
        /// </summary>
        public static Doctor GetDoctorById(object id)
        {
            string cmdText = @"SELECT * FROM Doctors WHERE Id = @Id";
            try
            {
                SqlParameter[] values = new SqlParameter[] {new SqlParameter("@Id",id)};
                DataTable dt = DBHelper.QueryGetDataTable(cmdText, values);
                if (dt.Rows.Count > 0)
                {
                    Doctor model = new Doctor();
                    // Each field maps DBNull to a default: 0 for numbers, "" for text and null for
                    // InTime. The direct casts unbox, so they throw InvalidCastException if the
                    // column type is not exactly int or string.
                    model.Id = (dt.Rows[0]["Id"] == DBNull.Value) ? 0 :  (int)dt.Rows[0]["Id"];
                    model.DName = (dt.Rows[0]["DName"] == DBNull.Value) ? "" :  (string)dt.Rows[0]["DName"];
                    // Sex becomes a label: stored "1" gives "男", and any other non-null value,
                    // such as "0" or "2", gives "女". ToString lets the column be text or a number.
                    // ModifyDoctor reverses this mapping; GetDoctorByName and GetDoctorsBySql do
                    // not apply it.
                    model.Sex = (dt.Rows[0]["Sex"] == DBNull.Value) ? "" :  
                               (dt.Rows[0]["Sex"].ToString() == "1") ? "男" : "女";
                    model.H_Offic_Id = (dt.Rows[0]["H_Offic_Id"] == DBNull.Value) ? 0 :  (int)dt.Rows[0]["H_Offic_Id"];
                    // H_Offic costs a second query per call through H_OfficService, and stays null
                    // when the foreign key is DBNull.
                    model.H_Offic = (dt.Rows[0]["H_Offic_Id"] == DBNull.Value) ? null : H_OfficService.GetH_OfficById((int)dt.Rows[0]["H_Offic_Id"]);
                    model.Duty = (dt.Rows[0]["Duty"] == DBNull.Value) ? "" :  (string)dt.Rows[0]["Duty"];
                    model.Position = (dt.Rows[0]["Position"] == DBNull.Value) ? "" :  (string)dt.Rows[0]["Position"];
                    model.WorkTime = (dt.Rows[0]["WorkTime"] == DBNull.Value) ? "" :  (string)dt.Rows[0]["WorkTime"];
                    model.GoodAt = (dt.Rows[0]["GoodAt"] == DBNull.Value) ? "" :  (string)dt.Rows[0]["GoodAt"];
                    model.Description = (dt.Rows[0]["Description"] == DBNull.Value) ? "" :  (string)dt.Rows[0]["Description"];
                    model.ImgURL = (dt.Rows[0]["ImgURL"] == DBNull.Value) ? "" :  (string)dt.Rows[0]["ImgURL"];
                    model.ViewUser = (dt.Rows[0]["ViewUser"] == DBNull.Value) ? 0 :  (int)dt.Rows[0]["ViewUser"];
                    model.InUser = (dt.Rows[0]["InUser"] == DBNull.Value) ? 0 :  (int)dt.Rows[0]["InUser"];
                    // InTime uses ToString instead of a cast, so the column may be any type and
                    // the text follows that type's ToString. DBNull gives null here, not "".
                    model.InTime = (dt.Rows[0]["InTime"] == DBNull.Value) ? null :  dt.Rows[0]["InTime"].ToString();
                    model.IsUse = (dt.Rows[0]["IsUse"] == DBNull.Value) ? "" :  (string)dt.Rows[0]["IsUse"];
                    model.B1 = (dt.Rows[0]["B1"] == DBNull.Value) ? "" :  (string)dt.Rows[0]["B1"];
                    model.B2 = (dt.Rows[0]["B2"] == DBNull.Value) ? "" :  (string)dt.Rows[0]["B2"];
                    return model;
                }
                return null;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// 根据姓名获取记录
        /// </summary>
        public static Doctor GetDoctorByName(string name)
        {
            // LIKE with % on both sides is a substring match, and any % or _ inside name also acts
            // as a wildcard.
            string cmdText = @"SELECT * FROM Doctors WHERE DName like @DName";
            try
            {
                // C# concatenation treats a null name as empty, so null or "" gives "%%", which
                // matches every row whose DName is not NULL. For example, "ab" matches both "abc"
                // and "cab".
                SqlParameter[] values = new SqlParameter[] {new SqlParameter("@DName","%" + name + "%")};
                DataTable dt = DBHelper.QueryGetDataTable(cmdText, values);
                // Only the first row is mapped. With no ORDER BY, SQL Server does not guarantee
                // which matching row comes first.
                if (dt.Rows.Count > 0)
                {
                    Doctor model = new Doctor();
                    model.Id = (dt.Rows[0]["Id"] == DBNull.Value) ? 0 :  (int)dt.Rows[0]["Id"];
                    model.DName = (dt.Rows[0]["DName"] == DBNull.Value) ? "" :  (string)dt.Rows[0]["DName"];
                    // Unlike GetDoctorById, this keeps Sex as the raw stored value, and the cast
                    // requires a string column.
                    model.Sex = (dt.Rows[0]["Sex"] == DBNull.Value) ? "" :  (string)dt.Rows[0]["Sex"];
                    model.H_Offic_Id = (dt.Rows[0]["H_Offic_Id"] == DBNull.Value) ? 0 :  (int)dt.Rows[0]["H_Offic_Id"];
                    model.Duty = (dt.Rows[0]["Duty"] == DBNull.Value) ? "" : (string)dt.Rows[0]["Duty"];
                    model.Position = (dt.Rows[0]["Position"] == DBNull.Value) ? "" : (string)dt.Rows[0]["Position"];
                    model.WorkTime = (dt.Rows[0]["WorkTime"] == DBNull.Value) ? "" : (string)dt.Rows[0]["WorkTime"];
                    model.GoodAt = (dt.Rows[0]["GoodAt"] == DBNull.Value) ? "" : (string)dt.Rows[0]["GoodAt"];
                    model.Description = (dt.Rows[0]["Description"] == DBNull.Value) ? "" : (string)dt.Rows[0]["Description"];
                    model.ImgURL = (dt.Rows[0]["ImgURL"] == DBNull.Value) ? "" : (string)dt.Rows[0]["ImgURL"];
                    model.ViewUser = (dt.Rows[0]["ViewUser"] == DBNull.Value) ? 0 : (int)dt.Rows[0]["ViewUser"];
                    model.InUser = (dt.Rows[0]["InUser"] == DBNull.Value) ? 0 : (int)dt.Rows[0]["InUser"];
                    model.InTime = (dt.Rows[0]["InTime"] == DBNull.Value) ? null : dt.Rows[0]["InTime"].ToString();
                    model.IsUse = (dt.Rows[0]["IsUse"] == DBNull.Value) ? "" : (string)dt.Rows[0]["IsUse"];
                    model.B1 = (dt.Rows[0]["B1"] == DBNull.Value) ? "" : (string)dt.Rows[0]["B1"];
                    model.B2 = (dt.Rows[0]["B2"] == DBNull.Value) ? "" : (string)dt.Rows[0]["B2"];
                    // Unlike GetDoctorById, a DBNull H_Offic_Id still calls the lookup, with 0;
                    // what that returns depends on H_OfficService.
                    model.H_Offic = H_OfficService.GetH_OfficById(dt.Rows[0]["H_Offic_Id"]==DBNull.Value ? 0 : (int)dt.Rows[0]["H_Offic_Id"]);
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
		private static IList<Doctor> GetDoctorsBySql(string sql)
		{
			// Starting with an empty list means a query with no rows returns an empty list, never
			// null.
			IList<Doctor> list = new List<Doctor>();
			try
			{
				DataTable dt = DBHelper.QueryGetDataTable(sql);
				if (dt.Rows.Count > 0)
				{
					for (int i = 0; i < dt.Rows.Count; ++i)
					{
						Doctor model = new Doctor();
                        // Uses the same DBNull defaults as GetDoctorById, but Sex stays raw and
                        // H_Offic is never set, so listing costs one query in total rather than
                        // one extra query per row.
                        model.Id = (dt.Rows[i]["Id"] == DBNull.Value) ? 0 :  (int)dt.Rows[i]["Id"];
                        model.DName = (dt.Rows[i]["DName"] == DBNull.Value) ? "" :  (string)dt.Rows[i]["DName"];
                        model.Sex = (dt.Rows[i]["Sex"] == DBNull.Value) ? "" :  (string)dt.Rows[i]["Sex"];
                        model.H_Offic_Id = (dt.Rows[i]["H_Offic_Id"] == DBNull.Value) ? 0 :  (int)dt.Rows[i]["H_Offic_Id"];
                        model.Duty = (dt.Rows[i]["Duty"] == DBNull.Value) ? "" :  (string)dt.Rows[i]["Duty"];
                        model.Position = (dt.Rows[i]["Position"] == DBNull.Value) ? "" :  (string)dt.Rows[i]["Position"];
                        model.WorkTime = (dt.Rows[i]["WorkTime"] == DBNull.Value) ? "" :  (string)dt.Rows[i]["WorkTime"];
                        model.GoodAt = (dt.Rows[i]["GoodAt"] == DBNull.Value) ? "" :  (string)dt.Rows[i]["GoodAt"];
                        model.Description = (dt.Rows[i]["Description"] == DBNull.Value) ? "" :  (string)dt.Rows[i]["Description"];
                        model.ImgURL = (dt.Rows[i]["ImgURL"] == DBNull.Value) ? "" :  (string)dt.Rows[i]["ImgURL"];
                        model.ViewUser = (dt.Rows[i]["ViewUser"] == DBNull.Value) ? 0 :  (int)dt.Rows[i]["ViewUser"];
                        model.InUser = (dt.Rows[i]["InUser"] == DBNull.Value) ? 0 :  (int)dt.Rows[i]["InUser"];
                        model.InTime = (dt.Rows[i]["InTime"] == DBNull.Value) ? null :  dt.Rows[i]["InTime"].ToString();
                        model.IsUse = (dt.Rows[i]["IsUse"] == DBNull.Value) ? "" :  (string)dt.Rows[i]["IsUse"];
                        model.B1 = (dt.Rows[i]["B1"] == DBNull.Value) ? "" :  (string)dt.Rows[i]["B1"];
                        model.B2 = (dt.Rows[i]["B2"] == DBNull.Value) ? "" :  (string)dt.Rows[i]["B2"];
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
        private static IList<Doctor> GetDoctorsBySql(string sql, params SqlParameter[] values)
        {
            // Same mapping as the one-argument overload, with values bound to placeholders in sql;
            // a change to one mapping has to be made in both.
            IList<Doctor> list = new List<Doctor>();
            try
            {
                DataTable dt = DBHelper.QueryGetDataTable(sql, values);
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; ++i)
                    {
                        Doctor model = new Doctor();
                        model.Id = (dt.Rows[i]["Id"] == DBNull.Value) ? 0 : (int)dt.Rows[i]["Id"];
                        model.DName = (dt.Rows[i]["DName"] == DBNull.Value) ? "" : (string)dt.Rows[i]["DName"];
                        model.Sex = (dt.Rows[i]["Sex"] == DBNull.Value) ? "" : (string)dt.Rows[i]["Sex"];
                        model.H_Offic_Id = (dt.Rows[i]["H_Offic_Id"] == DBNull.Value) ? 0 : (int)dt.Rows[i]["H_Offic_Id"];
                        model.Duty = (dt.Rows[i]["Duty"] == DBNull.Value) ? "" : (string)dt.Rows[i]["Duty"];
                        model.Position = (dt.Rows[i]["Position"] == DBNull.Value) ? "" : (string)dt.Rows[i]["Position"];
                        model.WorkTime = (dt.Rows[i]["WorkTime"] == DBNull.Value) ? "" : (string)dt.Rows[i]["WorkTime"];
                        model.GoodAt = (dt.Rows[i]["GoodAt"] == DBNull.Value) ? "" : (string)dt.Rows[i]["GoodAt"];
                        model.Description = (dt.Rows[i]["Description"] == DBNull.Value) ? "" : (string)dt.Rows[i]["Description"];
                        model.ImgURL = (dt.Rows[i]["ImgURL"] == DBNull.Value) ? "" : (string)dt.Rows[i]["ImgURL"];
                        model.ViewUser = (dt.Rows[i]["ViewUser"] == DBNull.Value) ? 0 : (int)dt.Rows[i]["ViewUser"];
                        model.InUser = (dt.Rows[i]["InUser"] == DBNull.Value) ? 0 : (int)dt.Rows[i]["InUser"];
                        model.InTime = (dt.Rows[i]["InTime"] == DBNull.Value) ? null : dt.Rows[i]["InTime"].ToString();
                        model.IsUse = (dt.Rows[i]["IsUse"] == DBNull.Value) ? "" : (string)dt.Rows[i]["IsUse"];
                        model.B1 = (dt.Rows[i]["B1"] == DBNull.Value) ? "" : (string)dt.Rows[i]["B1"];
                        model.B2 = (dt.Rows[i]["B2"] == DBNull.Value) ? "" : (string)dt.Rows[i]["B2"];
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
		public static DataSet GetAllDoctorsDS()
		{
			try
			{
				// The scalar subquery adds the matching H_Offic name as OName, or NULL when none
				// matches; SQL Server raises an error if it matches more than one row. replace
				// removes every '~/' from ImgURL, so "~/img/a.jpg" becomes "img/a.jpg".
				string sql = "SELECT Id,DName,Duty,replace(ImgURL,'~/','') as ImgURL,(select OName from H_Offic where Id=H_Offic_Id) as OName FROM Doctors";
				// The DataSet holds only these five columns with DBNull left as is, not full
				// Doctor rows.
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
		public static DataSet ProcSelDoctors(string procName)
		{
			try 
			{
				// procName goes to DBHelper.ProcQueryGetDataSet unchanged and with no parameters.
				// Nothing here ties the procedure to Doctors, so the DataSet holds whatever the
				// procedure returns.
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
