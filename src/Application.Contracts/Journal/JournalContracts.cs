/*
 * Journals (one ledger line each) and manual journals.
 */
namespace RenneVel.GeneralLedger.Journal;

/// <summary>
/// Members take the numbers 0 to 4 in declaration order, so reordering them changes the number
/// behind each one.
/// </summary>
public enum TransactionTypeEnum { Manual, Posting, Reversal, Opening, RetroFixed }

/// <summary>
/// One ledger line: debit and credit are separate fields on the same line. OriginalJournalId and
/// Dimension may be null.
/// </summary>
public record JournalDto(Guid Id, Guid AccountId, DateTime Date, decimal Debit, decimal Credit, string ReferenceId, string? Description,
    TransactionTypeEnum TransactionType, Guid? OriginalJournalId, string? Dimension);

/// <summary>
/// The caller supplies TransactionType and OriginalJournalId directly; nothing in this shape
/// derives them.
/// </summary>
public record CreateJournalDto(Guid AccountId, DateTime Date, decimal Debit, decimal Credit, string ReferenceId, string? Description,
    TransactionTypeEnum TransactionType, Guid? OriginalJournalId, string? Dimension);

/// <summary>
/// Every filter is nullable, and an unset filter leaves that field unconstrained.
/// </summary>
public class JournalGetListDto : PagedAndSortedResultRequestDto
{
    public Guid? AccountId { get; set; }
    public string? ReferenceId { get; set; }
    public DateTime? StartDate { get; set; }
    public DateTime? EndDate { get; set; }
}

/// <summary>
/// A manual journal line names its account by id only, unlike posting lines, which can use a role.
/// </summary>
public record ManualJournalLineDto(Guid AccountId, decimal Debit, decimal Credit, string? Description);

/// <summary>
/// Date, ReferenceId and Description are given once and apply to the whole list of lines.
/// </summary>
public record ManualJournalInput(DateTime Date, string ReferenceId, string? Description, List<ManualJournalLineDto> Lines);

public record PostableAccountDto(Guid Id, string Code, string Name);

public interface IJournalAppService
{
    Task<ResultDto<JournalDto>> GetAsync(Guid id);
    Task<ResultDto<PagedResultDto<JournalDto>>> GetListAsync(JournalGetListDto input);
    /// <summary>
    /// Takes a list and returns a list, so several lines are created in one call.
    /// </summary>
    Task<ResultDto<List<JournalDto>>> CreateAsync(List<CreateJournalDto> input);
}

public interface IManualJournalAppService
{
    Task<ResultDto> PostAsync(ManualJournalInput input);
    Task<ResultDto<List<PostableAccountDto>>> GetPostableAccountsAsync();
    /// <summary>
    /// maxResults caps how many matching accounts come back.
    /// </summary>
    Task<ResultDto<List<PostableAccountDto>>> SearchPostableAccountsAsync(string filter, int maxResults);
}
