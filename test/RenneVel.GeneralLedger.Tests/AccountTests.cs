/*
 * Accounts, chart of accounts, hierarchy, account roles and the revenue account map through HTTP.
 */
using System.Net;
using Microsoft.Extensions.DependencyInjection;
using RenneVel.GeneralLedger.Domain;

namespace RenneVel.GeneralLedger.Tests;

public class AccountTests
{
    private const string Url = "api/generalledger/Account";

    [Fact]
    public async Task Accounts_are_kept_with_subtree_balances_and_identifiers()
    {
        using var api = new GeneralLedgerApi();
        var parent = await api.Account("1000");
        var typeId = (await api.Get($"{Url}/{parent}")).Value().GetProperty("accountTypeId").GetInt32();
        var child = (await api.Post(Url, new { code = "1010", name = "Till", accountTypeId = typeId, parentId = parent })).Value().GetProperty("id").GetGuid();
        Assert.Equal("GeneralLedger:DuplicateCode", (await api.Post(Url, new { code = "1010", name = "Other", accountTypeId = typeId })).ErrorCode());
        Assert.Equal("GeneralLedger:NameRequired", (await api.Post(Url, new { code = "1020", name = "", accountTypeId = typeId })).ErrorCode());
        Assert.Equal("Main till", (await api.Put($"{Url}/{child}", new { code = "1010", name = "Main till", accountTypeId = typeId, parentId = parent })).Value().GetProperty("name").GetString());
        Assert.Equal(1, (await api.Get($"{Url}/GetList?filter=till")).Value().GetProperty("totalCount").GetInt32());

        using (var scope = api.Services.CreateScope())
        {
            var db = scope.ServiceProvider.GetRequiredService<GeneralLedgerDbContext>();
            db.JournalLines.AddRange(new JournalLine { AccountId = child, Debit = 100, ReferenceId = "R1" }, new JournalLine { AccountId = parent, Credit = 30, ReferenceId = "R1" });
            await db.SaveChangesAsync();
        }
        Assert.Equal(70m, (await api.Get($"{Url}/GetAccountBalance?id={parent}")).Value().GetDecimal());
        Assert.False((await api.Get($"{Url}/GetAccountBalance?id={Guid.NewGuid()}")).GetProperty("isSuccess").GetBoolean());
        Assert.Equal(HttpStatusCode.Forbidden, (await api.Client().DeleteAsync($"{Url}/{parent}")).StatusCode);

        var created = (await api.Get($"{Url}/GetOrCreateByIdentifier?identifier=patient-7&parentIdentifier=nobody")).ErrorCode();
        Assert.Equal("GeneralLedger:UnknownParent", created);
        var first = (await api.Get($"{Url}/GetOrCreateByIdentifier?identifier=patient-7")).Value();
        Assert.Equal("patient-7", first.GetProperty("name").GetString());
        Assert.Equal(first.GetProperty("id").GetGuid(), (await api.Get($"{Url}/GetOrCreateByIdentifier?identifier=patient-7&name=Other")).Value().GetProperty("id").GetGuid());
    }

    [Fact]
    public async Task Chart_and_hierarchy_share_the_accounts_and_refuse_bad_moves()
    {
        using var api = new GeneralLedgerApi();
        var root = await api.Account("1000");
        var typeId = (await api.Get($"{Url}/{root}")).Value().GetProperty("accountTypeId").GetInt32();
        var node = (await api.Post("api/generalledger/AccountHierarchy", new { code = "1100", name = "Bank", accountTypeId = typeId, parentId = root })).Value().GetProperty("id").GetGuid();
        var leaf = (await api.Post("api/generalledger/ChartOfAccount", new { code = "1110", name = "Current", accountTypeId = typeId, parentId = node })).Value().GetProperty("id").GetGuid();
        Assert.Equal(3, (await api.Get("api/generalledger/ChartOfAccount/GetList")).Value().GetProperty("totalCount").GetInt32());

        var tree = (await api.Get("api/generalledger/AccountHierarchy/GetTree")).Value().GetProperty("roots");
        Assert.Equal("1110", tree[0].GetProperty("children")[0].GetProperty("children")[0].GetProperty("code").GetString());
        Assert.Equal("GeneralLedger:ParentUnderItself", (await api.Put($"api/generalledger/AccountHierarchy/{root}", new { name = "Assets", parentId = leaf })).ErrorCode());
        Assert.Equal("GeneralLedger:AccountInUse", (await api.Send(HttpMethod.Delete, $"api/generalledger/AccountHierarchy/{node}")).ErrorCode());
        await api.Send(HttpMethod.Delete, $"api/generalledger/ChartOfAccount/{leaf}");
        (await api.Send(HttpMethod.Delete, $"api/generalledger/AccountHierarchy/{node}")).Value();
    }

    [Fact]
    public async Task Roles_and_revenue_components_are_assigned_to_accounts()
    {
        using var api = new GeneralLedgerApi();
        var cash = await api.Account("1000", role: "Cash");
        var roles = (await api.Get("api/generalledger/AccountRole/GetList")).Value();
        Assert.Contains(roles.EnumerateArray(), r => r.GetProperty("role").GetString() == "Cash" && r.GetProperty("accountCode").GetString() == "1000");
        Assert.Contains(roles.EnumerateArray(), r => r.GetProperty("role").GetString() == "InsuranceReceivables");
        Assert.Equal("GeneralLedger:UnknownAccount", (await api.Post("api/generalledger/AccountRole/Assign", new { role = "Bank", accountId = Guid.NewGuid() })).ErrorCode());

        var pharmacy = await api.Account("4000", "Revenue");
        await api.Post("api/generalledger/RevenueAccountMap/Save", new { component = "Pharmacy", accountId = cash });
        await api.Post("api/generalledger/RevenueAccountMap/Save", new { component = "Pharmacy", accountId = pharmacy });
        var map = (await api.Get("api/generalledger/RevenueAccountMap/GetList")).Value();
        Assert.Equal(pharmacy, Assert.Single(map.EnumerateArray()).GetProperty("accountId").GetGuid());
        var clerk = await api.Client("clerk").PostAsync("api/generalledger/RevenueAccountMap/Save", System.Net.Http.Json.JsonContent.Create(new { component = "Lab", accountId = pharmacy }));
        Assert.Equal(HttpStatusCode.Forbidden, clerk.StatusCode);
    }
}
