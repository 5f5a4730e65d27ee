/*
 * Posting of balanced lines by role or account, reversal and lookup by reference.
 */
using RenneVel.GeneralLedger.Journal;

namespace RenneVel.GeneralLedger.Posting;

/// <summary>
/// A line names its account by Role or by AccountId, and both are nullable. KeepDimensions is set
/// per line.
/// </summary>
public class PostingLineDto
{
    public string? Role { get; set; }
    public Guid? AccountId { get; set; }
    public decimal Debit { get; set; }
    public decimal Credit { get; set; }
    public string? Description { get; set; }
    public string? Dimension { get; set; }
    public bool KeepDimensions { get; set; }
}

/// <summary>
/// Date is nullable; the reference id and the list of lines are given once per request.
/// </summary>
public record PostingRequestDto(string ReferenceId, DateTime? Date, string? Description, List<PostingLineDto> Lines);

/// <summary>
/// ReferenceId starts as "" when a caller does not set it.
/// </summary>
public class ReversePostingRequestDto
{
    public string ReferenceId { get; set; } = "";
    public bool KeepDimensions { get; set; }
}

public interface IPostingService
{
    Task<ResultDto<List<JournalDto>>> PostAsync(PostingRequestDto input);
    /// <summary>
    /// A reversal is identified by the reference id alone, not by journal ids.
    /// </summary>
    Task<ResultDto<List<JournalDto>>> ReverseAsync(ReversePostingRequestDto input);
    /// <summary>
    /// Returns every journal line filed under the given reference.
    /// </summary>
    Task<ResultDto<List<JournalDto>>> GetByReferenceAsync(string referenceId);
}
