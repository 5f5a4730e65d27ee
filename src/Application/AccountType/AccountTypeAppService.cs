/*
 * Account types: create, get, lists and delete unless in use.
 */
using RenneVel.GeneralLedger.PagedResultToSelectTwo;

namespace RenneVel.GeneralLedger.AccountType;

/// <summary>
/// CRUD for account types keyed by int, built on the shared CrudAppService checks and paging.
/// </summary>
public class AccountTypeAppService(IServiceProvider services) : CrudAppService<LedgerAccountType, int, AccountTypeDto>(services), IAccountTypeAppService, ITransientDependency
{
    protected override AccountTypeDto ToDto(LedgerAccountType entity) => entity.ToDto();

    /// <summary>
    /// A null filter matches every type, otherwise only names containing the filter; results are
    /// always ordered by name.
    /// </summary>
    protected override IQueryable<LedgerAccountType> Query(string? filter)
        => Db.AccountTypes.Where(t => filter == null || t.Name.Contains(filter)).OrderBy(t => t.Name);

    /// <summary>
    /// Runs before every save, so a blank or whitespace name is refused with the NameRequired key.
    /// </summary>
    protected override Task<string?> CheckAsync(LedgerAccountType entity)
        => Task.FromResult(string.IsNullOrWhiteSpace(entity.Name) ? "GeneralLedger:NameRequired" : null);

    /// <summary>
    /// A type still referenced by any account cannot be deleted.
    /// </summary>
    protected override async Task<string?> CheckDeleteAsync(LedgerAccountType entity)
        => await Db.Accounts.AnyAsync(a => a.AccountTypeId == entity.Id) ? "GeneralLedger:AccountTypeInUse" : null;

    public Task<ResultDto<PagedResultDto<AccountTypeDto>>> GetListAsync(AccountTypeGetListDto input) => ListAsync(input.Filter, input);

    /// <summary>
    /// Uses the unfiltered query, so all types are returned in name order.
    /// </summary>
    public async Task<ResultDto<List<SelectTwoDto<int>>>> GetAccountTypesSelectTwoListAsync()
        => Ok(await Query(null).Select(t => new SelectTwoDto<int> { Id = t.Id, Text = t.Name }).ToListAsync());

    /// <summary>
    /// The name is trimmed and a null name becomes empty, which CheckAsync then refuses.
    /// </summary>
    public Task<ResultDto<AccountTypeDto>> CreateAsync(CreateUpdateAccountTypeDto input)
        => SaveAsync(new LedgerAccountType { Name = input.Name?.Trim() ?? "", StatementClass = input.StatementClass }, true);

    /// <summary>
    /// A missing type or a type in use surfaces as a thrown user-friendly error, not as a result.
    /// </summary>
    public Task DeleteAsync(int id) => DeleteOrThrowAsync(id);
}
