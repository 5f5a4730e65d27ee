/*
 * Journals, posting, manual journals, the ledger and opening balances.
 */
using System.Net;
using System.Net.Http.Json;

namespace RenneVel.GeneralLedger.Tests;

public class JournalTests
{
    [Fact]
    public async Task Postings_resolve_roles_and_reverse_once()
    {
        using var api = new GeneralLedgerApi();
        var cash = await api.Account("1000", role: "Cash");
        var payables = await api.Account("2000", "Liability", role: "Payables");
        // The lines name roles, not accounts. The server resolves each role to its assigned
        // account.
        var lines = new[] { new { role = "Cash", debit = 50m, credit = 0m }, new { role = "Payables", debit = 0m, credit = 50m } };
        var posted = (await api.Post("Posting/Post", new { referenceId = "P-1", lines })).Value();
        Assert.Equal(cash, posted[0].GetProperty("accountId").GetGuid());
        // A reference id can be posted only once.
        Assert.Equal("Posting:AlreadyPosted", (await api.Post("Posting/Post", new { referenceId = "P-1", lines })).ErrorCode());
        // No account holds the Bank role.
        Assert.Equal("Posting:RoleNotAssigned", (await api.Post("Posting/Post", new { referenceId = "P-2", lines = new[] { new { role = "Bank" } } })).ErrorCode());

        var reversed = (await api.Post("Posting/Reverse", new { referenceId = "P-1" })).Value();
        // Each reversal entry links back to the journal it undoes.
        Assert.Contains(reversed.EnumerateArray(), r => r.GetProperty("originalJournalId").GetGuid() == posted[0].GetProperty("id").GetGuid());
        Assert.Equal("Posting:NothingToReverse", (await api.Post("Posting/Reverse", new { referenceId = "P-1" })).ErrorCode());
        // Two original lines plus two reversal lines share the reference.
        Assert.Equal(4, (await api.Get("Posting/GetByReference?referenceId=P-1")).Value().GetArrayLength());
        // After reversal the payables credit nets to 0.
        Assert.Equal(0m, await api.Balance(payables));

        // References used for batches, here OB-BATCH-1, are refused for ordinary postings.
        Assert.Equal("Posting:ReferenceIdReservedForBatches", (await api.Post("Posting/Post", new { referenceId = "OB-BATCH-1", lines })).ErrorCode());
        // Built by hand because Send would fail the test on the expected non-2xx status.
        var raw = JsonContent.Create(new { referenceId = "P-3", lines = new[] { new { accountId = cash, debit = 1m } } });
        // The non-admin user is refused at HTTP level (403) rather than through a result envelope.
        Assert.Equal(HttpStatusCode.Forbidden, (await api.Client("clerk").PostAsync("Posting/Post", raw)).StatusCode);
    }

    [Fact]
    public async Task Raw_journals_balance_and_refuse_retrofixes()
    {
        using var api = new GeneralLedgerApi();
        var (cash, equity) = (await api.Account("1000"), await api.Account("3000", "Equity"));
        // Every line shares reference J-1. transactionType defaults to 1.
        object Entry(Guid account, decimal debit, decimal credit, int type = 1) => new { accountId = account, date = "2026-01-05", debit, credit, referenceId = "J-1", transactionType = type };
        // Debit 10 against credit 9 is rejected.
        Assert.Equal("GeneralLedger:Unbalanced", (await api.Post("Journal", new[] { Entry(cash, 10, 0), Entry(equity, 0, 9) })).ErrorCode());
        var id = (await api.Post("Journal", new[] { Entry(cash, 10, 0), Entry(equity, 0, 10) })).Value()[0].GetProperty("id").GetGuid();
        Assert.Equal(10m, (await api.Get($"Journal/{id}")).Value().GetProperty("debit").GetDecimal());
        // Filtering by the equity account leaves only its credit line.
        Assert.Equal(1, (await api.Get($"Journal/GetList?accountId={equity}&referenceId=J-1&startDate=2026-01-01")).Value().GetProperty("totalCount").GetInt32());

        // Journals of transaction type 4 are refused with 403 and an explanatory message.
        var retro = await api.Client().PostAsync("Journal", JsonContent.Create(new[] { Entry(cash, 1, 0, 4), Entry(equity, 0, 1, 4) }));
        Assert.Equal(HttpStatusCode.Forbidden, retro.StatusCode);
        Assert.Contains("cannot be created directly", await retro.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task Manual_journals_use_open_leaf_accounts_and_show_in_the_ledger()
    {
        using var api = new GeneralLedgerApi();
        var assets = await api.Account("1000");
        var till = await api.Account("1010", parentId: assets);
        var equity = await api.Account("3000", "Equity");
        object Manual(string date, decimal amount, Guid debitAccount) => new { date, referenceId = $"M-{date}", lines = new[]
            { new { accountId = debitAccount, debit = amount, credit = 0m }, new { accountId = equity, debit = 0m, credit = amount } } };
        // assets has the child till, so it is not a leaf and cannot be posted to.
        Assert.Equal("GeneralLedger:NotPostable", (await api.Post("ManualJournal/Post", Manual("2026-01-01", 5, assets))).ErrorCode());
        // A single line is refused before any amount is checked.
        Assert.Equal("GeneralLedger:TwoLinesRequired", (await api.Post("ManualJournal/Post", new { date = "2026-01-01", referenceId = "M", lines = new[] { new { accountId = till } } })).ErrorCode());
        (await api.Post("ManualJournal/Post", Manual("2026-01-01", 5, till))).Value();
        (await api.Post("ManualJournal/Post", Manual("2026-01-02", 7, till))).Value();
        // The postable accounts are the leaves till and equity. The parent assets is excluded.
        Assert.Equal(2, (await api.Get("ManualJournal/GetPostableAccounts")).Value().GetArrayLength());
        // maxResults caps the matches at 1.
        Assert.Equal(1, (await api.Get("ManualJournal/SearchPostableAccounts?filter=0&maxResults=1")).Value().GetArrayLength());

        // Only the entry from 2026-01-02 falls in range.
        var ledger = (await api.Get($"LedgerTransaction/GetList?accountId={till}&startDate=2026-01-02")).Value().GetProperty("items");
        Assert.Equal("1010", ledger[0].GetProperty("accountCode").GetString());
        // The running balance still counts the earlier 5: 5 + 7 = 12.
        Assert.Equal(12m, ledger[0].GetProperty("runningBalance").GetDecimal());
    }

    [Fact]
    public async Task Opening_balances_are_read_by_code_and_posted_against_equity()
    {
        using var api = new GeneralLedgerApi();
        // The equity account takes the OpeningBalanceEquity role, which the posting is balanced
        // against.
        var (cash, equity) = (await api.Account("1000"), await api.Account("3000", "Equity", "OpeningBalanceEquity"));
        await api.Account("2000", "Liability");
        // Code 9999 matches no account. It still comes back as a line, with no name.
        var lines = (await api.Post("OpeningBalance/ParseFile", GeneralLedgerApi.Csv("code,debit,credit\n1000,500,\n2000,0,200\n9999,1,0"))).Value();
        // Names equal the codes because the helper names accounts by code. The unknown line's
        // missing name joins as an empty string, leaving the trailing space.
        Assert.Equal("1000 2000 ", string.Join(' ', lines.EnumerateArray().Select(l => l.GetProperty("accountName").GetString())));
        var posted = (await api.Post("OpeningBalance/Post", new { date = "2026-01-01", lines = lines.EnumerateArray().Take(2) })).Value();
        // The lines debit 500 and credit 200, so 300 is credited to equity to balance. Total
        // credit is 200 + 300 = 500, and equity shows −300 since credit balances are negative.
        Assert.Equal((500m, 500m, -300m), (posted.GetProperty("totalCredit").GetDecimal(), await api.Balance(cash), await api.Balance(equity)));
        // An empty line list is refused with NoLines.
        Assert.Equal("GeneralLedger:NoLines", (await api.Post("OpeningBalance/Post", new { lines = Array.Empty<object>() })).ErrorCode());
    }
}
