/*
 * Receipt accounts, each settling into a cash or bank account.
 */
using RenneVel.GeneralLedger.PaymentInstrument;

namespace RenneVel.GeneralLedger.ReceiptAccount;

/// <summary>
/// Receipt account shapes declared here; the settlement list below reuses SettlementAccountDto from
/// the payment instrument contracts.
/// </summary>
public class ReceiptAccountDto;

public class ReceiptAccountGetListDto : PagedAndSortedResultRequestDto;

public class ReceiptAccountLookupDto;

public class CreateReceiptAccountDto;

public class UpdateReceiptAccountDto;

public interface IReceiptAccountAppService
{
    Task<ResultDto<PagedResultDto<ReceiptAccountDto>>> GetListAsync(ReceiptAccountGetListDto input);
    Task<ResultDto<ReceiptAccountDto>> GetAsync(Guid id);
    /// <summary>
    /// Returns only active receipt accounts, as lookup entries.
    /// </summary>
    Task<ResultDto<List<ReceiptAccountLookupDto>>> GetActiveLookupAsync();
    /// <summary>
    /// Postable accounts come back as SettlementAccountDto, the same shape the payment instrument
    /// service returns.
    /// </summary>
    Task<ResultDto<List<SettlementAccountDto>>> GetPostableAccountsAsync();
    Task<ResultDto<ReceiptAccountDto>> CreateAsync(CreateReceiptAccountDto input);
    /// <summary>
    /// No separate id argument, unlike GetAsync.
    /// </summary>
    Task<ResultDto<ReceiptAccountDto>> UpdateAsync(UpdateReceiptAccountDto input);
}
