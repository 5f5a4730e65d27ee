/*
 * Chart-of-accounts CSV import: its settings and report.
 */
namespace RenneVel.GeneralLedger.ChartOfAccountsImport;

/// <summary>
/// Parking of missing accounts is on unless a caller turns it off.
/// </summary>
public record CoaImportInput(bool ParkMissingAccounts = true);

/// <summary>
/// Each error names the CSV row it concerns and a message.
/// </summary>
public record CoaImportErrorDto(int Row, string Message);

/// <summary>
/// Counts of rows read, to create, to update and parked, plus the per-row errors.
/// </summary>
public record CoaImportReportDto(int RowsRead, int ToCreate, int ToUpdate, int Parked, List<CoaImportErrorDto> Errors);

public interface IChartOfAccountsImportAppService
{
    /// <summary>
    /// Validate and import take the same file and settings string and return the same report shape.
    /// </summary>
    Task<ResultDto<CoaImportReportDto>> ValidateAsync(IRemoteStreamContent file, string input);
    Task<ResultDto<CoaImportReportDto>> ImportAsync(IRemoteStreamContent file, string input);
    Task<ResultDto<CoaImportInput>> GetTemplateSetupAsync();
    Task<IRemoteStreamContent> DownloadTemplateAsync();
    Task<IRemoteStreamContent> DownloadExportAsync();
    Task<ResultDto<int>> CloseParkedAccountsAsync();
}
