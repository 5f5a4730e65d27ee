/*
 * Ledger transactions: journal lines listed with their account, oldest first, with a running
 * balance when one account is asked for.
 */
namespace RenneVel.GeneralLedger.LedgerTransactions;

public class LedgerTransactionDto;

public class LedgerTransactionGetListDto : PagedAndSortedResultRequestDto;

public interface ILedgerTransactionAppService
{
    Task<ResultDto<PagedResultDto<LedgerTransactionDto>>> GetListAsync(LedgerTransactionGetListDto input);
}
