/*
 * Expense categories and expenses.
 */
namespace RenneVel.GeneralLedger.Tests;

public class ExpenseTests
{
    [Fact]
    public async Task Expense_categories_are_kept_and_need_a_name()
    {
        using var api = new GeneralLedgerApi();
        var rent = await api.Account("5000", "Expense");
        // Each category points at the expense account that its expenses are debited to.
        var id = (await api.Post("ExpenseCategory", new { name = "Rent", expenseAccountId = rent })).Id();
        (await api.Send(HttpMethod.Put, $"ExpenseCategory/{id}", new { name = "Office rent", expenseAccountId = rent })).Value();
        Assert.Equal("Office rent", (await api.Get("ExpenseCategory/GetList")).Value().GetProperty("items")[0].GetProperty("name").GetString());
        // The request has neither a name nor an account, and NameRequired is the first error code
        // reported.
        Assert.Equal("GeneralLedger:NameRequired", (await api.Post("ExpenseCategory", new { name = "" })).ErrorCode());
        (await api.Send(HttpMethod.Delete, $"ExpenseCategory/{id}")).Value();
        // Get asserts a 2xx status, so a missing record still comes back as a successful HTTP
        // reply whose result is a failure.
        Assert.Equal("GeneralLedger:NotFound", (await api.Get($"ExpenseCategory/{id}")).ErrorCode());
    }

    [Fact]
    public async Task Expenses_move_the_two_balances_until_deleted()
    {
        using var api = new GeneralLedgerApi();
        var (rent, cash, bank) = (await api.Account("5000", "Expense"), await api.Account("1000"), await api.Account("1100"));
        var categoryId = (await api.Post("ExpenseCategory", new { name = "Rent", expenseAccountId = rent })).Id();
        // categoryId and the date are captured, so only the amount and the paying account vary.
        object Expense(decimal amount, Guid paidFromAccountId) => new { date = "2026-03-01", categoryId, amount, paidFromAccountId };
        var id = (await api.Post("Expense", Expense(100, cash))).Id();
        // Debit to the expense account and credit to the paying account: +100 and −100.
        Assert.Equal((100m, -100m), (await api.Balance(rent), await api.Balance(cash)));
        (await api.Send(HttpMethod.Put, $"Expense/{id}", Expense(80, bank))).Value();
        // Editing both the amount and the payer fully undoes the old posting. Cash returns to 0
        // and the new 80 lands on the bank.
        Assert.Equal((80m, 0m, -80m), (await api.Balance(rent), await api.Balance(cash), await api.Balance(bank)));
        Assert.Equal("GeneralLedger:UnknownAccount", (await api.Send(HttpMethod.Put, $"Expense/{id}", Expense(50, Guid.NewGuid()))).ErrorCode());
        // The failed update left the earlier 80 posting in place.
        Assert.Equal(80m, await api.Balance(rent));
        (await api.Send(HttpMethod.Delete, $"Expense/{id}")).Value();
        // Deleting reverses the posting on both accounts.
        Assert.Equal((0m, 0m), (await api.Balance(rent), await api.Balance(bank)));
        Assert.Equal("GeneralLedger:NotFound", (await api.Get($"Expense/{id}")).ErrorCode());
    }
}
