/*
 * Expense categories and expenses.
 */
namespace RenneVel.GeneralLedger.Expense;

/// <summary>
/// A category ties a name to the ledger account that its expenses are booked against.
/// </summary>
public record ExpenseCategoryDto(Guid Id, string Name, Guid ExpenseAccountId);

public class ExpenseCategoryGetListDto : PagedAndSortedResultRequestDto;

public record CreateExpenseCategoryDto(string Name, Guid ExpenseAccountId);

/// <summary>
/// Derives from the create shape, so anything that accepts a CreateExpenseCategoryDto also accepts
/// an update.
/// </summary>
public record UpdateExpenseCategoryDto(string Name, Guid ExpenseAccountId) : CreateExpenseCategoryDto(Name, ExpenseAccountId);

/// <summary>
/// Each expense points at its category and at the account it was paid from.
/// </summary>
public record ExpenseDto(Guid Id, DateTime Date, Guid CategoryId, decimal Amount, Guid PaidFromAccountId, string? Description);

public class ExpenseGetListDto : PagedAndSortedResultRequestDto;

public record CreateExpenseDto(DateTime Date, Guid CategoryId, decimal Amount, Guid PaidFromAccountId, string? Description);

/// <summary>
/// Same fields as the create input, and usable where one is expected.
/// </summary>
public record UpdateExpenseDto(DateTime Date, Guid CategoryId, decimal Amount, Guid PaidFromAccountId, string? Description)
    : CreateExpenseDto(Date, CategoryId, Amount, PaidFromAccountId, Description);

/// <summary>
/// Unlike the account services, delete here returns a ResultDto rather than a bare Task.
/// </summary>
public interface IExpenseCategoryAppService
{
    Task<ResultDto<PagedResultDto<ExpenseCategoryDto>>> GetListAsync(ExpenseCategoryGetListDto input);
    Task<ResultDto<ExpenseCategoryDto>> GetAsync(Guid id);
    Task<ResultDto<ExpenseCategoryDto>> CreateAsync(CreateExpenseCategoryDto input);
    Task<ResultDto<ExpenseCategoryDto>> UpdateAsync(Guid id, UpdateExpenseCategoryDto input);
    Task<ResultDto> DeleteAsync(Guid id);
}

/// <summary>
/// The same five operations as the category service, over expenses.
/// </summary>
public interface IExpenseAppService
{
    Task<ResultDto<PagedResultDto<ExpenseDto>>> GetListAsync(ExpenseGetListDto input);
    Task<ResultDto<ExpenseDto>> GetAsync(Guid id);
    Task<ResultDto<ExpenseDto>> CreateAsync(CreateExpenseDto input);
    Task<ResultDto<ExpenseDto>> UpdateAsync(Guid id, UpdateExpenseDto input);
    Task<ResultDto> DeleteAsync(Guid id);
}
