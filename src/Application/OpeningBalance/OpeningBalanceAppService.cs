/*
 * Opening balances: lines read from a CSV of account code, debit, credit, posted with any difference to opening balance equity.
 */
using System.Globalization;
using RenneVel.GeneralLedger.AccountRole;

namespace RenneVel.GeneralLedger.OpeningBalance;

/// <summary>
/// Parses an opening balance file into preview lines, and posts them balanced against the opening
/// balance equity role account.
/// </summary>
public class OpeningBalanceAppService(IServiceProvider services) : GeneralLedgerAppService(services), IOpeningBalanceAppService, ITransientDependency
{
    public async Task<ResultDto<List<OpeningBalanceLineDto>>> ParseFileAsync(IRemoteStreamContent file)
    {
        var accounts = await Db.Accounts.ToDictionaryAsync(a => a.Code);
        // Uses the invariant culture, so a dot is the decimal separator; empty or unparseable
        // cells count as 0.
        static decimal Amount(string cell) => decimal.TryParse(cell, CultureInfo.InvariantCulture, out var amount) ? amount : 0;
        // Skips the header and any row with fewer than three cells; unknown codes yield null
        // account id and name instead of an error.
        return Ok((await new StreamReader(file.GetStream()).ReadToEndAsync()).Split('\n').Skip(1).Select(l => l.Trim().Split(',')).Where(c => c.Length > 2)
            .Select(c => new OpeningBalanceLineDto(c[0], accounts.GetValueOrDefault(c[0])?.Id, accounts.GetValueOrDefault(c[0])?.Name, Amount(c[1]), Amount(c[2]))).ToList());
    }

    public async Task<ResultDto<OpeningBalancePostedDto>> PostAsync(PostOpeningBalanceDto input)
    {
        var reference = Guid.NewGuid().ToString();
        var lines = input.Lines.Select(l => Line(l.AccountId ?? Guid.Empty, l.Debit, l.Credit, reference, null, input.Date)).ToList();
        // Credits minus debits: with debits 1000 and credits 800 the difference is -200, so the
        // equity line credits 200, while a positive difference debits equity instead.
        var difference = lines.Sum(l => l.Credit - l.Debit);
        if (difference != 0) lines.Add(Line((await RoleAccountAsync(AccountRoleNames.OpeningBalanceEquity))?.Id ?? Guid.Empty,
            Math.Max(difference, 0), Math.Max(-difference, 0), reference, null, input.Date));
        var written = await WriteLinesAsync(lines);
        // The reported totals include the equity line.
        return written.IsSuccess ? Ok(new OpeningBalancePostedDto(reference, lines.Sum(l => l.Debit), lines.Sum(l => l.Credit))) : new() { Errors = written.Errors };
    }
}
