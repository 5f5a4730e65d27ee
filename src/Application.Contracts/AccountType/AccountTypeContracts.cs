/*
 * Account types and the statement class that places their balances in reports.
 */
using RenneVel.GeneralLedger.PagedResultToSelectTwo;
namespace RenneVel.GeneralLedger.AccountType;

/// <summary>
/// Members take the numbers 0 to 4 in declaration order, so reordering or inserting a member
/// changes the number behind each one.
/// </summary>
public enum StatementClassEnum { Asset, Liability, Equity, Revenue, Expense }

public record AccountTypeDto(int Id, string Name, StatementClassEnum StatementClass);

/// <summary>
/// Create and update share one input shape, but the interface below offers no update method.
/// </summary>
public record CreateUpdateAccountTypeDto(string Name, StatementClassEnum StatementClass);

public class AccountTypeGetListDto : PagedAndSortedResultRequestDto { public string? Filter { get; set; } }

public interface IAccountTypeAppService
{
    Task<ResultDto<AccountTypeDto>> GetAsync(int id);
    Task<ResultDto<PagedResultDto<AccountTypeDto>>> GetListAsync(AccountTypeGetListDto input);
    /// <summary>
    /// Dropdown options whose Id is the account type's int key.
    /// </summary>
    Task<ResultDto<List<SelectTwoDto<int>>>> GetAccountTypesSelectTwoListAsync();
    Task<ResultDto<AccountTypeDto>> CreateAsync(CreateUpdateAccountTypeDto input);
    Task DeleteAsync(int id);
}
