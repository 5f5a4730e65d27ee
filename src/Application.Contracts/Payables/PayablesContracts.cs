/*
 * Supplier payables, their settlement and the opening import.
 */
namespace RenneVel.GeneralLedger.Payables;

public class PayableDto;

public class PayableGetListDto : PagedAndSortedResultRequestDto;

public class SettlePayableDto;

public class OpeningPayableImportOptionsDto;

public class OpeningPayableImportReportDto;

public class SupplierImportReportDto;

/// <summary>
/// Payables can be listed, read and settled; this interface offers no create.
/// </summary>
public interface IPayableAppService
{
    Task<ResultDto<PagedResultDto<PayableDto>>> GetListAsync(PayableGetListDto input);
    Task<ResultDto<PayableDto>> GetAsync(Guid id);
    Task<ResultDto<PayableDto>> SettleAsync(Guid id, SettlePayableDto input);
}

/// <summary>
/// Two validate/import pairs: opening payables, which take options, and suppliers, which take only
/// the file.
/// </summary>
public interface IOpeningPayableImportAppService
{
    Task<ResultDto<OpeningPayableImportReportDto>> ValidateAsync(IRemoteStreamContent file, OpeningPayableImportOptionsDto input);
    Task<ResultDto<OpeningPayableImportReportDto>> ImportAsync(IRemoteStreamContent file, OpeningPayableImportOptionsDto input);
    Task<ResultDto<SupplierImportReportDto>> ValidateSuppliersAsync(IRemoteStreamContent file);
    Task<ResultDto<SupplierImportReportDto>> ImportSuppliersAsync(IRemoteStreamContent file);
}
