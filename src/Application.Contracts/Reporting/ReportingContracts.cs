/*
 * Accounting reports computed from journal lines: revenue collections, profit and loss, trial
 * balance, balance sheet, insurance receivables aging, bank reconciliation and the account tree.
 */
namespace RenneVel.GeneralLedger.Reporting;

public record AccountTreeNodeDto(Guid Id, string Code, string Name, string AccountType, decimal Balance, List<AccountTreeNodeDto> Children);

public record AccountTreeDto(List<AccountTreeNodeDto> Roots);

public class GetRevenueCollectionsInput : PagedAndSortedResultRequestDto;

public class RevenueCollectionsLineDto;

public class RevenueCollectionsReportDto;

public class GetProfitAndLossInput;

public class ProfitAndLossDto;

public class GetTrialBalanceInput;

public class TrialBalanceDto;

public class GetBalanceSheetInput;

public class BalanceSheetDto;

public class GetArAgingInput;

public class ArAgingReportDto;

public class GetBankReconciliationInput;

public class BankReconciliationReportDto;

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
    Task<ResultDto<AccountTreeDto>> GetAccountTreeAsync();
    Task<IRemoteStreamContent> ExportAccountTreeAsync();
}
