/*
 * The one entity-to-DTO mapper (Mapperly).
 */
using Riok.Mapperly.Abstractions;
using RenneVel.GeneralLedger.Account;
using RenneVel.GeneralLedger.AccountType;
using RenneVel.GeneralLedger.ChartOfAccount;
using RenneVel.GeneralLedger.Expense;
using RenneVel.GeneralLedger.Journal;
using RenneVel.GeneralLedger.RevenueMapping;

namespace RenneVel.GeneralLedger;

[Mapper(RequiredMappingStrategy = RequiredMappingStrategy.None)]
public static partial class GeneralLedgerMapper
{
    /// <summary>
    /// Mapperly supplies the bodies of these partial methods by matching members by name; with
    /// RequiredMappingStrategy.None, members without a counterpart are left out without being
    /// reported.
    /// </summary>
    public static partial AccountTypeDto ToDto(this LedgerAccountType entity);

    public static partial AccountDto ToDto(this LedgerAccount entity);

    /// <summary>
    /// The same account entity maps to two DTO shapes: ToDto for AccountDto and ToChartDto for the
    /// chart of accounts.
    /// </summary>
    public static partial ChartOfAccountDto ToChartDto(this LedgerAccount entity);

    public static partial JournalDto ToDto(this JournalLine entity);

    public static partial JournalLine ToEntity(this CreateJournalDto input);

    public static partial RevenueAccountMapDto ToDto(this RevenueAccountMapping entity);

    /// <summary>
    /// The Apply methods copy input onto an existing tracked entity rather than creating one, which
    /// is how updates change stored rows.
    /// </summary>
    public static partial void Apply(this UpdateAccountDto input, LedgerAccount entity);

    public static partial ExpenseCategoryDto ToDto(this ExpenseCategory entity);

    public static partial ExpenseCategory ToEntity(this CreateExpenseCategoryDto input);

    public static partial void Apply(this CreateExpenseCategoryDto input, ExpenseCategory entity);

    public static partial ExpenseDto ToDto(this ExpenseEntry entity);

    /// <summary>
    /// PostAsync uses this for both creating and updating expenses, since it receives the update
    /// input as a CreateExpenseDto.
    /// </summary>
    public static partial void Apply(this CreateExpenseDto input, ExpenseEntry entity);
}
