/*
 * Ledger transactions: journal lines listed with their account, oldest first, with a running
 * balance when one account is asked for.
 */
namespace RenneVel.GeneralLedger.LedgerTransactions;

public record LedgerTransactionDto(Guid Id, Guid AccountId, string AccountCode, string AccountName, DateTime Date, decimal Debit, decimal Credit,
    string ReferenceId, string? Description, decimal? RunningBalance);

public class LedgerTransactionGetListDto : PagedAndSortedResultRequestDto
{
    public Guid? AccountId { get; set; }
    public DateTime? StartDate { get; set; }
    public DateTime? EndDate { get; set; }
}

public interface ILedgerTransactionAppService
{
    Task<ResultDto<PagedResultDto<LedgerTransactionDto>>> GetListAsync(LedgerTransactionGetListDto input);
}
