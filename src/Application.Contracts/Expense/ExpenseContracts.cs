/*
 * Expense categories and expenses.
 */
namespace RenneVel.GeneralLedger.Expense;

public class ExpenseCategoryDto;

public class ExpenseCategoryGetListDto : PagedAndSortedResultRequestDto;

public class CreateExpenseCategoryDto;

public class UpdateExpenseCategoryDto;

public class ExpenseDto;

public class ExpenseGetListDto : PagedAndSortedResultRequestDto;

public class CreateExpenseDto;

public class UpdateExpenseDto;

public interface IExpenseCategoryAppService
{
    Task<ResultDto<PagedResultDto<ExpenseCategoryDto>>> GetListAsync(ExpenseCategoryGetListDto input);
    Task<ResultDto<ExpenseCategoryDto>> GetAsync(Guid id);
    Task<ResultDto<ExpenseCategoryDto>> CreateAsync(CreateExpenseCategoryDto input);
    Task<ResultDto<ExpenseCategoryDto>> UpdateAsync(Guid id, UpdateExpenseCategoryDto input);
    Task<ResultDto> DeleteAsync(Guid id);
}

public interface IExpenseAppService
{
    Task<ResultDto<PagedResultDto<ExpenseDto>>> GetListAsync(ExpenseGetListDto input);
    Task<ResultDto<ExpenseDto>> GetAsync(Guid id);
    Task<ResultDto<ExpenseDto>> CreateAsync(CreateExpenseDto input);
    Task<ResultDto<ExpenseDto>> UpdateAsync(Guid id, UpdateExpenseDto input);
    Task<ResultDto> DeleteAsync(Guid id);
}
