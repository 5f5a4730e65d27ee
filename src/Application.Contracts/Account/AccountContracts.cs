/*
 * Ledger accounts and their hierarchy.
 */
using FluentResults;
using RenneVel.GeneralLedger.Reporting;
namespace RenneVel.GeneralLedger.Account;

/// <summary>
/// AccountDto is the shape both account services return. A null ParentId marks a root account, and
/// GetTreeAsync builds the tree from those roots. Identifier is the key that
/// GetOrCreateByIdentifierAsync matches exactly.
/// </summary>
public record AccountDto(Guid Id, string Code, string Name, int AccountTypeId, Guid? ParentId, string? Identifier, bool IsParked, bool IsClosed);

public record UpdateAccountDto(string Code, string Name, int AccountTypeId, Guid? ParentId);

/// <summary>
/// CreateAccountDto is also an UpdateAccountDto, so CreateAccountAsync can take it. Identifier
/// travels as a separate argument because the base record has no field for it.
/// </summary>
public record CreateAccountDto(string Code, string Name, int AccountTypeId, Guid? ParentId, string? Identifier)
    : UpdateAccountDto(Code, Name, AccountTypeId, ParentId);

public class AccountGetListDto : PagedAndSortedResultRequestDto { public string? Filter { get; set; } }

/// <summary>
/// Carries no Identifier, so nodes created through the hierarchy service are saved with a null
/// identifier.
/// </summary>
public record CreateAccountNodeInput(string Code, string Name, int AccountTypeId, Guid? ParentId) : UpdateAccountDto(Code, Name, AccountTypeId, ParentId);

/// <summary>
/// Only name and parent can change this way; code and account type stay as they are.
/// </summary>
public record UpdateAccountNodeInput(string Name, Guid? ParentId);

public interface IAccountAppService
{
    Task<ResultDto<AccountDto>> GetAsync(Guid id);
    Task<ResultDto<PagedResultDto<AccountDto>>> GetListAsync(AccountGetListDto input);
    Task<ResultDto<AccountDto>> CreateAsync(CreateAccountDto input);
    Task<ResultDto<AccountDto>> UpdateAsync(Guid id, UpdateAccountDto input);
    Task DeleteAsync(Guid id);
    /// <summary>
    /// Returns a FluentResults Result rather than a ResultDto. The balance covers the account's
    /// whole subtree.
    /// </summary>
    Task<Result<decimal>> GetAccountBalanceAsync(Guid id);
    Task<ResultDto<AccountDto>> GetOrCreateByIdentifierAsync(string identifier, string? name, string? code, string? parentIdentifier);
}

public interface IAccountHierarchyAppService
{
    Task<ResultDto<AccountTreeDto>> GetTreeAsync();
    Task<ResultDto<AccountDto>> CreateNodeAsync(CreateAccountNodeInput input);
    Task<ResultDto<AccountDto>> UpdateNodeAsync(Guid id, UpdateAccountNodeInput input);
    Task<ResultDto> DeleteNodeAsync(Guid id);
}
