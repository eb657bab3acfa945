/*
 * Checks that a missing row yields null and an empty table an empty list. Also checks that Exec
 * throws SqlException on a two-statement batch whose second statement fails, and that the first
 * insert is not kept.
 */
using System.Data.SqlClient;
using Xunit;

namespace DAL.Tests;

/// <summary>The error paths the services and DBHelper have.</summary>
public class ErrorPathTests : DatabaseTest
{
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
