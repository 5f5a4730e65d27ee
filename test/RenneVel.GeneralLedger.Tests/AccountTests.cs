/*
 * Sign-in, account types, accounts, chart, hierarchy, roles and revenue map.
 */
using System.Net;
using System.Net.Http.Json;

namespace RenneVel.GeneralLedger.Tests;

/// <summary>
/// Every test drives the HTTP API through its own GeneralLedgerApi, disposed at the end, so no data
/// is shared between tests.
/// </summary>
public class AccountTests
{
    [Fact]
    public async Task Callers_need_a_known_user_and_the_permission()
    {
        using var api = new GeneralLedgerApi();
        // "clerk" passes sign-in, since its list call returns 200, but it lacks the permission to
        // create, so it gets 403. "nobody" is not configured, so sign-in fails and the call gets
        // 401.
        Assert.Equal(HttpStatusCode.Forbidden, (await api.Client("clerk").PostAsync("AccountType", JsonContent.Create(new { name = "Cash" }))).StatusCode);
        Assert.Equal(HttpStatusCode.OK, (await api.Client("clerk").GetAsync("AccountType/GetList")).StatusCode);
        Assert.Equal(HttpStatusCode.Unauthorized, (await api.Client("nobody").GetAsync("AccountType/GetList")).StatusCode);
    }

    [Fact]
    public async Task Account_types_are_kept_and_deleted_only_when_unused()
    {
        using var api = new GeneralLedgerApi();
        var id = (await api.Post("AccountType", new { name = "Current assets", statementClass = "Asset" })).Value().GetProperty("id").GetInt32();
        Assert.Equal("Asset", (await api.Get($"AccountType/{id}")).Value().GetProperty("statementClass").GetString());
        // Filter "x" matches no account type name, so the count is 0.
        Assert.Equal(0, (await api.Get("AccountType/GetList?filter=x")).Value().GetProperty("totalCount").GetInt32());
        Assert.Equal("Current assets", (await api.Get("AccountType/GetAccountTypesSelectTwoList")).Value()[0].GetProperty("text").GetString());
        // A name of only whitespace counts as missing.
        Assert.Equal("GeneralLedger:NameRequired", (await api.Post("AccountType", new { name = " " })).ErrorCode());

        var account = (await api.Post("Account", new { code = "1000", name = "Cash", accountTypeId = id })).Id();
        // A type still used by an account cannot be deleted, and the error code arrives in the raw
        // 403 body. Once the account is deleted, the type goes too, and reading it then reports
        // NotFound.
        var inUse = await api.Client().DeleteAsync($"AccountType/{id}");
        Assert.Equal(HttpStatusCode.Forbidden, inUse.StatusCode);
        Assert.Contains("GeneralLedger:AccountTypeInUse", await inUse.Content.ReadAsStringAsync());
        await api.Send(HttpMethod.Delete, $"Account/{account}");
        await api.Send(HttpMethod.Delete, $"AccountType/{id}");
        Assert.Equal("GeneralLedger:NotFound", (await api.Get($"AccountType/{id}")).ErrorCode());
    }

    [Fact]
    public async Task Accounts_are_kept_with_subtree_balances_and_identifiers()
    {
        using var api = new GeneralLedgerApi();
        var (parent, other) = (await api.Account("1000"), await api.Account("3000", "Equity"));
        var typeId = (await api.Get($"Account/{parent}")).Value().GetProperty("accountTypeId").GetInt32();
        var child = (await api.Post("Account", new { code = "1010", name = "Till", accountTypeId = typeId, parentId = parent })).Id();
        // The code 1010 is refused for a second account even without a parent.
        Assert.Equal("GeneralLedger:DuplicateCode", (await api.Post("Account", new { code = "1010", name = "Other", accountTypeId = typeId })).ErrorCode());
        var renamed = await api.Send(HttpMethod.Put, $"Account/{child}", new { code = "1010", name = "Main till", accountTypeId = typeId, parentId = parent });
        Assert.Equal("Main till", renamed.Value().GetProperty("name").GetString());
        // After the rename only the child's name contains "till", so the count is 1.
        Assert.Equal(1, (await api.Get($"Account/GetList?filter=till")).Value().GetProperty("totalCount").GetInt32());

        await api.Journal("2026-01-01", "J1", child, other, 100);
        await api.Journal("2026-01-02", "J2", other, parent, 30);
        // The expected 70 is the child's 100 plus the parent's own −30, so the parent's balance
        // covers its subtree.
        Assert.Equal(70m, await api.Balance(parent));
        // An unknown account gives a result with isSuccess false, not an HTTP error.
        Assert.False((await api.Get($"Account/GetAccountBalance?id={Guid.NewGuid()}")).GetProperty("isSuccess").GetBoolean());

        // An unknown parent identifier is refused before anything is created.
        Assert.Equal("GeneralLedger:UnknownParent", (await api.Get($"Account/GetOrCreateByIdentifier?identifier=patient-7&parentIdentifier=nobody")).ErrorCode());
        var first = (await api.Get($"Account/GetOrCreateByIdentifier?identifier=patient-7")).Value();
        Assert.Equal("patient-7", first.GetProperty("name").GetString());
        // The second call finds the account made by the first, so the same id comes back and the
        // new name is not applied.
        Assert.Equal(first.GetProperty("id").GetGuid(), (await api.Get($"Account/GetOrCreateByIdentifier?identifier=patient-7&name=Other")).Id());
    }

    [Fact]
    public async Task Chart_and_hierarchy_share_the_accounts_and_refuse_bad_moves()
    {
        using var api = new GeneralLedgerApi();
        var root = await api.Account("1000");
        var typeId = (await api.Get($"Account/{root}")).Value().GetProperty("accountTypeId").GetInt32();
        var node = (await api.Post("AccountHierarchy", new { code = "1100", name = "Bank", accountTypeId = typeId, parentId = root })).Id();
        var leaf = (await api.Post("ChartOfAccount", new { code = "1110", name = "Current", accountTypeId = typeId, parentId = node })).Id();
        // Accounts made through three different endpoints are all listed by ChartOfAccount, since
        // they share one set of accounts.
        Assert.Equal(3, (await api.Get("ChartOfAccount/GetList")).Value().GetProperty("totalCount").GetInt32());

        var tree = (await api.Get("AccountHierarchy/GetTree")).Value().GetProperty("roots");
        Assert.Equal("1110", tree[0].GetProperty("children")[0].GetProperty("children")[0].GetProperty("code").GetString());
        // Moving the root under its own grandchild is refused.
        Assert.Equal("GeneralLedger:ParentUnderItself", (await api.Send(HttpMethod.Put, $"AccountHierarchy/{root}", new { name = "Assets", parentId = leaf })).ErrorCode());
        // A node with a child cannot be deleted. After its leaf is removed, the same delete
        // succeeds.
        Assert.Equal("GeneralLedger:AccountInUse", (await api.Send(HttpMethod.Delete, $"AccountHierarchy/{node}")).ErrorCode());
        await api.Send(HttpMethod.Delete, $"ChartOfAccount/{leaf}");
        (await api.Send(HttpMethod.Delete, $"AccountHierarchy/{node}")).Value();
    }

    [Fact]
    public async Task Roles_and_revenue_components_are_assigned_to_accounts()
    {
        using var api = new GeneralLedgerApi();
        var cash = await api.Account("1000", role: "Cash");
        var roles = (await api.Get("AccountRole/GetList")).Value();
        Assert.Contains(roles.EnumerateArray(), r => r.GetProperty("role").GetString() == "Cash" && r.GetProperty("accountCode").GetString() == "1000");
        Assert.Equal("GeneralLedger:UnknownAccount", (await api.Post("AccountRole/Assign", new { role = "Bank", accountId = Guid.NewGuid() })).ErrorCode());

        var pharmacy = await api.Account("4000", "Revenue");
        await api.Post("RevenueAccountMap/Save", new { component = "Pharmacy", accountId = cash });
        // Saving the same component twice keeps a single mapping and points it at the latest
        // account. Mapping the non-revenue cash account was accepted, because only the account's
        // existence is checked.
        await api.Post("RevenueAccountMap/Save", new { component = "Pharmacy", accountId = pharmacy });
        var map = (await api.Get("RevenueAccountMap/GetList")).Value();
        Assert.Equal(pharmacy, Assert.Single(map.EnumerateArray()).GetProperty("accountId").GetGuid());
    }
}
