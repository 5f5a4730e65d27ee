/*
 * The ledger entities.
 */
using System.ComponentModel.DataAnnotations;
using RenneVel.GeneralLedger.AccountType;
using RenneVel.GeneralLedger.Journal;

namespace RenneVel.GeneralLedger.Domain;

/// <summary>
/// StatementClass decides which report section an account's balance lands in and with which sign.
/// </summary>
public class LedgerAccountType
{
    public int Id { get; set; }

    public string Name { get; set; } = "";

    public StatementClassEnum StatementClass { get; set; }
}

public class LedgerAccount
{
    /// <summary>
    /// The Guid is assigned when the object is constructed, before it is saved.
    /// </summary>
    public Guid Id { get; set; } = Guid.NewGuid();

    public string Code { get; set; } = "";

    public string Name { get; set; } = "";

    public int AccountTypeId { get; set; }

    /// <summary>
    /// ParentId links an account to its parent. That link builds the account tree and the subtree
    /// balances the tests check.
    /// </summary>
    public Guid? ParentId { get; set; }

    public string? Identifier { get; set; }

    public bool IsParked { get; set; }

    public bool IsClosed { get; set; }

    public string? Kind { get; set; }
}

/// <summary>
/// Reports read each line as Debit − Credit for its AccountId, so either column may carry the
/// amount.
/// </summary>
public class JournalLine
{
    public Guid Id { get; set; } = Guid.NewGuid();

    public Guid AccountId { get; set; }

    public DateTime Date { get; set; }

    public decimal Debit { get; set; }

    public decimal Credit { get; set; }

    public string ReferenceId { get; set; } = "";

    public string? Description { get; set; }

    public TransactionTypeEnum TransactionType { get; set; }

    public Guid? OriginalJournalId { get; set; }

    public string? Dimension { get; set; }
}

public class AccountRoleAssignment
{
    /// <summary>
    /// Role is the primary key, so each role maps to at most one account, while one account can
    /// hold several roles.
    /// </summary>
    [Key]
    public string Role { get; set; } = "";

    public Guid AccountId { get; set; }
}

/// <summary>
/// No uniqueness on Component is declared here. The service's SaveAsync reuses a mapping by
/// component, and collection reports take the first component found for an account.
/// </summary>
public class RevenueAccountMapping
{
    public Guid Id { get; set; } = Guid.NewGuid();

    public string Component { get; set; } = "";

    public Guid AccountId { get; set; }
}

public class ExpenseCategory
{
    public Guid Id { get; set; } = Guid.NewGuid();

    public string Name { get; set; } = "";

    public Guid ExpenseAccountId { get; set; }
}

public class ExpenseEntry
{
    public Guid Id { get; set; } = Guid.NewGuid();

    public DateTime Date { get; set; }

    public Guid CategoryId { get; set; }

    public decimal Amount { get; set; }

    public Guid PaidFromAccountId { get; set; }

    public string? Description { get; set; }
}
