/*
 * Cash and bank accounts and their movements.
 */
namespace RenneVel.GeneralLedger.Tests;

public class CashBankTests
{
    /// <summary>
    /// Creates one Asset-class account type named "Cash", then four CashBank accounts that all
    /// share it: codes 1100, 1200, 1300 and 1400, of kinds Bank, Branch, Wallet and CardClearing.
    /// The ids come back in that order, and each account's code is also used as its name.
    /// </summary>
    private static async Task<(Guid Bank, Guid Branch, Guid Wallet, Guid Clearing)> Accounts(GeneralLedgerApi api)
    {
        var accountTypeId = (await api.Post("AccountType", new { name = "Cash", statementClass = "Asset" })).Value().GetProperty("id").GetInt32();
        async Task<Guid> Create(string code, string kind) => (await api.Post("CashBank", new { code, name = code, kind, accountTypeId })).Id();
        return (await Create("1100", "Bank"), await Create("1200", "Branch"), await Create("1300", "Wallet"), await Create("1400", "CardClearing"));
    }

    [Fact]
    public async Task Accounts_are_listed_by_kind()
    {
        using var api = new GeneralLedgerApi();
        var (_, branch, wallet, _) = await Accounts(api);
        await api.Account("3000", "Equity");
        // The count is 4, not 5, so the equity account 3000, made through the plain Account
        // endpoint, does not appear in the CashBank list.
        Assert.Equal(4, (await api.Get("CashBank/GetList")).Value().GetProperty("totalCount").GetInt32());
        // Assert.Single fails on zero or on several items, so exactly one Branch-kind account must
        // be listed.
        Assert.Equal(branch, Assert.Single((await api.Get("CashBank/GetBranchAccounts")).Value().EnumerateArray()).GetProperty("id").GetGuid());
        Assert.Equal(wallet, Assert.Single((await api.Get("CashBank/GetWalletAccounts")).Value().EnumerateArray()).GetProperty("id").GetGuid());
    }

    [Fact]
    public async Task Movements_move_both_balances()
    {
        using var api = new GeneralLedgerApi();
        var (bank, branch, wallet, clearing) = await Accounts(api);
        var (equity, fees) = (await api.Account("3000", "Equity"), await api.Account("5000", "Expense", role: "CardFees"));
        // Every movement carries the same date and a fee of 3, whatever the endpoint.
        object Move(Guid fromAccountId, Guid toAccountId, decimal amount) => new { fromAccountId, toAccountId, amount, date = "2026-01-05", fee = 3m };
        (await api.Post("CashBank/Fund", Move(equity, branch, 500))).Value();
        (await api.Post("CashBank/DepositFromBranch", Move(branch, bank, 300))).Value();
        (await api.Post("CashBank/CashOutWallet", Move(wallet, bank, 50))).Value();
        (await api.Post("CashBank/SettleCardBatch", Move(clearing, bank, 100))).Value();
        // Branch: funded 500, then 300 deposited, leaving 200. Bank: 300 + 50 + 100 − 3 = 447.
        // Each request sends fee = 3, yet fees holds only 3, so the fee is taken from the bank
        // once and booked to the CardFees account. Wallet and clearing go negative because they
        // were never funded.
        Assert.Equal((200m, 447m, -50m, -100m, 3m), (await api.Balance(branch), await api.Balance(bank), await api.Balance(wallet), await api.Balance(clearing), await api.Balance(fees)));
        // A random source id is refused with UnknownAccount instead of being posted.
        Assert.Equal("GeneralLedger:UnknownAccount", (await api.Post("CashBank/Fund", Move(Guid.NewGuid(), bank, 1))).ErrorCode());
    }
}
