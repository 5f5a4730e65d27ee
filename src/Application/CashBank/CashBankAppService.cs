/*
 * Cash and bank accounts (accounts with a kind) with their balances, and the movements between them.
 */
using RenneVel.GeneralLedger.Account;
using RenneVel.GeneralLedger.AccountRole;

namespace RenneVel.GeneralLedger.CashBank;

public class CashBankAppService(IServiceProvider services) : AccountAppServiceBase<CashBankAccountDto>(services), ICashBankAppService, ITransientDependency
{
    protected override CashBankAccountDto ToDto(LedgerAccount entity)
        => new(entity.Id, entity.Code, entity.Name, entity.Kind, Db.JournalLines.Where(l => l.AccountId == entity.Id).AsEnumerable().Sum(l => l.Debit - l.Credit));

    /* The filter is a kind; without one, every account that has a kind. */
    protected override IQueryable<LedgerAccount> Query(string? filter) => Db.Accounts.Where(a => a.Kind != null && (filter == null || a.Kind == filter)).OrderBy(a => a.Code);

    public Task<ResultDto<PagedResultDto<CashBankAccountDto>>> GetListAsync(CashBankAccountGetListDto input) => ListAsync(null, input);

    public Task<ResultDto<List<CashBankAccountDto>>> GetBranchAccountsAsync() => KindAsync("Branch");

    public Task<ResultDto<List<CashBankAccountDto>>> GetWalletAccountsAsync() => KindAsync("Wallet");

    private async Task<ResultDto<List<CashBankAccountDto>>> KindAsync(string kind) => Ok((await Query(kind).ToListAsync()).Select(ToDto).ToList());

    public Task<ResultDto<CashBankAccountDto>> CreateAsync(CreateCashBankAccountDto input) => CreateAccountAsync(input, null, input.Kind);

    public Task<ResultDto> FundAsync(FundCashBankAccountDto input) => MoveAsync(input);

    public Task<ResultDto> DepositFromBranchAsync(DepositFromBranchDto input) => MoveAsync(input);

    public Task<ResultDto> CashOutWalletAsync(CashOutWalletDto input) => MoveAsync(input);

    public async Task<ResultDto> SettleCardBatchAsync(SettleCardBatchDto input)
        => await MoveAsync(input, input.Fee, (await RoleAccountAsync(AccountRoleNames.CardFees))?.Id ?? Guid.Empty);

    /* Credits the sending account with the amount, debits the fee account with the fee and the receiving account with the rest. */
    private async Task<ResultDto> MoveAsync(FundCashBankAccountDto input, decimal fee = 0, Guid feeAccountId = default)
    {
        var reference = Guid.NewGuid().ToString();
        List<JournalLine> lines = [Line(input.ToAccountId, input.Amount - fee, 0, reference, input.Description, input.Date),
            Line(input.FromAccountId, 0, input.Amount, reference, input.Description, input.Date)];
        if (fee != 0) lines.Add(Line(feeAccountId, fee, 0, reference, input.Description, input.Date));
        var written = await WriteLinesAsync(lines);
        return new ResultDto { IsSuccess = written.IsSuccess, Errors = written.Errors };
    }
}
