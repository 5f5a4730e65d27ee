/*
 * Account roles: the fixed list of purposes, each assigned one account.
 */
namespace RenneVel.GeneralLedger.AccountRole;

/// <summary>
/// Roles are plain strings with no enum behind them. A new role needs both a constant and an entry
/// in All, because All is its own array of the thirteen names and does not gather the constants by
/// itself.
/// </summary>
public static class AccountRoleNames
{
    public const string Cash = "Cash";
    public const string Bank = "Bank";
    public const string BranchCash = "BranchCash";
    public const string MobileWallet = "MobileWallet";
    public const string CardClearing = "CardClearing";
    public const string CardFees = "CardFees";
    public const string Payables = "Payables";
    public const string OpeningBalanceEquity = "OpeningBalanceEquity";
    public const string PatientReceivables = "PatientReceivables";
    public const string InsuranceReceivables = "InsuranceReceivables";
    public const string DoubtfulClaimsProvision = "DoubtfulClaimsProvision";
    public const string DoubtfulClaimsExpense = "DoubtfulClaimsExpense";
    public const string AssetDisposalLoss = "AssetDisposalLoss";

    public static readonly string[] All =
    [
        Cash, Bank, BranchCash, MobileWallet, CardClearing, CardFees, Payables, OpeningBalanceEquity,
        PatientReceivables, InsuranceReceivables, DoubtfulClaimsProvision, DoubtfulClaimsExpense, AssetDisposalLoss
    ];
}

/// <summary>
/// AccountId, AccountCode and AccountName are nullable, so a role can appear in the list before any
/// account is assigned to it.
/// </summary>
public record AccountRoleDto(string Role, Guid? AccountId, string? AccountCode, string? AccountName);

/// <summary>
/// Unlike the list shape, assignment needs a non-null account id.
/// </summary>
public record AssignAccountRoleInput(string Role, Guid AccountId);

public interface IAccountRoleAppService
{
    Task<ResultDto<List<AccountRoleDto>>> GetListAsync();
    Task<ResultDto<AccountRoleDto>> AssignAsync(AssignAccountRoleInput input);
}
