// Adds a department and two doctors through the DAL, then reads them back three ways.
using System.Data;
using DAL;
using Models;

// The returned office supplies the Id that both doctors below store in H_Offic_Id.
var office = H_OfficService.InsertH_Offic(new H_Offic
{
    OName = "心内科", Description = "心血管疾病", ImgURL = "~/images/heart.jpg", InUser = 1, InTime = "2024-05-06", IsUse = "1", B1 = "", B2 = "",
});
Console.WriteLine($"Department {office.Id}: {office.OName}, added {office.InTime}");

// Select is lazy; ToList runs both inserts, in array order, before doctors[0] is read.
var doctors = new[] { ("王医生", "1", "主任医师"), ("李医生", "0", "主治医师") }.Select(d => DoctorService.InsertDoctor(new Doctor
{
    DName = d.Item1, Sex = d.Item2, H_Offic_Id = office.Id, Duty = d.Item3, Position = "门诊二楼", WorkTime = "周一至周五", GoodAt = "冠心病",
    Description = "", ImgURL = "~/images/doctor.jpg", InUser = 1, InTime = "2024-05-06", IsUse = "1", B1 = "", B2 = "",
})).ToList();

var doctor = DoctorService.GetDoctorById(doctors[0].Id);
// doctor.H_Offic is dereferenced, so this line needs GetDoctorById to return the doctor with its
// department filled in.
Console.WriteLine($"Doctor {doctor.Id}: {doctor.DName}, {doctor.Sex}, {doctor.Duty}, {doctor.H_Offic.OName}");

Console.WriteLine("All doctors:");
// Rows are read by column name, OName among them, a column that Doctor itself does not have.
foreach (DataRow row in DoctorService.GetAllDoctorsDS().Tables[0].Rows)
    Console.WriteLine($"  {row["Id"]} {row["DName"]} {row["Duty"]} {row["OName"]} {row["ImgURL"]}");

Console.WriteLine("Page 1 of the doctors, 1 a page:");
foreach (DataRow row in ComClassService.GetPageingData(1, 1, "", "Id", "Id,DName,Duty", "Doctors", "Id,DName").Rows)
    Console.WriteLine($"  {row["Id"]} {row["DName"]}");
