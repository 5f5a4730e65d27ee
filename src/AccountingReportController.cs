/*
 * Publishes the ledger's reports and their file exports, passing each query object to
 * IAccountingReportAppService and returning what it produces. Most reports come in pairs: a Get
 * action returns a ResultDto for display, and an Export action takes the same input type and
 * returns IRemoteStreamContent, which ABP writes out as a file stream. The class-level Authorize
 * names no policy and no action adds one, so at this controller any authenticated caller reaches
 * every report.
 */
using RenneVel.GeneralLedger.Reporting;
using Asp.Versioning;
using Melteria.Shared.Common;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;
using Volo.Abp;
using Volo.Abp.Content;

namespace RenneVel.GeneralLedger;

[RemoteService(Name = "GeneralLedger")]
[Area("generalLedger")]
[Route("api/generalledger/AccountingReport")]
[ApiVersion("1.0")]
[Authorize]
public class AccountingReportController : GeneralLedgerController, IAccountingReportAppService
{
    private readonly IAccountingReportAppService AccountingReportAppService;

    public AccountingReportController(IAccountingReportAppService accountingReportAppService)
    {
        AccountingReportAppService = accountingReportAppService;
    }

    /// <summary>
    /// Returns one page of revenue collection lines. GetRevenueCollectionsReport takes the same
    /// GetRevenueCollectionsInput but returns a report DTO instead of a paged list.
    /// </summary>
    [HttpGet("GetRevenueCollections")]
    public Task<ResultDto<Volo.Abp.Application.Dtos.PagedResultDto<RevenueCollectionsLineDto>>> GetRevenueCollectionsAsync(GetRevenueCollectionsInput input)
        => AccountingReportAppService.GetRevenueCollectionsAsync(input);

    [HttpGet("GetRevenueCollectionsReport")]
    public Task<ResultDto<RevenueCollectionsReportDto>> GetRevenueCollectionsReportAsync(GetRevenueCollectionsInput input)
        => AccountingReportAppService.GetRevenueCollectionsReportAsync(input);

    [HttpGet("ExportRevenueCollections")]
    public Task<IRemoteStreamContent> ExportRevenueCollectionsAsync(GetRevenueCollectionsInput input)
        => AccountingReportAppService.ExportRevenueCollectionsAsync(input);

    [HttpGet("GetProfitAndLoss")]
    public Task<ResultDto<ProfitAndLossDto>> GetProfitAndLossAsync(GetProfitAndLossInput input)
        => AccountingReportAppService.GetProfitAndLossAsync(input);

    [HttpGet("ExportProfitAndLoss")]
    public Task<IRemoteStreamContent> ExportProfitAndLossAsync(GetProfitAndLossInput input)
        => AccountingReportAppService.ExportProfitAndLossAsync(input);

    [HttpGet("GetTrialBalance")]
    public Task<ResultDto<TrialBalanceDto>> GetTrialBalanceAsync(GetTrialBalanceInput input)
        => AccountingReportAppService.GetTrialBalanceAsync(input);

    [HttpGet("ExportTrialBalance")]
    public Task<IRemoteStreamContent> ExportTrialBalanceAsync(GetTrialBalanceInput input)
        => AccountingReportAppService.ExportTrialBalanceAsync(input);

    [HttpGet("GetBalanceSheet")]
    public Task<ResultDto<BalanceSheetDto>> GetBalanceSheetAsync(GetBalanceSheetInput input)
        => AccountingReportAppService.GetBalanceSheetAsync(input);

    [HttpGet("ExportBalanceSheet")]
    public Task<IRemoteStreamContent> ExportBalanceSheetAsync(GetBalanceSheetInput input)
        => AccountingReportAppService.ExportBalanceSheetAsync(input);

    /// <summary>
    /// Returns the insurance AR aging report built from GetArAgingInput. Like GetBankReconciliation
    /// below, it comes back only as a ResultDto, with no stream variant in this controller.
    /// </summary>
    [HttpGet("GetInsuranceArAging")]
    public Task<ResultDto<ArAgingReportDto>> GetInsuranceArAgingAsync(GetArAgingInput input)
        => AccountingReportAppService.GetInsuranceArAgingAsync(input);

    [HttpGet("GetBankReconciliation")]
    public Task<ResultDto<BankReconciliationReportDto>> GetBankReconciliationAsync(GetBankReconciliationInput input)
        => AccountingReportAppService.GetBankReconciliationAsync(input);

    /// <summary>
    /// Returns the same AccountTreeDto type as AccountHierarchy/GetTree. Here only authentication
    /// is required rather than the ChartOfAccounts policy, and ExportAccountTree likewise takes no
    /// input.
    /// </summary>
    [HttpGet("GetAccountTree")]
    public Task<ResultDto<AccountTreeDto>> GetAccountTreeAsync()
        => AccountingReportAppService.GetAccountTreeAsync();

    [HttpGet("ExportAccountTree")]
    public Task<IRemoteStreamContent> ExportAccountTreeAsync()
        => AccountingReportAppService.ExportAccountTreeAsync();
}
