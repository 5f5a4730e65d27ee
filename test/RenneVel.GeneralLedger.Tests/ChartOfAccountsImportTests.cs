/*
 * Chart-of-accounts import through HTTP: validation, import with export round trip, parking and closing.
 */
namespace RenneVel.GeneralLedger.Tests;

public class ChartOfAccountsImportTests
{
    private const string Url = "api/generalledger/ChartOfAccountsImport";
    private const string Chart = "code,name,account type,parent code,identifier\n1100,Bank,Asset,1000,\n1000,Assets,Asset,,assets\n";

    [Fact]
    public async Task Validates_without_writing_and_reports_the_bad_row()
    {
        using var api = new GeneralLedgerApi();
        await api.Account("9000");
        var report = (await api.Post($"{Url}/Validate", GeneralLedgerApi.Csv(Chart + "1200,Cash,Nothing,1000,\n", ("input", "{}")))).Value();
        Assert.Equal(3, report.GetProperty("rowsRead").GetInt32());
        Assert.Equal(4, Assert.Single(report.GetProperty("errors").EnumerateArray()).GetProperty("row").GetInt32());
        Assert.Equal(1, (await api.Post($"{Url}/Import", GeneralLedgerApi.Csv(Chart + "1200,Cash,Nothing,1000,\n", ("input", "{}")))).Value().GetProperty("errors").GetArrayLength());
        Assert.Equal(1, (await api.Get("api/generalledger/Account/GetList")).Value().GetProperty("totalCount").GetInt32());
    }

    [Fact]
    public async Task Imports_parents_first_exports_the_same_chart_and_closes_parked_accounts()
    {
        using var api = new GeneralLedgerApi();
        var old = await api.Account("9000");
        Assert.True((await api.Get($"{Url}/TemplateSetup")).Value().GetProperty("parkMissingAccounts").GetBoolean());
        var report = (await api.Post($"{Url}/Import", GeneralLedgerApi.Csv(Chart, ("input", "{\"parkMissingAccounts\":true}")))).Value();
        Assert.Equal((2, 1), (report.GetProperty("toCreate").GetInt32(), report.GetProperty("parked").GetInt32()));

        var export = await api.Client().GetStringAsync($"{Url}/Export");
        Assert.Equal("code,name,account type,parent code,identifier\n1000,Assets,Asset,,assets\n1100,Bank,Asset,1000,\n9000,9000,Asset,,\n", export);
        Assert.Equal(1, (await api.Post($"{Url}/CloseParked")).Value().GetInt32());
        Assert.True((await api.Get($"api/generalledger/Account/{old}")).Value().GetProperty("isClosed").GetBoolean());
    }
}
