/*
 * Cash and bank accounts and the movements between them.
 */
namespace RenneVel.GeneralLedger.CashBank;

public class CashBankAccountDto;

public class CashBankAccountGetListDto : PagedAndSortedResultRequestDto;

public class CreateCashBankAccountDto;

public class FundCashBankAccountDto;

public class DepositFromBranchDto;

public class SettleCardBatchDto;

public class CashOutWalletDto;

public interface ICashBankAppService
{
    Task<ResultDto<PagedResultDto<CashBankAccountDto>>> GetListAsync(CashBankAccountGetListDto input);
    Task<ResultDto<List<CashBankAccountDto>>> GetBranchAccountsAsync();
    Task<ResultDto<CashBankAccountDto>> CreateAsync(CreateCashBankAccountDto input);
    Task<ResultDto> FundAsync(FundCashBankAccountDto input);
    Task<ResultDto> DepositFromBranchAsync(DepositFromBranchDto input);
    Task<ResultDto> SettleCardBatchAsync(SettleCardBatchDto input);
    Task<ResultDto> CashOutWalletAsync(CashOutWalletDto input);
    Task<ResultDto<List<CashBankAccountDto>>> GetWalletAccountsAsync();
}
