/*
 * The general ledger database (EF Core, SQLite).
 */
namespace RenneVel.GeneralLedger.Domain;

public partial class GeneralLedgerDbContext : DbContext
{
    /// <summary>
    /// Program supplies these options through AddDbContext, with SQLite and the Default connection
    /// string.
    /// </summary>
    public GeneralLedgerDbContext(DbContextOptions<GeneralLedgerDbContext> options) : base(options)
    {
    }

    /// <summary>
    /// Each set is fetched through Set&lt;T&gt;() on every access rather than held in a field.
    /// </summary>
    public DbSet<LedgerAccountType> AccountTypes => Set<LedgerAccountType>();

    public DbSet<LedgerAccount> Accounts => Set<LedgerAccount>();

    public DbSet<JournalLine> JournalLines => Set<JournalLine>();

    /// <summary>
    /// Rows are keyed by Role, as marked on AccountRoleAssignment.
    /// </summary>
    public DbSet<AccountRoleAssignment> AccountRoles => Set<AccountRoleAssignment>();

    public DbSet<RevenueAccountMapping> RevenueAccountMaps => Set<RevenueAccountMapping>();

    public DbSet<ExpenseCategory> ExpenseCategories => Set<ExpenseCategory>();

    public DbSet<ExpenseEntry> Expenses => Set<ExpenseEntry>();
}
