using System.Data;
using Models;
using Xunit;

namespace DAL.Tests;

/// <summary>The services of each table, called as the back office's pages call them.</summary>
public class ServiceTests : DatabaseTest
{
    /// <summary>
    /// Fills every column so that none is left NULL by accident; Departments checks that this
    /// InTime, time of day included, comes back unchanged.
    /// </summary>
    static H_Offic Office(string name) => new() { OName = name, Description = "", ImgURL = "~/img/o.jpg", InUser = 1, InTime = "2020-03-05 14:30:00", IsUse = "1", B1 = "", B2 = "" };

    /// <summary>
    /// Single makes the test fail when the listing has no row with that Id, or more than one.
    /// </summary>
    static DataRow RowOf(DataSet ds, int id) => ds.Tables[0].Select("Id = " + id).Single();

    [Fact]
    public void Doctors()
    {
        var office = H_OfficService.InsertH_Offic(Office("骨科"));
        var doctor = DoctorService.InsertDoctor(new Doctor
        {
            DName = "李明", Sex = "1", H_Offic_Id = office.Id, Duty = "医师", Position = "二楼", WorkTime = "周一", GoodAt = "骨折",
            Description = "", ImgURL = "~/img/li.jpg", InUser = 1, InTime = "2021-01-02", IsUse = "1", B1 = "", B2 = "",
        });
        // The inserted doctor comes back with Sex "1" shown as 男 and with the office joined in
        // through H_Offic_Id.
        Assert.Equal(("男", "骨科"), (doctor.Sex, doctor.H_Offic.OName));

        doctor.Duty = "主任";
        Assert.Equal(1, DoctorService.ModifyDoctor(doctor));
        // doctor.Sex holds 男 from the insert, so this modify sends the shown form back, and the
        // row must still read as 男.
        Assert.Equal("男", DoctorService.GetDoctorById(doctor.Id).Sex);
        doctor.Sex = "0";
        doctor.InTime = null;
        // With Sex "0" and a null InTime, the read below must give 女, and InTime must still be
        // null later on.
        Assert.Equal(1, DoctorService.ModifyDoctor(doctor));
        var female = DoctorService.GetDoctorById(doctor.Id);
        Assert.Equal("女", female.Sex);
        // female carries Sex 女 as it was read; writing it back must store the digit again, which
        // GetDoctorByName returns raw as "0".
        Assert.Equal(1, DoctorService.ModifyDoctor(female));
        // Only 李 is passed, so the lookup has to match on part of the name.
        var found = DoctorService.GetDoctorByName("李");
        Assert.Equal(("主任", "0", "骨科", null), (found.Duty, found.Sex, found.H_Offic.OName, found.InTime));
        Assert.Contains(DoctorService.GetAllDoctors(), d => d.Id == doctor.Id && d.DName == "李明");
        var listed = RowOf(DoctorService.GetAllDoctorsDS(), doctor.Id);
        // The DS listing drops the leading ~/ from ImgURL and brings in the office's OName.
        Assert.Equal(("img/li.jpg", "骨科"), (listed["ImgURL"], listed["OName"]));

        Assert.Equal(1, DoctorService.DeleteDoctor(doctor));
        Assert.Null(DoctorService.GetDoctorById(doctor.Id));
        H_OfficService.DeleteH_Offic(office);
    }

    [Fact]
    public void Departments()
    {
        var office = H_OfficService.InsertH_Offic(Office("内科"));
        // Insert returns InTime as the full date and time, not cut to the date as the DS listings
        // show it.
        Assert.Equal("2020-03-05 14:30:00", office.InTime);

        office.OName = "心内科";
        Assert.Equal(1, H_OfficService.ModifyH_Offic(office));
        Assert.Equal("2020-03-05 14:30:00", H_OfficService.GetH_OfficById(office.Id).InTime);
        Assert.Contains(H_OfficService.GetAllH_Offics(), o => o.Id == office.Id && o.OName == "心内科");
        // A null InTime on modify writes NULL instead of keeping the stored value.
        office.InTime = null;
        Assert.Equal(1, H_OfficService.ModifyH_Offic(office));
        Assert.Null(H_OfficService.GetH_OfficById(office.Id).InTime);
        // AddH_Offic takes an office with only OName set; a column left unset is stored as NULL,
        // which QueryGetFirstLine returns as DBNull.Value rather than null.
        Assert.Equal(1, H_OfficService.AddH_Offic(new H_Offic { OName = "不完整" }));
        Assert.Equal(DBNull.Value, DBHelper.QueryGetFirstLine("SELECT Description FROM H_Offic WHERE OName = '不完整'"));

        Assert.Equal(1, H_OfficService.DeleteH_OfficById(office.Id));
        Assert.DoesNotContain(H_OfficService.GetAllH_Offics(), o => o.Id == office.Id);
    }

    [Fact]
    public void NewsAndNotices()
    {
        // Every item gets the same InTime with seconds, so both the full value and the date cut
        // can be checked.
        H_new Item(string title, string isNew) => H_newService.InsertH_new(new H_new
        {
            Title = title, SubHead = "", MainBody = "正文", IsNew = isNew, InUser = 1, InTime = "2022-03-04 05:06:07", IsUse = "1", B1 = "", B2 = "",
        });
        var news = Item("新闻一", "1");
        var second = Item("新闻二", "1");
        var notice = Item("停诊通知", "0");

        news.Title = "院内新闻";
        Assert.Equal(1, H_newService.ModifyH_new(news));
        // Changing the title leaves InTime with its time of day intact.
        Assert.Equal("2022-03-04 05:06:07", H_newService.GetH_newById(news.Id).InTime);
        var listed = RowOf(H_newService.GetAllH_newsDS("1"), news.Id);
        // The argument matches IsNew: under "1" the item is listed with InTime cut to 2022-03-04,
        // and under "0" it is absent.
        Assert.Equal(("院内新闻", "2022-03-04"), (listed["Title"], listed["InTime"]));
        Assert.Empty(H_newService.GetAllH_newsDS("0").Tables[0].Select("Id = " + news.Id));
        // The notice has IsNew "0" and the renamed item "1", so the notice list must hold only the
        // first of the two; asking for one news item must give exactly one row even though two
        // exist.
        var notices = H_newService.ProcSelH_news("notice", 10).Rows.Cast<DataRow>().Select(r => (int)r["Id"]).ToList();
        Assert.Contains(notice.Id, notices);
        Assert.DoesNotContain(news.Id, notices);
        Assert.Single(H_newService.ProcSelH_news("news", 1).Rows.Cast<DataRow>());

        // second is never checked but is deleted too, so that no row of this test stays behind.
        foreach (var item in new[] { news, second, notice }) Assert.Equal(1, H_newService.DeleteH_new(item));
        Assert.Null(H_newService.GetH_newById(news.Id));
    }

    [Fact]
    public void Drugs()
    {
        var drug = DrugService.InsertDrug(new Drug
        {
            DName = "阿司匹林", DContent = "乙酰水杨酸", Effect = "止痛", Usage = "口服", Description = "", ImgURL = "", BuyURL = "",
            InUser = 1, InTime = "2020-01-01", IsUse = "1", B1 = "", B2 = "",
        });

        drug.Usage = "饭后口服";
        Assert.Equal(1, DrugService.ModifyDrug(drug));
        Assert.Equal("饭后口服", DrugService.GetDrugById(drug.Id).Usage);
        // The full name must find the new drug, and after the delete below the same lookup must
        // give null.
        Assert.Equal(drug.Id, DrugService.GetDrugByName("阿司匹林").Id);
        Assert.Contains(DrugService.GetAllDrugs(), d => d.Id == drug.Id);

        Assert.Equal(1, DrugService.DeleteDrug(drug));
        Assert.Null(DrugService.GetDrugByName("阿司匹林"));
    }

    [Fact]
    public void HospitalDetails()
    {
        var detail = HospitalDetailService.InsertHospitalDetail(new HospitalDetail
        {
            HName = "人民医院", Address = "中山路1号", AddressPath = "", Phone = "010-1234", QQ = "", Contacter = "王", Email = "",
            Code = "100000", HospitalMeg = "简介", InUser = 1, InTime = "2020-01-01", IsUse = "1", B1 = "", B2 = "",
        });

        detail.Phone = "010-5678";
        // Both the phone change and the null InTime must show in the full listing.
        detail.InTime = null;
        Assert.Equal(1, HospitalDetailService.ModifyHospitalDetail(detail));
        Assert.Contains(HospitalDetailService.GetAllHospitalDetails(), d => d.Id == detail.Id && d.Phone == "010-5678" && d.InTime == null);

        Assert.Equal(1, HospitalDetailService.DeleteHospitalDetail(detail));
        Assert.Null(HospitalDetailService.GetHospitalDetailById(detail.Id));
    }

    [Fact]
    public void HospitalMessages()
    {
        var message = HospitalMegService.InsertHospitalMeg(new HospitalMeg { Description = "欢迎", InUser = 1, InTime = "2020-01-01", IsUse = "1", B1 = "", B2 = "" });

        message.Description = "欢迎光临";
        Assert.Equal(1, HospitalMegService.ModifyHospitalMeg(message));
        Assert.Contains(HospitalMegService.GetAllHospitalMegs(), m => m.Id == message.Id && m.Description == "欢迎光临");

        // Delete must remove the row, so that the by-id read gives null.
        Assert.Equal(1, HospitalMegService.DeleteHospitalMeg(message));
        Assert.Null(HospitalMegService.GetHospitalMegById(message.Id));
    }

    [Fact]
    public void BackOfficeUsers()
    {
        // No LastLoginTime is set here; the read after the modify relies on it being null.
        var user = HospitalUserService.InsertHospitalUser(new HospitalUser { UserName = "admin", Pwd = "secret", LoginNum = 0, IsUse = "1" });

        // AdminLogin returns a list: one match for the right password and none for a wrong one.
        Assert.Equal(user.Id, HospitalUserService.AdminLogin("admin", "secret").Single().Id);
        Assert.Empty(HospitalUserService.AdminLogin("admin", "wrong"));
        // ModifyHospitalUserIsUse switches IsUse between "1" and "0"; the second call switches it
        // back, so the later steps see an active user.
        Assert.Equal(1, HospitalUserService.ModifyHospitalUserIsUse(user.Id));
        Assert.Equal("0", HospitalUserService.GetHospitalUserById(user.Id).IsUse);
        HospitalUserService.ModifyHospitalUserIsUse(user.Id);
        Assert.Equal("1", HospitalUserService.GetHospitalUserById(user.Id).IsUse);

        user.LoginNum = 3;
        Assert.Equal(1, HospitalUserService.ModifyHospitalUser(user));
        var stored = HospitalUserService.GetAllHospitalUsers().Single(u => u.Id == user.Id);
        Assert.Equal((3, null), (stored.LoginNum, stored.LastLoginTime));

        Assert.Equal(1, HospitalUserService.DeleteHospitalUser(user));
        // After the delete, the same credentials must no longer log in.
        Assert.Empty(HospitalUserService.AdminLogin("admin", "secret"));
    }

    [Fact]
    public void ImportantCases()
    {
        var item = ImportantCaseService.InsertImportantCase(new ImportantCase { ITitle = "病例", Description = "", InUser = 1, InTime = "2019-12-31 23:00:00", IsUse = "1", B1 = "", B2 = "" });

        item.ITitle = "疑难病例";
        Assert.Equal(1, ImportantCaseService.ModifyImportantCase(item));
        var listed = RowOf(ImportantCaseService.GetAllImportantCasesDS(), item.Id);
        // The listing cuts the InTime 2019-12-31 23:00:00 to its date.
        Assert.Equal(("疑难病例", "2019-12-31"), (listed["ITitle"], listed["InTime"]));
        Assert.Equal("疑难病例", RowOf(ImportantCaseService.GetAllImportantCasesDS(1), item.Id)["ITitle"]);
        // The 0 overload must return an empty table, not merely one that lacks this case.
        Assert.Empty(ImportantCaseService.GetAllImportantCasesDS(0).Tables[0].Rows);

        Assert.Equal(1, ImportantCaseService.DeleteImportantCase(item));
        Assert.DoesNotContain(ImportantCaseService.GetAllImportantCases(), c => c.Id == item.Id);
    }

    [Fact]
    public void OnlineConsultations()
    {
        OnLineConsult Consult(string replayTime) => OnLineConsultService.InsertOnLineConsult(new OnLineConsult
        {
            CName = "赵", Sex = "女", Age = 40, Phone = "139", Email = "", DiseaseTime = "一周", ContinueTime = "三天",
            ConsultTime = "2020-06-01 08:00:00", DiseaseDes = "头痛", Cure = "", IsUse = "0", B1 = "", B2 = "",
            ReplayDoctor = 0, ReplayTime = replayTime, ReplyContent = "", IsReply = "0",
        });
        // A null ReplayTime stays null through insert; this first row is removed right away.
        var unanswered = Consult(null);
        Assert.Null(unanswered.ReplayTime);
        OnLineConsultService.DeleteOnLineConsult(unanswered);
        // An empty ReplayTime comes back as 1900-01-01, the value SQL Server gives when an empty
        // string is converted to datetime.
        var consult = Consult("");
        Assert.Equal(("赵", "0"), (consult.CName, consult.IsReply));
        Assert.Equal(new DateTime(1900, 1, 1), DateTime.Parse(consult.ReplayTime));

        consult.ReplayDoctor = 7;
        consult.ReplayTime = "2020-06-02 09:00:00";
        consult.ReplyContent = "多休息";
        consult.IsReply = "1";
        Assert.Equal(1, OnLineConsultService.ModifyOnLineConsult(consult));
        var replied = OnLineConsultService.GetOnLineConsultById(consult.Id);
        // Age, which the modify leaves at 40, must survive next to the reply fields.
        Assert.Equal((7, "多休息", "1", 40), (replied.ReplayDoctor, replied.ReplyContent, replied.IsReply, replied.Age));
        Assert.Equal(new DateTime(2020, 6, 2, 9, 0, 0), DateTime.Parse(replied.ReplayTime));

        // The call turns IsUse from the inserted "0" into "1".
        Assert.Equal(1, OnLineConsultService.ModifyOnLineConsultIsuse(consult.Id));
        Assert.Equal("1", OnLineConsultService.GetOnLineConsultById(consult.Id).IsUse);

        Assert.Equal(1, OnLineConsultService.DeleteOnLineConsult(consult));
        Assert.DoesNotContain(OnLineConsultService.GetAllOnLineConsults(), c => c.Id == consult.Id);
    }

    [Fact]
    public void ScienceFields()
    {
        var field = ScienceFieldService.InsertScienceField(new ScienceField { FTitle = "心血管", SubHead = "", Description = "", InUser = 1, InTime = "2021-07-08 10:00:00", IsUse = "1", B1 = "", B2 = "" });

        field.FTitle = "心血管病";
        Assert.Equal(1, ScienceFieldService.ModifyScienceField(field));
        var listed = RowOf(ScienceFieldService.GetAllScienceFieldsDS(), field.Id);
        // As with the cases, the DS listing cuts 2021-07-08 10:00:00 to its date; the 1 overload
        // lists the field and the 0 overload returns no rows.
        Assert.Equal(("心血管病", "2021-07-08"), (listed["FTitle"], listed["InTime"]));
        Assert.Equal("心血管病", RowOf(ScienceFieldService.GetAllScienceFieldsDS(1), field.Id)["FTitle"]);
        Assert.Empty(ScienceFieldService.GetAllScienceFieldsDS(0).Tables[0].Rows);

        Assert.Equal(1, ScienceFieldService.DeleteScienceField(field));
        Assert.Null(ScienceFieldService.GetScienceFieldById(field.Id));
    }

    [Fact]
    public void ScienceArticles()
    {
        var article = ScienceService.InsertScience(new Science { STitle = "高血压", SubHead = "", Description = "", InUser = 1, InTime = "2021-09-10 10:00:00", IsUse = "1", B1 = "", B2 = "" });

        article.STitle = "高血压防治";
        Assert.Equal(1, ScienceService.ModifyScience(article));
        var listed = RowOf(ScienceService.GetAllSciencesDS(), article.Id);
        Assert.Equal(("高血压防治", "2021-09-10"), (listed["STitle"], listed["InTime"]));
        Assert.Equal("高血压防治", RowOf(ScienceService.GetAllSciencesDS(1), article.Id)["STitle"]);
        Assert.Empty(ScienceService.GetAllSciencesDS(0).Tables[0].Rows);
        // A null InTime on modify must store NULL, as in Departments.
        article.InTime = null;
        Assert.Equal(1, ScienceService.ModifyScience(article));
        Assert.Null(ScienceService.GetScienceById(article.Id).InTime);

        Assert.Equal(1, ScienceService.DeleteScience(article));
        Assert.Null(ScienceService.GetScienceById(article.Id));
    }

    [Fact]
    public void MenuEntries()
    {
        var parent = LimitService.InsertLimit(new Limit { LimitName = "医生管理", ParentId = 0, ToPage = "" });
        // The child points at the parent through its LimitId; the child is deleted first and the
        // parent then by id, which leaves neither row.
        var child = LimitService.InsertLimit(new Limit { LimitName = "添加医生", ParentId = parent.LimitId, ToPage = "DoctorAdd.aspx" });

        child.ToPage = "DoctorEdit.aspx";
        Assert.Equal(1, LimitService.ModifyLimit(child));
        var stored = LimitService.GetAllLimits().Single(l => l.LimitId == child.LimitId);
        // The modify must leave ParentId as it was set at insert while changing ToPage.
        Assert.Equal((parent.LimitId, "DoctorEdit.aspx"), (stored.ParentId, stored.ToPage));

        Assert.Equal(1, LimitService.DeleteLimit(child));
        Assert.Equal(1, LimitService.DeleteLimitByLimitId(parent.LimitId));
        Assert.Null(LimitService.GetLimitByLimitId(parent.LimitId));
    }
}
