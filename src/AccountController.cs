/*
 * Exposes account operations over HTTP by forwarding each action to the injected
 * IAccountAppService and returning its result unchanged. The controller itself implements
 * IAccountAppService, so every member of that interface needs a matching action here or the class
 * will not compile. Authorization is layered. The class-level ChartOfAccounts policy applies to
 * every action, and each write action adds a narrower policy that must also pass.
 */
using RenneVel.GeneralLedger.Account;
using Asp.Versioning;
using FluentResults;
using Melteria.Shared.Common;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using Volo.Abp;

namespace RenneVel.GeneralLedger;

/// <summary>
/// Routes sit under api/generalledger/Account at API version 1.0, and RemoteService groups the
/// controller under the name "GeneralLedger" for ABP's remote-service conventions.
/// </summary>
[RemoteService(Name = "GeneralLedger")]
[Area("generalLedger")]
[Route("api/generalledger/Account")]
[ApiVersion("1.0")]
[Authorize("GeneralLedger.ChartOfAccounts")]
public class AccountController : GeneralLedgerController, IAccountAppService
{
    /// <summary>
    /// Set once by constructor injection and used by every action; the controller keeps no other
    /// state.
    /// </summary>
    private readonly IAccountAppService AccountAppService;

    public AccountController(IAccountAppService accountAppService)
    {
        AccountAppService = accountAppService;
    }

    /// <summary>
    /// Get an account by its unique identifier.
    /// </summary>
    [HttpGet("{id:Guid}")]
    public async Task<ResultDto<AccountDto>> GetAsync(Guid id)
    {
        return await AccountAppService.GetAsync(id);
    }

    /// <summary>
    /// Get a paginated list of accounts.
    /// </summary>
    [HttpGet("GetList")]
    public async Task<ResultDto<Volo.Abp.Application.Dtos.PagedResultDto<AccountDto>>> GetListAsync(AccountGetListDto input)
    {
        return await AccountAppService.GetListAsync(input);
    }

    /// <summary>
    /// Create a new account.
    /// </summary>
    [HttpPost]
    [Authorize("GeneralLedger.ChartOfAccounts.Create")]
    public async Task<ResultDto<AccountDto>> CreateAsync(CreateAccountDto input)
    {
        return await AccountAppService.CreateAsync(input);
    }

    /// <summary>
    /// Update an existing account.
    /// </summary>
    [HttpPut("{id:Guid}")]
    [Authorize("GeneralLedger.ChartOfAccounts.Edit")]
    public async Task<ResultDto<AccountDto>> UpdateAsync(Guid id, UpdateAccountDto input)
    {
        return await AccountAppService.UpdateAsync(id, input);
    }

    /// <summary>
    /// Delete an account by its unique identifier.
    /// </summary>
    [HttpDelete("{id:Guid}")]
    [Authorize("GeneralLedger.ChartOfAccounts.Delete")]
    public async Task DeleteAsync(Guid id)
    {
        await AccountAppService.DeleteAsync(id);
    }

    /// <summary>
    /// Retrieves the balance for a specific account.
    /// </summary>
    [HttpGet("GetAccountBalance")]
    public async Task<Result<decimal>> GetAccountBalanceAsync(Guid id)
    {
        // The id is not in the route template, so it is bound from the query string, as in
        // GetAccountBalance?id=<guid>. The result is a FluentResults Result<decimal>, not the
        // ResultDto envelope the other actions return.
        return await AccountAppService.GetAccountBalanceAsync(id);
    }

    /// <summary>
    /// This is a GET that can create an account, so it also demands the Create policy. Only
    /// identifier is required in the query; name, code and parentIdentifier are null when omitted.
    /// The service's task is returned without being awaited here.
    /// </summary>
    [HttpGet("GetOrCreateByIdentifier")]
    [Authorize("GeneralLedger.ChartOfAccounts.Create")]
    public Task<ResultDto<AccountDto>> GetOrCreateByIdentifierAsync(string identifier, string? name = null, string? code = null, string? parentIdentifier = null)
        => AccountAppService.GetOrCreateByIdentifierAsync(identifier, name, code, parentIdentifier);
}
