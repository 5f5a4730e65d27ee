/*
 * Payment instruments and the accounts they settle into.
 */
namespace RenneVel.GeneralLedger.PaymentInstrument;

public class PaymentInstrumentDto;

public class PaymentInstrumentGetListDto : PagedAndSortedResultRequestDto;

public class PaymentInstrumentLookupDto;

public class SettlementAccountDto;

public class CreatePaymentInstrumentDto;

public class UpdatePaymentInstrumentDto;

/// <summary>
/// Members take the numbers 0 to 4 in declaration order.
/// </summary>
public enum PaymentInstrumentTypeEnum
{
    Cash,
    Card,
    MobileMoney,
    Transfer,
    Cheque
}

public interface IPaymentInstrumentAppService
{
    Task<ResultDto<PagedResultDto<PaymentInstrumentDto>>> GetListAsync(PaymentInstrumentGetListDto input);
    /// <summary>
    /// Active instruments come back as lookup entries rather than full instrument shapes.
    /// </summary>
    Task<ResultDto<List<PaymentInstrumentLookupDto>>> GetActiveAsync();
    Task<ResultDto<PaymentInstrumentDto>> GetAsync(Guid id);
    /// <summary>
    /// The settlement accounts offered depend on the instrument type passed in.
    /// </summary>
    Task<ResultDto<List<SettlementAccountDto>>> GetSettlementAccountsAsync(PaymentInstrumentTypeEnum instrumentType);
    Task<ResultDto<PaymentInstrumentDto>> CreateAsync(CreatePaymentInstrumentDto input);
    /// <summary>
    /// No separate id argument, unlike GetAsync.
    /// </summary>
    Task<ResultDto<PaymentInstrumentDto>> UpdateAsync(UpdatePaymentInstrumentDto input);
}
