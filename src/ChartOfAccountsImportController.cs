/*
 * Drives chart-of-accounts imports: validating and importing an uploaded file, serving the
 * template and its setup, exporting the current chart, and closing parked accounts. The single
 * class-level policy GeneralLedger.ChartOfAccounts.Import covers every action, including the
 * downloads.
 */
using RenneVel.GeneralLedger.ChartOfAccountsImport;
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
[Route("api/generalledger/ChartOfAccountsImport")]
[ApiVersion("1.0")]
[Authorize("GeneralLedger.ChartOfAccounts.Import")]
public class ChartOfAccountsImportController : GeneralLedgerController, IChartOfAccountsImportAppService
{
    private readonly IChartOfAccountsImportAppService ImportAppService;

    public ChartOfAccountsImportController(IChartOfAccountsImportAppService importAppService)
    {
        ImportAppService = importAppService;
    }

    /// <summary>
    /// The file arrives as IRemoteStreamContent from the upload, and input arrives as a raw form
    /// string. Validate and Import take identical arguments and return the same CoaImportReportDto,
    /// so a client can validate first and then send the same pair to Import.
    /// </summary>
    [HttpPost("Validate")]
    public Task<ResultDto<CoaImportReportDto>> ValidateAsync(IRemoteStreamContent file, [FromForm] string input)
        => ImportAppService.ValidateAsync(file, input);

    [HttpPost("Import")]
    public Task<ResultDto<CoaImportReportDto>> ImportAsync(IRemoteStreamContent file, [FromForm] string input)
        => ImportAppService.ImportAsync(file, input);

    [HttpGet("TemplateSetup")]
    public Task<ResultDto<CoaImportInput>> GetTemplateSetupAsync()
        => ImportAppService.GetTemplateSetupAsync();

    [HttpGet("Template")]
    public Task<IRemoteStreamContent> DownloadTemplateAsync()
        => ImportAppService.DownloadTemplateAsync();

    [HttpGet("Export")]
    public Task<IRemoteStreamContent> DownloadExportAsync()
        => ImportAppService.DownloadExportAsync();

    /// <summary>
    /// A POST with no input whose ResultDto carries an int.
    /// </summary>
    [HttpPost("CloseParked")]
    public Task<ResultDto<int>> CloseParkedAccountsAsync()
        => ImportAppService.CloseParkedAccountsAsync();
}
