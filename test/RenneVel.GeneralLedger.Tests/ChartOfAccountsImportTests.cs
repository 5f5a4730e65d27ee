/*
 * Chart-of-accounts import, export and closing of parked accounts.
 */
namespace RenneVel.GeneralLedger.Tests;

public class ChartOfAccountsImportTests
{
    private const string Url = "ChartOfAccountsImport";
    /// <summary>
    /// The child 1100 comes before its parent 1000, so import must accept parents that appear later
    /// in the file.
    /// </summary>
    private const string Chart = "code,name,account type,parent code,identifier\n1100,Bank,Asset,1000,\n1000,Assets,Asset,,assets\n";

    [Fact]
    public async Task Imports_a_valid_chart_exports_it_and_closes_parked_accounts()
    {
        using var api = new GeneralLedgerApi();
        var old = await api.Account("9000");
        // The added row has the account type "Nothing". Counting the header as row 1, that row is
        // row 4, and it is the only error.
        var report = (await api.Post($"{Url}/Validate", GeneralLedgerApi.Csv(Chart + "1200,Cash,Nothing,1000,\n", ("input", "{}")))).Value();
        Assert.Equal(4, Assert.Single(report.GetProperty("errors").EnumerateArray()).GetProperty("row").GetInt32());
        Assert.Equal(1, (await api.Post($"{Url}/Import", GeneralLedgerApi.Csv(Chart + "1200,Cash,Nothing,1000,\n", ("input", "{}")))).Value().GetProperty("errors").GetArrayLength());
        // Only the earlier 9000 account exists, so one bad row keeps the whole file from being
        // imported.
        Assert.Equal(1, (await api.Get("Account/GetList")).Value().GetProperty("totalCount").GetInt32());

        Assert.StartsWith("code,name", await api.Client().GetStringAsync($"{Url}/Template"));
        Assert.True((await api.Get($"{Url}/TemplateSetup")).Value().GetProperty("parkMissingAccounts").GetBoolean());
        // 9000 exists but is not in the file, so with parking on it is parked rather than left
        // alone. 1000 and 1100 are created.
        report = (await api.Post($"{Url}/Import", GeneralLedgerApi.Csv(Chart, ("input", "{\"parkMissingAccounts\":true}")))).Value();
        Assert.Equal((2, 1), (report.GetProperty("toCreate").GetInt32(), report.GetProperty("parked").GetInt32()));
        var export = await api.Client().GetStringAsync($"{Url}/Export");
        // The export is ordered by code and still includes the parked 9000, with name = code, type
        // Asset, and blank parent and identifier.
        Assert.Equal("code,name,account type,parent code,identifier\n1000,Assets,Asset,,assets\n1100,Bank,Asset,1000,\n9000,9000,Asset,,\n", export);
        // Returns how many accounts were closed: the one parked account.
        Assert.Equal(1, (await api.Post($"{Url}/CloseParked")).Value().GetInt32());
        Assert.True((await api.Get($"Account/{old}")).Value().GetProperty("isClosed").GetBoolean());
    }
}
