/*
 * Base of the services: database, texts, results, paging, CSV, role accounts, balances and journal writing.
 */
using System.Text;
using FluentResults;
using Microsoft.Extensions.Localization;
using RenneVel.GeneralLedger.Journal;
using RenneVel.GeneralLedger.Localization;

namespace RenneVel.GeneralLedger;

/// <summary>
/// The database context and string localizer are resolved once per service instance and shared by
/// all helpers below.
/// </summary>
public abstract class GeneralLedgerAppService(IServiceProvider services)
{
    protected GeneralLedgerDbContext Db { get; } = services.GetRequiredService<GeneralLedgerDbContext>();

    protected IStringLocalizer<GeneralLedgerResource> L { get; } = services.GetRequiredService<IStringLocalizer<GeneralLedgerResource>>();

    /// <summary>
    /// The message is localized with the arguments, and the raw key is kept as "code" metadata.
    /// </summary>
    protected Error LocalizedError(string key, params object[] args) => new Error(L[key, args].Value).WithMetadata("code", key);

    protected ResultDto<T> Fail<T>(string key, params object[] args) => Result.Fail<T>(LocalizedError(key, args)).ToResultDto();

    protected ResultDto Fail(string key, params object[] args) => Result.Fail(LocalizedError(key, args)).ToResultDto();

    protected static ResultDto<T> Ok<T>(T value) => Result.Ok(value).ToResultDto();

    protected static ResultDto Ok() => Result.Ok().ToResultDto();

    /// <summary>
    /// Materializes every item, then skips and takes; for 45 items with SkipCount 20 and
    /// MaxResultCount 10 the page holds items 21 to 30 and the total count is 45.
    /// </summary>
    protected static PagedResultDto<T> Page<T>(IEnumerable<T> items, PagedAndSortedResultRequestDto input)
    {
        var list = items.ToList();
        return new PagedResultDto<T>(list.Count, list.Skip(input.SkipCount).Take(input.MaxResultCount).ToList());
    }

    /// <summary>
    /// The header comes first, rows are joined with \n and a final newline is added; the text is
    /// UTF-8 without a byte order mark.
    /// </summary>
    protected static IRemoteStreamContent Csv(string fileName, string header, IEnumerable<string>? rows = null)
        => new RemoteStreamContent(new MemoryStream(Encoding.UTF8.GetBytes(string.Join('\n', rows?.Prepend(header) ?? [header]) + "\n")), fileName, "text/csv");

    /// <summary>
    /// Null when the role has no assignment or its account no longer exists.
    /// </summary>
    protected async Task<LedgerAccount?> RoleAccountAsync(string role)
        => await Db.AccountRoles.FindAsync(role) is { } assignment ? await Db.Accounts.FindAsync(assignment.AccountId) : null;

    /// <summary>
    /// Walks the tree breadth first over a parent-to-children lookup loaded in one query; for root
    /// R with children A and B, and C under A, the result is R, A, B, C.
    /// </summary>
    protected async Task<List<Guid>> SubtreeIdsAsync(Guid rootId)
    {
        var children = (await Db.Accounts.Select(a => new { a.Id, a.ParentId }).ToListAsync()).ToLookup(a => a.ParentId, a => a.Id);
        var ids = new List<Guid> { rootId };
        for (var i = 0; i < ids.Count; i++) ids.AddRange(children[ids[i]]);
        return ids;
    }

    /// <summary>
    /// Lines are summed in memory as debit minus credit; upTo is inclusive and no lines give zero.
    /// </summary>
    protected async Task<decimal> BalanceAsync(ICollection<Guid> accountIds, DateTime? upTo = null)
        => (await Db.JournalLines.Where(l => accountIds.Contains(l.AccountId) && (upTo == null || l.Date <= upTo)).ToListAsync()).Sum(l => l.Debit - l.Credit);

    /* Open balance of each insurance receivable by age of its debits (0-30, 31-60, 61-90, over 90 days); credits settle the oldest first. */
    protected async Task<List<(LedgerAccount Account, decimal[] Buckets)>> InsuranceAgingAsync(DateTime asOf)
    {
        // Without an assigned insurance receivables account the report is empty.
        if (await RoleAccountAsync(AccountRole.AccountRoleNames.InsuranceReceivables) is not { } root) return new();
        // Skip(1) drops the root, so only its descendants are aged.
        var ids = (await SubtreeIdsAsync(root.Id)).Skip(1).ToList();
        // Lines are date-ordered per account, so the credit pool below settles the oldest debits
        // first.
        var lines = (await Db.JournalLines.Where(l => ids.Contains(l.AccountId) && l.Date <= asOf).ToListAsync()).OrderBy(l => l.Date).ToLookup(l => l.AccountId);
        var aging = new List<(LedgerAccount, decimal[])>();
        foreach (var account in await Db.Accounts.Where(a => ids.Contains(a.Id)).OrderBy(a => a.Code).ToListAsync())
        {
            // All credits form one pool: with debits of 100 (70 days old) and 50 (10 days old) and
            // 120 credited, the first is settled, 20 remains, and 30 goes to the 0-30 bucket.
            var credit = lines[account.Id].Sum(l => l.Credit);
            var buckets = new decimal[4];
            foreach (var debit in lines[account.Id].Where(l => l.Debit > 0))
            {
                var open = Math.Max(0, debit.Debit - credit);
                credit = Math.Max(0, credit - debit.Debit);
                var days = (asOf - debit.Date).TotalDays;
                // Days include the time of day, so exactly 30 days still falls in the first
                // bucket.
                buckets[days <= 30 ? 0 : days <= 60 ? 1 : days <= 90 ? 2 : 3] += open;
            }
            aging.Add((account, buckets));
        }
        return aging;
    }

    protected static JournalLine Line(Guid accountId, decimal debit, decimal credit, string referenceId, string? description, DateTime date,
        TransactionTypeEnum type = TransactionTypeEnum.Posting)
        => new() { AccountId = accountId, Debit = debit, Credit = credit, ReferenceId = referenceId, Description = description, Date = date, TransactionType = type };

    protected async Task<ResultDto<List<JournalDto>>> WriteLinesAsync(List<JournalLine> lines)
    {
        // An empty list is refused as NoLines.
        if (lines.Count == 0) return Fail<List<JournalDto>>("GeneralLedger:NoLines");
        // Negative amounts, or debit and credit totals that are not exactly equal, are refused as
        // Unbalanced.
        if (lines.Any(l => l.Debit < 0 || l.Credit < 0) || lines.Sum(l => l.Debit) != lines.Sum(l => l.Credit))
            return Fail<List<JournalDto>>("GeneralLedger:Unbalanced");
        // Every distinct account must exist, and one closed account refuses the whole set,
        // reporting that account's code.
        var ids = lines.Select(l => l.AccountId).Distinct().ToList();
        var accounts = await Db.Accounts.Where(a => ids.Contains(a.Id)).ToListAsync();
        if (accounts.Count != ids.Count) return Fail<List<JournalDto>>("GeneralLedger:UnknownAccount");
        if (accounts.FirstOrDefault(a => a.IsClosed) is { } closed) return Fail<List<JournalDto>>("GeneralLedger:AccountClosed", closed.Code);
        // All lines are saved in one SaveChanges, so they are stored together or not at all.
        Db.JournalLines.AddRange(lines);
        await Db.SaveChangesAsync();
        return Ok(lines.Select(l => l.ToDto()).ToList());
    }

    /* Reverses each line of the reference that is neither a reversal nor reversed yet. */
    protected async Task<ResultDto<List<JournalDto>>> ReverseLinesAsync(string referenceId, bool keepDimensions, DateTime? date = null)
    {
        var lines = await Db.JournalLines.Where(l => l.ReferenceId == referenceId).ToListAsync();
        var reversals = new List<JournalLine>();
        // A line qualifies only if it is not a reversal and no line of the reference points back
        // to it, so a second call finds nothing and returns NothingToReverse.
        foreach (var l in lines.Where(l => l.OriginalJournalId == null && !lines.Any(r => r.OriginalJournalId == l.Id)))
        {
            // Debit and credit are swapped, and the date defaults to today.
            var reversal = Line(l.AccountId, l.Credit, l.Debit, referenceId, l.Description, date ?? DateTime.Today, TransactionTypeEnum.Reversal);
            reversal.OriginalJournalId = l.Id;
            // The dimension is copied only when keepDimensions is set.
            reversal.Dimension = keepDimensions ? l.Dimension : null;
            reversals.Add(reversal);
        }
        return reversals.Count == 0 ? Fail<List<JournalDto>>("Posting:NothingToReverse") : await WriteLinesAsync(reversals);
    }
}
