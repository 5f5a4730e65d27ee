/*
 * Cash and bank accounts and the movements between them.
 */
using RenneVel.GeneralLedger.Account;
namespace RenneVel.GeneralLedger.CashBank;

/* Kind: Cash, Bank, Branch, Wallet or CardClearing. */
public record CashBankAccountDto(Guid Id, string Code, string Name, string? Kind, decimal Balance);

/// <summary>
/// Adds no filter of its own; the list request carries only what the paged, sorted base carries.
/// </summary>
public class CashBankAccountGetListDto : PagedAndSortedResultRequestDto;

/// <summary>
/// Derives from UpdateAccountDto so it can go to CreateAccountAsync. Kind is required here and is
/// passed through that method's separate kind argument.
/// </summary>
public record CreateCashBankAccountDto(string Code, string Name, string Kind, int AccountTypeId, Guid? ParentId) : UpdateAccountDto(Code, Name, AccountTypeId, ParentId);

/// <summary>
/// A record with settable properties instead of positional ones, so the three derived inputs can
/// reuse From, To, Amount, Date and Description. Each operation still gets its own input type.
/// </summary>
public record FundCashBankAccountDto
{
    public Guid FromAccountId { get; set; }
    public Guid ToAccountId { get; set; }
    public decimal Amount { get; set; }
    public DateTime Date { get; set; }
    public string? Description { get; set; }
}

public record DepositFromBranchDto : FundCashBankAccountDto;

/// <summary>
/// Only card batch settlement adds a field, Fee, on top of the shared movement fields.
/// </summary>
public record SettleCardBatchDto : FundCashBankAccountDto { public decimal Fee { get; set; } }

public record CashOutWalletDto : FundCashBankAccountDto;

public interface ICashBankAppService
{
    Task<ResultDto<PagedResultDto<CashBankAccountDto>>> GetListAsync(CashBankAccountGetListDto input);
    Task<ResultDto<List<CashBankAccountDto>>> GetBranchAccountsAsync();
    Task<ResultDto<CashBankAccountDto>> CreateAsync(CreateCashBankAccountDto input);
    Task<ResultDto> FundAsync(FundCashBankAccountDto input);
    Task<ResultDto> DepositFromBranchAsync(DepositFromBranchDto input);
    Task<ResultDto> SettleCardBatchAsync(SettleCardBatchDto input);
    Task<ResultDto> CashOutWalletAsync(CashOutWalletDto input);
    /// <summary>
    /// Wallet accounts have their own list call, alongside the branch list.
    /// </summary>
    Task<ResultDto<List<CashBankAccountDto>>> GetWalletAccountsAsync();
}
