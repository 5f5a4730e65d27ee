/*
 * The account tree with subtree balances, and node create, move and delete.
 */
using RenneVel.GeneralLedger.Reporting;

namespace RenneVel.GeneralLedger.Account;

/// <summary>
/// Gets the same checks and delete refusal as AccountAppService, applied to tree edits.
/// </summary>
public class AccountHierarchyAppService(IServiceProvider services) : AccountAppServiceBase<AccountDto>(services), IAccountHierarchyAppService, ITransientDependency
{
    protected override AccountDto ToDto(LedgerAccount entity) => entity.ToDto();

    public async Task<ResultDto<AccountTreeDto>> GetTreeAsync()
    {
        // Query sorts by code, and ToLookup keeps that order, so children appear in code order
        // under each parent.
        var accounts = await Query(null).ToListAsync();
        // Type names by id, used for each node's AccountType.
        var types = await Db.AccountTypes.ToDictionaryAsync(t => t.Id, t => t.Name);
        // Reads the account, debit and credit of every journal line, then sums debit minus credit
        // per account in memory.
        var own = (await Db.JournalLines.Select(l => new { l.AccountId, l.Debit, l.Credit }).ToListAsync())
            .GroupBy(l => l.AccountId).ToDictionary(g => g.Key, g => g.Sum(l => l.Debit - l.Credit));
        // Groups accounts by ParentId, so the null key holds the roots. Looking up an account with
        // no children gives an empty sequence.
        var children = accounts.ToLookup(a => a.ParentId);
        // Builds the children first and adds their balances to the account's own. Example: C has
        // -10 under B with 30 under A with 100, giving C -10, B 20 and A 120. An account with no
        // lines counts 0.
        AccountTreeNodeDto Node(LedgerAccount a)
        {
            var nodes = children[a.Id].Select(Node).ToList();
            return new AccountTreeNodeDto(a.Id, a.Code, a.Name, types.GetValueOrDefault(a.AccountTypeId, ""),
                own.GetValueOrDefault(a.Id) + nodes.Sum(c => c.Balance), nodes);
        }
        // Starts the recursion from the accounts whose ParentId is null.
        return Ok(new AccountTreeDto(children[null].Select(Node).ToList()));
    }

    /// <summary>
    /// Passes no identifier or kind, so both are saved as null.
    /// </summary>
    public Task<ResultDto<AccountDto>> CreateNodeAsync(CreateAccountNodeInput input) => CreateAccountAsync(input);

    /// <summary>
    /// Changes only Name and ParentId. Name is assigned as given, without the trimming
    /// CreateAccountAsync applies, and a null ParentId makes the account a root.
    /// </summary>
    public Task<ResultDto<AccountDto>> UpdateNodeAsync(Guid id, UpdateAccountNodeInput input)
        => UpdateEntityAsync(id, a =>
        {
            a.Name = input.Name;
            a.ParentId = input.ParentId;
        });

    /// <summary>
    /// Returns a ResultDto, where AccountAppService's DeleteAsync uses DeleteOrThrowAsync.
    /// </summary>
    public Task<ResultDto> DeleteNodeAsync(Guid id) => DeleteEntityAsync(id);
}
