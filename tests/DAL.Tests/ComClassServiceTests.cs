using System.Data;
using Models;
using Xunit;

namespace DAL.Tests;

/// <summary>The generic drop-down, paging, counting, export and statistics calls.</summary>
public class ComClassServiceTests : DatabaseTest
{
    /// <summary>
    /// Inserts one office per name, all with the same B1 tag and InUser, and returns what
    /// InsertH_Offic gave back so that the caller can delete exactly those rows.
    /// </summary>
    static List<H_Offic> Offices(string tag, int inUser, params string[] names) => names.Select(n => H_OfficService.InsertH_Offic(new H_Offic
    {
        OName = n, Description = "", ImgURL = "", InUser = inUser, InTime = "2020-01-01", IsUse = "1", B1 = tag, B2 = "",
    })).ToList();

    static string[] Names(DataTable table) => table.Rows.Cast<DataRow>().Select(r => (string)r["OName"]).ToArray();

    [Fact]
    public void DropDownData()
    {
        var offices = Offices("dropdown", 1, "甲科", "乙科");

        var all = ComClassService.GetData("H_Offic", "Id", "OName", "");
        Assert.Equal(["Id", "OName"], all.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
        Assert.Subset(Names(all).ToHashSet(), new HashSet<string> { "甲科", "乙科" });
        // The filter is passed on as raw SQL, so the tag together with the name narrows the result
        // to the single 乙科 row, even when other offices exist.
        Assert.Equal(["乙科"], Names(ComClassService.GetData("H_Offic", "Id", "OName", "B1 = 'dropdown' AND OName = '乙科'")));

        offices.ForEach(o => H_OfficService.DeleteH_Offic(o));
    }

    [Fact]
    public void PagingCountingAndExport()
    {
        var offices = Offices("paging", 1, "P1", "P2", "P3");
        const string where = "B1 = 'paging'";

        // With the three rows P1 to P3 under the tag, page 2 at two rows a page leaves only P3;
        // page 1 gives P1, P2 ascending by OName and P3, P2 descending.
        Assert.Equal(["P3"], Names(ComClassService.GetPageingData(2, 2, where, "Id", "Id,OName", "H_Offic", "OName")));
        Assert.Equal(["P1", "P2"], Names(ComClassService.GetPageingShowData(1, 2, where, "Id", "Id,OName", "OName", "H_Offic", "OName", "asc")));
        Assert.Equal(["P3", "P2"], Names(ComClassService.GetPageingShowData(1, 2, where, "Id", "Id,OName", "OName", "H_Offic", "OName", "desc")));
        Assert.Equal(3, ComClassService.GetPageingSum("H_Offic", where));
        Assert.Equal(3, ComClassService.GetSumPopup(where, "H_Offic"));
        // Order() is applied because the assertion does not rely on the export's row order.
        Assert.Equal(["P1", "P2", "P3"], Names(ComClassService.GetExportData("H_Offic", where, "OName", "Id,OName")).Order());
        Assert.Equal(["P1", "P2"], Names(ComClassService.GetDataPopup(1, 2, where, "Id", "Id,OName", "OName", "H_Offic")));

        offices.ForEach(o => H_OfficService.DeleteH_Offic(o));
    }

    [Fact]
    public void StatisticsAndUserScope()
    {
        var user = HospitalUserService.InsertHospitalUser(new HospitalUser { UserName = "editor", Pwd = "pw", LoginNum = 0, LastLoginTime = "2020-01-01", IsUse = "1", B1 = "3,5", B2 = "" });
        var offices = Offices("statistics", user.Id, "统计一", "统计二").Concat(Offices("statistics", 0, "他人录入")).ToList();

        // Select picks the new user's row from the statistics; 2 offices are expected because the
        // third office was inserted with InUser 0, and 0 doctors because none were inserted for
        // this user.
        var figures = ComClassService.StatisticsFirstPage().Select("Id = " + user.Id).Single();
        Assert.Equal(("editor", 2, 0), (figures["UserName"], figures["H_Offic"], figures["Doctors"]));
        Assert.Equal("3,5", ComClassService.GetUserAreaselByUserId(user.Id));

        offices.ForEach(o => H_OfficService.DeleteH_Offic(o));
        HospitalUserService.DeleteHospitalUser(user);
    }
}
