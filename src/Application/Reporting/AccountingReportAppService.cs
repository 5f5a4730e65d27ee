/*
 * Accounting reports and their CSV exports, from journal lines and statement classes.
 */
using RenneVel.GeneralLedger.Account;
using RenneVel.GeneralLedger.AccountType;

namespace RenneVel.GeneralLedger.Reporting;

/// <summary>
/// Each report reads journal lines, sums them per account in memory, and shapes the result by the
/// statement class of the account's type. The account tree is handed to the injected hierarchy
/// service. The date check in Checked runs after a report has been built, so a reversed range still
/// runs every query before its value is set aside.
/// </summary>
public class AccountingReportAppService(IServiceProvider services, IAccountHierarchyAppService hierarchy)
    : GeneralLedgerAppService(services), IAccountingReportAppService, ITransientDependency
{
    private readonly IAccountHierarchyAppService Hierarchy = hierarchy;

    /// <summary>
    /// Start and end bounds are optional and inclusive, and a null bound leaves that side open.
    /// Lines are loaded and then grouped in memory into Debit − Credit per account, so a debit of
    /// 100 and a credit of 30 give 70. Only accounts with at least one line in range are returned,
    /// in Code order. An account whose AccountTypeId has no type row makes the classes indexer
    /// throw.
    /// </summary>
    private async Task<List<(LedgerAccount Account, StatementClassEnum Class, decimal Balance)>> BalancesAsync(DateTime? from, DateTime? to)
    {
        var sums = (await Db.JournalLines.Where(l => (from == null || l.Date >= from) && (to == null || l.Date <= to)).ToListAsync())
            .GroupBy(l => l.AccountId).ToDictionary(g => g.Key, g => g.Sum(l => l.Debit - l.Credit));
        var classes = await Db.AccountTypes.ToDictionaryAsync(t => t.Id, t => t.StatementClass);
        return (await Db.Accounts.OrderBy(a => a.Code).ToListAsync()).Where(a => sums.ContainsKey(a.Id))
            .Select(a => (a, classes[a.AccountTypeId], sums[a.Id])).ToList();
    }

    /// <summary>
    /// Keeps one statement class and multiplies by sign so that credit-side sections read positive.
    /// For example, a revenue balance of −500 with sign −1 becomes 500.
    /// </summary>
    private static List<ReportLineDto> Lines(IEnumerable<(LedgerAccount Account, StatementClassEnum Class, decimal Balance)> balances, StatementClassEnum type, int sign)
        => balances.Where(b => b.Class == type).Select(b => new ReportLineDto(b.Account.Code, b.Account.Name, sign * b.Balance)).ToList();

    /// <summary>
    /// A lifted comparison with null on either side is false, so a range with an open end always
    /// passes. Only two set dates with start after end fail.
    /// </summary>
    private ResultDto<T> Checked<T>(DateTime? start, DateTime? end, T value) => start > end ? Fail<T>("GeneralLedger:DateRange") : Ok(value);

    /// <summary>
    /// Only accounts whose type is in the Revenue class count. Each line becomes one row valued
    /// Credit − Debit, so a credit of 200 reads 200 and a debit reads negative. An account with no
    /// mapping looks up an empty group, so its Component is null. OrderBy is stable, so lines on
    /// the same date keep the order in which they were loaded.
    /// </summary>
    private async Task<List<RevenueCollectionsLineDto>> CollectionsAsync(GetRevenueCollectionsInput input)
    {
        var revenueTypes = await Db.AccountTypes.Where(t => t.StatementClass == StatementClassEnum.Revenue).Select(t => t.Id).ToListAsync();
        var accounts = await Db.Accounts.Where(a => revenueTypes.Contains(a.AccountTypeId)).ToDictionaryAsync(a => a.Id);
        var components = (await Db.RevenueAccountMaps.ToListAsync()).ToLookup(m => m.AccountId, m => m.Component);
        var ids = accounts.Keys.ToList();
        return (await Db.JournalLines.Where(l => ids.Contains(l.AccountId) && (input.StartDate == null || l.Date >= input.StartDate)
                && (input.EndDate == null || l.Date <= input.EndDate)).ToListAsync()).OrderBy(l => l.Date)
            .Select(l => new RevenueCollectionsLineDto(l.Date, accounts[l.AccountId].Code, accounts[l.AccountId].Name, components[l.AccountId].FirstOrDefault(),
                l.ReferenceId, l.Description, l.Credit - l.Debit)).ToList();
    }

    /// <summary>
    /// The whole matching list is built in memory and only then handed to Page with the input.
    /// </summary>
    public async Task<ResultDto<PagedResultDto<RevenueCollectionsLineDto>>> GetRevenueCollectionsAsync(GetRevenueCollectionsInput input)
        => Checked(input.StartDate, input.EndDate, Page(await CollectionsAsync(input), input));

    public async Task<ResultDto<RevenueCollectionsReportDto>> GetRevenueCollectionsReportAsync(GetRevenueCollectionsInput input)
    {
        // Rows are grouped by component, code and name, so unmapped accounts still get their own
        // total under a null component. For example, rows of 200 and −50 on one account give 150.
        // The grand total is the sum of these group totals.
        var totals = (await CollectionsAsync(input)).GroupBy(l => (l.Component, l.AccountCode, l.AccountName))
            .Select(g => new RevenueCollectionsTotalDto(g.Key.Component, g.Key.AccountCode, g.Key.AccountName, g.Sum(l => l.Amount))).ToList();
        return Checked(input.StartDate, input.EndDate, new RevenueCollectionsReportDto(totals, totals.Sum(t => t.Amount)));
    }

    /// <summary>
    /// The date range is not checked here. A reversed range matches no line, so only the header is
    /// passed with an empty set of rows. Dates are written as yyyy-MM-dd.
    /// </summary>
    public async Task<IRemoteStreamContent> ExportRevenueCollectionsAsync(GetRevenueCollectionsInput input)
        => Csv("revenue-collections.csv", "date,account code,account name,component,reference,description,amount", (await CollectionsAsync(input))
            .Select(l => string.Join(',', l.Date.ToString("yyyy-MM-dd"), l.AccountCode, l.AccountName, l.Component, l.ReferenceId, l.Description, l.Amount)));

    /// <summary>
    /// Revenue balances are negated and expense balances kept, and net profit is revenue minus
    /// expenses. For example, a revenue balance of −1000 and an expense balance of 400 give 1000,
    /// 400 and a net profit of 600.
    /// </summary>
    public async Task<ResultDto<ProfitAndLossDto>> GetProfitAndLossAsync(GetProfitAndLossInput input)
    {
        var balances = await BalancesAsync(input.StartDate, input.EndDate);
        var revenue = Lines(balances, StatementClassEnum.Revenue, -1);
        var expenses = Lines(balances, StatementClassEnum.Expense, 1);
        return Checked(input.StartDate, input.EndDate, new ProfitAndLossDto(revenue, expenses, revenue.Sum(l => l.Amount), expenses.Sum(l => l.Amount),
            revenue.Sum(l => l.Amount) - expenses.Sum(l => l.Amount)));
    }

    public async Task<IRemoteStreamContent> ExportProfitAndLossAsync(GetProfitAndLossInput input)
    {
        var report = (await GetProfitAndLossAsync(input)).Value;
        // When the result carries no value, null is passed as the rows. Otherwise revenue rows
        // come first, then expense rows, then one net profit line.
        return Csv("profit-and-loss.csv", "section,code,name,amount", report == null ? null : report.Revenue.Select(l => $"Revenue,{l.Code},{l.Name},{l.Amount}")
            .Concat(report.Expenses.Select(l => $"Expense,{l.Code},{l.Name},{l.Amount}")).Append($"Net profit,,,{report.NetProfit}"));
    }

    public async Task<ResultDto<TrialBalanceDto>> GetTrialBalanceAsync(GetTrialBalanceInput input)
    {
        // Every line up to AsOf counts, with no start date, and accounts at zero are left out. A
        // positive balance fills Debit and a negative one fills Credit as its magnitude, so −250
        // gives debit 0 and credit 250.
        var lines = (await BalancesAsync(null, input.AsOf)).Where(b => b.Balance != 0)
            .Select(b => new TrialBalanceLineDto(b.Account.Code, b.Account.Name, Math.Max(b.Balance, 0), Math.Max(-b.Balance, 0))).ToList();
        return Ok(new TrialBalanceDto(lines, lines.Sum(l => l.Debit), lines.Sum(l => l.Credit)));
    }

    public async Task<IRemoteStreamContent> ExportTrialBalanceAsync(GetTrialBalanceInput input)
    {
        // GetTrialBalanceAsync always returns Ok, so Value is set here.
        var report = (await GetTrialBalanceAsync(input)).Value!;
        return Csv("trial-balance.csv", "code,name,debit,credit", report.Lines.Select(l => $"{l.Code},{l.Name},{l.Debit},{l.Credit}")
            .Append($"Total,,{report.TotalDebit},{report.TotalCredit}"));
    }

    public async Task<ResultDto<BalanceSheetDto>> GetBalanceSheetAsync(GetBalanceSheetInput input)
    {
        var balances = await BalancesAsync(null, input.AsOf);
        // Assets keep their sign, while liabilities and equity are negated so that credit balances
        // read positive.
        var (assets, liabilities, equity) = (Lines(balances, StatementClassEnum.Asset, 1), Lines(balances, StatementClassEnum.Liability, -1), Lines(balances, StatementClassEnum.Equity, -1));
        // Revenue and expense balances up to AsOf are summed and negated into profit to date. For
        // example, revenue −1000 and expense 400 sum to −600, giving 600, which is added into the
        // equity total.
        var profit = -balances.Where(b => b.Class is StatementClassEnum.Revenue or StatementClassEnum.Expense).Sum(b => b.Balance);
        return Ok(new BalanceSheetDto(assets, liabilities, equity, profit, assets.Sum(l => l.Amount), liabilities.Sum(l => l.Amount), equity.Sum(l => l.Amount) + profit));
    }

    public async Task<IRemoteStreamContent> ExportBalanceSheetAsync(GetBalanceSheetInput input)
    {
        // GetBalanceSheetAsync always returns Ok, so Value is set. Profit to date is written as an
        // extra Equity row with a blank code.
        var report = (await GetBalanceSheetAsync(input)).Value!;
        return Csv("balance-sheet.csv", "section,code,name,amount", report.Assets.Select(l => $"Asset,{l.Code},{l.Name},{l.Amount}")
            .Concat(report.Liabilities.Select(l => $"Liability,{l.Code},{l.Name},{l.Amount}")).Concat(report.Equity.Select(l => $"Equity,{l.Code},{l.Name},{l.Amount}"))
            .Append($"Equity,,Profit to date,{report.ProfitToDate}"));
    }

    public async Task<ResultDto<ArAgingReportDto>> GetInsuranceArAgingAsync(GetArAgingInput input)
    {
        // A missing AsOf falls back to today's local date. Bucket indexes 0 to 3 fill the 0–30,
        // 31–60, 61–90 and over-90-day columns, which needs at least four buckets, while Total
        // sums every bucket.
        var lines = (await InsuranceAgingAsync(input.AsOf ?? DateTime.Today))
            .Select(a => new ArAgingLineDto(a.Account.Code, a.Account.Name, a.Buckets[0], a.Buckets[1], a.Buckets[2], a.Buckets[3], a.Buckets.Sum())).ToList();
        return Ok(new ArAgingReportDto(lines, new ArAgingLineDto("", "Total", lines.Sum(l => l.Days0To30), lines.Sum(l => l.Days31To60),
            lines.Sum(l => l.Days61To90), lines.Sum(l => l.Over90Days), lines.Sum(l => l.Total))));
    }

    public async Task<ResultDto<BankReconciliationReportDto>> GetBankReconciliationAsync(GetBankReconciliationInput input)
    {
        // An unknown account fails before any balance or line query runs.
        if (await Db.Accounts.FindAsync(input.AccountId) == null) return Fail<BankReconciliationReportDto>("GeneralLedger:UnknownAccount");
        var book = await BalanceAsync([input.AccountId], input.AsOf);
        var lines = (await Db.JournalLines.Where(l => l.AccountId == input.AccountId && (input.StartDate == null || l.Date >= input.StartDate) && l.Date <= input.AsOf)
            .ToListAsync()).OrderBy(l => l.Date).Select(l => l.ToDto()).ToList();
        // The difference is statement balance minus book balance, so a statement of 1200 against a
        // book of 1000 gives 200. Lines run from the optional StartDate through AsOf inclusive, in
        // date order.
        return Checked(input.StartDate, input.AsOf, new BankReconciliationReportDto(book, input.StatementBalance, input.StatementBalance - book, lines));
    }

    public Task<ResultDto<AccountTreeDto>> GetAccountTreeAsync() => Hierarchy.GetTreeAsync();

    public async Task<IRemoteStreamContent> ExportAccountTreeAsync()
    {
        // Walks the tree depth-first, writing each node's row before the rows of its children. For
        // example, 1000 → 1100 → 1110 yields levels 0, 1 and 2 in that order.
        IEnumerable<string> Rows(AccountTreeNodeDto node, int level)
            => node.Children.SelectMany(c => Rows(c, level + 1)).Prepend($"{level},{node.Code},{node.Name},{node.AccountType},{node.Balance}");
        // Every root starts at level 0, and the roots keep the order in which the tree lists them.
        return Csv("account-tree.csv", "level,code,name,account type,balance", (await GetAccountTreeAsync()).Value!.Roots.SelectMany(r => Rows(r, 0)));
    }
}
