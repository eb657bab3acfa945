using System.Data.SqlClient;
using Models;
using Xunit;

namespace DAL.Tests;

/// <summary>The error paths the services and DBHelper have.</summary>
public class ErrorPathTests : DatabaseTest
{
    [Fact]
    public void InsertWithANullFieldFails()
    {
        var error = Assert.Throws<SqlException>(() => H_OfficService.AddH_Offic(new H_Offic { OName = "不完整", InTime = "2020-01-01" }));
        Assert.Contains("expects the parameter '@Description'", error.Message);
        Assert.DoesNotContain(H_OfficService.GetAllH_Offics(), o => o.OName == "不完整");
    }

    [Fact]
    public void MissingRowIsNullAndEmptyResultIsAnEmptyList()
    {
        Assert.Null(DrugService.GetDrugById(int.MaxValue));
        DBHelper.Exec("DELETE HospitalMeg");
        Assert.Empty(HospitalMegService.GetAllHospitalMegs());
    }

    [Fact]
    public void ExecRollsBackABatchWhoseSecondStatementFails()
    {
        Assert.Throws<SqlException>(() => DBHelper.Exec("INSERT Limit (LimitName, ParentId, ToPage) VALUES ('rolled back', 0, ''); INSERT Limit (NoSuchColumn) VALUES (1)"));
        Assert.DoesNotContain(LimitService.GetAllLimits(), l => l.LimitName == "rolled back");
    }
}
