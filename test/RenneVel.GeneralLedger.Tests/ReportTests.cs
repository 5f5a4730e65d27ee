/*
 * Accounting reports.
 */
namespace RenneVel.GeneralLedger.Tests;

public class ReportTests
{
    private const string Url = "AccountingReport";

    [Fact]
    public async Task Statements_agree_with_the_postings()
    {
        using var api = new GeneralLedgerApi();
        var (bank, loan, capital) = (await api.Account("1000"), await api.Account("2000", "Liability"), await api.Account("3000", "Equity"));
        var (fees, salaries) = (await api.Account("4000", "Revenue"), await api.Account("5000", "Expense"));
        await api.Journal("2026-01-02", "J1", bank, capital, 1000);
        await api.Journal("2026-01-03", "J2", bank, loan, 500);
        await api.Journal("2026-02-04", "J3", bank, fees, 300);
        // Bank ends at 1000 + 500 + 300 − 120 = 1680.
        await api.Journal("2026-02-05", "J4", salaries, bank, 120);
        // Links the Consultation revenue component to the fees account. The collections report is
        // grouped by this mapping.
        await api.Post("RevenueAccountMap/Save", new { component = "Consultation", accountId = fees });

        // February only: revenue 300 − salaries 120 = 180.
        Assert.Equal(180m, (await api.Get($"{Url}/GetProfitAndLoss?startDate=2026-02-01&endDate=2026-02-28")).Value().GetProperty("netProfit").GetDecimal());
        Assert.Equal("GeneralLedger:DateRange", (await api.Get($"{Url}/GetProfitAndLoss?startDate=2026-02-01&endDate=2026-01-01")).ErrorCode());
        // At the end of January the credits are capital 1000 plus loan 500.
        Assert.Equal(1500m, (await api.Get($"{Url}/GetTrialBalance?asOf=2026-01-31")).Value().GetProperty("totalCredit").GetDecimal());
        var sheet = (await api.Get($"{Url}/GetBalanceSheet?asOf=2026-12-31")).Value();
        // Assets are 1680. Equity is capital 1000 plus the profit of 180, so profit is rolled into
        // equity on the balance sheet.
        Assert.Equal((1680m, 1180m), (sheet.GetProperty("totalAssets").GetDecimal(), sheet.GetProperty("totalEquity").GetDecimal()));

        var collections = (await api.Get($"{Url}/GetRevenueCollectionsReport?startDate=2026-02-01")).Value();
        Assert.Equal("Consultation", collections.GetProperty("totals")[0].GetProperty("component").GetString());
        var export = await api.Client().GetStringAsync($"{Url}/ExportRevenueCollections?startDate=2026-02-01");
        // The first data row gives date, code, name (the code again), component, reference, an
        // empty field and the amount, written as 300.0.
        Assert.Equal("2026-02-04,4000,4000,Consultation,J3,,300.0", export.Split('\n')[1]);

        var reconciliation = (await api.Get($"{Url}/GetBankReconciliation?accountId={bank}&startDate=2026-02-01&asOf=2026-02-28&statementBalance=1700")).Value();
        // Book balance 1680 against a statement balance of 1700 gives a difference of 20. The
        // lines are the two February bank movements, J3 and J4.
        Assert.Equal(20m, reconciliation.GetProperty("difference").GetDecimal());
        Assert.Equal(2, reconciliation.GetProperty("lines").GetArrayLength());
        // The third root is the capital account, whose credit balance shows as −1000.
        Assert.Equal(-1000m, (await api.Get($"{Url}/GetAccountTree")).Value().GetProperty("roots")[2].GetProperty("balance").GetDecimal());
    }

    [Fact]
    public async Task Insurance_receivables_age_by_their_debits()
    {
        using var api = new GeneralLedgerApi();
        var insurers = await api.Account("1200", role: "InsuranceReceivables");
        // Postings go to the child 1210. The aging report still finds them under the parent that
        // holds the role.
        var insurer = await api.Account("1210", parentId: insurers);
        var fees = await api.Account("4000", "Revenue");
        await api.Journal("2026-01-01", "C1", insurer, fees, 400);
        await api.Journal("2026-03-20", "C2", insurer, fees, 100);
        // The 150 payment is a credit to the insurer.
        await api.Journal("2026-03-25", "P1", fees, insurer, 150);

        var aging = (await api.Get($"{Url}/GetInsuranceArAging?asOf=2026-03-31")).Value();
        // The 100 debit of March 20 is 11 days old on March 31.
        Assert.Equal(100m, aging.GetProperty("lines")[0].GetProperty("days0To30").GetDecimal());
        // The January 1 debit is 89 days old. 400 − 150 = 250 shows the payment was taken from the
        // oldest debit.
        Assert.Equal(250m, aging.GetProperty("totals").GetProperty("days61To90").GetDecimal());
    }
}
