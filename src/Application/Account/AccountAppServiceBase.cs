/*
 * The checks, filter and delete refusal that the services over the account table share.
 */
namespace RenneVel.GeneralLedger.Account;

/// <summary>
/// Generic over the DTO, so both account services share one set of checks and queries.
/// </summary>
public abstract class AccountAppServiceBase<TDto>(IServiceProvider services) : CrudAppService<LedgerAccount, Guid, TDto>(services)
{
    /// <summary>
    /// A null filter returns every account. Otherwise only accounts whose code or name contains the
    /// filter are kept. Results are always ordered by code.
    /// </summary>
    protected override IQueryable<LedgerAccount> Query(string? filter)
        => Db.Accounts.Where(a => filter == null || a.Code.Contains(filter) || a.Name.Contains(filter)).OrderBy(a => a.Code);

    /// <summary>
    /// Runs the checks in order and returns the first failing text key. Null means the entity may
    /// be saved.
    /// </summary>
    protected override async Task<string?> CheckAsync(LedgerAccount entity)
    {
        if (string.IsNullOrWhiteSpace(entity.Name)) return "GeneralLedger:NameRequired";
        if (string.IsNullOrWhiteSpace(entity.Code)) return "GeneralLedger:CodeRequired";
        // Excludes the entity's own id, so an update that keeps the same code does not clash with
        // itself.
        if (await Db.Accounts.AnyAsync(a => a.Code == entity.Code && a.Id != entity.Id)) return "GeneralLedger:DuplicateCode";
        if (!await Db.AccountTypes.AnyAsync(t => t.Id == entity.AccountTypeId)) return "GeneralLedger:UnknownAccountType";
        // A root account has no parent to verify, so it passes here.
        if (entity.ParentId is not { } parentId) return null;
        if (!await Db.Accounts.AnyAsync(a => a.Id == parentId)) return "GeneralLedger:UnknownParent";
        // Refuses a parent inside the entity's own subtree. Example: A has child B, and moving A
        // under B fails because B is in A's subtree.
        return (await SubtreeIdsAsync(entity.Id)).Contains(parentId) ? "GeneralLedger:ParentUnderItself" : null;
    }

    /// <summary>
    /// An account with any child account or any journal line cannot be deleted; both give
    /// AccountInUse.
    /// </summary>
    protected override async Task<string?> CheckDeleteAsync(LedgerAccount entity)
        => await Db.Accounts.AnyAsync(a => a.ParentId == entity.Id) || await Db.JournalLines.AnyAsync(l => l.AccountId == entity.Id)
            ? "GeneralLedger:AccountInUse" : null;

    /// <summary>
    /// Trims code and name, so " 1000 " becomes "1000". A null code or name becomes "", which
    /// CheckAsync then rejects as CodeRequired or NameRequired.
    /// </summary>
    protected Task<ResultDto<TDto>> CreateAccountAsync(UpdateAccountDto input, string? identifier = null, string? kind = null)
        => SaveAsync(new LedgerAccount
        {
            Code = input.Code?.Trim() ?? "", Name = input.Name?.Trim() ?? "", AccountTypeId = input.AccountTypeId,
            ParentId = input.ParentId, Identifier = identifier, Kind = kind
        }, true);

    /// <summary>
    /// Hands the input's Apply method to UpdateEntityAsync to change the stored entity.
    /// </summary>
    protected Task<ResultDto<TDto>> UpdateAccountAsync(Guid id, UpdateAccountDto input) => UpdateEntityAsync(id, input.Apply);
}
