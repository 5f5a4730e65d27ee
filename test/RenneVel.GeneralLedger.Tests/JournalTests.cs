/*
 * Journals, posting by role, reversal, manual journals and the ledger with running balances through HTTP.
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
        var lines = new[] { new { role = "Cash", debit = 50m, credit = 0m, dimension = "ward" }, new { role = "Payables", debit = 0m, credit = 50m, dimension = "ward" } };
        var posted = (await api.Post("api/generalledger/Posting/Post", new { referenceId = "P-1", lines })).Value();
        Assert.Equal(cash, posted[0].GetProperty("accountId").GetGuid());
        Assert.Equal("Posting:AlreadyPosted", (await api.Post("api/generalledger/Posting/Post", new { referenceId = "P-1", lines })).ErrorCode());
        Assert.Equal("Posting:RoleNotAssigned", (await api.Post("api/generalledger/Posting/Post", new { referenceId = "P-2", lines = new[] { new { role = "Bank", debit = 1m } } })).ErrorCode());

        var reversed = (await api.Post("api/generalledger/Posting/Reverse", new { referenceId = "P-1" })).Value();
        var cashReversal = reversed.EnumerateArray().Single(r => r.GetProperty("originalJournalId").GetGuid() == posted[0].GetProperty("id").GetGuid());
        Assert.Equal(50m, cashReversal.GetProperty("credit").GetDecimal());
        Assert.Equal("Posting:NothingToReverse", (await api.Post("api/generalledger/Posting/Reverse", new { referenceId = "P-1" })).ErrorCode());
        Assert.Equal(4, (await api.Get("api/generalledger/Posting/GetByReference?referenceId=P-1")).Value().GetArrayLength());
        Assert.Equal(0m, (await api.Get($"api/generalledger/Account/GetAccountBalance?id={payables}")).Value().GetDecimal());

        var reserved = await api.Post("api/generalledger/Posting/Post", new { referenceId = "OB-BATCH-1", lines });
        Assert.Equal("Posting:ReferenceIdReservedForBatches", reserved.ErrorCode());
        Assert.Equal("This reference is reserved for opening balance batches.", reserved.GetProperty("errors")[0].GetProperty("message").GetString());
        var raw = JsonContent.Create(new { referenceId = "P-3", lines = new[] { new { accountId = cash, debit = 1m } } });
        Assert.Equal(HttpStatusCode.Forbidden, (await api.Client("clerk").PostAsync("api/generalledger/Posting/Post", raw)).StatusCode);
    }

    [Fact]
    public async Task Raw_journals_balance_and_refuse_retrofixes()
    {
        using var api = new GeneralLedgerApi();
        var cash = await api.Account("1000");
        var equity = await api.Account("3000", "Equity");
        JournalLine Entry(Guid account, decimal debit, decimal credit, int type = 1) => new(account, new DateTime(2026, 1, 5), debit, credit, "J-1", type);
        Assert.Equal("GeneralLedger:Unbalanced", (await api.Post("api/generalledger/Journal", new[] { Entry(cash, 10, 0), Entry(equity, 0, 9) })).ErrorCode());
        var id = (await api.Post("api/generalledger/Journal", new[] { Entry(cash, 10, 0), Entry(equity, 0, 10) })).Value()[0].GetProperty("id").GetGuid();
        Assert.Equal(10m, (await api.Get($"api/generalledger/Journal/{id}")).Value().GetProperty("debit").GetDecimal());
        Assert.Equal(1, (await api.Get($"api/generalledger/Journal/GetList?accountId={equity}&referenceId=J-1&startDate=2026-01-01&endDate=2026-01-31")).Value().GetProperty("totalCount").GetInt32());
        Assert.Equal(0, (await api.Get("api/generalledger/Journal/GetList?startDate=2026-02-01")).Value().GetProperty("totalCount").GetInt32());

        var retro = await api.Client().PostAsync("api/generalledger/Journal", JsonContent.Create(new[] { Entry(cash, 1, 0, 4), Entry(equity, 0, 1, 4) }));
        Assert.Equal(HttpStatusCode.Forbidden, retro.StatusCode);
        Assert.Contains("cannot be created directly", await retro.Content.ReadAsStringAsync());
    }

    private record JournalLine(Guid AccountId, DateTime Date, decimal Debit, decimal Credit, string ReferenceId, int TransactionType);

    [Fact]
    public async Task Manual_journals_use_open_leaf_accounts_and_show_in_the_ledger()
    {
        using var api = new GeneralLedgerApi();
        var assets = await api.Account("1000");
        var till = await api.Account("1010", parentId: assets);
        var equity = await api.Account("3000", "Equity");
        object Manual(string date, decimal amount, Guid debitAccount) => new { date, referenceId = $"M-{date}", lines = new[]
            { new { accountId = debitAccount, debit = amount, credit = 0m }, new { accountId = equity, debit = 0m, credit = amount } } };
        Assert.Equal("GeneralLedger:NotPostable", (await api.Post("api/generalledger/ManualJournal/Post", Manual("2026-01-01", 5, assets))).ErrorCode());
        Assert.Equal("GeneralLedger:TwoLinesRequired", (await api.Post("api/generalledger/ManualJournal/Post", new { date = "2026-01-01", referenceId = "M", lines = new[] { new { accountId = till, debit = 0m } } })).ErrorCode());
        (await api.Post("api/generalledger/ManualJournal/Post", Manual("2026-01-01", 5, till))).Value();
        (await api.Post("api/generalledger/ManualJournal/Post", Manual("2026-01-02", 7, till))).Value();
        Assert.Equal(2, (await api.Get("api/generalledger/ManualJournal/GetPostableAccounts")).Value().GetArrayLength());
        Assert.Equal(1, (await api.Get("api/generalledger/ManualJournal/SearchPostableAccounts?filter=0&maxResults=1")).Value().GetArrayLength());

        var ledger = (await api.Get($"api/generalledger/LedgerTransaction/GetList?accountId={till}&startDate=2026-01-02")).Value().GetProperty("items");
        Assert.Equal("1010", ledger[0].GetProperty("accountCode").GetString());
        Assert.Equal(12m, ledger[0].GetProperty("runningBalance").GetDecimal());
    }
}
