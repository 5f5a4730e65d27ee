/*
 * Posting by role or account, reversal and lookup by reference.
 */
using RenneVel.GeneralLedger.Journal;

namespace RenneVel.GeneralLedger.Posting;

/// <summary>
/// Posts lines by account or role under a reference, reverses a reference and lists its lines.
/// </summary>
public class PostingService(IServiceProvider services) : GeneralLedgerAppService(services), IPostingService, ITransientDependency
{
    public async Task<ResultDto<List<JournalDto>>> PostAsync(PostingRequestDto input)
    {
        // A reference can be posted only once; reversal lines keep the reference, so it stays
        // blocked after a reversal.
        if (await Db.JournalLines.AnyAsync(l => l.ReferenceId == input.ReferenceId)) return Fail<List<JournalDto>>("Posting:AlreadyPosted");
        var lines = new List<JournalLine>();
        // Null items are skipped, and an explicit AccountId takes precedence over Role.
        foreach (var item in input.Lines.Where(l => l != null))
        {
            var accountId = item.AccountId ?? (await RoleAccountAsync(item.Role ?? ""))?.Id;
            // The first role that cannot be resolved stops the posting before anything is written.
            if (accountId == null) return Fail<List<JournalDto>>("Posting:RoleNotAssigned", item.Role ?? "");
            var line = Line(accountId.Value, item.Debit, item.Credit, input.ReferenceId, item.Description ?? input.Description, input.Date ?? DateTime.Today);
            // The dimension is kept only when the item asks for it.
            line.Dimension = item.KeepDimensions ? item.Dimension : null;
            lines.Add(line);
        }
        return await WriteLinesAsync(lines);
    }

    /// <summary>
    /// Reversal lines are dated today.
    /// </summary>
    public Task<ResultDto<List<JournalDto>>> ReverseAsync(ReversePostingRequestDto input) => ReverseLinesAsync(input.ReferenceId, input.KeepDimensions);

    /// <summary>
    /// Returns every line of the reference, reversals included, in date order.
    /// </summary>
    public async Task<ResultDto<List<JournalDto>>> GetByReferenceAsync(string referenceId)
        => Ok((await Db.JournalLines.Where(l => l.ReferenceId == referenceId).ToListAsync()).OrderBy(l => l.Date).Select(l => l.ToDto()).ToList());
}
