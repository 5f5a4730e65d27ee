/*
 * Chart-of-accounts CSV import with parking, template, export and closing of parked accounts.
 */
using System.Text.Json;

namespace RenneVel.GeneralLedger.ChartOfAccountsImport;

public class ChartOfAccountsImportAppService(IServiceProvider services) : GeneralLedgerAppService(services), IChartOfAccountsImportAppService, ITransientDependency
{
    /// <summary>
    /// The same column order is used by the template, the export and the importer, so an exported
    /// file can be imported again.
    /// </summary>
    private const string Header = "code,name,account type,parent code,identifier";

    public Task<ResultDto<CoaImportReportDto>> ValidateAsync(IRemoteStreamContent file, string input) => RunAsync(file, input, false);

    public Task<ResultDto<CoaImportReportDto>> ImportAsync(IRemoteStreamContent file, string input) => RunAsync(file, input, true);

    public Task<ResultDto<CoaImportInput>> GetTemplateSetupAsync() => Task.FromResult(Ok(new CoaImportInput()));

    /// <summary>
    /// The template is just the header line.
    /// </summary>
    public Task<IRemoteStreamContent> DownloadTemplateAsync() => Task.FromResult(Csv("coa-template.csv", Header));

    public async Task<IRemoteStreamContent> DownloadExportAsync()
    {
        // The export resolves type ids to type names and parent ids to parent codes, which are the
        // forms RunAsync expects back.
        var accounts = await Db.Accounts.OrderBy(a => a.Code).ToListAsync();
        var types = await Db.AccountTypes.ToDictionaryAsync(t => t.Id, t => t.Name);
        var codes = accounts.ToDictionary(a => a.Id, a => a.Code);
        return Csv("chart-of-accounts.csv", Header, accounts.Select(a =>
            string.Join(',', a.Code, a.Name, types.GetValueOrDefault(a.AccountTypeId), a.ParentId is { } p ? codes[p] : "", a.Identifier)));
    }

    /// <summary>
    /// Closes every parked, still-open account whose lines net to zero, and returns how many were
    /// closed; ++closed &gt; 0 is always true, so it only counts.
    /// </summary>
    public async Task<ResultDto<int>> CloseParkedAccountsAsync()
    {
        var closed = 0;
        foreach (var account in await Db.Accounts.Where(a => a.IsParked && !a.IsClosed).ToListAsync())
            if (await BalanceAsync([account.Id]) == 0 && ++closed > 0) account.IsClosed = true;
        await Db.SaveChangesAsync();
        return Ok(closed);
    }

    private async Task<ResultDto<CoaImportReportDto>> RunAsync(IRemoteStreamContent file, string input, bool write)
    {
        // Empty input deserialises from "{}", giving default settings; web options allow camelCase
        // property names.
        var settings = JsonSerializer.Deserialize<CoaImportInput>(string.IsNullOrWhiteSpace(input) ? "{}" : input, JsonSerializerOptions.Web)!;
        var text = await new StreamReader(file.GetStream()).ReadToEndAsync();
        // Skips the header, numbers rows from 2 so they match the file's line numbers, and pads
        // each row with four empty cells so cells[0] to cells[4] always exist; for example
        // "A1,Cash" becomes A1, Cash and three empties, and rows with only empty cells are
        // dropped.
        var rows = text.Split('\n').Select(l => l.TrimEnd('\r')).Skip(1).Select((l, i) => (Row: i + 2, Cells: l.Split(',').Select(c => c.Trim()).Concat(["", "", "", ""]).ToArray()))
            .Where(r => r.Cells.Any(c => c != "")).ToList();
        var accounts = await Db.Accounts.ToDictionaryAsync(a => a.Code);
        var types = await Db.AccountTypes.ToDictionaryAsync(t => t.Name, t => t.Id);
        // Codes from the whole file, so a parent may appear after its child.
        var fileCodes = rows.Select(r => r.Cells[0]).ToHashSet();
        var errors = new List<CoaImportErrorDto>();
        var seen = new HashSet<string>();
        foreach (var (row, cells) in rows)
        {
            // Only the first failing rule is reported per row, in this order; a repeated code is
            // flagged on its second and later occurrences.
            var error = cells[0] == "" || cells[1] == "" ? "GeneralLedger:CodeAndNameRequired"
                : !types.ContainsKey(cells[2]) ? "GeneralLedger:UnknownAccountType"
                : cells[3] != "" && !fileCodes.Contains(cells[3]) && !accounts.ContainsKey(cells[3]) ? "GeneralLedger:UnknownParent"
                : !seen.Add(cells[0]) ? "GeneralLedger:DuplicateCode" : null;
            if (error != null) errors.Add(new CoaImportErrorDto(row, L[error]));
        }
        // With ParkMissingAccounts, existing accounts not listed in the file and not yet parked
        // are collected for parking.
        var missing = settings.ParkMissingAccounts ? accounts.Values.Where(a => !fileCodes.Contains(a.Code) && !a.IsParked).ToList() : [];
        // Counts rows, distinct new codes, distinct existing codes, accounts to park, and carries
        // the row errors.
        var report = new CoaImportReportDto(rows.Count, fileCodes.Count(c => !accounts.ContainsKey(c)), fileCodes.Count(accounts.ContainsKey), missing.Count, errors);
        // Validation, and any import with errors, returns the report without writing, so an import
        // is all or nothing.
        if (!write || errors.Count > 0) return Ok(report);
        foreach (var (_, cells) in rows)
        {
            // New codes are added both to the context and to the dictionary, so the parent pass
            // below finds them; every listed account is unparked.
            if (!accounts.TryGetValue(cells[0], out var account)) Db.Accounts.Add(accounts[cells[0]] = account = new LedgerAccount { Code = cells[0] });
            (account.Name, account.AccountTypeId, account.IsParked) = (cells[1], types[cells[2]], false);
            // An empty identifier cell keeps the account's current identifier.
            if (cells[4] != "") account.Identifier = cells[4];
        }
        // Parents are set in a second pass, once every account of the file is in the dictionary.
        foreach (var (_, cells) in rows) accounts[cells[0]].ParentId = cells[3] == "" ? null : accounts[cells[3]].Id;
        missing.ForEach(a => a.IsParked = true);
        await Db.SaveChangesAsync();
        return Ok(report);
    }
}
