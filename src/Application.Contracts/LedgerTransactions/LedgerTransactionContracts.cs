/*
 * Ledger lines with their account and running balance.
 */
namespace RenneVel.GeneralLedger.LedgerTransactions;

/// <summary>
/// Joins each line with its account's code and name. RunningBalance is nullable, so a line can come
/// back without one.
/// </summary>
public record LedgerTransactionDto(Guid Id, Guid AccountId, string AccountCode, string AccountName, DateTime Date, decimal Debit, decimal Credit,
    string ReferenceId, string? Description, decimal? RunningBalance);

/// <summary>
/// Every filter is nullable, and an unset filter leaves that field unconstrained.
/// </summary>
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
