/*
 * Account types through HTTP: the job, the empty-name refusal and the permission and sign-in refusals.
 */
using System.Net;

namespace RenneVel.GeneralLedger.Tests;

public class AccountTypeTests
{
    [Fact]
    public async Task Creates_gets_lists_and_deletes_account_types()
    {
        using var api = new GeneralLedgerApi();
        var id = (await api.Post("api/generalledger/AccountType", new { name = "Current assets", statementClass = "Asset" })).Value().GetProperty("id").GetInt32();
        await api.Post("api/generalledger/AccountType", new { name = "Sales", statementClass = "Revenue" });

        Assert.Equal("Asset", (await api.Get($"api/generalledger/AccountType/{id}")).Value().GetProperty("statementClass").GetString());
        var page = (await api.Get("api/generalledger/AccountType/GetList?filter=Current")).Value();
        Assert.Equal(1, page.GetProperty("totalCount").GetInt32());
        var options = (await api.Get("api/generalledger/AccountType/GetAccountTypesSelectTwoList")).Value();
        Assert.Equal(["Current assets", "Sales"], options.EnumerateArray().Select(o => o.GetProperty("text").GetString()));

        await api.Send(HttpMethod.Delete, $"api/generalledger/AccountType/{id}");
        Assert.Equal("GeneralLedger:NotFound", (await api.Get($"api/generalledger/AccountType/{id}")).ErrorCode());
    }

    [Fact]
    public async Task Refuses_an_empty_name_and_a_type_in_use()
    {
        using var api = new GeneralLedgerApi();
        Assert.Equal("GeneralLedger:NameRequired", (await api.Post("api/generalledger/AccountType", new { name = " " })).ErrorCode());

        var account = await api.Account("1000");
        var typeId = (await api.Get($"api/generalledger/Account/{account}")).Value().GetProperty("accountTypeId").GetInt32();
        var response = await api.Client().DeleteAsync($"api/generalledger/AccountType/{typeId}");
        Assert.Equal(HttpStatusCode.Forbidden, response.StatusCode);
        Assert.Contains("GeneralLedger:AccountTypeInUse", await response.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task Refuses_callers_without_the_permission_or_a_user()
    {
        using var api = new GeneralLedgerApi();
        var clerk = await api.Client("clerk").PostAsync("api/generalledger/AccountType", System.Net.Http.Json.JsonContent.Create(new { name = "Cash" }));
        Assert.Equal(HttpStatusCode.Forbidden, clerk.StatusCode);
        Assert.Equal(HttpStatusCode.OK, (await api.Client("clerk").GetAsync("api/generalledger/AccountType/GetList")).StatusCode);
        Assert.Equal(HttpStatusCode.Unauthorized, (await api.Client(null).GetAsync("api/generalledger/AccountType/GetList")).StatusCode);
        Assert.Equal(HttpStatusCode.Unauthorized, (await api.Client("nobody").GetAsync("api/generalledger/AccountType/GetList")).StatusCode);
    }
}
