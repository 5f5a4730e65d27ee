/*
 * The general ledger database (EF Core over SQLite). Each area adds its tables in its own part of
 * this partial class; the core tables are the account types, the one account table, the journal
 * lines and the account role assignments.
 */
namespace RenneVel.GeneralLedger.Domain;

public partial class GeneralLedgerDbContext : DbContext
{
    public GeneralLedgerDbContext(DbContextOptions<GeneralLedgerDbContext> options) : base(options)
    {
    }

    public DbSet<LedgerAccountType> AccountTypes => Set<LedgerAccountType>();

    public DbSet<LedgerAccount> Accounts => Set<LedgerAccount>();

    public DbSet<JournalLine> JournalLines => Set<JournalLine>();

    public DbSet<AccountRoleAssignment> AccountRoles => Set<AccountRoleAssignment>();

    public DbSet<RevenueAccountMapping> RevenueAccountMaps => Set<RevenueAccountMapping>();
}
