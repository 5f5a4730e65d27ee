/*
 * Raw journals, manual journals and the ledger.
 */
using RenneVel.GeneralLedger.LedgerTransactions;

namespace RenneVel.GeneralLedger.Journal;

/// <summary>
/// Reads single journal lines or filtered lists, and writes raw lines through the shared balance
/// and account checks.
/// </summary>
public class JournalAppService(IServiceProvider services) : GeneralLedgerAppService(services), IJournalAppService, ITransientDependency
{
    public async Task<ResultDto<JournalDto>> GetAsync(Guid id)
        => await Db.JournalLines.FindAsync(id) is { } line ? Ok(line.ToDto()) : Fail<JournalDto>("GeneralLedger:NotFound");

    /// <summary>
    /// Each filter left null is ignored and both date bounds are inclusive; lines are sorted by
    /// date in memory, then paged.
    /// </summary>
    public async Task<ResultDto<PagedResultDto<JournalDto>>> GetListAsync(JournalGetListDto input)
        => Ok(Page((await Db.JournalLines.Where(l => (input.AccountId == null || l.AccountId == input.AccountId)
                && (input.ReferenceId == null || l.ReferenceId == input.ReferenceId)
                && (input.StartDate == null || l.Date >= input.StartDate) && (input.EndDate == null || l.Date <= input.EndDate))
            .ToListAsync()).OrderBy(l => l.Date).Select(l => l.ToDto()), input));

    /// <summary>
    /// The incoming lines are mapped as given and written together, or refused as a whole by
    /// WriteLinesAsync.
    /// </summary>
    public Task<ResultDto<List<JournalDto>>> CreateAsync(List<CreateJournalDto> input)
        => WriteLinesAsync(input.Select(l => l.ToEntity()).ToList());
}

public class ManualJournalAppService(IServiceProvider services) : GeneralLedgerAppService(services), IManualJournalAppService, ITransientDependency
{
    /// <summary>
    /// Postable accounts are open accounts with no children, ordered by code.
    /// </summary>
    private IQueryable<LedgerAccount> Postable => Db.Accounts.Where(a => !a.IsClosed && !Db.Accounts.Any(c => c.ParentId == a.Id)).OrderBy(a => a.Code);

    public async Task<ResultDto> PostAsync(ManualJournalInput input)
    {
        // A manual journal needs at least two lines.
        if (input.Lines.Count < 2) return Fail("GeneralLedger:TwoLinesRequired");
        var ids = input.Lines.Select(l => l.AccountId).Distinct().ToList();
        // Each distinct account must be postable; a repeated account is counted once, so any
        // missing, closed or parent account makes the counts differ.
        if (await Postable.CountAsync(a => ids.Contains(a.Id)) != ids.Count) return Fail("GeneralLedger:NotPostable");
        // A line without its own description takes the journal's description, and every line is
        // typed Manual.
        var written = await WriteLinesAsync(input.Lines
            .Select(l => Line(l.AccountId, l.Debit, l.Credit, input.ReferenceId, l.Description ?? input.Description, input.Date, TransactionTypeEnum.Manual)).ToList());
        // The typed result is reduced to success and errors, dropping the written lines.
        return new ResultDto { IsSuccess = written.IsSuccess, Errors = written.Errors };
    }

    public async Task<ResultDto<List<PostableAccountDto>>> GetPostableAccountsAsync()
        => Ok(await Postable.Select(a => new PostableAccountDto(a.Id, a.Code, a.Name)).ToListAsync());

    /// <summary>
    /// A null filter matches everything; at most maxResults accounts are returned in code order.
    /// </summary>
    public async Task<ResultDto<List<PostableAccountDto>>> SearchPostableAccountsAsync(string filter, int maxResults)
        => Ok(await Postable.Where(a => a.Code.Contains(filter ?? "") || a.Name.Contains(filter ?? "")).Take(maxResults)
            .Select(a => new PostableAccountDto(a.Id, a.Code, a.Name)).ToListAsync());
}

public class LedgerTransactionAppService(IServiceProvider services) : GeneralLedgerAppService(services), ILedgerTransactionAppService, ITransientDependency
{
    public async Task<ResultDto<PagedResultDto<LedgerTransactionDto>>> GetListAsync(LedgerTransactionGetListDto input)
    {
        // The join adds account code and name, so a line whose account is not found is left out.
        var lines = (await Db.JournalLines.Where(l => (input.AccountId == null || l.AccountId == input.AccountId)
                && (input.StartDate == null || l.Date >= input.StartDate) && (input.EndDate == null || l.Date <= input.EndDate))
            .Join(Db.Accounts, l => l.AccountId, a => a.Id, (l, a) => new { Line = l, a.Code, a.Name }).ToListAsync()).OrderBy(l => l.Line.Date);
        // A running balance is kept only for a single account: it starts from all lines before
        // StartDate, since AddTicks(-1) makes the inclusive upTo stop just short of it, or from 0
        // without a start date; otherwise it stays null.
        decimal? balance = input.AccountId is not { } id ? null : input.StartDate is { } start ? await BalanceAsync([id], start.AddTicks(-1)) : 0;
        // The balance runs over the whole sorted list before paging, so each page shows true
        // balances; from 100, a debit of 50 then a credit of 30 give 150 and 120.
        return Ok(Page(lines.Select(l => new LedgerTransactionDto(l.Line.Id, l.Line.AccountId, l.Code, l.Name, l.Line.Date, l.Line.Debit, l.Line.Credit,
            l.Line.ReferenceId, l.Line.Description, balance += l.Line.Debit - l.Line.Credit)).ToList(), input));
    }
}
