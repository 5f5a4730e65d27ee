/*
 * Handles cash and bank accounts and the money movements between them: listing accounts, creating
 * one, funding, branch deposits, card batch settlement and wallet cash-outs. Each request is
 * passed unchanged to ICashBankAppService. The class-level Authorize has no policy and no action
 * adds one, so at this controller every action, including the posting ones, needs only an
 * authenticated caller.
 */
using RenneVel.GeneralLedger.CashBank;
using Asp.Versioning;
using Melteria.Shared.Common;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp;

namespace RenneVel.GeneralLedger;

[RemoteService(Name = "GeneralLedger")]
[Area("generalLedger")]
[Route("api/generalledger/CashBank")]
[ApiVersion("1.0")]
[Authorize]
public class CashBankController : GeneralLedgerController, ICashBankAppService
{
    private readonly ICashBankAppService CashBankAppService;

    public CashBankController(ICashBankAppService cashBankAppService)
    {
        CashBankAppService = cashBankAppService;
    }

    [HttpGet("GetList")]
    public Task<ResultDto<Volo.Abp.Application.Dtos.PagedResultDto<CashBankAccountDto>>> GetListAsync(CashBankAccountGetListDto input)
        => CashBankAppService.GetListAsync(input);

    [HttpGet("GetBranchAccounts")]
    public Task<ResultDto<List<CashBankAccountDto>>> GetBranchAccountsAsync()
        => CashBankAppService.GetBranchAccountsAsync();

    /// <summary>
    /// Create is a POST to the base route; the movement actions below are POSTs to named
    /// sub-routes.
    /// </summary>
    [HttpPost]
    public Task<ResultDto<CashBankAccountDto>> CreateAsync(CreateCashBankAccountDto input)
        => CashBankAppService.CreateAsync(input);

    /// <summary>
    /// Fund, DepositFromBranch, SettleCardBatch and CashOutWallet each return a ResultDto with no
    /// typed payload.
    /// </summary>
    [HttpPost("Fund")]
    public Task<ResultDto> FundAsync(FundCashBankAccountDto input)
        => CashBankAppService.FundAsync(input);

    [HttpPost("DepositFromBranch")]
    public Task<ResultDto> DepositFromBranchAsync(DepositFromBranchDto input)
        => CashBankAppService.DepositFromBranchAsync(input);

    [HttpPost("SettleCardBatch")]
    public Task<ResultDto> SettleCardBatchAsync(SettleCardBatchDto input)
        => CashBankAppService.SettleCardBatchAsync(input);

    [HttpPost("CashOutWallet")]
    public Task<ResultDto> CashOutWalletAsync(CashOutWalletDto input)
        => CashBankAppService.CashOutWalletAsync(input);

    [HttpGet("GetWalletAccounts")]
    public Task<ResultDto<List<CashBankAccountDto>>> GetWalletAccountsAsync()
        => CashBankAppService.GetWalletAccountsAsync();
}
