/*
 * Reads, lists, creates and deletes account types by forwarding to IAccountTypeAppService, held in
 * the AppService field. Account types are keyed by int, so the id routes use the int constraint
 * rather than Guid as the account controllers do. Writes need Create or Delete in addition to the
 * class-level ChartOfAccounts policy.
 */
using RenneVel.GeneralLedger.AccountType;
using Asp.Versioning;
using Melteria.Shared.Common;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using Volo.Abp;

namespace RenneVel.GeneralLedger;

[RemoteService(Name = "GeneralLedger")]
[Area("generalLedger")]
[Route("api/generalledger/AccountType")]
[ApiVersion("1.0")]
[Authorize("GeneralLedger.ChartOfAccounts")]
public class AccountTypeController : GeneralLedgerController, IAccountTypeAppService
{
    private readonly IAccountTypeAppService AppService;

    public AccountTypeController(IAccountTypeAppService appService)
    {
        AppService = appService;
    }

    /// <summary>
    /// Get an account type by its unique identifier.
    /// </summary>
    [HttpGet("{id:int}")]
    public async Task<ResultDto<AccountTypeDto>> GetAsync(int id)
    {
        // A non-integer id such as AccountType/abc does not match {id:int}, so the request never
        // reaches this action.
        return await AppService.GetAsync(id);
    }

    /// <summary>
    /// Get a paginated list of account types.
    /// </summary>
    [HttpGet("GetList")]
    public async Task<ResultDto<Volo.Abp.Application.Dtos.PagedResultDto<AccountTypeDto>>> GetListAsync(AccountTypeGetListDto input)
    {
        return await AppService.GetListAsync(input);
    }

    /// <summary>
    /// Get a list of account types formatted for Select2 dropdowns.
    /// </summary>
    [HttpGet("GetAccountTypesSelectTwoList")]
    public async Task<ResultDto<System.Collections.Generic.List<RenneVel.GeneralLedger.PagedResultToSelectTwo.SelectTwoDto<int>>>> GetAccountTypesSelectTwoListAsync()
    {
        // The SelectTwoDto type argument is int, matching the int ids used by GetAsync and
        // DeleteAsync.
        return await AppService.GetAccountTypesSelectTwoListAsync();
    }

    /// <summary>
    /// Create a new account type.
    /// </summary>
    [HttpPost]
    [Authorize("GeneralLedger.ChartOfAccounts.Create")]
    public async Task<ResultDto<AccountTypeDto>> CreateAsync(CreateUpdateAccountTypeDto input)
    {
        return await AppService.CreateAsync(input);
    }

    /// <summary>
    /// Delete an account type by its unique identifier.
    /// </summary>
    [HttpDelete("{id:int}")]
    [Authorize("GeneralLedger.ChartOfAccounts.Delete")]
    public async Task DeleteAsync(int id)
    {
        // Returns no payload, so a failure can only surface as a faulted task, not through a
        // ResultDto.
        await AppService.DeleteAsync(id);
    }
}
