/*
 * Opening balances: direct posting and batches.
 */
namespace RenneVel.GeneralLedger.OpeningBalance;

/// <summary>
/// One date covers every line posted in the call.
/// </summary>
public record PostOpeningBalanceDto(DateTime Date, List<OpeningBalanceLineDto> Lines);

/// <summary>
/// Returns the reference used along with the debit and credit totals.
/// </summary>
public record OpeningBalancePostedDto(string ReferenceId, decimal TotalDebit, decimal TotalCredit);

/// <summary>
/// A line can name its account by code, id or name, since all three are nullable.
/// </summary>
public record OpeningBalanceLineDto(string? AccountCode, Guid? AccountId, string? AccountName, decimal Debit, decimal Credit);

public class OpeningBalanceBatchDto;

public class OpeningBalanceBatchDetailDto : OpeningBalanceBatchDto;

public class OpeningBalanceBatchGetListDto : PagedAndSortedResultRequestDto;

public class OpeningBalanceRoleAccountDto;

public class PatientSubtreeTotalsDto;

public class CreateTrialBalanceBatchDto;

public class CreateCutoverZeroBatchDto;

public class CreatePatientReconciliationBatchDto;

public class ReverseOpeningBalanceBatchDto;

public static class OpeningBalanceBatchConsts
{
    /// <summary>
    /// Prefix that marks a reference as belonging to an opening balance batch.
    /// </summary>
    public const string ReferencePrefix = "OB-BATCH-";

    /// <summary>
    /// Null gives false. The test is a case-insensitive prefix match, so "ob-batch-12" gives true
    /// and "OB-12" gives false.
    /// </summary>
    public static bool IsReservedReference(string? referenceId)
        => referenceId != null && referenceId.StartsWith(ReferencePrefix, StringComparison.OrdinalIgnoreCase);
}

public interface IOpeningBalanceAppService
{
    Task<ResultDto<OpeningBalancePostedDto>> PostAsync(PostOpeningBalanceDto input);
    /// <summary>
    /// Returns the parsed file as opening balance lines. Posting them is the separate PostAsync
    /// call.
    /// </summary>
    Task<ResultDto<List<OpeningBalanceLineDto>>> ParseFileAsync(IRemoteStreamContent file);
}

/// <summary>
/// Three kinds of batch can be created (trial balance, cutover zero, patient reconciliation). Each
/// then goes through approve, post, reverse or discard, always addressed by batch id.
/// </summary>
public interface IOpeningBalanceBatchAppService
{
    Task<ResultDto<PagedResultDto<OpeningBalanceBatchDto>>> GetListAsync(OpeningBalanceBatchGetListDto input);
    Task<ResultDto<OpeningBalanceBatchDetailDto>> GetAsync(Guid id);
    Task<ResultDto<List<OpeningBalanceRoleAccountDto>>> GetRoleAccountsAsync();
    /// <summary>
    /// Patient totals are computed as of the cutoff date given.
    /// </summary>
    Task<ResultDto<PatientSubtreeTotalsDto>> GetPatientTotalsAsync(DateTime cutoffDate);
    /// <summary>
    /// A trial balance batch is the only kind created from an uploaded file.
    /// </summary>
    Task<ResultDto<OpeningBalanceBatchDetailDto>> CreateTrialBalanceAsync(IRemoteStreamContent file, CreateTrialBalanceBatchDto input);
    Task<ResultDto<OpeningBalanceBatchDetailDto>> CreateCutoverZeroAsync(CreateCutoverZeroBatchDto input);
    Task<ResultDto<OpeningBalanceBatchDetailDto>> CreatePatientReconciliationAsync(CreatePatientReconciliationBatchDto input);
    Task<ResultDto<OpeningBalanceBatchDto>> ApproveAsync(Guid id);
    Task<ResultDto<OpeningBalanceBatchDto>> PostAsync(Guid id);
    Task<ResultDto<OpeningBalanceBatchDto>> ReverseAsync(Guid id, ReverseOpeningBalanceBatchDto input);
    Task<ResultDto> DiscardAsync(Guid id);
}
