/*
 * Accounts: CRUD, subtree balance and get-or-create by identifier.
 */
using FluentResults;

namespace RenneVel.GeneralLedger.Account;

/// <summary>
/// Gets Query, the save checks and the delete refusal from AccountAppServiceBase. As an
/// ITransientDependency, ABP creates a new instance each time it is resolved.
/// </summary>
public class AccountAppService(IServiceProvider services) : AccountAppServiceBase<AccountDto>(services), IAccountAppService, ITransientDependency
{
    /// <summary>
    /// Both account services map entities with the same ToDto.
    /// </summary>
    protected override AccountDto ToDto(LedgerAccount entity) => entity.ToDto();

    /// <summary>
    /// Passes the filter text and the whole paging and sorting request to the base ListAsync.
    /// </summary>
    public Task<ResultDto<PagedResultDto<AccountDto>>> GetListAsync(AccountGetListDto input) => ListAsync(input.Filter, input);

    /// <summary>
    /// CreateAccountDto is an UpdateAccountDto, so it goes in as the base shape, with Identifier
    /// passed separately.
    /// </summary>
    public Task<ResultDto<AccountDto>> CreateAsync(CreateAccountDto input) => CreateAccountAsync(input, input.Identifier);

    public Task<ResultDto<AccountDto>> UpdateAsync(Guid id, UpdateAccountDto input) => UpdateAccountAsync(id, input);

    public Task DeleteAsync(Guid id) => DeleteOrThrowAsync(id);

    /// <summary>
    /// When no account has the id, returns NotFound without computing anything. Otherwise returns
    /// BalanceAsync over the ids SubtreeIdsAsync returns for the account.
    /// </summary>
    public async Task<Result<decimal>> GetAccountBalanceAsync(Guid id)
        => await Db.Accounts.AnyAsync(a => a.Id == id)
            ? Result.Ok(await BalanceAsync(await SubtreeIdsAsync(id)))
            : Result.Fail<decimal>(LocalizedError("GeneralLedger:NotFound"));

    /* A new account takes its parent's type, or the first type when it has no parent. */
    public async Task<ResultDto<AccountDto>> GetOrCreateByIdentifierAsync(string identifier, string? name, string? code, string? parentIdentifier)
    {
        // An existing match comes back unchanged. The name, code and parentIdentifier arguments
        // are then ignored, even if they differ from the stored values.
        if (await Db.Accounts.FirstOrDefaultAsync(a => a.Identifier == identifier) is { } existing) return Ok(ToDto(existing));
        // A null parentIdentifier makes the new account a root. A parentIdentifier that matches
        // nothing fails with UnknownParent before anything is created.
        var parent = parentIdentifier == null ? null : await Db.Accounts.FirstOrDefaultAsync(a => a.Identifier == parentIdentifier);
        if (parentIdentifier != null && parent == null) return Fail<AccountDto>("GeneralLedger:UnknownParent");
        // With no parent and no account types at all, FirstOrDefaultAsync yields 0. The save then
        // fails in CheckAsync with UnknownAccountType unless a type with id 0 exists.
        var typeId = parent?.AccountTypeId ?? await Db.AccountTypes.OrderBy(t => t.Id).Select(t => t.Id).FirstOrDefaultAsync();
        // Code and name fall back to the identifier. For example, identifier "P-17" with null name
        // and code creates an account coded "P-17" and named "P-17".
        return await CreateAccountAsync(new UpdateAccountDto(code ?? identifier, name ?? identifier, typeId, parent?.Id), identifier);
    }
}
