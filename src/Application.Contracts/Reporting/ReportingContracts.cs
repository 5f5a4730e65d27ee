/*
 * Accounting reports computed from journal lines.
 */
namespace RenneVel.GeneralLedger.Reporting;

/// <summary>
/// Recursive node. In GetTreeAsync, Balance is the account's own debit minus credit plus its
/// children's balances, and AccountType is the type name, or "" when the type is not found.
/// </summary>
public record AccountTreeNodeDto(Guid Id, string Code, string Name, string AccountType, decimal Balance, List<AccountTreeNodeDto> Children);

/// <summary>
/// Roots are the accounts whose ParentId is null.
/// </summary>
public record AccountTreeDto(List<AccountTreeNodeDto> Roots);

/// <summary>
/// Paged and sorted, with an optional date range; the same input drives the line list, the totals
/// report and the export.
/// </summary>
public class GetRevenueCollectionsInput : PagedAndSortedResultRequestDto
{
    public DateTime? StartDate { get; set; }
    public DateTime? EndDate { get; set; }
}

/// <summary>
/// One collected amount per line. Component may be null.
/// </summary>
public record RevenueCollectionsLineDto(DateTime Date, string AccountCode, string AccountName, string? Component, string ReferenceId, string? Description, decimal Amount);

/// <summary>
/// Totals are grouped by component and account.
/// </summary>
public record RevenueCollectionsTotalDto(string? Component, string AccountCode, string AccountName, decimal Amount);

/// <summary>
/// GrandTotal sits beside the per-component totals.
/// </summary>
public record RevenueCollectionsReportDto(List<RevenueCollectionsTotalDto> Totals, decimal GrandTotal);

/// <summary>
/// Not paged: the profit and loss covers the whole optional date range in one result.
/// </summary>
public class GetProfitAndLossInput
{
    public DateTime? StartDate { get; set; }
    public DateTime? EndDate { get; set; }
}

public record ReportLineDto(string Code, string Name, decimal Amount);

/// <summary>
/// Revenue and expense lines come with their totals and NetProfit.
/// </summary>
public record ProfitAndLossDto(List<ReportLineDto> Revenue, List<ReportLineDto> Expenses, decimal TotalRevenue, decimal TotalExpenses, decimal NetProfit);

/// <summary>
/// AsOf is nullable, so the trial balance can be requested without a date.
/// </summary>
public class GetTrialBalanceInput
{
    public DateTime? AsOf { get; set; }
}

/// <summary>
/// Each account line shows a debit column and a credit column.
/// </summary>
public record TrialBalanceLineDto(string Code, string Name, decimal Debit, decimal Credit);

/// <summary>
/// Column totals sit beside the lines.
/// </summary>
public record TrialBalanceDto(List<TrialBalanceLineDto> Lines, decimal TotalDebit, decimal TotalCredit);

/// <summary>
/// Inherits AsOf and adds nothing.
/// </summary>
public class GetBalanceSheetInput : GetTrialBalanceInput;

/// <summary>
/// Asset, liability and equity lines with their totals, plus ProfitToDate as a separate figure
/// beside equity.
/// </summary>
public record BalanceSheetDto(List<ReportLineDto> Assets, List<ReportLineDto> Liabilities, List<ReportLineDto> Equity, decimal ProfitToDate,
    decimal TotalAssets, decimal TotalLiabilities, decimal TotalEquity);

/// <summary>
/// Inherits AsOf and adds nothing.
/// </summary>
public class GetArAgingInput : GetTrialBalanceInput;

/// <summary>
/// Four age buckets (0–30, 31–60, 61–90 and over 90 days) plus a Total per account.
/// </summary>
public record ArAgingLineDto(string Code, string Name, decimal Days0To30, decimal Days31To60, decimal Days61To90, decimal Over90Days, decimal Total);

/// <summary>
/// Totals reuse the line shape, so the summary row has the same bucket columns.
/// </summary>
public record ArAgingReportDto(List<ArAgingLineDto> Lines, ArAgingLineDto Totals);

/// <summary>
/// Unlike the other report inputs, AccountId and AsOf are not nullable, so both always carry a
/// value. StartDate alone is optional.
/// </summary>
public class GetBankReconciliationInput
{
    public Guid AccountId { get; set; }
    public DateTime? StartDate { get; set; }
    public DateTime AsOf { get; set; }
    /// <summary>
    /// The balance from the bank statement, supplied by the caller to be compared with the books.
    /// </summary>
    public decimal StatementBalance { get; set; }
}

/// <summary>
/// Book balance, statement balance, their difference and the journal lines that make up the report.
/// </summary>
public record BankReconciliationReportDto(decimal BookBalance, decimal StatementBalance, decimal Difference, List<Journal.JournalDto> Lines);

/// <summary>
/// Most reports come in pairs: a Get that returns a ResultDto and an Export that returns a stream.
/// </summary>
public interface IAccountingReportAppService
{
    Task<ResultDto<PagedResultDto<RevenueCollectionsLineDto>>> GetRevenueCollectionsAsync(GetRevenueCollectionsInput input);
    Task<ResultDto<RevenueCollectionsReportDto>> GetRevenueCollectionsReportAsync(GetRevenueCollectionsInput input);
    Task<IRemoteStreamContent> ExportRevenueCollectionsAsync(GetRevenueCollectionsInput input);
    Task<ResultDto<ProfitAndLossDto>> GetProfitAndLossAsync(GetProfitAndLossInput input);
    Task<IRemoteStreamContent> ExportProfitAndLossAsync(GetProfitAndLossInput input);
    Task<ResultDto<TrialBalanceDto>> GetTrialBalanceAsync(GetTrialBalanceInput input);
    Task<IRemoteStreamContent> ExportTrialBalanceAsync(GetTrialBalanceInput input);
    Task<ResultDto<BalanceSheetDto>> GetBalanceSheetAsync(GetBalanceSheetInput input);
    Task<IRemoteStreamContent> ExportBalanceSheetAsync(GetBalanceSheetInput input);
    Task<ResultDto<ArAgingReportDto>> GetInsuranceArAgingAsync(GetArAgingInput input);
    Task<ResultDto<BankReconciliationReportDto>> GetBankReconciliationAsync(GetBankReconciliationInput input);
    /// <summary>
    /// Returns the same AccountTreeDto shape as the hierarchy service's GetTreeAsync.
    /// </summary>
    Task<ResultDto<AccountTreeDto>> GetAccountTreeAsync();
    Task<IRemoteStreamContent> ExportAccountTreeAsync();
}
