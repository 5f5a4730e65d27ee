/*
 * Account roles: the list with their accounts, and assignment.
 */
namespace RenneVel.GeneralLedger.AccountRole;

/// <summary>
/// Reports and changes which account each role name in AccountRoleNames.All points to, with each
/// role stored as one assignment row looked up by the role itself.
/// </summary>
public class AccountRoleAppService(IServiceProvider services) : GeneralLedgerAppService(services), IAccountRoleAppService, ITransientDependency
{
    public async Task<ResultDto<List<AccountRoleDto>>> GetListAsync()
    {
        // Every assignment is loaded as a role-to-account-id map, and the accounts query below
        // then fetches only the accounts those ids name.
        var assigned = await Db.AccountRoles.ToDictionaryAsync(r => r.Role, r => r.AccountId);
        var accounts = await Db.Accounts.Where(a => assigned.Values.Contains(a.Id)).ToDictionaryAsync(a => a.Id);
        // Every known role appears in the result, even without an assignment or when the assigned
        // account is gone; in those cases the account id, code and name are null.
        return Ok(AccountRoleNames.All.Select(role =>
        {
            var account = assigned.TryGetValue(role, out var id) ? accounts.GetValueOrDefault(id) : null;
            return new AccountRoleDto(role, account?.Id, account?.Code, account?.Name);
        }).ToList());
    }

    public async Task<ResultDto<AccountRoleDto>> AssignAsync(AssignAccountRoleInput input)
    {
        // Role names outside the known list are refused before any database lookup.
        if (!AccountRoleNames.All.Contains(input.Role)) return Fail<AccountRoleDto>("GeneralLedger:UnknownRole");
        if (await Db.Accounts.FindAsync(input.AccountId) is not { } account) return Fail<AccountRoleDto>("GeneralLedger:UnknownAccount");
        // An existing assignment for the role is repointed, otherwise a new one is added, so a
        // role never gets a second row.
        if (await Db.AccountRoles.FindAsync(input.Role) is { } assignment) assignment.AccountId = account.Id;
        else Db.AccountRoles.Add(new AccountRoleAssignment { Role = input.Role, AccountId = account.Id });
        await Db.SaveChangesAsync();
        return Ok(new AccountRoleDto(input.Role, account.Id, account.Code, account.Name));
    }
}
