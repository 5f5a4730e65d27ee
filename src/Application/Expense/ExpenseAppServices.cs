/*
 * Expense categories, and expenses that post debit the category's expense account, credit the paid-from account.
 */
using RenneVel.GeneralLedger.Journal;

namespace RenneVel.GeneralLedger.Expense;

/// <summary>
/// Expense categories with a required name; deletes return a result instead of throwing.
/// </summary>
public class ExpenseCategoryAppService(IServiceProvider services)
    : CrudAppService<ExpenseCategory, Guid, ExpenseCategoryDto>(services), IExpenseCategoryAppService, ITransientDependency
{
    protected override ExpenseCategoryDto ToDto(ExpenseCategory entity) => entity.ToDto();

    protected override Task<string?> CheckAsync(ExpenseCategory entity)
        => Task.FromResult(string.IsNullOrWhiteSpace(entity.Name) ? "GeneralLedger:NameRequired" : null);

    public Task<ResultDto<PagedResultDto<ExpenseCategoryDto>>> GetListAsync(ExpenseCategoryGetListDto input) => ListAsync(null, input);

    public Task<ResultDto<ExpenseCategoryDto>> CreateAsync(CreateExpenseCategoryDto input) => SaveAsync(input.ToEntity(), true);

    /// <summary>
    /// input.Apply copies the fields onto the tracked category, then SaveAsync checks the name and
    /// saves or reloads.
    /// </summary>
    public Task<ResultDto<ExpenseCategoryDto>> UpdateAsync(Guid id, UpdateExpenseCategoryDto input) => UpdateEntityAsync(id, input.Apply);

    public Task<ResultDto> DeleteAsync(Guid id) => DeleteEntityAsync(id);
}

/// <summary>
/// Each expense's journal lines use the expense id as reference, which is how updates and deletes
/// find them again.
/// </summary>
public class ExpenseAppService(IServiceProvider services) : CrudAppService<ExpenseEntry, Guid, ExpenseDto>(services), IExpenseAppService, ITransientDependency
{
    protected override ExpenseDto ToDto(ExpenseEntry entity) => entity.ToDto();

    public Task<ResultDto<PagedResultDto<ExpenseDto>>> GetListAsync(ExpenseGetListDto input) => ListAsync(null, input);

    /// <summary>
    /// A new ExpenseEntry is untracked, which PostAsync takes to mean a create.
    /// </summary>
    public Task<ResultDto<ExpenseDto>> CreateAsync(CreateExpenseDto input) => PostAsync(new ExpenseEntry(), input);

    public async Task<ResultDto<ExpenseDto>> UpdateAsync(Guid id, UpdateExpenseDto input)
        => await Db.Expenses.FindAsync(id) is { } expense ? await PostAsync(expense, input) : Fail<ExpenseDto>("GeneralLedger:NotFound");

    /// <summary>
    /// Deleting passes no input, so PostAsync reverses the lines and removes the expense.
    /// </summary>
    public async Task<ResultDto> DeleteAsync(Guid id)
        => await Db.Expenses.FindAsync(id) is { } expense ? await PostAsync(expense, null) : Fail("GeneralLedger:NotFound");

    /* In one transaction: reverses a stored expense's lines, then writes new ones, or without input removes it. */
    private async Task<ResultDto<ExpenseDto>> PostAsync(ExpenseEntry expense, CreateExpenseDto? input)
    {
        // WriteLinesAsync saves on its own, so the transaction is what undoes a reversal already
        // written when a later step fails and the method returns without committing.
        await using var transaction = await Db.Database.BeginTransactionAsync();
        var (reference, isNew) = (expense.Id.ToString(), Db.Entry(expense).State == EntityState.Detached);
        // A stored expense first has its open lines reversed, dated with its stored date read
        // before Apply changes it; if there is nothing left to reverse, the update or delete
        // fails.
        var result = isNew ? Ok(new List<JournalDto>()) : await ReverseLinesAsync(reference, false, expense.Date);
        if (input != null && result.IsSuccess)
        {
            input.Apply(expense);
            var category = await Db.ExpenseCategories.FindAsync(input.CategoryId);
            // Debits the category's expense account and credits the paid-from account with the
            // same amount, so the pair balances.
            result = await WriteLinesAsync([Line(category?.ExpenseAccountId ?? Guid.Empty, input.Amount, 0, reference, input.Description, input.Date),
                Line(input.PaidFromAccountId, 0, input.Amount, reference, input.Description, input.Date)]);
        }
        // Failure returns before commit, so the disposed transaction rolls back any reversal
        // written above.
        if (!result.IsSuccess) return new() { Errors = result.Errors };
        // The expense row is removed or added only after its lines were written, and saved in the
        // same transaction.
        if (input == null) Db.Remove(expense);
        else if (isNew) Db.Add(expense);
        await Db.SaveChangesAsync();
        await transaction.CommitAsync();
        return Ok(ToDto(expense));
    }
}
